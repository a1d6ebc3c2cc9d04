/*
 * Caches enemy countdown UI objects in the UI夹 folder and rescales each one after base retrieval.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 怪物倒计时缓存
    /// </summary>
    public class GoCacheEnemyCountDown : GoCache
    {
        public GoCacheEnemyCountDown ()
        {
            path = "Animation\\UI\\怪物倒计时.prefab";
            folder = ECacheFolder.UI夹;
        }

        public override GameObject GetGo ()
        {
            GameObject go = base.GetGo ();
            // Y is divided by FTConfig.ovalLWTextureRatio before the 0.007 factor; with a ratio of
            // 2, the scale becomes (0.007, 0.0035, 0.007).
            go.transform.localScale = new Vector3 ( 1, 1 / FTConfig.ovalLWTextureRatio, 1 ) * 0.007f;
            return go;
        }
    }
}

/*
 * Caches FuYe support drop objects in the 时灵夹 folder and gives each a fixed non-uniform scale.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 浮叶守护下落缓存
    /// </summary>
    public class GoCacheFuYeSupportDrop : GoCache
    {
        public GoCacheFuYeSupportDrop ()
        {
            path = "Animation\\特效\\浮叶守护\\浮叶守护.prefab";
            folder = ECacheFolder.时灵夹;
        }

        public override GameObject GetGo ()
        {
            GameObject go = base.GetGo ();
            // Overwrites any scale from base.GetGo with 0.3 wide, 0.4 tall, 1 deep.
            go.transform.localScale = new Vector3 ( 0.3f, 0.4f, 1 );
            return go;
        }
    }
}

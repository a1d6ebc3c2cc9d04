/*
 * Configures a GoCache with the explosive bucket prefab path and the 物理夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 爆炸桶缓存
    /// </summary>
    public class GoCacheExplodeBucket : GoCache
    {
        public GoCacheExplodeBucket ()
        {
            path = "Animation\\特效\\爆炸\\爆炸桶.prefab";
            folder = ECacheFolder.物理夹;
        }
    }
}

/*
 * Configures a GoCache with the bloom particle prefab path and the 血刻夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 刻绽放缓存
    /// </summary>
    public class GoCacheKeBurst : GoCache
    {
        public GoCacheKeBurst ()
        {
            path = "Animation\\特效\\Particle\\绽放.prefab";
            folder = ECacheFolder.血刻夹;
        }
    }
}

/*
 * Configures a GoCache with the 刻 particle prefab path and the 血刻夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 刻特效缓存
    /// </summary>
    public class GoCacheKe : GoCache
    {
        public GoCacheKe ()
        {
            path = "Animation\\特效\\Particle\\刻.prefab";
            folder = ECacheFolder.血刻夹;
        }
    }
}

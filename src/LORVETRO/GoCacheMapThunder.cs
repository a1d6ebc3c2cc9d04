/*
 * Configures a GoCache with the thunder strike particle prefab path and the 物理夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 落雷缓存
    /// </summary>
    public class GoCacheMapThunder : GoCache
    {
        public GoCacheMapThunder ()
        {
            path = "Animation\\特效\\Particle\\落雷.prefab";
            folder = ECacheFolder.物理夹;
        }
    }
}

/*
 * Configures a GoCache with the manta laser particle prefab path and the 角色夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 蝠鲼激光缓存
    /// </summary>
    public class GoCacheMantaLaser : GoCache
    {
        public GoCacheMantaLaser ()
        {
            path = "Animation\\特效\\Particle\\蝠鲼激光.prefab";
            folder = ECacheFolder.角色夹;
        }
    }
}

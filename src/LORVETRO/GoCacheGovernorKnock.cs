/*
 * Configures a GoCache with the governor ground-knock particle prefab path and the 角色夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 敲地缓存
    /// </summary>
    public class GoCacheGovernorKnock : GoCache
    {
        public GoCacheGovernorKnock ()
        {
            path = "Animation\\特效\\Particle\\总督敲地.prefab";
            folder = ECacheFolder.角色夹;
        }
    }
}

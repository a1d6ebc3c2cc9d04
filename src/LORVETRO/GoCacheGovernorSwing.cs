/*
 * Configures a GoCache with the governor swing particle prefab path and the 角色夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 圆挥横挥缓存
    /// </summary>
    public class GoCacheGovernorSwing : GoCache
    {
        public GoCacheGovernorSwing ()
        {
            path = "Animation\\特效\\Particle\\总督圆挥横挥.prefab";
            folder = ECacheFolder.角色夹;
        }
    }
}

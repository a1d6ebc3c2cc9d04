/*
 * Configures a GoCache with the FuYe support shield particle prefab path and the 时灵夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 浮叶守护盾牌缓存
    /// </summary>
    public class GoCacheFuYeSupportShield : GoCache
    {
        public GoCacheFuYeSupportShield ()
        {
            path = "Animation\\特效\\Particle\\浮叶守护盾牌.prefab";
            folder = ECacheFolder.时灵夹;
        }
    }
}

/*
 * Configures a GoCache with the attack-enhance buff particle prefab path and the ECacheFolder.攻击夹
 * folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 攻击强化缓存
    /// </summary>
    public class GoCacheBuffAttackEnhance : GoCache
    {
        public GoCacheBuffAttackEnhance ()
        {
            path = "Animation\\特效\\Particle\\Buff攻击强化.prefab";
            folder = ECacheFolder.攻击夹;
        }
    }
}

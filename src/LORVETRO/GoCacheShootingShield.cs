/*
 * Configures a GoCache with the shield scatter-shot prefab path, the 射击夹 folder and scale 0.8.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 盾牌散射缓存
    /// </summary>
    public class GoCacheShootingShield : GoCache
    {
        public GoCacheShootingShield ()
        {
            path = "Animation\\特效\\盾牌散射\\盾牌散射.prefab";
            folder = ECacheFolder.射击夹;
            scale = 0.8f;
        }
    }
}

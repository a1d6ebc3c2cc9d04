/*
 * Configures a GoCache with the musket effect prefab path and the 射击夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 火枪缓存
    /// </summary>
    public class GoCacheShootingGun : GoCache
    {
        public GoCacheShootingGun ()
        {
            path = "Animation\\特效\\火枪\\火枪.prefab";
            folder = ECacheFolder.射击夹;
        }
    }
}

/*
 * Configures a GoCache with the manta sound-wave particle prefab path and the 角色夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 蝠鲼声波缓存
    /// </summary>
    public class GoCacheMantaVoice : GoCache
    {
        public GoCacheMantaVoice ()
        {
            path = "Animation\\特效\\Particle\\蝠鲼声波.prefab";
            folder = ECacheFolder.角色夹;
        }
    }
}

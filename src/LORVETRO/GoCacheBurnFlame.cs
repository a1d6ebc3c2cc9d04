/*
 * Configures a GoCache with the fire particle prefab path and the ECacheFolder.环境夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 火焰缓存
    /// </summary>
    public class GoCacheBurnFlame : GoCache
    {
        public GoCacheBurnFlame ()
        {
            path = "Animation\\特效\\Particle\\Fire.prefab";
            folder = ECacheFolder.环境夹;
        }
    }
}

/*
 * Configures a GoCache with the thunder ball strike particle prefab path and the 物理夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 落雷电球缓存
    /// </summary>
    public class GoCacheMapThunderBall : GoCache
    {
        public GoCacheMapThunderBall ()
        {
            path = "Animation\\特效\\Particle\\落雷电球.prefab";
            folder = ECacheFolder.物理夹;
        }
    }
}

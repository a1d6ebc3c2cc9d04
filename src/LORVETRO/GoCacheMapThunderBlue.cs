/*
 * Configures a GoCache with the blue thunder strike particle prefab path and the 物理夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 落雷蓝色缓存
    /// </summary>
    public class GoCacheMapThunderBlue : GoCache
    {
        public GoCacheMapThunderBlue ()
        {
            path = "Animation\\特效\\Particle\\落雷蓝色.prefab";
            folder = ECacheFolder.物理夹;
        }
    }
}

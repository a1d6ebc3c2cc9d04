/*
 * Configures a GoCache with the FuYe healing spray particle prefab path, the 血刻夹 folder and
 * particleScale 0.2.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 浮叶医疗喷雾缓存
    /// </summary>
    public class GoCacheHpGas : GoCache
    {
        public GoCacheHpGas ()
        {
            path = "Animation\\特效\\Particle\\浮叶医疗喷雾.prefab";
            folder = ECacheFolder.血刻夹;
            particleScale = 0.2f;
        }
    }
}

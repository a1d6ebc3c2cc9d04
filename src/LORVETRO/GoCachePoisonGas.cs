using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 毒雾缓存
    /// </summary>
    public class GoCachePoisonGas : GoCache
    {
        /// <summary>
        /// Sets particleScale 0.1; scale keeps its default.
        /// </summary>
        public GoCachePoisonGas ()
        {
            path = "Animation\\特效\\Particle\\毒雾.prefab";
            folder = ECacheFolder.物理夹;
            particleScale = 0.1f;           
        }
    }
}

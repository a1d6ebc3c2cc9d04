/*
 * Configures a GoCache with the blue rune-stone explosion particle prefab path, 物理夹 folder and
 * particleScale 0.6.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 蓝色符石爆炸缓存
    /// </summary>
    public class GoCacheExplodeRuneBlue : GoCache
    {
        public GoCacheExplodeRuneBlue ()
        {
            path = "Animation\\特效\\Particle\\爆炸蓝色符石.prefab";
            folder = ECacheFolder.物理夹;
            particleScale = 0.6f;
        }
    }
}

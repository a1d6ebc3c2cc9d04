/*
 * Configures a GoCache with the green rune-stone explosion particle prefab path, 物理夹 folder and
 * particleScale 0.6.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 绿色符石爆炸缓存
    /// </summary>
    public class GoCacheExplodeRuneGreen : GoCache
    {
        public GoCacheExplodeRuneGreen ()
        {
            path = "Animation\\特效\\Particle\\爆炸绿色符石.prefab";
            folder = ECacheFolder.物理夹;
            particleScale = 0.6f;
        }
    }
}

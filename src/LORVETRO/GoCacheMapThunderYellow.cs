/*
 * Configures a GoCache with the gold thunder strike particle prefab path and the 物理夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 落雷金色缓存
    /// </summary>
    public class GoCacheMapThunderYellow : GoCache
    {
        public GoCacheMapThunderYellow ()
        {
            path = "Animation\\特效\\Particle\\落雷金色.prefab";
            folder = ECacheFolder.物理夹;
        }
    }
}

/*
 * Configures a GoCache with the red-vein stone explosion particle prefab path and 物理夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 赤纹石爆炸缓存
    /// </summary>
    public class GoCacheExplodeChiWen : GoCache
    {
        public GoCacheExplodeChiWen ()
        {
            path = "Animation\\特效\\Particle\\爆炸赤纹石.prefab";
            folder = ECacheFolder.物理夹;
        }
    }
}

/*
 * Configures a GoCache with the multiple powder-keg explosion particle prefab path and the 物理夹
 * folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 多个火药桶爆炸缓存
    /// </summary>
    public class GoCacheExplodeMultiBomb : GoCache
    {
        public GoCacheExplodeMultiBomb ()
        {
            path = "Animation\\特效\\Particle\\爆炸多个火药桶.prefab";
            folder = ECacheFolder.物理夹;
        }
    }
}

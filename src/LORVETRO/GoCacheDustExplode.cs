/*
 * Configures a GoCache with the explosion dust particle prefab path and the 物理夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 爆炸粉尘缓存
    /// </summary>
    public class GoCacheDustExplode : GoCache
    {
        public GoCacheDustExplode ()
        {
            path = "Animation\\特效\\Particle\\爆炸粉尘.prefab";
            folder = ECacheFolder.物理夹;
        }
    }
}

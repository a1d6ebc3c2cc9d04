/*
 * Configures a GoCache with the landing dust prefab path, the 物理夹 folder and scale 0.4.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 灰尘落地缓存
    /// </summary>
    public class GoCacheDustDrop : GoCache
    {
        public GoCacheDustDrop ()
        {
            path = "Animation\\特效\\灰尘\\落地.prefab";
            folder = ECacheFolder.物理夹;
            scale = 0.4f;
        }
    }
}

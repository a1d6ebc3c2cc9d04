/*
 * Configures a GoCache with the falling-down dust prefab path, the 物理夹 folder and scale 0.4.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 灰尘倒地缓存
    /// </summary>
    public class GoCacheDustDown : GoCache
    {
        public GoCacheDustDown ()
        {
            path = "Animation\\特效\\灰尘\\倒地.prefab";
            folder = ECacheFolder.物理夹;
            scale = 0.4f;
        }
    }
}

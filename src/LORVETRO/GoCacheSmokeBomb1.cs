/*
 * Configures a GoCache with the first smoke bomb prefab path, the 物理夹 folder and scale 0.7.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 烟雾弹1缓存
    /// </summary>
    public class GoCacheSmokeBomb1 : GoCache
    {
        public GoCacheSmokeBomb1 ()
        {
            path = "Animation\\特效\\烟雾弹\\烟雾弹1.prefab";
            folder = ECacheFolder.物理夹;
            scale = 0.7f;
        }
    }
}

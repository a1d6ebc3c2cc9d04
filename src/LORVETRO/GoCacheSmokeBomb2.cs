/*
 * Configures a GoCache with the second smoke bomb prefab path, the 物理夹 folder and scale 0.7.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 烟雾弹2缓存
    /// </summary>
    public class GoCacheSmokeBomb2 : GoCache
    {
        public GoCacheSmokeBomb2 ()
        {
            path = "Animation\\特效\\烟雾弹\\烟雾弹2.prefab";
            folder = ECacheFolder.物理夹;
            scale = 0.7f;
        }
    }
}

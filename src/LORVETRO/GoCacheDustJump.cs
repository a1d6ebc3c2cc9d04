/*
 * Configures a GoCache with the jump dust prefab path and the 物理夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 灰尘腾空缓存
    /// </summary>
    public class GoCacheDustJump : GoCache
    {
        public GoCacheDustJump ()
        {
            path = "Animation\\特效\\灰尘\\腾空.prefab";
            folder = ECacheFolder.物理夹;
        }
    }
}

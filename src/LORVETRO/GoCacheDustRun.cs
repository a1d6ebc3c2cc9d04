/*
 * Configures a GoCache with the running dust prefab path, the 物理夹 folder and scale 0.5.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 灰尘奔跑缓存
    /// </summary>
    public class GoCacheDustRun : GoCache
    {
        public GoCacheDustRun ()
        {
            path = "Animation\\特效\\灰尘\\奔跑.prefab";
            folder = ECacheFolder.物理夹;
            scale = 0.5f;
        }
    }
}

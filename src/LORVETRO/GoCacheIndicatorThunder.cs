/*
 * Configures a GoCache with the thunder strike indicator UI prefab path and the UI夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 落雷指示器缓存
    /// </summary>
    public class GoCacheIndicatorThunder : GoCache
    {
        public GoCacheIndicatorThunder ()
        {
            path = "Animation\\UI\\落雷指示器.prefab";
            folder = ECacheFolder.UI夹;
        }
    }
}

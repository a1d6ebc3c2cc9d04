/*
 * Configures a GoCache with the 刻 shield gather prefab path and 血刻夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 刻盾聚集缓存
    /// </summary>
    public class GoCacheKeGather : GoCache
    {
        public GoCacheKeGather ()
        {
            path = "Animation\\特效\\刻盾\\刻聚集.prefab";
            folder = ECacheFolder.血刻夹;
        }
    }
}

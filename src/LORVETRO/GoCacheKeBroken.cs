/*
 * Configures a GoCache with the 刻 shield break prefab path, 血刻夹 folder and particleScale 0.4.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 刻盾破裂缓存
    /// </summary>
    public class GoCacheKeBroken : GoCache
    {
        public GoCacheKeBroken ()
        {
            path = "Animation\\特效\\刻盾\\刻破碎.prefab";
            folder = ECacheFolder.血刻夹;
            particleScale = 0.4f;
        }
    }
}

/*
 * Configures a GoCache subclass with an effect prefab path in the 道具夹 cache folder and a scale of
 * 1.5 for its objects.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 酒壶
    /// </summary>
    public class GoCacheWinePot : GoCache
    {
        public GoCacheWinePot() : base()
        {
            path = "Animation\\特效\\酒壶\\酒壶.prefab";
            folder = ECacheFolder.道具夹;
            scale = 1.5f;
        }
    }
}

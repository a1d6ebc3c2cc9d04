/*
 * Configures a GoCache subclass with an effect prefab path in the 道具夹 cache folder and a scale of
 * 0.8 for its objects.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 蜘蛛丝掉落
    /// </summary>
    public class GoCacheSpiderBallDrop : GoCache
    {
        public GoCacheSpiderBallDrop() : base()
        {
            path = "Animation\\特效\\蛛丝\\蛛丝.prefab";
            folder = ECacheFolder.道具夹;
            scale = 0.8f;
        }
    }
}

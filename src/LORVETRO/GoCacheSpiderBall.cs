/*
 * Configures a GoCache subclass with a prop prefab path in the 道具夹 cache folder, usePrefab set
 * false and a particle scale of 2.5.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 蜘蛛丝
    /// </summary>
    public class GoCacheSpiderBall : GoCache
    {
        public GoCacheSpiderBall() : base()
        {
            path = "Prefabs\\Characters\\Prop\\蜘蛛丝.prefab";
            folder = ECacheFolder.道具夹;
            usePrefab = false;
            particleScale = 2.5f;
        }
    }
}

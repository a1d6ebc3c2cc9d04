/*
 * Configures a GoCache whose constructor sets only the level-up particle prefab path.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 升级
    /// </summary>
    public class GoCacheLevelUp : GoCache
    {
        public GoCacheLevelUp ()
        {
            path = "Animation\\特效\\Particle\\升级.prefab";
        }
    }
}

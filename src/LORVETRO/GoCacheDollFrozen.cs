/*
 * Configures a GoCache with the whole-range doll freeze particle prefab path and the 娃娃夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 整个娃娃特效范围的冰冻
    /// </summary>
    public class GoCacheDollFrozen : GoCache
    {
        public GoCacheDollFrozen ()
        {
            path = "Animation\\特效\\Particle\\娃娃B3冰冻.prefab";
            folder = ECacheFolder.娃娃夹;
        }
    }
}

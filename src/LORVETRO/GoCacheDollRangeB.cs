/*
 * Configures a GoCache with the doll B range particle prefab path and the 娃娃夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 娃娃B特效范围缓存
    /// </summary>
    public class GoCacheDollRangeB : GoCache
    {
        public GoCacheDollRangeB ()
        {
            path = "Animation\\特效\\Particle\\娃娃B.prefab";
            folder = ECacheFolder.娃娃夹;
        }
    }
}

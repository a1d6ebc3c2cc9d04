/*
 * Configures a GoCache with the doll A range particle prefab path and the 娃娃夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 娃娃A特效范围缓存
    /// </summary>
    public class GoCacheDollRangeA : GoCache
    {
        public GoCacheDollRangeA ()
        {
            path = "Animation\\特效\\Particle\\娃娃A.prefab";
            folder = ECacheFolder.娃娃夹;
        }
    }
}

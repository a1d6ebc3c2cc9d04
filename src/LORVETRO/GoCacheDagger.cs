/*
 * Configures a GoCache with the dagger effect prefab path, the 道具夹 folder and scale 0.5.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 匕首缓存
    /// </summary>
    public class GoCacheDagger : GoCache
    {
        public GoCacheDagger ()
        {
            path = "Animation\\特效\\匕首\\匕首.prefab";
            folder = ECacheFolder.道具夹;
            scale = 0.5f;
        }
    }
}

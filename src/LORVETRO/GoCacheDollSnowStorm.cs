/*
 * Configures a GoCache with the doll snowstorm particle prefab path and the 娃娃夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 娃娃暴风雪缓存
    /// </summary>
    public class GoCacheDollSnowStorm : GoCache
    {
        public GoCacheDollSnowStorm ()
        {
            path = "Animation\\特效\\Particle\\娃娃B2暴风雪.prefab";
            folder = ECacheFolder.娃娃夹;
        }
    }
}

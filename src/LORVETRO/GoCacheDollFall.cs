/*
 * Configures a GoCache with the doll landing particle prefab path and the 娃娃夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 娃娃落地缓存
    /// </summary>
    public class GoCacheDollFall : GoCache
    {
        public GoCacheDollFall ()
        {
            path = "Animation\\特效\\Particle\\娃娃落地.prefab";
            folder = ECacheFolder.娃娃夹;
        }
    }
}

/*
 * Configures a GoCache with the doll falling particle prefab path and the 娃娃夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 娃娃落下缓存
    /// </summary>
    public class GoCacheDollDrop : GoCache
    {
        public GoCacheDollDrop ()
        {
            path = "Animation\\特效\\Particle\\娃娃A3坠落.prefab";
            folder = ECacheFolder.娃娃夹;
        }
    }
}

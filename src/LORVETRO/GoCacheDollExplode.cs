/*
 * Configures a GoCache with the doll explosion particle prefab path and the 娃娃夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 娃娃爆炸缓存
    /// </summary>
    public class GoCacheDollExplode : GoCache
    {
        public GoCacheDollExplode ()
        {
            path = "Animation\\特效\\Particle\\娃娃爆炸.prefab";
            folder = ECacheFolder.娃娃夹;
        }
    }
}

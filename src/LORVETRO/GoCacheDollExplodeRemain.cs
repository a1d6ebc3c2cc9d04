/*
 * Configures a GoCache with the doll explosion remains particle prefab path and the 娃娃夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 娃娃爆炸残留缓存
    /// </summary>
    public class GoCacheDollExplodeRemain : GoCache
    {
        public GoCacheDollExplodeRemain ()
        {
            path = "Animation\\特效\\Particle\\娃娃A2火焰.prefab";
            folder = ECacheFolder.娃娃夹;
        }
    }
}

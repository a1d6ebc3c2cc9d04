/*
 * Configures a GoCache with the mouse-hole explosion particle prefab path and the 物理夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 鼠洞爆炸缓存
    /// </summary>
    public class GoCacheExplodeMouseDoor : GoCache
    {
        public GoCacheExplodeMouseDoor ()
        {
            path = "Animation\\特效\\Particle\\爆炸鼠洞.prefab";
            folder = ECacheFolder.物理夹;
        }
    }
}

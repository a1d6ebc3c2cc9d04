/*
 * Configures a GoCache with the thunder-ball link particle prefab path and the 物理夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 雷球连线缓存
    /// </summary>
    public class GoCacheLineThunder : GoCache
    {
        public GoCacheLineThunder ()
        {
            path = "Animation\\特效\\Particle\\雷球连线.prefab";
            folder = ECacheFolder.物理夹;
        }
    }
}

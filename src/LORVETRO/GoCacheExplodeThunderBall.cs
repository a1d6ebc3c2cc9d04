/*
 * Configures a GoCache with the thunder-ball explosion particle prefab path and the 物理夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 雷球爆炸缓存
    /// </summary>
    public class GoCacheExplodeThunderBall : GoCache
    {
        public GoCacheExplodeThunderBall ()
        {
            path = "Animation\\特效\\Particle\\爆炸雷球.prefab";
            folder = ECacheFolder.物理夹;
        }
    }
}

/*
 * Configures a GoCache with the charging-ant explosion prefab path, the 物理夹 folder and scale 0.6.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 爆炸冲锋蚁缓存
    /// </summary>
    public class GoCacheExplodeAnt : GoCache
    {
        public GoCacheExplodeAnt ()
        {
            path = "Animation\\特效\\爆炸\\爆炸冲锋蚁.prefab";
            folder = ECacheFolder.物理夹;
            scale = 0.6f;
        }
    }
}

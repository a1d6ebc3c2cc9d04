/*
 * Configures a GoCache with the medicine bottle explosion prefab path and the 物理夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 药瓶爆炸缓存
    /// </summary>
    public class GoCacheExplodeMedicalBottle : GoCache
    {
        public GoCacheExplodeMedicalBottle ()
        {
            path = "Animation\\特效\\爆炸\\药瓶爆炸.prefab";
            folder = ECacheFolder.物理夹;
        }
    }
}

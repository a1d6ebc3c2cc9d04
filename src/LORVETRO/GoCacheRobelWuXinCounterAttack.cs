/*
 * Configures a GoCache with the Robel counterattack effect prefab path and the 罗贝尔夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 罗贝尔无心反击缓存
    /// </summary>
    public class GoCacheRobelWuXinCounterAttack : GoCache
    {
        public GoCacheRobelWuXinCounterAttack ()
        {
            path = "Animation\\特效\\无心反击\\无心反击.prefab";
            folder = ECacheFolder.罗贝尔夹;
        }
    }
}

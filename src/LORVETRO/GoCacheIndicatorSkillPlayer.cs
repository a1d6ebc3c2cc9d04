/*
 * Configures a GoCache with the player skill area UI prefab path and the UI夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 玩家技能区缓存
    /// </summary>
    public class GoCacheIndicatorSkillPlayer : GoCache
    {
        public GoCacheIndicatorSkillPlayer ()
        {
            path = "Animation\\UI\\玩家技能区.prefab";
            folder = ECacheFolder.UI夹;
        }
    }
}

/*
 * Configures a GoCache with the enemy skill area UI prefab path and the UI夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 怪物技能区缓存
    /// </summary>
    public class GoCacheIndicatorSkillEnemy : GoCache
    {
        public GoCacheIndicatorSkillEnemy ()
        {
            path = "Animation\\UI\\怪物技能区.prefab";
            folder = ECacheFolder.UI夹;
        }
    }
}

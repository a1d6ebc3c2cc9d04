/*
 * Death state for the sword-man. The constructor sets four base-class flags for this enemy's death
 * handling. On start it increments a defeat counter in the scene's open data. On the first and
 * second defeat it adds a strengthen for a skill of the 红莲 player, shows a tip naming that skill
 * and records an achievement. The motion is a kneel instead of death while allowAttackPeriod2 is
 * false.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 影剑士死亡状态
    /// </summary>
    public class SwordmanStateDead : EnemyStateDead
    {
        private SwordMan swordMan;

        public SwordmanStateDead(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            swordMan = (SwordMan)character;
            reduceOrder = false;
            colliderFlag = true;
            disableEnemy = false;
            showDustFlag = true;
        }

        public override void OnStart()
        {
            base.OnStart();
            // The increment comes before the switch, so the first defeat reads 1.
            sceneProxy.OpenData.swordManDeadTime++;
            PlayerInfo playerInfo = sceneProxy.GetPlayerInfo(EPlayerId.红莲);
            int skillId = 0;
            EAchievement achievement = EAchievement.None;
            // A third or later defeat matches no case: skillId stays 0 and achievement stays None,
            // so neither block below runs.
            switch (sceneProxy.OpenData.swordManDeadTime)
            {
                case 1:            
                    skillId = 201;
                    playerInfo.skill.AddStrengthen(skillId);
                    achievement = EAchievement.击败剑客;
                    break;
                case 2:
                    skillId = 203;
                    playerInfo.skill.AddStrengthen(skillId);
                    achievement = EAchievement.第二次击败剑客;
                    break;
            }

            if (skillId > 0)
            {
               string text = LocalizationService.GetUIText(EUIString.X强化, LocalizationService.GetSkillName(skillId));
               Game.Get().SendNotification("CV_TIPTEXT_SHOW", text, null);
            }

            if (achievement != EAchievement.None)
            {
                SaveService.UpdateAchievement(achievement);
            }
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.死亡;
            // Kneel when the second phase is not allowed, death otherwise.
            if (!swordMan.allowAttackPeriod2)
            {
                motion = EMotion.跪地;
            }
            enemy.PlayMotion(motion);
            CheckToriSeparation();
        }
    }
}

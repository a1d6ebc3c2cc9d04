/*
 * Death state for Hardwin that shows dust and, on start, grants a skill upgrade and an
 * achievement.
 */
using UnityEngine;

namespace LORVETRO
{
    public class HardwinStateDead : EnemyStateDead
    {
        public HardwinStateDead(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            showDustFlag = true;
        }

        public override void OnStart()
        {
            base.OnStart();
            var player = sceneProxy.GetPlayerInfo(EPlayerId.浮叶);
            // Skill 232 is strengthened, and a tip naming it is shown, only when player info for
            // EPlayerId.浮叶 exists. The achievement update below runs either way.
            if (player != null)
            {
                var skillId = 232;
                player.skill.AddStrengthen(skillId);
                var tip = LocalizationService.GetUIText(EUIString.X强化, LocalizationService.GetSkillName(skillId));
                Stars.Game.Get().SendNotification("CV_TIPTEXT_SHOW", tip);
            }

            SaveService.UpdateAchievement(EAchievement.击败哈德温);
        }
    }
}

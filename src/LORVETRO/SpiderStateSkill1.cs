/*
 * Spider skill-1 state that plays a start sound and a direction-based skill motion. Instead of the
 * base harm handling, it adds the 剧毒 buff with value 1 to each player among the hit targets.
 */
using Stars;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 蜘蛛技能1状态
    /// </summary>
    public class SpiderStateSkill1 : EnemyStateSkill1
    {
        public SpiderStateSkill1(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            AudioSystem.Get().PlayClipByVolumePercent(589u, 1.0f);
        }

        protected override void HandleHarm(List<Character> hitTargetList)
        {
            // base.HandleHarm is not called, so only the buff step below runs for this skill's
            // hits.
            foreach (Character hitTarget in hitTargetList)
            {
                if (FTHelper.IsPlayer(hitTarget.CharacterId))
                {
                    ((Player)hitTarget).AddBuff(EBuff.剧毒, roleCharacter, 1);
                }
            }
        }

        // 动作控制
        public override void OnMotion()
        {
            // Only the four diagonal directions choose a motion; any other direction leaves None
            // and nothing is played.
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能1;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能1;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}

/*
 * Sword-man 明神射法 state: it plays a sound on start and a direction-based skill-5 motion.
 */
using Stars;

namespace LORVETRO
{
    /// <summary>
    /// 影剑士明神射法
    /// </summary>
    public class SwordmanStateMingShenSheFa : SwordmanStateCombat
    {
        public SwordmanStateMingShenSheFa(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            AudioSystem.Get().PlayClipByVolumePercent(596u, 1.0f);
        }


        // 动作控制
        public override void OnMotion()
        {
            // Only the four diagonal directions choose a motion; any other direction plays
            // nothing.
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能5;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能5;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}

/*
 * Sword-man state for the two-shot combo that only chooses the direction-based 技能2_1 motion,
 * leaving all other behaviour to the sword-man combat base.
 */
namespace LORVETRO
{
    /// <summary>
    /// 影剑士连续射击使用状态
    /// </summary>
    public class SwordmanStateSheFaErLian : SwordmanStateCombat
    {
        public SwordmanStateSheFaErLian(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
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
                    motion = EMotion.斜上技能2_1;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能2_1;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}

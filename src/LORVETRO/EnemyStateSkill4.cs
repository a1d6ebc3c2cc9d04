/*
 * Fourth skill state of an enemy: it keeps EnemyStateCombat's behaviour and only chooses the
 * animation, mapping the facing direction to one of five 技能4 clips.
 */
namespace LORVETRO
{
    public class EnemyStateSkill4 : EnemyStateCombat
    {
        public EnemyStateSkill4(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            // Paired diagonals and 向左/向右 share a clip, so eight directions need five motions; an
            // unmatched direction leaves None and plays nothing.
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能4;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能4;
                    break;
                case EDirection.向上:
                    motion = EMotion.正上技能4;
                    break;
                case EDirection.向下:
                    motion = EMotion.正下技能4;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.左右技能4;
                    break;
                default:
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}

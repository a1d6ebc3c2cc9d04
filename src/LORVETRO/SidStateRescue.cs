/*
 * Plays the rescue motion that matches the hero's eight-way facing. It adds no hit handling of its
 * own on top of HeroStateCombat.
 */
using LORVETRO;

namespace LORVETRO
{
    /// <summary>
    /// 救援
    /// </summary>
    public class SidStateRescue : HeroStateCombat
    {
        public SidStateRescue(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        /// <summary>
        /// The upper and lower diagonals share one clip each, and straight down uses the _1
        /// variant. Left and right share 横, and any other direction plays nothing.
        /// </summary>
        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.攻击_救援_上;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.攻击_救援_下;
                    break;
                case EDirection.向上:
                    motion = EMotion.攻击_救援;
                    break;
                case EDirection.向下:
                    motion = EMotion.攻击_救援_下_1;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.攻击_救援_横;
                    break;
            }
            
            if(motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}

/*
 * Hit-reaction state for 米斯蒂. It moves to the next state only if the hit is not fatal, and plays a
 * hit animation only for diagonal facings. This override does not call BeAttackedMove.
 */
using UnityEngine;

namespace LORVETRO
{
    public class MiSiTeStateBeAttack : StateBeAttack
    {
        public MiSiTeStateBeAttack(RoleCharacter character, ERoleState roleState):base(character,roleState)
        {

        }

        public override void NextState()
        {
            // A fatal hit stops any move to a next state.
            if(!roleCharacter.CheckDie(beAttackParam.attacker))
            {
                base.NextState();
            }
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            // Only the four diagonal directions have a hit motion; other facings play nothing.
            switch(roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上被攻击;
                    break;

                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下被攻击;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}

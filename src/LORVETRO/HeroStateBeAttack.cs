/*
 * Hit-reaction state for the hero. It plays a hit animation for the facing and applies knockback,
 * except when the hero was backing. After the hit it returns to backing if that was the previous
 * state, or lets the base pick the next state; if the hit kills the hero, it picks none.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 主角-被击状态
    /// </summary>
    public class HeroStateBeAttack : StateBeAttack
    {
        public HeroStateBeAttack(RoleCharacter character, ERoleState roleState):base(character,roleState)
        {

        }

        protected override void BeAttackedMove()
        {
            // No knockback is applied while the hero was in the backing state.
            if (lastState != ERoleState.背击)
            {
                base.BeAttackedMove();
            }
        }

        public override void NextState()
        {
            // Nothing moves on when CheckDie reports death for this attacker.
            if (!roleCharacter.CheckDie(beAttackParam.attacker))
            {
                if (lastState == ERoleState.背击)
                {
                    // Restores the backing state, so a hit during backing resumes it afterward.
                    nextState = lastState;
                }
                base.NextState();
            }
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上被攻击;
                    break;

                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下被攻击;
                    break;

                case EDirection.向上:
                    motion = EMotion.正上被攻击;
                    break;

                case EDirection.向下:
                    motion = EMotion.正下被攻击;
                    break;

                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.左右被攻击;
                    break;
            }

            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }

            // Knockback starts together with the hit animation.
            BeAttackedMove();
        }
    }
}

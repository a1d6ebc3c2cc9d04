/*
 * Handles the hit reaction: plays a direction-based hit motion and knockback. When it ends, a
 * character at 1 HP or less that did not come from the down state, and cannot use a 萌布朗 snack,
 * goes down and triggers a fear murmur. A hit that interrupted 疾风 resumes 疾风.
 */
using UnityEngine;

namespace LORVETRO
{
    public class ToriStateBeAttack : StateBeAttack
    {
        private ShiLing shiLing;
        public ToriStateBeAttack(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            shiLing = (ShiLing)character;
        }

        public override void NextState()
        {
            // The conditions are checked in order, so UseSnack is tried only when the first two
            // hold. A successful snack prevents going down.
            if (shiLing.info.attr.HP <= 1 && lastState != ERoleState.倒地 && (!shiLing.UseSnack(EItemId.萌布朗)))
            {
                shiLing.SetSequentState(ERoleState.倒地);
                GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.托莉血量低害怕);
                return;
            }

            // Setting nextState before the base call makes the interrupted 疾风 resume.
            if (lastState == (ERoleState)RoleStateShiLing.疾风)
            {
                nextState = lastState;
            }

            base.NextState();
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

            // Knockback is applied after the hit motion starts.
            this.BeAttackedMove();
        }
    }
}

/*
 * A hit-reaction state. It receives a BeAttackParam through OnParam, plays the 被攻击 motion and
 * pushes the character away from the attacker's position. After attackDuration it calls NextState.
 * ExtendState lets a new hit restart the timer without leaving the state.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 被敌人攻击状态（整个被攻击状态的动作时间是重新计时）
    /// </summary>
    public class StateBeAttack : StateCombat
    {
        protected BeAttackParam beAttackParam;
        public StateBeAttack(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);

            showDebugInfo = false;
            OnParam = (data) =>
            {
                beAttackParam = (BeAttackParam)data[0];
            };
        }

        /// <summary>
        /// Used for a fresh hit while already in this state. Swapping in the new parameters and
        /// zeroing timeCount makes the reaction last a full attackDuration again from this moment.
        /// </summary>
        public void ExtendState(BeAttackParam beAttackParam)
        {
            this.beAttackParam = beAttackParam;
            timeCount = 0;
        }

        public override void OnMotion()
        {
            roleCharacter.PlayMotion(EMotion.被攻击, 1f);
            BeAttackedMove();
        }

        protected virtual void BeAttackedMove()
        {
            // A push-back of 0 or less skips the move. The direction is taken from the attacker's
            // transform position.
            float moveLen = beAttackParam.beAttackedMove;
            if (moveLen > 0)
            {
                //被攻击-后退
                roleCharacter.BeAttackMove(beAttackParam.attacker.transform.position, moveLen);
            }
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            // attackData is the reacting character's own data for this state, so its
            // attackDuration sets how long the reaction lasts before moving on.
            if (timeCount > attackData.attackDuration)
            {
                timeCount = 0;
                NextState();
            }
        }

    }
}

/*
 * A dash-then-strike state. OnStart faces the target and captures its position, or falls back to
 * Idle when there is none. DashToTargetFront runs a coroutine that moves the character in straight
 * per-frame steps to a point frontLen short of the target. A map block ends the dash in Idle.
 * Otherwise the character faces the target again, attackAngle is refreshed and DashAttackMotion is
 * called; this class leaves DashAttackMotion empty for subclasses to fill.
 */
using System.Collections;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 冲刺状态攻击-如果场景暂停但是是按住冲刺的角色也不会暂停
    /// </summary>
    public class StateDashAttack : StateCombat
    {
        protected Vector3 dashTargetPos;
        protected float dashSpeed = 20;
        protected float dashDistance;
        protected float frontLen = 0.5f;
        /// <summary>
        /// Set when a movie is running at start. It lets the coroutine keep moving while
        /// FTConfig.stopTimeFlag is set.
        /// </summary>
        protected bool ignoreStopTime;
        public StateDashAttack(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
        }

        public override void OnStart()
        {
            // Facing comes before base.OnStart, which reads the target angle into attackAngle.
            FaceAttackTarget();
            base.OnStart();
            if (FTConfig.IsMovieRunning)
            {
                ignoreStopTime = true;
            }
            Vector3? tPos = roleCharacter.GetTargetPos();
            if (tPos != null)
            {
                dashTargetPos = tPos.Value;
            }
            else
            {
                Idle();
            }
        }

        protected virtual void DashAttackMotion()
        {
        }

        protected void DashToTargetFront()
        {
            Vector3 startPos = roleCharacter.transform.position;
            Vector3 normalDir = (dashTargetPos - startPos).normalized;
            // The dash stops frontLen short of the target. For example, a target 3.5 away gives a
            // dash of 3 at speed 20, taking 0.15, with a velocity of 20 along the direction. A
            // target closer than frontLen skips the move and strikes in place.
            dashDistance = Vector3.Distance(startPos, dashTargetPos) - frontLen;
            if (dashDistance < 0)
            {
                DashAttackMotion();
            }
            else
            {
                Vector3 finalPos = startPos + normalDir * dashDistance;
                float moveTime = dashDistance / dashSpeed;
                Vector3 angleMove = (finalPos - startPos) / moveTime;
                roleCharacter.StartCoroutine(IEDash(angleMove, moveTime));
            }
        }

        protected IEnumerator IEDash(Vector3 angleMove, float moveTime)
        {
            float dashTime = 0;
            bool hasBlock = false;
            while (dashTime < moveTime)
            {
                // The coroutine yields first, so each step uses the next frame's deltaTime.
                yield return null;
                // Time only advances when it is not held, or when the dash began during a movie.
                // Otherwise the loop just waits frame by frame.
                if (ignoreStopTime || !FTConfig.stopTimeFlag)
                {
                    dashTime += Time.deltaTime;
                    Vector3 currentPos = roleCharacter.transform.position;
                    Vector3 newPos = currentPos + angleMove * Time.deltaTime;
                    // A blocked step ends the loop at once, and the dash finishes in Idle.
                    if (!FTGraphic.CheckMapRangeBlock(roleCharacter, currentPos, newPos))
                    {
                        hasBlock = DashMove(newPos);
                    }
                    else
                    {
                        hasBlock = true;
                        break;
                    }
                }
            }

            // hasBlock is overwritten on every step, so only the last DashMove result or a map
            // block decides this branch.
            if (hasBlock)
            {
                Idle();
            }
            else if (!roleCharacter.isDead)
            {
                if (FaceAttackTarget())
                {
                    attackAngle = roleCharacter.GetTargetAngle(null);
                }
                DashAttackMotion();
            }
        }

        /// <summary>
        /// The default move places the character and reports no block. An override returns true to
        /// signal a block.
        /// </summary>
        protected virtual bool DashMove(Vector3 newPos)
        {
            roleCharacter.transform.position = newPos;
            return false;
        }

    }
}

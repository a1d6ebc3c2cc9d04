/*
 * Moves an AI role toward its chosen target until it is within attack range. Every timeInterval
 * the target is taken from the attack target or, when aiType is 支援, from SupportTarget. HandleNear
 * then either moves toward a point just inside attack range or stops once in range. If there is no
 * target, or the move request fails, the role switches attack target and returns to EAIState.静止.
 */
using UnityEngine;

namespace LORVETRO
{
    public class AINear : AIBehaviour
    {

        protected bool  closeFlag;
        protected float timeInterval = 0.5f;
        public EAIPolicyType aiType = EAIPolicyType.攻击;

        public AINear(RoleCharacter roleCharacter)
        {
            behaviour = EAIState.靠近;
            aiRole = roleCharacter;
            aiRole.AddAI(behaviour, this);
        }

        public override void OnStart()
        {
            base.OnStart();
            // Because the check uses >=, starting the counter at the interval lets the first
            // MyUpdate check run at once. Clearing closeFlag stops an earlier failure from ending
            // the new approach.
            timeCount = timeInterval;
            closeFlag = false;
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            if (timeCount >= timeInterval)
            {
                timeCount = 0;
                Vector3? targetPos = null;
                switch (aiType)
                {
                    case EAIPolicyType.攻击:
                        targetPos = aiRole.GetTargetPos();
                        break;
                    case EAIPolicyType.支援:
                        if (aiRole.SupportTarget != null)
                        {
                            targetPos = aiRole.SupportTarget.transform.position;
                        }
                        break;
                }
                if (targetPos != null)
                {
                    HandleNear((Vector3)targetPos);
                }
                else
                {
                    closeFlag = true;
                }
                if (closeFlag)
                {
                    aiRole.ChangeATKTarget();
                    aiRole.SetAI(EAIState.静止);
                }
            }
        }

        protected virtual void HandleNear(Vector3 targetPos)
        {
            Vector3 curPos = aiRole.transform.position;
            if (Vector3.Distance(curPos, targetPos) > aiRole.aiPolicy.attackRange)
            {
                Vector3 dirVec = (curPos - targetPos).normalized;
                // The stop point lies on the line from the target to the role, at attackRange
                // minus one bottom radius from the target. With range 2 and radius 0.3, that is
                // 1.7.
                Vector3 refPos = targetPos + dirVec * (aiRole.aiPolicy.attackRange - roleBottomRadius);
                 bool dectectMoveResult = aiRole.MoveToTarget(refPos);
                 closeFlag = !dectectMoveResult;
            }
            else
            {
                aiRole.StopMoving();
            }
        }
    }
}

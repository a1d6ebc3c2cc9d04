/*
 * Keeps an AI role from crowding its target. About once per interval it measures the distance to
 * the target. Inside keepDistance, it walks back out to that distance plus a random sideways step,
 * using a move that other moves can interrupt. At or beyond keepDistance, it turns to the target,
 * stops and hands over to EAIState.静止. The constructor registers the behaviour with the role under
 * EAIState.对峙.
 */
using System;
using UnityEngine;

namespace LORVETRO
{
    public class AIConfront: AIBehaviour
    {
        private float keepDistance; // 目标与人物保持的距离
        private float timeInterval = 1f; // 人物检查是否可以移动的间隔
        
        public AIConfront(RoleCharacter roleCharacter)
        {
            behaviour = EAIState.对峙;
            aiRole = roleCharacter;
            aiRole.AddAI(behaviour, this);
            // With attackRange 3, keepDistance is 2.8, so the role backs off only while it is
            // closer than 2.8.
            keepDistance = aiRole.aiPolicy.attackRange - 0.2f;
        }

        public override void OnStart()
        {
            base.OnStart();
            // Starting timeCount at the interval rather than at zero shortens the wait before the
            // first distance check in MyUpdate.
            timeCount = timeInterval;
            if (aiRole.CharacterId == 1008 && UnityEngine.Random.Range(0, 100) < 30)
            {
                aiRole.ShowExpress(ECharacterExpress.害怕);
            }
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            if (timeCount > timeInterval)
            {
                timeCount = 0;
                Vector3? targetPos = aiRole.GetTargetPos();
                if (targetPos != null)
                {
                    Vector3 curPos = aiRole.transform.position;
                    Vector3 targetVec = (Vector3)targetPos;
                    float distance = Vector3.Distance(curPos, targetVec);
                    if (distance < keepDistance)
                    {
                        Vector3 dirVec2 = (curPos - targetVec).normalized;
                        Vector3 refPos = curPos + dirVec2 * (keepDistance - distance);
                        // The back-off direction is turned 90 or -90 degrees about z at even odds.
                        // Integer Random.Range(0, 3) gives 0, 1 or 2, so the sideways offset is 0,
                        // 2 or 4 bottom radii.
                        int flag = (UnityEngine.Random.Range(0, 100) < 50) ? 90 : -90;
                        Vector3 dest = (Quaternion.Euler(0, 0, flag) * dirVec2).normalized;
                        Vector3 hitPos = refPos + dest * UnityEngine.Random.Range(0, 3) * roleBottomRadius * 2;
                        // 采用相对移动移动,表示这个移动可以被其他移动打断
                        aiRole.MoveToTarget(hitPos, true);
                    }
                    else
                    {
                        aiRole.FaceToTarget();
                        aiRole.StopMoving();
                        aiRole.SetAI(EAIState.静止);
                    }
                }
            }
        }
    }
}

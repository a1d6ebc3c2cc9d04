/*
 * Repositions an AI role around its target. On entry it picks one of six points on an arc facing
 * the role, at most 3 units from the target, and moves there. While that move was accepted and the
 * role is 闲置, it keeps facing the target. Once more than runningInterval seconds have passed since
 * entry, it returns to EAIState.静止.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class AIPosition: AIBehaviour
    {
        protected float runningTime;
        protected bool  runningFlag;
        protected float runningInterval = 2f;

        public AIPosition(RoleCharacter roleCharacter)
        {
            behaviour = EAIState.跑位;
            aiRole = roleCharacter;
            aiRole.AddAI(behaviour, this);
        }

        public override void OnStart()
        {
            base.OnStart();
            
            runningTime = 0;
            runningFlag = false;
            Running();
        }

        private void Running()
        { 
            Vector3? targetPos = aiRole.GetTargetPos();
            if (targetPos != null)
            {
                Vector3 curPos = aiRole.transform.position;
                Vector3 dirVec = (curPos - (Vector3)targetPos).normalized;
                float distance = aiRole.aiPolicy.attackRange - 0.1f;
                if (distance > 3f)
                {
                    distance = 3f;
                }
                int count = 6;
                int tmpAngle = 30;
                // The six points are spaced 30 degrees apart and centred on the target-to-role
                // direction. startAngle is (1 - 6) * 30 / 2 = -75 in integer math, which gives
                // -75, -45, -15, 15, 45 and 75.
                var startAngle = (1 - count) * tmpAngle / 2;
                List<Vector3> vecList = new List<Vector3>();
                for (var i = 0; i < count; ++i)
                {
                    float angle = startAngle + i * tmpAngle;
                    vecList.Add((Vector3)targetPos +  distance * (Quaternion.Euler(0, 0, angle) * dirVec).normalized);
                }
                int randomIndex = UnityEngine.Random.Range(0, vecList.Count);
                // 开启移动倒计时
                runningFlag = aiRole.MoveToTarget(vecList[randomIndex]);
            }
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            runningTime += Time.deltaTime;
            if (runningTime > runningInterval)
            {
                aiRole.SetAI(EAIState.静止);
            }

            if (runningFlag && aiRole.sequentState == ERoleState.闲置)
            {
                aiRole.FaceToTarget();
            }
        }
    }
}

/*
 * Keeps an AI role trailing its followRole. Every moveInterval seconds it measures the gap to the
 * followed character. Inside the stop distance, the role stops. Outside the start distance, it
 * moves to a point two bottom radii from the followed character, on the role's own side. Between
 * the two distances, the role keeps whatever motion it already has.
 */
using UnityEngine;

namespace LORVETRO
{
    public class AIFollow: AIBehaviour
    {
        // 【因子】跟随检测距离
        protected float   followStart;
        // 【因子】跟随保持距离
        protected float   followStop;
        protected bool    moveFlag;
        // 移动间隔
        protected float   moveInterval = 0.2f;
        // 【因子】检测距离会根据距离进行修改,误差建议-1
        protected float   detectDistanceScale = 1f;
        // 【因子】停止距离会根据距离进行修改,误差建议-1
        protected float    stopDistanceScale = 1f;
        
        // 调用路径计时器
        protected float   pathTimer = 3f;
        // 调用路径间隔
        protected float   pathWaiting = 3f;

        public AIFollow(RoleCharacter roleCharacter)
        {
            behaviour = EAIState.跟随;
            aiRole = roleCharacter;
            aiRole.AddAI(behaviour, this);
            // Both distances come from table values offset by 4 and scaled by 0.275. A table value
            // of 2 gives 0.275 * 6 = 1.65.
            followStart = 0.275f * (4f + Stars.SingletonMonoBehaviour<TableService>.Instance.GetFollowDetectDistance());
            followStop = 0.275f * (4f + Stars.SingletonMonoBehaviour<TableService>.Instance.GetFollowDistance());
        }

        public override void MyUpdate()
        {
            // The timer is checked against moveInterval, so Follow runs about every 0.2 seconds.
            // Because pathTimer starts at 3, the first update already calls it.
            pathTimer += Time.deltaTime;
            if (pathTimer > moveInterval)
            {
                pathTimer = 0f;
                Follow(aiRole.followRole);
            }
        }

        protected virtual void Follow(Character aimCharacter)
        {
            moveFlag = false;
            if (aimCharacter != null)
            {
                Vector3 curPos = aiRole.transform.position;
                Vector3 aimVec = aimCharacter.transform.position;
                float distance = Vector3.Distance(curPos, aimVec);
                if (distance < followStop * stopDistanceScale)
                {
                    aiRole.StopMoving();
                }
                else if (distance > followStart * detectDistanceScale)
                {
                    Vector3 dirVec = (curPos - aimVec).normalized;
                    Vector3 refPos = aimVec + dirVec * roleBottomRadius * 2;
                    aiRole.MoveToTarget(refPos); // 该移动优先级较低，建议使用该方法
                }
            }
        }
    }
}

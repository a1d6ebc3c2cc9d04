/*
 * Moves a crow between the points in crow.targetPosList. OnStart places it on a random point and
 * MyUpdate counts idle time. When the count reaches the interval, CheckMove sends the crow to a
 * different random point. While idle, the crow also plays 受击 once after one idle second, as a
 * small motion between moves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace LORVETRO
{
    /// <summary>
    /// 乌鸦闲逛
    /// </summary>
    public class CrowAIWander : AIWander
    {
        private Crow crow;
        private float timeCheckMove;
        private float timeCheckInterval;
        private int currentPosIndex;
        private bool allowLittleMotion = true;//允许小动作

        public CrowAIWander(RoleCharacter roleCharacter) : base(roleCharacter)
        {
            crow = (Crow)roleCharacter;
        }

        public override void OnStart()
        {
            base.OnStart();
            // Random.Range with int arguments excludes the max, so the interval is a whole number
            // from 10 to 14 seconds. The starting count is a float from 0 up to the interval, so
            // crows don't all move in step.
            timeCheckInterval = UnityEngine.Random.Range(10, 15);
            timeCheckMove = UnityEngine.Random.Range(0, timeCheckInterval);
            currentPosIndex = UnityEngine.Random.Range(0, crow.targetPosList.Count);
            var theFirPos = (Vector3)crow.targetPosList[currentPosIndex].V2;
            theFirPos.z = FTConfig.mapZ;
            crow.transform.position = theFirPos;
        }

        public override void MyUpdate()
        {
            // Only idle time is counted, so time spent moving doesn't shorten the wait. For
            // example, an interval of 12 with a start of 4.5 gives the first move after 7.5 idle
            // seconds.
            if (timeCheckMove >= timeCheckInterval)
            {
                CheckMove();
                timeCheckMove = 0;
            }
            if (aiRole.sequentState == ERoleState.闲置)
            {
                timeCheckMove += Time.deltaTime;
                // If the random start count is already above 1, the small motion fires on the
                // first idle frame.
                if (allowLittleMotion && timeCheckMove > 1f)
                {
                    allowLittleMotion = false;
                    aiRole.SetSequentState(ERoleState.受击);
                }
            }
        }

        void CheckMove()
        {
            if (aiRole.sequentState == ERoleState.闲置)
            {
                // Collects every index except the current one, so the next point always differs;
                // with points 0, 1 and 2 and current 1, the pick is 0 or 2.
                List<int> targetIndex = new List<int>();
                for (int i = 0; i < crow.targetPosList.Count; i++)
                {
                    if (i != currentPosIndex)
                    {
                        targetIndex.Add(i);
                    }
                }
                int randomNum = UnityEngine.Random.Range(0, targetIndex.Count);
                currentPosIndex = targetIndex[randomNum];
                Vector3 targetPos = (Vector3)crow.targetPosList[currentPosIndex].V2;
                targetPos.z = FTConfig.mapZ;
                aiRole.SetSequentState(ERoleState.移动, targetPos);
                allowLittleMotion = true;
            }
        }
    }
}

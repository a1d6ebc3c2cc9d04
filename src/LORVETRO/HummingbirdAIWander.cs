/*
 * Moves a hummingbird between the points in hummingbird.targetPosList. OnStart puts it on a random
 * point at map depth FTConfig.mapZ. MyUpdate adds time only while the role is idle, and once the
 * total reaches the interval, CheckMove orders a 移动 to another point. The counter restarts after
 * each check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace LORVETRO
{
    public class HummingbirdAIWander : AIWander
    {
        private Hummingbird hummingbird;
        private float timeCheckMove;
        private float timeCheckInterval;
        private int currentPosIndex;

        public HummingbirdAIWander(RoleCharacter roleCharacter) : base(roleCharacter)
        {
            hummingbird = (Hummingbird)roleCharacter;
        }
        public override void OnStart()
        {
            base.OnStart();
            // The int overload excludes 15, so the interval is 10 to 14 seconds. The float start
            // offset spreads the first move over that span.
            timeCheckInterval = UnityEngine.Random.Range(10, 15);
            timeCheckMove = UnityEngine.Random.Range(0, timeCheckInterval);
            currentPosIndex = UnityEngine.Random.Range(0, hummingbird.targetPosList.Count);
            var theFirPos = (Vector3)hummingbird.targetPosList[currentPosIndex].V2;
            theFirPos.z = FTConfig.mapZ;
            hummingbird.transform.position = theFirPos;
        }
        public override void MyUpdate()
        {
            // The check sits before the increment, so a move is issued on the frame after the idle
            // total crosses the interval.
            if (timeCheckMove >= timeCheckInterval)
            {
                CheckMove();
                timeCheckMove = 0;
            }
            if (aiRole.sequentState == ERoleState.闲置)
            {
                timeCheckMove += Time.deltaTime;
            }
        }

        void CheckMove()
        {
            if (aiRole.sequentState == ERoleState.闲置)
            {
                // Every index but the current one is a candidate, so the bird never picks the
                // point it is standing on; for example, current 2 out of 0 to 3 leaves 0, 1 or 3.
                List<int> targetIndex = new List<int>();
                for (int i = 0; i < hummingbird.targetPosList.Count; i++)
                {
                    if (i != currentPosIndex)
                    {
                        targetIndex.Add(i);
                    }
                }
                int randomNum = UnityEngine.Random.Range(0, targetIndex.Count);
                currentPosIndex = targetIndex[randomNum];
                Vector3 targetPos = (Vector3)hummingbird.targetPosList[currentPosIndex].V2;
                targetPos.z = FTConfig.mapZ;
                aiRole.SetSequentState(ERoleState.移动, targetPos);
            }
        }
    }
}

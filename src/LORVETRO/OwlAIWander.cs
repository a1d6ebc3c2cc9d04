/*
 * Moves an owl between the points in owl.targetPosList. OnStart places it on a random point.
 * MyUpdate sums idle time, and when the sum reaches the interval, CheckMove issues a 移动 to a
 * different point. Time spent moving or in other states does not count toward the next move.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace LORVETRO
{
    /// <summary>
    /// 猫头鹰闲逛
    /// </summary>
    public class OwlAIWander : AIWander
    {
        private Owl owl;
        private float timeCheckMove;
        private float timeCheckInterval;
        private int currentPosIndex;

        public OwlAIWander(RoleCharacter roleCharacter) : base(roleCharacter)
        {
            owl = (Owl)roleCharacter;
        }
        public override void OnStart()
        {
            base.OnStart();
            // The int overload excludes 8, so the wait is 5, 6 or 7 idle seconds, shorter than the
            // crow's or the hummingbird's.
            timeCheckInterval = UnityEngine.Random.Range(5, 8);
            timeCheckMove = UnityEngine.Random.Range(0, timeCheckInterval);
            currentPosIndex = UnityEngine.Random.Range(0, owl.targetPosList.Count);
            var theFirPos = (Vector3)owl.targetPosList[currentPosIndex].V2;
            theFirPos.z = FTConfig.mapZ;
            owl.transform.position = theFirPos;
        }
        public override void MyUpdate()
        {
            // The counter is zeroed even when CheckMove finds the role not idle, so a missed move
            // waits a full new interval.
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
                // Every index except the current one becomes a candidate, which guarantees the owl
                // changes perch; with four points and current 0, it picks 1, 2 or 3.
                List<int> targetIndex = new List<int>();
                for (int i = 0; i < owl.targetPosList.Count; i++)
                {
                    if (i != currentPosIndex)
                    {
                        targetIndex.Add(i);
                    }
                }
                int randomNum = UnityEngine.Random.Range(0, targetIndex.Count);
                currentPosIndex = targetIndex[randomNum];
                Vector3 targetPos = (Vector3)owl.targetPosList[currentPosIndex].V2;
                targetPos.z = FTConfig.mapZ;
                aiRole.SetSequentState(ERoleState.移动, targetPos);
            }
        }
    }
}

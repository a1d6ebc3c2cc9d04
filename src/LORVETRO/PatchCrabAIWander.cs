/*
 * Moves a crab between the points in crab.targetPosList. OnStart sets it on a random point at
 * depth FTConfig.mapZ. MyUpdate accumulates idle time, and each time the interval is reached,
 * CheckMove starts a 移动 to another point. The timer then restarts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace LORVETRO
{
    /// <summary>
    /// 螃蟹闲逛
    /// </summary>
    public class PatchCrabAIWander : AIWander
    {
        private PatchCrab crab;
        private float timeCheckMove;
        private float timeCheckInterval;
        private int currentPosIndex;

        public PatchCrabAIWander(RoleCharacter roleCharacter) : base(roleCharacter)
        {
            crab = (PatchCrab)roleCharacter;
        }
        public override void OnStart()
        {
            base.OnStart();
            // The int overload excludes 5, so the crab waits 3 or 4 idle seconds, the shortest
            // interval among these wanderers.
            timeCheckInterval = UnityEngine.Random.Range(3, 5);
            // The random start offset makes crabs spawned together start moving at different
            // moments.
            timeCheckMove = UnityEngine.Random.Range(0, timeCheckInterval);
            currentPosIndex = UnityEngine.Random.Range(0, crab.targetPosList.Count);
            var theFirPos = (Vector3)crab.targetPosList[currentPosIndex].V2;
            theFirPos.z = FTConfig.mapZ;
            crab.transform.position = theFirPos;
        }
        public override void MyUpdate()
        {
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
                // The current index is left out, so the destination always differs from the
                // present point; for example, current 1 among 0, 1 and 2 gives 0 or 2.
                List<int> targetIndex = new List<int>();
                for (int i = 0; i < crab.targetPosList.Count; i++)
                {
                    if (i != currentPosIndex)
                    {
                        targetIndex.Add(i);
                    }
                }
                int randomNum = UnityEngine.Random.Range(0, targetIndex.Count);
                currentPosIndex = targetIndex[randomNum];
                Vector3 targetPos = (Vector3)crab.targetPosList[currentPosIndex].V2;
                targetPos.z = FTConfig.mapZ;
                aiRole.SetSequentState(ERoleState.移动, targetPos);
            }
        }
    }
}

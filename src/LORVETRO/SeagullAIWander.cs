/*
 * Makes a seagull cross the map. After each idle interval, it is placed at a random x on one side
 * and runs a two-point path to the mirrored x on the other side. The y values come from
 * seagull.startPos and seagull.endPos.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace LORVETRO
{
    public class SeagullAIWander : AIWander
    {
        private float timeCheckMove;
        private float timeCheckInterval;
        private Seagull seagull;
        public SeagullAIWander(RoleCharacter roleCharacter) : base(roleCharacter)
        {
            seagull = (Seagull)roleCharacter;
            timeCheckInterval = UnityEngine.Random.Range(5, 8);
            // The start count can be as low as -2, so the first crossing can wait up to the
            // interval plus 2 idle seconds.
            timeCheckMove = UnityEngine.Random.Range(-2, timeCheckInterval);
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
                Vector3 firstPos = seagull.startPos;
                int right = UnityEngine.Random.Range(0, 100) >= 50 ? 1 : -1;
                var moveRange = seagull.moveRange;
                // moveRange is raised to at least 15 so that Random.Range(10, moveRange) keeps a
                // span above 10. For example, side -1 with a roll of 12 gives a start x of -12 and
                // an end x of 12.
                if (moveRange < 15)
                {
                    moveRange = 15;
                }
                firstPos.x = UnityEngine.Random.Range(10, moveRange) * right;
                firstPos.z = FTConfig.mapZ;
                Vector3 nextPos = seagull.endPos;
                nextPos.x = -firstPos.x;
                nextPos.z = FTConfig.mapZ;
                // The role is teleported to the start point first, so the path begins where the
                // bird already is.
                aiRole.transform.position = firstPos;
                List<Vector3> paths = new List<Vector3>();
                paths.Add(firstPos);
                paths.Add(nextPos);
                aiRole.StartRunning(paths);
            }
        }
    }
}

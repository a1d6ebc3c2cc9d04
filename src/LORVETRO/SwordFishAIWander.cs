/*
 * Swordfish wandering that, at random intervals, teleports an idle fish to one side of the map and
 * runs it across to a mirrored point on the other side.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO {
    public class SwordFishAIWander : AIWander {
        private Vector3[] targetPosArr = new Vector3[] {
            new Vector3(16, 0, 0),
            new Vector3(-18, 0, 0)
        };

        private float timeCheckMove =0;
        private float timeCheckInterval =0;

        public SwordFishAIWander(RoleCharacter roleCharacter) : base(roleCharacter) {
            // The int overload gives 1 or 2 seconds. The float overload below starts the counter
            // between -2 and the interval, which staggers the first check (interval 2, start -1:
            // about 3 seconds).
            timeCheckInterval = UnityEngine.Random.Range(1, 3);
            timeCheckMove = UnityEngine.Random.Range(-2, timeCheckInterval);
        }

        public override void MyUpdate() {
            if (timeCheckMove >= timeCheckInterval) {
                CheckMove();
                timeCheckMove = 0;
            }
            timeCheckMove += Time.deltaTime;
        }

        private void CheckMove() {
            if (aiRole.sequentState == ERoleState.闲置) {
                // Vector3 is a struct, so changing point leaves the array entry unchanged.
                Vector3 point = targetPosArr[0];
                // Yields -1, 0 or 1, with 0 mapped to 1, so positive y is twice as likely.
                int sp = UnityEngine.Random.Range(-1, 2);
                if (sp == 0) {
                    sp = 1;
                }
                point.y = UnityEngine.Random.Range(3f, 5f) * sp;
                point.z = FTConfig.mapZ;
                Vector3 point2 = targetPosArr[1];
                // Mirrored height: with sp -1 and a roll of 4, the run goes from (16, -4) to (-18,
                // 4).
                point2.y = -point.y;
                point2.z = FTConfig.mapZ;
                aiRole.transform.position = point;
                List<Vector3> list = new List<Vector3>();
                list.Add(point);
                list.Add(point2);
                aiRole.StartRunning(list);
            }
        }
    }
}

/*
 * On entry, moves the role once to a point 2 units away, in a direction turned from the target's
 * angle by a random multiple of 45 degrees.
 */
using System;
using UnityEngine;

namespace LORVETRO
{
    public class AIElude: AIBehaviour
    {
        public AIElude(RoleCharacter roleCharacter)
        {
            behaviour = EAIState.躲避;
            aiRole = roleCharacter;
            aiRole.AddAI(behaviour, this);
        }

        public override void OnStart()
        {
            base.OnStart();
            var randomIndex = UnityEngine.Random.Range(0, 5);
            var angle = aiRole.GetTargetAngle();
            Vector3 refPos;
            // Integer Random.Range(0, 5) gives 0 to 4, so the turn is 90, 135, 180, 225 or 270
            // degrees. It is subtracted when the angle is positive and added otherwise.
            if (angle > 0)
            {
                refPos = FTGraphic.GetAnglePosOfDistance(aiRole.transform.position, angle - 90f - 45 * randomIndex, 2f);
            }
            else
            {
                refPos = FTGraphic.GetAnglePosOfDistance(aiRole.transform.position, angle + 90f + 45 * randomIndex, 2f);
            }
            aiRole.MoveToTarget(refPos);
        }
    }
}

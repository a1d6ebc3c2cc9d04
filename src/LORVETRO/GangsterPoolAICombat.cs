/*
 * Uses 技能1 on entering combat only when the angle from the role to the target, normalised to
 * 0-360, lies within shootingAngleRange. Otherwise nothing is set.
 */
using UnityEngine;

namespace LORVETRO
{
    public class GangsterPoolAICombat: AICombat
    {
        private Vector2 shootingAngleRange; 
        public GangsterPoolAICombat(RoleCharacter roleCharacter) : base(roleCharacter){}

        public override void OnStart()
        {
            base.OnStart();
            Vector3? targetPos = aiRole.GetTargetPos();
            if (targetPos != null)
            {
                Vector3 curPos = aiRole.transform.position;
                Vector3 targetVec = (Vector3)targetPos;
                float angle = FTGraphic.LineToStartXAngle(curPos, targetVec);
                // Adding 360 before the modulus maps negative angles above -360 into 0-360; for
                // example, -90 becomes 270.
                angle = (angle + 360) % 360;
                if (angle >= shootingAngleRange.x && angle <= shootingAngleRange.y)
                {
                    aiRole.SetSequentState(ERoleState.技能1);
                }
            }
        }
    }
}

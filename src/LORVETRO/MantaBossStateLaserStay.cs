/*
 * Shows the laser effect held on the target without attaching damage. On hit it places the laser
 * at the boss's assistant point and starts it with equal start and end points, 0.5 units from the
 * target's center toward the boss. The effect object is kept so OnStop can hide it when the state
 * ends.
 */
using UnityEngine;

namespace LORVETRO
{
    public class MantaBossStateLaserStay : MantaBossStateCombat
    {
        GameObject effectGo;
        public MantaBossStateLaserStay(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStop()
        {
            base.OnStop();
            // Unity's object-to-bool check is false for null or destroyed objects, so nothing is
            // hidden if no hit ever set the effect.
            if (effectGo)
            {
                effectGo.SetActive(false);
            }
        }

        public override bool HandleHit()
        {
            if (mantaBoss.ATKTarget != null)
            {
                effectGo = GoCacheService.Instance.MantaLaser;
                effectGo.transform.position = mantaBoss.roleAnima2D.GetAssistantPosition();
                effectGo.SetActive(true);

                Vector3 bossPos = mantaBoss.transform.position;
                Vector3 playerPos = mantaBoss.ATKTarget.GetCenterPos();
                // The direction points from target to boss; a boss at (0,0) and a target center at
                // (0,2) give the point (0,1.5).
                Vector3 direction = (bossPos - playerPos).normalized;
                Vector3 point = playerPos + direction * 0.5f;
                FuFenLazer laser = effectGo.GetComponent<FuFenLazer>();
                laser.Init(point, point, false);
            }
            return false;
        }

        public override void OnMotion()
        {
            mantaBoss.PlayMotion(EMotion.斜下技能0);
        }
    }
}

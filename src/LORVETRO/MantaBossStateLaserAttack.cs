/*
 * Fires the Manta boss's laser at its current attack target when the hit lands. The beam runs from
 * 1.5 to 15 units out along the line from boss to target, and damage computed at that moment is
 * attached to the beam's aim object. With no target, the hit does nothing.
 */
using UnityEngine;

namespace LORVETRO
{
    public class MantaBossStateLaserAttack : MantaBossStateCombat
    {
        public MantaBossStateLaserAttack(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }
        
        public override void OnStart()
        {
            base.OnStart();
            AudioSystem.Get().PlayClipByVolumePercent(575, 1f);
        }

        public override bool HandleHit()
        {
            if (mantaBoss.ATKTarget != null)
            {
                GameObject go = GoCacheService.Instance.MantaLaser;
                go.transform.position = mantaBoss.roleAnima2D.GetAssistantPosition();
                go.SetActive(true);
                Vector3 bossPos = mantaBoss.transform.position;
                Vector3 playerPos = mantaBoss.ATKTarget.transform.position;
                // With the boss at (0,0) and the player at (0,4), the beam spans (0,1.5) to
                // (0,15), reaching past the player.
                Vector3 direction = (playerPos - bossPos).normalized;
                Vector3 startPoint = bossPos + direction * 1.5f;
                Vector3 endPoint = bossPos + direction * 15f;
                FuFenLazer laser = go.GetComponent<FuFenLazer>();
                laser.Init(startPoint, endPoint, true);
                AttackParam param = new AttackParam(attackData.attackBuff, attackData.beAttackedMove);
                BeAttackParam beParam = mantaBoss.CalculateHarm(param);
                // The damage rides on the laser's aim object, so whatever that object touches
                // receives this precomputed hit.
                laser.aim.GetOrAddComponent<LaserAttack>().Init(beParam);
            }
            return false;
        }

        public override void OnMotion()
        {
            mantaBoss.PlayMotion(EMotion.斜下技能5);
        }
    }
}

/*
 * Combat state in which the character turns to its attack target and fires a single cached bullet
 * at it. On each hit event the bullet is moved to the animation's assistant point and aimed at the
 * target's centre. It is then launched with an attack parameter that names this character as
 * attacker, while a sound and a head word play alongside the shot.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 拜斯特射击状态
    /// </summary>
    public class BisterStateShooting : StateCombat
    {
        public BisterStateShooting(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
        }

        public override void OnStart()
        {
            // Facing is set before the base start logic runs, so the rest of the start sequence
            // sees the new direction.
            FaceAttackTarget();
            base.OnStart();
        }

        public override bool HandleHit()
        {
            GameObject shootingGo = GoCacheService.Instance.ShootingBullet;
            Vector3 shootingPos = roleCharacter.roleAnima2D.GetAssistantPosition();
            shootingGo.transform.position = shootingPos;
            Vector3 targetPos = roleCharacter.ATKTarget.GetCenterPos();
            // Angle of the line from the muzzle point to the target centre, given to the bullet as
            // its heading.
            float rotate = FTGraphic.LineToStartXAngle(shootingPos, targetPos);
            BeAttackParam mBeAttackParam = new BeAttackParam();
            mBeAttackParam.attacker = roleCharacter;
            ShootingBullet mShootingBullet = shootingGo.GetComponent<ShootingBullet>();
            mShootingBullet.Shooting(rotate, 0.5f, 3.0f, mBeAttackParam);
            AudioSystem.Get().PlayClipByVolumePercent(508u, 1.0f);
            roleCharacter.HeadWord(EHeadWord.嘣);
            return false;
        }

        // 动作控制
        public override void OnMotion()
        {
            // The same motion plays whatever the facing direction is.
            roleCharacter.PlayMotion(EMotion.斜下闲置_1, 1f);
        }
    }
}

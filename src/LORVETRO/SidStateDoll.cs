/*
 * Doll-drop aim skill for Sid, built on the aim state. It keeps the hero still and uses a cached
 * doll reticle that shows whether the aimed point is clear of blocking geometry. On release it
 * drops a cached doll at that point. AimTarget requires one bullet but consumes none; the bullet
 * is taken only when the point is clear, the shooting cooldown allows it and a doll is available,
 * otherwise just the finish pose plays.
 */
using UnityEngine;

namespace LORVETRO
{
    public class SidStateDoll : SidStateAim
    {
        //目标点是否可以放大招！！
        private bool targetIconEnable;

        public SidStateDoll( RoleCharacter character, ERoleState roleState )
        : base( character, roleState )
        {
            // The hero cannot walk while aiming this skill.
            allowMoving = false;
        }

        protected override void SetAttackData()
        {
            // Assigned before base.SetAttackData runs, so that call sees weapon item 15.
            weaponItemId = 15;
            base.SetAttackData();
        }

        protected override void DrawMotion( )
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.麦侠盾击斜上;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.麦侠盾击斜下;
                    break;
                case EDirection.向上:
                    motion = EMotion.麦侠盾击直上;
                    break;
                case EDirection.向下:
                    motion = EMotion.麦侠盾击直下;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.麦侠盾击横扫;
                    break;
            }

            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion, 1);
            }
        }

        public override void AimMotion(bool motionEnd = false)
        {
            // Once the shot is taken, aim poses stop so they cannot overwrite the finish pose.
            if (finishShooting) return;
            base.AimMotion(motionEnd);
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.麦侠盾击斜上瞄准;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.麦侠盾击斜下瞄准;
                    break;
                case EDirection.向上:
                    motion = EMotion.麦侠盾击直上瞄准;
                    break;
                case EDirection.向下:
                    motion = EMotion.麦侠盾击直下瞄准;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.麦侠盾击横扫瞄准;
                    break;
            }

            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion, 1);
            }
        }

        private void FinishMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.麦侠盾击横扫过;
                    break;
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.麦侠盾击斜上过;
                    break;
                case EDirection.向上:
                    motion = EMotion.麦侠盾击直上过;
                    break;
                case EDirection.向下:
                    motion = EMotion.麦侠盾击直下过;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.麦侠盾击斜下过;
                    break;
            }

            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion, 1);
            }
        }

        private void ShootingMotion()
        {
            // Plays the release pose, then applies recoil and controller vibration.
            FinishMotion();
            RecoilForce();
            Stars.SingletonMonoBehaviour<InputService>.Instance.Viberate();
        }

        protected override void CreateTarget()
        {
            // The reticle is a cached object reused on each aim rather than created each time.
            targetIcon = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.AimDoll;
            targetIcon.SetActive(true);
            targetAnimator = targetIcon.GetComponent<Animator>();
            // Sets the reticle's oval range to 3.
            targetIcon.GetComponent<GunTarget>().SetOvalRange(3);
            // The camera origin is recorded when the icon is created; AimMove pans relative to it.
            cameraPosOrigin = GameFacade.GetCameraMgr().cinemachineTrans.position;
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(510, 1, false);
        }

        protected override void EnableTargetIcon()
        {
            if (targetIcon == null) return;
            targetIconEnable = true;
            Vector3 pos = targetIcon.transform.position;
            // A blocking hit within 0.15 units of the reticle marks the point as invalid, and
            // AimShooting then refuses to drop.
            if (FTGraphic.CastCircleBlock((Character)null, pos, 0.15f, FTConfig.blockTagMap))
            {
                targetIconEnable = false;
            }
            
            // The two indicator children are found by name on every call, and exactly one of them
            // is shown.
            var enableIndicator = FTHelper.FindChildNode(targetIcon, "CircleIndicatorEnable");
            var disableIndicator = FTHelper.FindChildNode(targetIcon, "CircleIndicatorDisable");
            enableIndicator.gameObject.SetActive(targetIconEnable);
            disableIndicator.gameObject.SetActive(!targetIconEnable);
        }

        public override void AimTarget()
        {
            // Aiming needs one bullet available, but none is consumed here.
            if (!CheckBullet(1)) return;
            InitTarget();
            int state = targetAnimator.GetInteger("state");
            HideUI();
            if (state != 0)
            {
                // Resets the reticle animator's state parameter to 0 if it is anything else.
                targetAnimator.SetInteger("state", 0);
            }
        }

        public override void AimShooting()
        {
            // Set before the checks, so aim input is frozen even when the drop fails.
            finishShooting = true;
            bool result = targetIconEnable && CheckShootingCD();
            Doll doll = null;
            if (result)
            {
                doll = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.Doll;
                // No cached doll available counts as a failed shot.
                result = doll != null;
            }
            
            if (!result)
            {
                FinishMotion();
                return;
            }
            
            ConsumeBullet(1);
            ShootingMotion();
            Vector3 target;
            // The icon can be null after HideTarget, in which case a fresh target position is
            // computed.
            if (targetIcon)
            {
                target = targetIcon.transform.position;
            }
            else
            {
                target = GetTargetPos();
            }
            
            doll.transform.localScale = Vector3.one;//解决有时异常错误放大现象
            // The doll starts at the hero's position and is then dropped onto the target.
            doll.transform.position = roleCharacter.transform.position;
            doll.gameObject.SetActive(true);
            doll.Drop(target, (PlayerPhysics)attackData);
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(511, 1, false);
            // Tells listeners which doll was used and its load time.
            Stars.Game.Get().SendNotification("CV_SID_CD_DOLL", new object[]{doll.dollIndex, attackData.loadTime});
        }
    }
}

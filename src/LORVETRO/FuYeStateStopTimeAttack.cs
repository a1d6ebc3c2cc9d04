/*
 * Runs a stationary-turret style attack while time is stopped: the character hides its knife,
 * keeps a circle effect under its model and fires explosive knives on a fixed interval. MyUpdate
 * first waits out the attack animation, then enables combat, fires the first knife and starts the
 * back-time countdown. OnSkill then counts backTime down to Idle, refires every cooldownDuration
 * and lets joystick input slide the character inside the camera view. ChangeDirection aims by
 * mouse or nearest enemy after each move. OnMotion must run before any later ChangeDirection call,
 * because only that first call fetches the circle effect.
 */
using UnityEngine;

namespace LORVETRO
{
    public class FuYeStateStopTimeAttack : ShiLingStateCombat
    {
        /// <summary>
        /// Taken from the FuYe character. It is hidden for the whole state and shown again in
        /// OnStop.
        /// </summary>
        private FuYeKnife fuYeKnife;
        /// <summary>
        /// Seconds since the last knife in the skill phase. OnSkill compares it with
        /// attackData.cooldownDuration.
        /// </summary>
        private float shootTime;
        /// <summary>
        /// Time spent before combat is enabled. MyUpdate compares it with
        /// attackData.attackAnimation.
        /// </summary>
        private float animationTime;
        /// <summary>
        /// Copied from the base move speed on each start. OnSkill multiplies it by deltaTime to get
        /// the distance moved per frame.
        /// </summary>
        private float moveSpeed;
        /// <summary>
        /// Pooled circle effect, assigned when ChangeDirection runs with initEffect true. Later
        /// calls only rotate it.
        /// </summary>
        private GameObject circleEffect;

        public FuYeStateStopTimeAttack(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            // The cast assumes the character is a FuYe.
            fuYeKnife = ((FuYe)character).FuYeKnife;
        }

        public override void OnStart()
        {
            base.OnStart();
            shootTime = 0;
            animationTime = 0;
            moveSpeed = shiLing.info.attr.MoveSpeedBase;
            fuYeKnife.Display(false);
        }
        public override void OnStop()
        {
            base.OnStop();
            circleEffect.SetActive(false);
            fuYeKnife.Display(true);
        }

        public override void OnMotion()
        {
            ChangeDirection(true);
        }

        /// <summary>
        /// Aims first: with keyboard and mouse active it turns toward the mouse world position and
        /// measures attackAngle to it. Otherwise it faces the nearest enemy and takes the target
        /// angle. It then maps currentDirection to an idle motion and an effect angle. For example,
        /// 下右 gives 315 degrees and the diagonal-down idle.
        /// </summary>
        private void ChangeDirection(bool initEffect)
        {
            Vector2 pos = Vector2.zero;
            EMotion motion = EMotion.None;
            // Starts at 0, so 向右 leaves the effect angle at 0.
            float newAngle = 0;

            if (FTConfig.kbMouseActive)
            {
                Vector3 mouseWorldPos = FTConfig.GetMouseWordPos();
                shiLing.UpdateMoveDirection(mouseWorldPos);
                attackAngle = FTGraphic.LineToStartXAngle(roleCharacter.transform.position, mouseWorldPos);
            }
            else
            {
                FaceNearestEnemy(false);
                attackAngle = shiLing.GetTargetAngle();
            }
            switch (shiLing.currentDirection)
            {
                case EDirection.上左:
                    newAngle += 135;
                    motion = EMotion.斜上闲置;
                    break;
                case EDirection.上右:
                    newAngle += 45;
                    motion = EMotion.斜上闲置;
                    break;
                case EDirection.下左:
                    newAngle += 225;
                    motion = EMotion.斜下闲置;
                    break;
                case EDirection.下右:
                    newAngle += 315;
                    motion = EMotion.斜下闲置;
                    break;

                case EDirection.向上:
                    newAngle += 90;
                    motion = EMotion.正上闲置;
                    break;
                case EDirection.向下:
                    newAngle += 270;
                    motion = EMotion.正下闲置;
                    break;
                case EDirection.向左:
                    newAngle += 180;
                    // Only horizontal facings shift the effect 0.4 units to that side of the model
                    // centre. Every other facing keeps pos at zero.
                    pos = new Vector2(-0.4f, 0);
                    motion = EMotion.左右闲置;
                    break;
                case EDirection.向右:
                    pos = new Vector2(0.4f, 0);
                    motion = EMotion.左右闲置;
                    break;
            }
            if (motion != EMotion.None)
            {
                shiLing.PlayMotion(motion);
            }

            // Only the call from OnMotion fetches, shows and attaches the effect. Calls from
            // OnSkill pass false and only update its angle.
            if (initEffect)
            {
                circleEffect = GoCacheService.Instance.FuYeTimeStop;
                circleEffect.SetActive(true);    
                circleEffect.transform.GetOrAddComponent<FollowTarget>().Init(shiLing.modelCenter, pos, true);
            }
            circleEffect.transform.GetComponent<FuYeNeed>().angle = newAngle;
        }

        /// <summary>
        /// Flipped before every shot, so the first knife uses -90, the next +90, and so on. It is
        /// not reset in OnStart, so the alternation carries across uses.
        /// </summary>
        float bulletOffsetAngle = 90;
        private void Shooting()
        {
            bulletOffsetAngle *= -1;
            // With a count of 1 the loop runs once with angle equal to attackAngle. Each further
            // index would add 45 degrees.
            int attackNum = 1;
            for (int i = 0; i < attackNum; ++i)
            {
                float angle = this.attackAngle + 45 * i;
                // Sets the spawn point 0.2 units perpendicular to the aim. With attackAngle 0 and
                // offset -90, the direction is (0,-1), so the knife starts 0.2 below the centre.
                // The next knife starts 0.2 above.
                Vector3 offsetPosition = Quaternion.Euler(0, 0, angle + bulletOffsetAngle) * Vector3.right;
                offsetPosition = offsetPosition.normalized * 0.2f;
                Vector3 att = shiLing.GetCenterPos() + offsetPosition;
                {//上层动画
                    GameObject go = GoCacheService.Instance.FuYeAttackShooting;
                    // The muzzle effect is rotated by angle - 90 and follows the model centre at
                    // the same offset as the knife.
                    go.transform.localEulerAngles = new Vector3(0, 0, angle - 90);
                    go.transform.GetOrAddComponent<FollowTarget>().Init(shiLing.modelCenter, offsetPosition);
                    go.SetActive(true);
                }
                FuYeKnifeInfo info = new FuYeKnifeInfo(EFuYeKnifeType.爆炸型);
                {//飞镖
                    GameObject go = GoCacheService.Instance.FuYeAttackArrow;
                    go.transform.position = att;
                    // The skill data is cast to PlayerSkill and carried in the knife info together
                    // with the start position and the firing angle.
                    info.skillData = (PlayerSkill)attackData;
                    info.posStart = shiLing.transform.position;
                    info.shootingAngle = angle;
                    go.transform.GetOrAddComponent<FuYeKnifeArrow>().Shooting(info);
                }
            }
        }

        public override void OnSkill()
        {
            base.OnSkill();

            // backTime was set by ResetBackTime in MyUpdate. Once it drops below zero the state
            // idles and the rest of this frame is skipped.
            backTime -= Time.deltaTime;
            if (backTime < 0)
            {
                backTime = 0;
                this.Idle();
                return;
            }

            shootTime += Time.deltaTime;
            // Fires when more than cooldownDuration has passed. Resetting to 0 drops any leftover
            // time.
            if (shootTime > attackData.cooldownDuration)
            {
                shootTime = 0;
                Shooting();
            }

            float h = InputService.GetMoveH();
            float v = InputService.GetMoveV();
            // Movement only happens when either axis is past the dead zone. Mouse play without a
            // stick only re-aims.
            if (Mathf.Abs(h) > FTConfig.JoystickThreashold || Mathf.Abs(v) > FTConfig.JoystickThreashold)
            {
                float angle = FTGraphic.JoystickAxisAngle(h, v);
                // Folds the angle into 0 to 360 degrees, assuming the input is no lower than -360.
                angle = (angle + 360) % 360;
                // Snaps the stick to eight sectors. Diagonal sectors snap to 30, 150, 210 and 330
                // degrees, so 60 degrees becomes 30.
                if (angle <= 22.5)
                {
                    angle = 0;
                }
                else if (angle <= 67.5)
                {
                    angle = 30f;
                }
                else if (angle <= 112.5)
                {
                    angle = 90f;
                }
                else if (angle <= 157.5)
                {
                    angle = 150f;
                }
                else if (angle <= 202.5)
                {
                    angle = 180f;
                }
                else if (angle <= 247.5)
                {
                    angle = 210f;
                }
                else if (angle <= 292.5)
                {
                    angle = 270f;
                }
                else if (angle <= 337.5)
                {
                    angle = 330f;
                }
                else if (angle <= 360)
                {
                    angle = 0;
                }

                Vector3 offset = (Quaternion.Euler(0, 0, angle) * Vector3.right).normalized;
                // Steps moveSpeed * deltaTime along the snapped direction.
                Vector3 pos = shiLing.transform.position + offset * moveSpeed * Time.deltaTime;
                // A step that would leave the camera view is dropped, and the facing is not
                // refreshed.
                if (GameFacade.GetCameraMgr().IsInView(pos))
                {
                    shiLing.transform.position = pos;
                    ChangeDirection(false);
                }
            }
            else if (FTConfig.kbMouseActive)
            {
                ChangeDirection(false);
            }
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            // This runs in the warm-up before combat is enabled.
            if (!enableCombat)
            {
                animationTime += Time.deltaTime;
                if (animationTime > attackData.attackAnimation)
                {
                    // If backTime is exactly 0 when the animation ends, the state idles instead of
                    // starting the shooting phase.
                    if (backTime == 0)
                    {
                        Idle();
                        return;
                    }
                    // Order matters: combat is enabled, the first knife fires at once, and then
                    // the back time that OnSkill counts down is reset.
                    EnableCombat();
                    Shooting();
                    ResetBackTime();
                }
            }
        }
    }
}

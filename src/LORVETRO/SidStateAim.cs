/*
 * Base aiming state for Sid's aimed skills. On start it locks the camera and resets the aim flags.
 * The first aim call places a target icon; after that, stick or mouse input moves the icon and
 * pans the camera within a clamped offset, turning the hero toward the icon on each move.
 * Subclasses supply the icon, its validity check and the motions through the empty virtual hooks,
 * and set finishShooting when the shot fires, which freezes further aim movement. The minimap and
 * mission UI are hidden after a short delay while aiming and are shown again on stop.
 */
using System.Collections;
using UnityEngine;

namespace LORVETRO
{
    public class SidStateAim : SidStateShooting
    {
        protected Enemy    targetEnemy;
        /// <summary>
        /// When false, CheckMoving returns false without calling the base movement check, so the
        /// hero stays in place while aiming.
        /// </summary>
        protected bool     allowMoving = true;
        /// <summary>
        /// Set by the first InitTarget call and cleared in each OnStart, so the icon is placed at a
        /// fresh target position once per aim.
        /// </summary>
        protected bool     initAim;
        protected bool     targetFocus;
        protected GameObject     targetIcon;
        protected Animator       targetAnimator;
        protected bool     finishShooting;
        /// <summary>
        /// Camera position recorded by subclasses when they create the icon; AimMove pans the
        /// camera to this origin plus cameraOffset.
        /// </summary>
        protected Vector2  cameraPosOrigin;
        private   Vector2  cameraOffset;
        /// <summary>
        /// True only once IEHideUI has actually hidden the UI, so OnStop restores exactly what was
        /// hidden.
        /// </summary>
        private   bool     hideUI;
        private   Vector3  lastMousePos;
        private   bool     stateActive;

        public SidStateAim( RoleCharacter character, ERoleState roleState )
        : base( character, roleState )
        {
            // Movement speed multiplier while in an aim state.
            moveSpeedRate = 0.4f;
        }

        public override void OnStart( )
        {
            base.OnStart();
            initAim = false;
            targetFocus = false;
            finishShooting = false;
            hideUI = false;
            stateActive = true;
            cameraOffset = Vector3.zero;
            // Stays true until OnStop clears it.
            FTConfig.cameraLock = true;
        }

        public override void OnStop( )
        {
            base.OnStop();
            stateActive = false;
            // The icon is deactivated and dropped here, so the next aim creates it again through
            // InitTarget.
            HideTarget();
            FTConfig.cameraLock = false;
            // Restores only what IEHideUI hid; the minimap is skipped on mobile, matching the hide
            // path.
            if (hideUI)
            {
                if (!FTConfig.MobileMode)
                    Stars.Game.Get().SendNotification("UI_MINIMAP_DISPLAY", true);
                Stars.Game.Get().SendNotification("UI_MISSION_DISPLAY", true);
            }
        }

        protected void HideUI()
        {
            if (!hideUI)
            {
                // The coroutine runs on the hero component, since this state class is not a
                // MonoBehaviour.
                hero.StartCoroutine(IEHideUI());
            }
        }

        private IEnumerator IEHideUI()
        {
            // After 0.1 s the UI is hidden only if no shot has fired and the state is still
            // active. A quick aim-and-release therefore leaves the UI untouched.
            yield return new WaitForSeconds(0.1f);
            if (!finishShooting && stateActive)
            {
                hideUI = true;
                if (!FTConfig.MobileMode)
                    Stars.Game.Get().SendNotification("UI_MINIMAP_DISPLAY", false);
                Stars.Game.Get().SendNotification("UI_MISSION_DISPLAY", false);
            }
        }

        protected void InitTarget()
        {
            if (targetIcon == null) CreateTarget();
            // The icon is positioned, enabled and given its draw motion only on the first call of
            // each aim.
            if (!initAim)
            {
                initAim = true;
                targetIcon.transform.position = GetTargetPos();
                EnableTargetIcon();
                DrawMotion();
            }
        }

        protected virtual void CreateTarget( )
        {
        }

        protected virtual void EnableTargetIcon( )
        {
        }

        protected void HideTarget()
        {
            if (targetIcon != null)
            {
                targetIcon.SetActive(false);
                // Clearing the reference makes InitTarget call CreateTarget again next time.
                targetIcon = null;
            }
        }

        protected virtual void DrawMotion()
        {
        }

        public virtual void AimTarget()
        {
            
        }

        public virtual void AimShooting()
        {
        }

        public void AimStickMove( float hl, float vl )
        {
            if (targetIcon == null) return;
            // Moves a fixed 0.2 units in the stick's direction, ignoring magnitude; for example,
            // input (0.3, 0) and (1, 0) both step 0.2 right. Zero input yields a zero offset,
            // which AimMove ignores.
            Vector3 newPos = targetIcon.transform.position + new Vector3(hl, vl).normalized * 0.2f;
            AimMove(new Vector2(hl, vl), newPos);
        }
        
        public void AimMoveMouse()
        {
            Vector3 mousePos = Input.mousePosition;
            // The screen-space delta since the last call drives the camera pan, while the cursor's
            // world point becomes the icon position.
            var mouseMove = mousePos - lastMousePos;
            lastMousePos = mousePos;
            // z is set before ScreenToWorldPoint so it is used as the depth from the camera, then
            // forced back to the map plane.
            mousePos.z = FTConfig.mapZ;
            Vector3 posNow = Camera.main.ScreenToWorldPoint(mousePos);
            posNow.z = FTConfig.mapZ;
            AimMove(new Vector2(mouseMove.x, mouseMove.y), posNow);
        }

        protected virtual void AimMove(Vector2 posOffset, Vector3 newPos)
        {
            if (finishShooting) return;
            // An input with no movement is ignored and does not clear targetFocus.
            if (posOffset == Vector2.zero) return;
            targetFocus = false;
            Vector3 pos = hero.transform.position;
            if (targetIcon != null)
            {
                float cameraMaxX = 2.5f;//这是在索菲亚盾人物状态下
                float cameraMaxY = 1.5f;//这是在索菲亚盾人物状态下
                // Each call nudges the pan by 0.01 in the move direction, whatever the distance
                // moved, then clamps it to ±2.5 on x and ±1.5 on y. For example, 300 rightward
                // calls give 3.0, which is clamped to 2.5.
                cameraOffset += posOffset.normalized * 0.01f;
                if(cameraOffset.x > cameraMaxX)
                {
                    cameraOffset.x = cameraMaxX;
                }
                else if(cameraOffset.x < -cameraMaxX)
                {
                    cameraOffset.x = -cameraMaxX;
                }

                if (cameraOffset.y > cameraMaxY)
                {
                    cameraOffset.y = cameraMaxY;
                }
                else if (cameraOffset.y < -cameraMaxY)
                {
                    cameraOffset.y = -cameraMaxY;
                }
                Vector2 cameraPos = cameraPosOrigin + cameraOffset;
                var newCameraPos = new Vector3(cameraPos.x, cameraPos.y,
                    GameFacade.GetCameraMgr().cinemachineTrans.position.z);
                GameFacade.GetCameraMgr().SetCameraPos(newCameraPos, true);
                // The icon only moves to points inside the camera view, but the facing below still
                // turns toward newPos.
                if (GameFacade.GetCameraMgr().IsInView(newPos))
                {
                    targetIcon.transform.position = newPos;
                }
            }
            attackAngle = FTGraphic.LineToStartXAngle(pos, newPos);
            roleCharacter.ChangeStateDirection(attackAngle, false);
            AimMotion();
            EnableTargetIcon();
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            CheckMoving();
        }

        protected override bool CheckMoving()
        {
            // Aim states that forbid movement skip the base check entirely.
            if (!allowMoving) return false;
            var result = base.CheckMoving();
            // While the hero walks with an icon shown, facing and aim motion are re-pointed at the
            // icon so the aim is kept.
            if (result && targetIcon != null)
            {
                attackAngle = FTGraphic.LineToStartXAngle(hero.transform.position, targetIcon.transform.position);
                roleCharacter.ChangeStateDirection(attackAngle, false);
                AimMotion();
            }
            return result;
        }

        /// <summary>
        /// 瞄准技能通用获取新目标位置
        /// </summary>
        protected Vector3 GetTargetPos( bool checkEnemy = true)
        {
            Vector3? result = null;
            if (FTConfig.handlerActive || FTConfig.MobileMode)
            {
                // Gamepad and mobile aim at the nearest enemy's center, but only if that point is
                // in camera view.
                Enemy enemy = Stars.SingletonMonoBehaviour<EnemyService>.Instance.GetNearestEnemy(roleCharacter.transform);
                if (enemy != null)
                {
                    Vector3 enemyCenterPos = enemy.GetCenterPos();
                    if (GameFacade.GetCameraMgr().IsInView(enemyCenterPos))
                    {
                        result = enemyCenterPos;
                        if (checkEnemy)
                        {
                            // An already set targetEnemy is kept and re-applied. The nearest enemy
                            // becomes the target only when none is set, even though its position
                            // is still the returned point.
                            if (!targetEnemy) targetEnemy = enemy;
                            ChangeTargetEnemy(targetEnemy);
                        }
                    }
                }
            }
            else
            {
                Vector3 mouseWorldPos = FTConfig.GetMouseWordPos();
                if (GameFacade.GetCameraMgr().IsInView(mouseWorldPos))
                {
                    result = mouseWorldPos;
                }
            }

            Vector3 newPos;
            if (result != null)
            {
                newPos = result.Value;
            }
            else
            {
                // When there is no usable enemy or cursor point, the camera rig's position at map
                // depth is used.
                Vector3 defaultPos = GameFacade.GetCameraMgr().cinemachineTrans.position;
                defaultPos.z = FTConfig.mapZ;
                newPos = defaultPos;
            }

            // Turns the hero toward the chosen point as a side effect of getting it.
            roleCharacter.UpdateMoveDirection(newPos, 0);
            return newPos;
        }

        protected void ChangeTargetEnemy( Enemy enemy )
        {
            // Marks the target as focused; AimMove clears this flag on any real aim input.
            targetFocus = true;
            targetEnemy = enemy;
            roleCharacter.ChangeATKTarget(targetEnemy, false, true);
        }
    }
}

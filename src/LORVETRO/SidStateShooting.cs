/*
 * Base combat state for Sid's ranged weapons. CacheSequent loads the attack data and the weapon's
 * equip table, then registers this state with Sid under the weapon item id. For subclasses it
 * provides joystick movement kept inside the camera view, a recoil push with a dust effect, bullet
 * checks and consumption, a timed reload coroutine, and cooldown checks and setting. OnStop
 * destroys any target mesh, and AimMotion records the first completed aim motion.
 */
using Cinemachine;
using System.Collections;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class SidStateShooting : HeroStateCombat
    {
        protected GameObject targetMeshGo;
        protected EDirection lastAimDirection;
        // 盾铳可动态转向、射击
        protected bool firstAimFinished;

        protected EquipTable equipTable;

        /// <summary>
        /// Multiplier applied in CheckMoving; a value of 1 leaves the move speed unchanged.
        /// </summary>
        protected float moveSpeedRate = 1;  // 伤害修正移速

        public SidStateShooting(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            resetCoolDown = false;  // 盾铳需要异步判定bool，不能每帧执行基类的重置cd逻辑
        }
        protected override void CacheSequent()
        {
            // This runs first because overrides such as SidStateShield's set weaponItemId in it,
            // and that id is the key passed to AddShootingSequent.
            SetAttackData();

            ((Sid)roleCharacter).AddShootingSequent((EItemId)weaponItemId, this);
        }

        protected override void SetAttackData()
        {
            base.SetAttackData();
            equipTable = TableService.GetEquipTable(weaponItemId);
        }
        public override void OnStart()
        {
            base.OnStart();
            firstAimFinished = false;
            // 标记无瞄准方向
            lastAimDirection = EDirection.None;
        }

        override public void OnStop()
        {
            base.OnStop();

            DestroyChart();
        }

        virtual public void AimMotion(bool motionEnd = false)
        {
            // This only ever moves the flag from false to true; OnStart resets it.
            if (motionEnd && !firstAimFinished)
            {
                firstAimFinished = true;
            }
        }

        protected virtual bool CheckMoving()
        {
            if (roleCharacter.allowControl)
            {
                float moveH = InputService.GetMoveH();
                float moveV = InputService.GetMoveV();
                // Either axis past the threshold counts as moving. The method returns true even
                // when the camera check blocks the step, so the caller sees movement while the
                // hero stays put.
                if (Mathf.Abs(moveH) > FTConfig.JoystickThreashold || Mathf.Abs(moveV) > FTConfig.JoystickThreashold)
                {
                    float moveSpeed = roleCharacter.GetMoveSpeed();
                    float angle = roleCharacter.GetFaceAngle(FTGraphic.JoystickAxisAngle(moveH, moveV));
                    Vector3 angleMove = ExtensionTool.ToQuaternion(angle) * Vector3.right;
                    angleMove = angleMove.normalized;
                    // Example: speed 4, rate 1 and deltaTime 0.02 move the hero 0.08 units along
                    // the joystick angle as adjusted by GetFaceAngle.
                    Vector3 moveTo = roleCharacter.transform.position + angleMove * moveSpeed * moveSpeedRate * Time.deltaTime;

                    // 处理地图边界，角色不能离开相机范围
                    if (GameFacade.GetCameraMgr().IsInView(moveTo))
                    {
                        roleCharacter.transform.position = moveTo;
                    }
                    return true;
                }
            }
            return false;
        }

        protected void RecoilForce()
        {
            var recoilForce = ((PlayerPhysics)attackData).recoilForce;
            // Zero or negative recoil does nothing, and the cast throws if attackData is not
            // PlayerPhysics. The push points opposite attackAngle, and the dust is placed
            // recoilForce units from the hero in that direction.
            if (recoilForce > 0)
            {
                Vector3 angleMove = ExtensionTool.ToQuaternion(attackAngle + 180) * Vector3.right;
                angleMove = angleMove.normalized;
                roleCharacter.PhysicMove(angleMove, recoilForce, true, PhysicMoveType.后坐力);

                GameObject go = GoCacheService.Instance.DustRun;
                go.SetActive(true);
                Vector3 pos = roleCharacter.transform.position;
                pos += angleMove * recoilForce;
                go.transform.position = pos;
                go.transform.localEulerAngles = new Vector3(0, 0, 90 - roleCharacter.GetDirectionAngle());
            }
        }

        protected void ConsumeBullet(int bulletNum)
        {
            sceneProxy.ConsumeBullet(hero.CharacterId, weaponItemId, bulletNum);
        }
        protected virtual bool CheckBullet(int need = 1)
        {
            // Refit weapons read their count from weaponInfoRefit and all others from
            // weaponInfoBasic; the check passes when the remaining count is at least need.
            int remain = FTHelper.IsRefitWeapon(weaponItemId) ? hero.weaponInfoRefit.bulletCount : hero.weaponInfoBasic.bulletCount;
            return remain >= need;
        }

        protected IEnumerator FullBullet(float time, int bulletCapacity)
        {
            if (CheckBullet())
            {
                if (weaponItemId == (uint)EItemId.弓箭)
                {
                    Game.Get().SendNotification(ConstEvent.CV_SID_CD_JUJI, time);
                }
                // The 弓箭 notification is sent before the wait and carries the reload time. After
                // the wait, the count is set to bulletCapacity, and 钉枪 and 狙击改装 play their sounds,
                // with the latter also sending CV_HERO_REFIT_INIT.
                yield return TimerService.Instance.WaitWithTimeStop(time);
                sceneProxy.UpdateBulletCount(hero.CharacterId, weaponItemId, bulletCapacity);
                switch ((EItemId)weaponItemId)
                {
                    case EItemId.钉枪:
                        AudioSystem.Get().PlayClipByVolumePercent(506, 1);
                        break;
                    case EItemId.狙击改装:
                        Game.Get().SendNotification(ConstEvent.CV_HERO_REFIT_INIT);
                        AudioSystem.Get().PlayClipByVolumePercent(509, 1);
                        break;
                }
            }
        }

        protected bool CheckShootingCD()
        {
            // A cooldown of zero or below counts as ready.
            return attackData.nowCooldownDuration <= 0;
        }

        protected override void SetCD()
        {
            ((Sid)hero).SetAttackCD((EItemId)weaponItemId, ERoleState.射击);

            // Only 盾牌 also broadcasts CV_SID_CD_SHOUHU, carrying the full cooldownDuration.
            if (weaponItemId == (uint)EItemId.盾牌)
            {
                Game.Get().SendNotification(ConstEvent.CV_SID_CD_SHOUHU, attackData.cooldownDuration);
            }
        }

        void DestroyChart()
        {
            if (targetMeshGo != null)
            {
                GameObject.Destroy(targetMeshGo);
                // Nulling the reference means a second OnStop finds nothing and skips Destroy.
                targetMeshGo = null;
            }
        }
    }
}

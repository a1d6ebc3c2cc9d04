/*
 * The base for states that resolve attacks. Init loads the character's attack data for this state
 * once. OnStart resets the skill timer, turns combat and dash off, records the aim angle and, by
 * default, sets the cooldown. MyUpdate advances skillTimeCount through OnSkill only while combat
 * is enabled. HandleHit gathers targets in range, applies harm, draws the range chart and stores
 * the outcome on the character, and each of those steps can be overridden. Helper methods manage a
 * pooled range indicator and turn the character toward a target or the joystick direction.
 */
using UnityEngine;
using System.Collections.Generic;
using Stars;
namespace LORVETRO
{
    /// <summary>
    /// 有攻击计算的状态
    /// </summary>
    public class StateCombat : StateSequent
    {
        /// <summary>
        /// Subclasses clear this to suppress the test float text that OnStart shows for enemies.
        /// </summary>
        protected bool showDebugInfo = true;
        /// <summary>
        /// When false, OnStart skips SetCD, so entering the state does not start a cooldown.
        /// </summary>
        protected bool resetCoolDown = true;

        /// <summary>
        /// Time accumulated by OnSkill. It only grows while combat is enabled and time is not held
        /// for this character.
        /// </summary>
        public float skillTimeCount;
        public BasicAttack attackData;
        /// <summary>
        /// The gate checked in MyUpdate. OnStart clears it, so a subclass must call
        /// EnableCombat(true) for OnSkill to run.
        /// </summary>
        protected bool enableCombat;
        protected int dashFrame;
        protected SkillRange skillRange;
        /// <summary>
        /// Guards Init so that GetAttackData is called only the first time.
        /// </summary>
        protected bool initAttackData;

        /// <summary>
        /// The aim angle captured in OnStart, used for hit tests, the range chart and the
        /// indicator.
        /// </summary>
        protected float attackAngle;
        protected uint weaponItemId;
        protected override void Init(RoleCharacter character, ERoleState roleState)
        {
            // SetAttackData reads roleCharacter and currentState, so it runs after base.Init.
            base.Init(character, roleState);
            if (!initAttackData)
            {
                SetAttackData();
            }
        }
        public override void OnStart()
        {
            base.OnStart();
            skillTimeCount = 0;
            EnableCombat(false);
            EnableDash(0);
            // The angle is taken once here and held for the whole state unless a subclass changes
            // it, as the dash state does after arriving.
            attackAngle = roleCharacter.GetTargetAngle(null);
            if (resetCoolDown)
            {
                SetCD();
            }
            // Test-only float text, shown for enemies, naming the character and this state.
            if (FTConfig.EnableTest && showDebugInfo && FTHelper.IsEnemy(roleCharacter.CharacterId))
            {
                UIService.Instance.ShowFloatText(roleCharacter.CharacterName + "释放技能-" + StateName, roleCharacter.CharacterId);
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            // Records this state as the character's last skill before the indicator is hidden.
            roleCharacter.lastSkill = currentState;
            HideIndicator();
        }

        public virtual void OnSkill()
        {
            // While FTConfig.stopTimeFlag is set and a movie is running, characters for which
            // FTHelper.IsTimeSoul is false do not advance skillTimeCount. In every other case the
            // timer grows by Time.deltaTime.
            bool flag = true;
            if (FTConfig.stopTimeFlag)
            {
                if (FTConfig.IsMovieRunning && !FTHelper.IsTimeSoul(roleCharacter.CharacterId))
                {
                    flag = false;
                }
            }
            if (flag)
            {
                skillTimeCount += Time.deltaTime;
            }
        }


        public override void MyUpdate()
        {
            base.MyUpdate();
            if (enableCombat)
            {
                OnSkill();
            }
        }

        protected virtual void SetCD()
        {
            roleCharacter.SetAttackCD(currentState);
        }

        protected virtual void SetAttackData()
        {
            attackData = roleCharacter.GetAttackData(currentState, weaponItemId);
            initAttackData = true;
        }

        public virtual void EnableCombat(bool flag = true)
        {
            enableCombat = flag;
        }

        public virtual void EnableDash(int frame)
        {
            dashFrame = frame;
        }

        /// <summary>
        /// 当技能释放时开始判定攻击命中
        /// </summary>
        /// <returns></returns>
        public virtual bool HandleHit()
        {
            // hitFlag is true only when at least one target is found. The chart is drawn either
            // way. The target list is stored on the character as lastATKTarget even when it is
            // null or empty.
            bool hitFlag = false;
            List<Character> hitTargetList = GetHitTargetList();
            if (hitTargetList != null && hitTargetList.Count > 0)
            {
                hitFlag = true;
                HandleHarm(hitTargetList);
            }
            HandleChart(hitFlag);
            roleCharacter.lastHitFlag = hitFlag;
            roleCharacter.lastATKTarget = hitTargetList;
            return hitFlag;
        }

        protected virtual void HandleChart(bool hitFlag = false)
        {
            if (FTConfig.chartEnable)
            {
                // The drawn mesh is kept in skillMeshGo. The range, angle, attack position and hit
                // flag are passed on.
                skillMeshGo = roleCharacter.DrawAttackRange(attackData, attackData.attackRangeA, attackAngle,
                    currentState.ToString() ?? "", GetAttackPos(), null, hitFlag);
            }
        }

        protected virtual List<Character> GetHitTargetList()
        {
            // Default targeting casts a ray group over the attack range at attackAngle from
            // GetAttackPos. A subclass can change any of these inputs by overriding.
            return roleCharacter.RayGroupAtkRange(attackData, attackAngle, GetAttackPos());
        }

        protected virtual void HandleHarm(List<Character> hitTargetList)
        {
            // The buff from CaculateAttackBuff and the data's push-back distance travel together
            // as one AttackParam to every hit target.
            AttackParam attackParam = new AttackParam(CaculateAttackBuff(), attackData.beAttackedMove);
            roleCharacter.AttackHarm(hitTargetList, attackParam);
        }

        protected virtual Vector3 GetAttackPos()
        {
            // The default origin is the character's own position. An override shifts where hits
            // and the chart are measured from.
            return roleCharacter.transform.position;
        }

        protected virtual float CaculateAttackBuff()
        {
            return attackData.attackBuff;
        }

        protected void CreateAttackIndicator()
        {
            // Takes a range indicator for this character from the pool and sizes it to
            // attackRangeA at the character's position. It must run before ShowAttackIndicator or
            // HideIndicator have a skillRange to use.
            GameObject rinGo = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GetSkillRange(roleCharacter.CharacterId);
            skillRange = rinGo.GetComponent<SkillRange>();
            skillRange.Init(roleCharacter.transform.position, attackData.attackRangeA);
        }

        protected void ShowAttackIndicator(float attackLen)
        {
            // A 扇形 range with attackRangeB of 360 is a full circle. It is initialised with fan
            // scaling and without the origin ring, while any other shape keeps the ring.
            bool fanScaleFlag = attackData.attackRangeType == AttackRangeType.扇形
             && attackData.attackRangeB == 360f;
            bool showOriginRing = !fanScaleFlag;
            skillRange.Init(roleCharacter.transform.position, attackLen, fanScaleFlag,showOriginRing);
            // The shown length is 0.3 more than attackLen, so 2 becomes 2.3. attackRangeB and
            // attackAngle are passed along with it.
            skillRange.Show(attackLen + 0.3f, attackData.attackRangeB, attackAngle);
        }

        protected virtual void HideIndicator()
        {
            if (skillRange != null)
            {
                // Deactivated after a 0.5 delay rather than at once. The callback uses the
                // skillRange field as it stands when the timer fires.
                Stars.SingletonMonoBehaviour<TimerService>.Instance.RunDeday(0.5f, () =>
                {
                    skillRange.Deactive();
                });
            }
        }

        protected void FaceNearestEnemy(bool checkPath = true, bool checkCell = true)
        {
            Enemy nearest = Stars.SingletonMonoBehaviour<EnemyService>.Instance.GetNearestEnemy(roleCharacter.transform);
            if (nearest != null)
            {
                // Only an enemy closer than 10 units becomes the target, and a farther one leaves
                // the current target as it is. No enemy at all clears the target. FaceAttackTarget
                // runs in every case.
                if (Vector3.Distance(nearest.transform.position, roleCharacter.transform.position) < 10)
                {
                    roleCharacter.ChangeATKTarget(nearest, checkPath, checkCell);
                }
            }
            else
            {
                roleCharacter.ChangeATKTarget(null, true, true);
            }
            FaceAttackTarget();
        }

        public void ChangeInputDirection()
        {
            float moveH = InputService.GetMoveH();
            float moveV = InputService.GetMoveV();
            // A centred joystick leaves the current direction unchanged.
            if (moveH != 0 || moveV != 0)
            {
                float angle = FTGraphic.JoystickAxisAngle(moveH, moveV);
                roleCharacter.ChangeStateDirection(angle, true);
            }
        }

        //朝向攻击的目标
        protected bool FaceAttackTarget()
        {
            // Returns false without turning when the character has no target position.
            Vector3? targetPos = roleCharacter.GetTargetPos();
            if (targetPos != null)
            {
                roleCharacter.UpdateMoveDirection(targetPos.Value, 0);
                return true;
            }
            return false;
        }


    }
}

/*
 * Configures a Boss with a separate 倒地 child collider that stands in for the body while the boss
 * lies down. SetRiseDownParam toggles between the normal colliders and that child, and
 * GetColliderPos, GetTipPos, IsFree and BeATK change behaviour based on it or on the 倒地 posture.
 * OnAwake turns on FTConfig.allowThunderCloud and, on the Boss关卡陆珊瑚 map, enables map blockers and
 * effects. Die turns that global off, hides the blocker, removes the last stone, and grants a
 * skill strengthening and an achievement. On that map ReduceHP also reports battle damage levels
 * as health drops.
 */
using UnityEngine;
using Stars;
using Cinemachine;

namespace LORVETRO
{
    public class MantaBoss : Boss
    {
        #region 参数字段
        /// <summary>
        /// OnAwake looks this up by the child name 倒地碰撞; its activeSelf is what the position,
        /// posture and hit overrides read.
        /// </summary>
        public GameObject downCollider;
        /// <summary>
        /// Only assigned on the Boss关卡陆珊瑚 map, so it stays null elsewhere; Die tests it before use.
        /// </summary>
        private Transform colliderTrans;
        /// <summary>
        /// Die destroys this stone if it is still active when the boss dies.
        /// </summary>
        public Stone lastStone;
        #endregion

        #region 初始化
        protected override void SetParam()
        {
            base.SetParam();
            this.centerOffest = new Vector2(-0.4f, 0.5f);
            this.shadowScale = 1.5f;
            this.headPos = new Vector3(0f, 4.5f, 0f);
            // Names the state used when the boss enters its second attack period.
            this.attackPeriod2State = ERoleState.二阶段;
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            this.downCollider = this.gameObject.FindChildNode("倒地碰撞").gameObject;
           
            // The blocker and environment effects are switched on only in this map; on other maps
            // colliderTrans is left null.
            if (MapMgr.nowMapId == EGameMap.Boss关卡陆珊瑚)
            {
                this.colliderTrans = GameFacade.GetMapMgr().nowMapTrans.gameObject.FindChildNode("组件/Boss阻挡");
                this.colliderTrans.gameObject.SetActive(true);
                GameFacade.GetMapMgr().nowMapTrans.gameObject.FindChildNode("组件/环境特效").gameObject.SetActive(true);
            }
     
            // Set on every map; Die and SetRiseDownParam also write this shared global.
            FTConfig.allowThunderCloud = true;
        }

        protected override void InitAI()
        {
            this.aiPolicy = new MantaBossAIPolicy(this);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.闲置:
                    return new MantaBossStateIdle(this, state);

                case ERoleState.被攻击:
                    return new MantaBossStateBeAttacked(this, state);

                case ERoleState.二阶段:
                    return new MantaBossStateAttackPeriod2(this, state);

                case ERoleState.蝠鲼1:
                    return new MantaBossStateThunder(this, state);

                case ERoleState.蝠鲼2:
                    return new MantaBossStateStone(this, state);

                case ERoleState.蝠鲼3:
                    return new MantaBossStateVoice(this, state);

                case ERoleState.蝠鲼4:
                    return new MantaBossStateWind(this, state);

                case ERoleState.蝠鲼5:
                    return new MantaBossStateLaserAttack(this, state);
                    
                case ERoleState.蝠鲼6:
                    return new MantaBossStateLaserStay(this, state);

                case ERoleState.倒地:
                    return new MantaBossStateDown(this, state);
            }

            return base.CreateSequentState(state);
        }

        /// <summary>
        /// While the down collider is active, the collider position comes from it and the tip is 1
        /// unit above it, instead of the base positions.
        /// </summary>
        public override Vector3 GetColliderPos()
        {
            if (this.downCollider.activeSelf)
                return this.downCollider.transform.position;
            return base.GetColliderPos();
        }

        public override Vector3 GetTipPos()
        {
            if (this.downCollider.activeSelf)
                return this.downCollider.transform.position + new Vector3(0f, 1f, 0f);
            return base.GetTipPos();
        }
        #endregion

        #region Interface
        /// <summary>
        /// Lying 倒地 while in 闲置 counts as not free; otherwise base decides.
        /// </summary>
        public override bool IsFree()
        {
            if (this.modelPosture == EModelPosture.倒地 && this.sequentState == ERoleState.闲置)
                return false;
            return base.IsFree();
        }

        /// <summary>
        /// The angle is ignored, and the facing is always forced to 下左.
        /// </summary>
        public override void ChangeStateDirection(float angle, bool executeMotion = true)
        {
            EDirection toState = EDirection.下左;
            ChangeStateDirection(toState, executeMotion);
        }

        protected override void ReduceHP(int harm, Character releaser)
        {
            base.ReduceHP(harm, releaser);

            // Example: in the first period, falling to 45% health sends level 1 and falling to 15%
            // sends level 2. In the second period, only the 0.2–0.5 band sends 3, and below 0.2
            // nothing is sent. Above 0.5 nothing is sent at all. SetBattleDamage is called again
            // on every hit that stays inside a band.
            if (MapMgr.nowMapId == EGameMap.Boss关卡陆珊瑚)
            {
                float hpRatio = this.GetHpRate();
                int damage = 0;
                if (hpRatio <= 0.2f)
                {
                    if (this.attackPeriod == EAttackPeriod.第一阶段)
                        damage = 2;
                }
                else if (hpRatio <= 0.5f)
                {
                    if (this.attackPeriod == EAttackPeriod.第一阶段)
                        damage = 1;
                    else if (this.attackPeriod == EAttackPeriod.第二阶段)
                        damage = 3;
                }
                if (damage > 0)
                    GameFacade.GetMapMgr().mapComponent.SetBattleDamage(damage);
            }

        }

        public override void Die(int attackerId = 0)
        {
            // The early return and the isDead re-check after base.Die make the rewards below run
            // only on the call that actually kills the boss.
            if (this.isDead) return;

            base.Die(attackerId);

            if (this.isDead)
            {
                if (colliderTrans)
                    this.colliderTrans.gameObject.SetActive(false);
            
                FTConfig.allowThunderCloud = false;
                // The stone is removed only if it still exists and is active.
                if (this.lastStone != null && this.lastStone.gameObject.activeSelf)
                    this.lastStone.DestroySelf();

                //战胜蝠鲼奖励：技能强化
                PlayerInfo playerInfo = this.sceneProxy.GetPlayerInfo(EPlayerId.浮叶);
                // The reward needs the 浮叶 player's info; if it is absent, no strengthening or tip
                // is given, but the achievement still updates.
                if (playerInfo != null)
                {
                    int skillId = 231;
                    playerInfo.skill.AddStrengthen(skillId);
                    string msg = LocalizationService.GetUIText(EUIString.X强化, LocalizationService.GetSkillName(skillId));
                    Game.Get().SendNotification("CV_TIPTEXT_SHOW", msg);
                }

                SaveService.UpdateAchievement(EAchievement.击败蝠鲼);
            }
        }

        /// <summary>
        /// Flips between up and down by reading the current bottomCollider state rather than a
        /// separate flag. If it was enabled, the bottom and model colliders are disabled, the down
        /// collider is enabled and thunder clouds are disallowed; the next call reverses all of
        /// this. Calls must therefore alternate in step with the real posture changes.
        /// </summary>
        public void SetRiseDownParam()
        {
            bool state = this.bottomCollider.enabled;
            this.bottomCollider.enabled = !state;
            this.roleAnima2D.modelCollider.enabled = !state;
            //头疼处理  特殊动画
            this.downCollider.SetActive(state);
            FTConfig.allowThunderCloud = !state;
            if (state)
            {
                this.OffsetHead(new Vector3(4.3f, -5.7f, 0f));//!!!与动画配置关联
                //受击特效的偏移量
                this.beAttackEffectOffset = this.downCollider.transform.position - this.GetCenterPos();
            }
            else
            {//与 MantaStateDown 相关
                this.OffsetHead(Vector3.zero);
                this.beAttackEffectOffset = Vector3.zero;
            }
        }

        /// <summary>
        /// Empty, so knockback requested through PhysicMove never moves this boss.
        /// </summary>
        public override void PhysicMove(Vector3 directionMove, float moveDistance, bool roleBlock = true, PhysicMoveType physicMoveType = PhysicMoveType.击打后退)
        {
        }

        public override void BeATK(BeAttackParam beAttackParam)
        {
            // Only while lying in 闲置, beAttackBuff is replaced with 1 before base handles the hit.
            if (this.modelPosture == EModelPosture.倒地 && this.sequentState == ERoleState.闲置)
            {//倒地无方向
                beAttackParam.beAttackBuff = 1f;
            }
            base.BeATK(beAttackParam);
        }
        #endregion
    }
}

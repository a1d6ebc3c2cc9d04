/*
 * Configures a Boss that jumps between two fixed positions stored per map in posDic, with its own
 * handlers for the 罗贝尔 states and 死亡. While in 罗贝尔2 it accepts only a few state changes, counts as
 * free, and answers any defended attack by switching to 罗贝尔4 with no hit direction. ReduceHP sends
 * battle damage levels to the map on two maps, each with different thresholds. PhysicMove is
 * empty, so knockback never moves it. OnAwake must fill posDic before OnStart, ChangePos,
 * CurrentPos or MapCenterPos index it.
 */
using System.Collections.Generic;
using UnityEngine;
using Stars;
using Cinemachine;

namespace LORVETRO
{
    public class Robel : Boss
    {
        #region 参数
        /// <summary>
        /// Holds exactly two entries, 下右 and 上左, added in OnAwake; the lookups below throw
        /// KeyNotFoundException if a key is missing.
        /// </summary>
        public Dictionary<EDirection, Vector3> posDic = new Dictionary<EDirection, Vector3>();
        /// <summary>
        /// Starts at 下右, so OnStart places the boss at that entry.
        /// </summary>
        public EDirection currentPosDirection = EDirection.下右; //跳转位置
        #endregion

        #region 初始化..

        protected override void SetParam()
        {
            base.SetParam();
            this.headPos = new Vector3(0f, 1.8f, 0);
        }


        protected override void OnAwake()
        {
            base.OnAwake();

            // On Boss关卡罗贝尔, the second attack period is disabled and a closer pair of positions is
            // used; elsewhere a wider pair is used.
            if (MapMgr.nowMapId == EGameMap.Boss关卡罗贝尔)
            {
                this.allowAttackPeriod2 = false;
                posDic.Add(EDirection.下右, new Vector3(-4.7f, 1.7f, 0));
                posDic.Add(EDirection.上左, new Vector3(6.4f, -5f, 0));
            }
            else
            {
                posDic.Add(EDirection.下右, new Vector3(-5.0f, 2.4f, 0));
                posDic.Add(EDirection.上左, new Vector3(9.6f, -6.1f, 0));
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            this.transform.localPosition = posDic[currentPosDirection];
        }

        protected override void InitAI()
        {
            this.aiPolicy = new RobelAIPolicy(this);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.罗贝尔1:
                    return new RobelStateWXDefendIn(this, state);
                case ERoleState.罗贝尔2:
                    return new RobelStateWXDefendOn(this, state);
                case ERoleState.罗贝尔3:
                    return new RobelStateWXCounterAttack(this, state);
                case ERoleState.罗贝尔4:
                    return new RobelStateWXBeAttacked(this, state);
                case ERoleState.罗贝尔6:
                    return new RobelStateHuaLiu(this, state);
                case ERoleState.罗贝尔5:
                    return new RobelStateTriangle(this, state);
                case ERoleState.罗贝尔7:
                    return new RobelStateBanYue(this, state);
                case ERoleState.罗贝尔1121:
                    return new RobelStateXuRuo(this, state);
                case ERoleState.罗贝尔1122:
                    return new RobelStateTimeStop(this, state);
                case ERoleState.死亡:
                    return new RobelStateDead(this, state);
            }

            return base.CreateSequentState(state);
        }

        #endregion

        #region Interface

        public override bool ForbiddenStateChange(ERoleState newState)
        {
            if (this.sequentState == ERoleState.罗贝尔2)
            {
                // While in 罗贝尔2, skill states plus 闲置, 死亡, 被攻击 and 罗贝尔4 get false and everything
                // else gets true; base is not consulted.
                if (FTHelper.IsSkill(newState))
                    return false;
                switch (newState)
                {
                    case ERoleState.闲置:
                    case ERoleState.死亡:
                    case ERoleState.被攻击:
                    case ERoleState.罗贝尔4:
                        return false;
                    default:
                        return true;
                }
            }
            else
                return base.ForbiddenStateChange(newState);
        }

        /// <summary>
        /// 自由帧
        /// </summary>
        /// <returns></returns>
        public override bool IsFree()
        {
            return base.IsFree() || this.sequentState == ERoleState.罗贝尔2;
        }

        protected override BeAttackedDirection HandleDefend(Character attacker)
        {
            // Any defended attack during 罗贝尔2 switches to 罗贝尔4 and returns None instead of a
            // direction, skipping base.HandleDefend.
            if (this.sequentState == ERoleState.罗贝尔2)
            {//格挡成功
                this.SetSequentState(ERoleState.罗贝尔4);
                return BeAttackedDirection.None;
            }
            return base.HandleDefend(attacker);
        }

        protected override void ReduceHP(int harm, Character releaser)
        {
            base.ReduceHP(harm, releaser);

            // Here the level depends only on health: 0.65 sends 1, 0.45 sends 2, 0.25 sends 3, and
            // above 0.7 nothing. On 羚羊大厅战斗场景 the period-based bands apply instead.
            if (MapMgr.nowMapId == EGameMap.Boss关卡罗贝尔)
            {
                float hpRatio = this.GetHpRate();
                int damage = 0;
                if (hpRatio <= 0.3f)
                    damage = 3;
                else if (hpRatio <= 0.5f)
                    damage = 2;
                else if (hpRatio <= 0.7f)
                    damage = 1;
                if (damage > 0)
                    GameFacade.GetMapMgr().mapComponent.SetBattleDamage(damage);
            }
            else if (MapMgr.nowMapId == EGameMap.羚羊大厅战斗场景)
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

        public override void PhysicMove(Vector3 directionMove, float moveDistance, bool roleBlock = true, PhysicMoveType physicMoveType = PhysicMoveType.击打后退)
        {
        }

        public void ChangePos()
        {

            // With only two keys, this picks whichever key is not current, so each call toggles
            // between 下右 and 上左 regardless of the dictionary's enumeration order.
            foreach (var key in posDic.Keys)
            {
                if (key != this.currentPosDirection)
                {
                    this.currentPosDirection = key;
                    break;
                }
            }

            this.transform.localPosition = posDic[this.currentPosDirection];
        }

        /// <summary>
        /// 预升位的位置
        /// </summary>
        /// <returns></returns>
        public Vector3 CurrentPos()
        {
            // Returns the stored target for the current key, not the transform's present position.
            return posDic[this.currentPosDirection];
        }

        public Vector3 MapCenterPos()
        {
            // Midpoint of the two stored positions; on Boss关卡罗贝尔 this is ((−4.7+6.4)/2, (1.7−5)/2,
            // 0) = (0.85, −1.65, 0).
            return (posDic[EDirection.上左] + posDic[EDirection.下右]) * 0.5f;
        }

        #endregion
    }
}

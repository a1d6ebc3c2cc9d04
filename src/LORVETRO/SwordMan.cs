/*
 * Configures a Boss whose HP starts at a map-defined fraction of its maximum and whose defence
 * turns repeated or frontal hits into the 剑客3 parry state. HandleDefend counts defended hits
 * inside a window opened by the MonitorZhaoJiaTime coroutine; reaching
 * beAttackedData.beAttackCount while free forces the parry. BeATK adds player damage to
 * harmCumulativeInChargeState. The first time health falls below 30% without reaching 0, BeATK
 * queues or enters 剑客2. On 总督府关卡04, ReduceHP also reports battle damage levels to the map.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Stars;

namespace LORVETRO
{
    public class SwordMan : Boss
    {
        #region 参数字段

        /// <summary>
        /// True when no counting window is running; the coroutine clears it for the window's
        /// duration.
        /// </summary>
        private bool allowMonitor = true;
        /// <summary>
        /// Defended hits in the current window; reset when a window opens, when it closes and
        /// whenever a parry fires.
        /// </summary>
        private int monitorZhaoJiaTime = 0;

        /// <summary>
        /// One-shot latch for the below-30% 剑客2 trigger.
        /// </summary>
        private bool realeaseXueYueHua = false;

        /// <summary>
        /// 蓄力状态下所受伤害累加
        /// </summary>
        public int harmCumulativeInChargeState { get; set; }
        #endregion

        #region 初始化..

        protected override void SetParam()
        {
            base.SetParam();
            this.headPos = new Vector3(0f, 2f, 0);
            // On Boss关卡下水道 the second period is disabled; on other maps it is entered through 二阶段.
            if (MapMgr.nowMapId == EGameMap.Boss关卡下水道)
                this.allowAttackPeriod2 = false;
            else
                this.attackPeriod2State = ERoleState.二阶段;
        }

        protected override void InitAttribute()
        {
            base.InitAttribute();

            // Example: max HP 1000 and boss1HpRatio 0.6 start the boss at 600; Mathf.RoundToInt
            // rounds a .5 result to the even integer. UpdateHP follows so the shown HP matches.
            this.info.attr.HP = Mathf.RoundToInt(this.GetMaxHp() * GameFacade.GetMapMgr().boss1HpRatio);
            this.UpdateHP();
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.死亡:
                    return new SwordmanStateDead(this, state);
                case ERoleState.二阶段:
                    return new SwordmanStateAttackPeriod2(this, state);

                case ERoleState.剑客1:
                    return new SwordmanStateChargeJuHe(this, state);
                case ERoleState.剑客2:
                    return new SwordmanStateChargeDaZhao(this, state);
                case ERoleState.剑客3:
                    return new SwordmanStateZhaoJia(this, state);

                case ERoleState.剑客4:
                    return new SwordmanStateAngLong(this, state);
                case ERoleState.剑客5:
                    return new SwordmanStateFengYue(this, state);
                case ERoleState.剑客6:
                    return new SwordmanStateMingShenSheFa(this, state);

                case ERoleState.剑客7:
                    return new SwordmanStateLong(this, state);
                case ERoleState.剑客8:
                    return new SwordmanStateXueYueHua(this, state);
                case ERoleState.剑客9:
                    return new SwordmanStateSheFaErLian(this, state);
                case ERoleState.剑客10:
                    return new SwordmanStateQianKunYiZhi(this, state);
            }
            return base.CreateSequentState(state);
        }
        #endregion

        #region Interface

        public override bool ForbiddenStateChange(ERoleState newState)
        {
            // Once in 死亡, only 奔跑 gets false, and that query also shows the shadow again as a side
            // effect; every other state gets true.
            if (this.sequentState == ERoleState.死亡)
            {
                if (newState == ERoleState.奔跑)
                {
                    DisplayShadow(true);
                    return false;
                }
                else
                    return true;
            }
            else if (this.sequentState == ERoleState.被攻击)
            {
                // While in 被攻击, 剑客2 gets false before base is asked; BeATK queues 剑客2 as the next
                // state when its trigger fires during 被攻击.
                if (newState == ERoleState.剑客2)
                {
                    return false;
                }
            }
            return base.ForbiddenStateChange(newState);
        }

        protected override BeAttackedDirection HandleDefend(Character attacker)
        {
            // Base runs first, and its direction is returned unchanged whenever time is stopped or
            // no parry fires.
            BeAttackedDirection result = base.HandleDefend(attacker);

            if (FTConfig.stopTimeFlag)
                return result;
            
            // StartCoroutine runs the coroutine up to its first yield at once, so its reset to 0
            // happens before this hit is counted and the opening hit counts as 1.
            if (allowMonitor)
                StartCoroutine(MonitorZhaoJiaTime());
            this.monitorZhaoJiaTime += 1;

            if (this.IsFree())
            {
                //被连续攻击触发招架动作
                if (this.monitorZhaoJiaTime >= this.beAttackedData.beAttackCount)
                {
                    monitorZhaoJiaTime = 0;
                    this.SetSequentState(ERoleState.剑客3, attacker);
                    this.aiPolicy.attackInterval = 0f;

                    this.LogDebug(this.beAttackedData.beAttackCount + "次被攻击触发招架");
                    return BeAttackedDirection.None;
                }
                //拒绝杏月花释放手里剑时
                else if (attacker.CharacterId == (int)EMonster.手里剑)
                {
                    var sid = (Sid)attacker;
                    if (sid.sequentState == ERoleState.射击 && sid.sequentStateHandler.GetType() == typeof(SidStateJuJi))
                    {
                        return result;
                    }
                }
                // Otherwise, any frontal hit while free parries at once, regardless of the count.
                if (result == BeAttackedDirection.正面)
                {
                    monitorZhaoJiaTime = 0;
                    this.SetSequentState(ERoleState.剑客3, attacker);
                    return BeAttackedDirection.None;
                }
            }

            return result;
        }

        public override void BeATK(BeAttackParam beAttackParam)
        {
            base.BeATK(beAttackParam);

            // Only hits from players add to the total, and what is added is the parameter's
            // attackValue, not the HP actually lost.
            if (FTHelper.IsPlayer(beAttackParam.GetAttackerId()))
                this.harmCumulativeInChargeState += beAttackParam.attackValue;

            float hpRatio = this.GetHpRate();
            // Example: a hit leaving 25% health sets the latch. If the boss is in 被攻击, the
            // handler's nextState becomes 剑客2; otherwise 剑客2 is entered right away. A hit that
            // drops health to 0 never triggers this.
            if (!this.realeaseXueYueHua && hpRatio > 0f && hpRatio < 0.3f)
            {
                this.realeaseXueYueHua = true;
                if (this.sequentState == ERoleState.被攻击)
                {
                    this.sequentStateHandler.nextState = ERoleState.剑客2;
                }
                else
                    this.SetSequentState(ERoleState.剑客2);
            }
        }

        private IEnumerator MonitorZhaoJiaTime()
        {
            allowMonitor = false;
            this.monitorZhaoJiaTime = 0;
            // The window length comes from beAttackedData.timeChangeState and is waited out
            // through TimerService's stop-time-aware wait.
            yield return SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(beAttackedData.timeChangeState);
            this.monitorZhaoJiaTime = 0;
            allowMonitor = true;
        }

        protected override void ReduceHP(int harm, Character releaser)
        {
            base.ReduceHP(harm, releaser);

            // Same period-based bands as the other bosses (1 and 2 in the first period, 3 in the
            // second period's 0.2–0.5 band), applied only on 总督府关卡04.
            if (MapMgr.nowMapId == EGameMap.总督府关卡04)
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
        #endregion


    }
}

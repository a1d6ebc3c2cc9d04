/*
 * Drives a summoned ShiLing that carries a separate knife puppet, keeping the puppet's idle state
 * and facing in step with its own, and maps the extra skill states to FuYe-specific state classes.
 * OnStart loads the puppet as a child object and links it back through FuYeKnife.fuYe, which the
 * puppet reads whenever it turns. Thrown knives report back through KnifeDisappear, which shows a
 * short effect on the hit enemy and then applies damage or a buff and releases follow-up passives.
 * Skill strengthen 11 feeds both the Q-skill cooldown rate and the attack buff, and the W skill
 * costs gas outside of time stop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class FuYe : ShiLing
    {
        /// <summary>
        /// Multiplier applied only to the 额外Q技能 cooldown in SetAttackCD; it stays 1 unless
        /// UpdateSkillStrengthen finds strengthen 11.
        /// </summary>
        private float cooldownDurationRate = 1f;
        /// <summary>
        /// Set only by InitSkill; it decides which of the two time-stop states StopTimeY enters.
        /// </summary>
        private bool extraXOpen;

        public FuYeKnife FuYeKnife { get; set; }

        /// <summary>
        /// Base size of the knife hit effects: KnifeExplode scales its effect to this value / 1.2
        /// and KnifeWeek to this value / 1.8, so 0.8 gives about 0.67 and 0.44.
        /// </summary>
        public float knifeExplodeRange = 0.8f;

        protected override void OnStart()
    {
        base.OnStart();
        // Without player info there is no skill data, so the strengthen lookup and puppet creation
        // are skipped and FuYeKnife stays null; the null checks in StartIdle and
        // ChangeStateDirection cover that case.
        if (info == null) return;
        UpdateSkillStrengthen();
        var go = Stars.ResourceMgr.GetGameObject("Prefabs\\Characters\\Player\\浮叶刀偶.prefab", modelHead);
        FuYeKnife = go.GetComponent<FuYeKnife>();
        FuYeKnife.SetDirection(currentDirection);
        FuYeKnife.ChangePosition();
        // The back reference must be in place before a later ChangeStateDirection reaches the
        // puppet, since the puppet reads fuYe.info there.
        FuYeKnife.fuYe = this;
    }

    protected override void InitAI()
    {
        aiPolicy = new FuYeAIPolicy(this);
    }

    public override void InitSkill()
    {
        base.InitSkill();
        // Read once here, so StopTimeY keeps using this value until InitSkill runs again.
        extraXOpen = CheckAttack(ERoleState.额外X被动);
    }

    /// <summary>
    /// The handler created here is what StopTimeY and StopTimeYEnd later cast sequentStateHandler
    /// to, so the classes mapped to 额外X技能 and 额外X被动 must match those casts.
    /// </summary>
    protected override StateSequent CreateSequentState(ERoleState state)
    {
        switch (state)
        {
            case ERoleState.倒地:
                return new FuYeStateDown(this, state);
            case ERoleState.额外Q技能:
                return new FuYeStateAttack(this, state);
            case ERoleState.额外W技能:
                return new FuYeStateDefend(this, state);
            case ERoleState.额外X技能:
                return new FuYeStateStopTimeAttack(this, state);
            case ERoleState.额外X被动:
                return new FuYeStateScreenAttack(this, state);
            default:
                return base.CreateSequentState(state);
        }
    }

    /// <summary>
    /// Concurrent states run alongside the sequent state; these are the follow-up effects started
    /// through ReleasePassive, for example by the knife coroutines below.
    /// </summary>
    protected override StateConcurrent CreateConcurrentState(ERoleState state)
    {
        switch (state)
        {
            case ERoleState.额外Q技能后:
                return new FuYeStateDustExplode(this, state);
            case ERoleState.额外W技能后:
                return new FuYeStateHpGas(this, state);
            case ERoleState.额外E技能后:
                return new FuYeStateLock(this, state);
            case ERoleState.额外R技能后:
                return new FuYeStateCounterattack(this, state);
            case ERoleState.额外Q被动:
                return new FuYeStateBlind(this, state);
            case ERoleState.额外W被动:
                return new FuYeStateXuHang(this, state);
            default:
                return base.CreateConcurrentState(state);
        }
    }

    public override void StartIdle(EDirection direction = EDirection.None)
    {
        base.StartIdle(direction);
        if (FuYeKnife) FuYeKnife.StartIdle(direction);
    }

    public override void ChangeStateDirection(float angle, bool executeMotion = true)
    {
        base.ChangeStateDirection(angle, executeMotion);
        if (FuYeKnife) FuYeKnife.ChangeStateDirection(angle, executeMotion);
    }

    /// <summary>
    /// Replaces the base cooldown setup: only a state found in stateSequentDic with attack data
    /// gets a cooldown, and only 额外Q技能 is scaled. Example: cooldownDuration 4 with a rate of 0.5
    /// gives nowCooldownDuration 2, while any other state keeps 4.
    /// </summary>
    public override void SetAttackCD(ERoleState state)
    {
        if (stateSequentDic.ContainsKey(state))
        {
            // Expects each sequent state stored for an attack to be a StateCombat; the cast throws
            // for any other type.
            var stateCombat = (StateCombat)stateSequentDic[state];
            var attack = stateCombat.attackData;
            if (attack != null)
            {
                var basicAttackCoolDown = 1f;
                if (state == ERoleState.额外Q技能)
                {
                    basicAttackCoolDown = cooldownDurationRate;
                }
                attack.nowCooldownDuration = attack.cooldownDuration * basicAttackCoolDown;
            }
        }
    }

    public override void TimeStop(bool isStop)
    {
        base.TimeStop(isStop);
        // Only the separated copy pauses the puppet's position tween, so that puppet stops moving
        // while time is stopped and resumes when it restarts.
        if (isSeparation)
        {
            FuYeKnife.roleAnima2D.gameObject.GetComponent<TweenPosition>().enabled = !isStop;
        }
    }

    public override ShiLing ReleaseSeparation(string enemyName, Vector3 pos)
    {
        // Assigned first so the FuYe-specific separation object is already in place when
        // base.ReleaseSeparation runs.
        this.separationGo = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.SeparationFuYe;
        return base.ReleaseSeparation(enemyName, pos);
    }

    public override void StopTimeY()
    {
        // With the extra passive, a repeat time stop while already in 额外X被动 does nothing; without
        // it, a repeat during 额外X技能 only resets that state's back time instead of restarting the
        // state.
        if (extraXOpen)
        {
            if (sequentState != ERoleState.额外X被动)
            {
                SetSequentState(ERoleState.额外X被动);
            }
        }
        else
        {
            if (sequentState == ERoleState.额外X技能)
            {
                ((FuYeStateStopTimeAttack)sequentStateHandler).ResetBackTime();
            }
            else
            {
                SetSequentState(ERoleState.额外X技能);
            }
        }
    }

    public override void StopTimeYEnd()
    {
        // Lets the screen attack finish once time stop ends; nothing happens if the passive is off
        // or the state has already changed.
        if (extraXOpen && sequentState == ERoleState.额外X被动)
        {
            ((FuYeStateScreenAttack)sequentStateHandler).allowEnd = true;
        }
    }

    protected override bool CheckAttackCondition(BasicAttack attack)
    {
        // During time stop the W skill is free; otherwise it needs gas, spends one unit, and is
        // refused when CheckGas fails.
        if (!FTConfig.stopTimeFlag && attack.roleState == ERoleState.额外W技能)
        {
            if (!CheckGas()) return false;
            ChangeGas(-1f);
        }
        return true;
    }

    /// <summary>
    /// Adds the first value of strengthen 11 to the base buff, e.g. base 0.2 plus 0.1 gives 0.3;
    /// the same value also sets cooldownDurationRate.
    /// </summary>
    protected override float GetAttackBuff()
    {
        var baseAttackBuff = base.GetAttackBuff();
        var addedStrengthen = info.skill.GetStrengthen(11);
        if (addedStrengthen != null)
        {
            var strengthenValue1 = addedStrengthen.GetStrengthenValue1();
            var result = baseAttackBuff + strengthenValue1;
            LogDebug("攻击力加成" + result + "=父级加成" + baseAttackBuff + "+属性加成" + strengthenValue1);
            return result;
        }
        return baseAttackBuff;
    }

    public FuYeKnifeInfo GetKnife()
    {
        // Integer Range(0, 100) returns 0 to 99, so 51 to 99 (49 of 100 values) give the explosive
        // type and the other 51 values give the weak type.
        if (UnityEngine.Random.Range(0, 100) > 50)
        {
            return new FuYeKnifeInfo(EFuYeKnifeType.爆炸型);
        }
        return new FuYeKnifeInfo(EFuYeKnifeType.虚弱型);
    }

    /// <summary>
    /// Each type starts its own coroutine on this component; any other knife type does nothing.
    /// </summary>
    public void KnifeDisappear(FuYeKnifeInfo knifeInfo)
    {
        switch (knifeInfo.knifeType)
        {
            case EFuYeKnifeType.爆炸型:
                StartCoroutine(KnifeExplode(knifeInfo));
                break;
            case EFuYeKnifeType.虚弱型:
                StartCoroutine(KnifeWeek(knifeInfo));
                break;
        }
    }

    private IEnumerator KnifeExplode(FuYeKnifeInfo knifeInfo)
    {
        var center = knifeInfo.enemy.modelCenter.position;
        var knifeGo81 = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.ExplodeKnife1;
        knifeGo81.transform.position = center;
        knifeGo81.SetActive(true);
        knifeGo81.transform.localScale = Vector3.one * knifeExplodeRange / 1.2f;
        // Damage and passives come only after the 0.2 second wait, so the effect is shown before
        // the hit.
        yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.2f);
        // The damage rate comes from the skill data captured in the knife info (its attackBuff
        // plus harmRate), not from the current attack buff.
        var param = new AttackParam(knifeInfo.skillData.attackBuff + knifeInfo.skillData.harmRate, knifeInfo.skillData.beAttackedMove);
        AttackHarm(new List<Character> {knifeInfo.enemy}, param);
        // Three passives in this order: Q follow-up on the hit enemy, E follow-up without a
        // target, then Q passive on the hit enemy.
        ReleasePassive(ERoleState.额外Q技能后, knifeInfo.enemy);
        ReleasePassive(ERoleState.额外E技能后);
        ReleasePassive(ERoleState.额外Q被动, knifeInfo.enemy);
    }

    private IEnumerator KnifeWeek(FuYeKnifeInfo knifeInfo)
    {
        var center = knifeInfo.enemy.modelCenter.position;
        var knifeGo82 = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.ExplodeKnife2;
        knifeGo82.transform.position = center;
        knifeGo82.SetActive(true);
        knifeGo82.transform.localScale = Vector3.one * knifeExplodeRange / 1.8f;
        yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.2f);
        // The weak knife deals no damage; it adds the 瘸腿减伤 buff from this caster and then releases
        // the W follow-up and the W passive.
        knifeInfo.enemy.AddBuff(EBuff.瘸腿减伤, this);
        ReleasePassive(ERoleState.额外W技能后);
        ReleasePassive(ERoleState.额外W被动);
    }

    public override void UpdateGasSetting()
    {
        // Recomputed from the base on each call, so repeated calls do not stack the level-2 bonus;
        // e.g. GasBase 3 with W at level 2 gives 4.
        maxGas = info.attr.GasBase;
        if (info.skill.GetSkillLevel(ERoleState.额外W技能) == 2)
        {
            maxGas += 1;
        }
        // Only the main summon refreshes the gas UI; a separated copy updates without notifying.
        if (!isSeparation)
        {
            Stars.Game.Get().SendNotification("CV_SHILING_GAS_REFRESH");
        }
    }

    public void UpdateSkillStrengthen()
    {
        // Leaves cooldownDurationRate unchanged when strengthen 11 is absent.
        var skillStrengthen = info.skill.GetStrengthen(11);
        if (skillStrengthen != null)
        {
            cooldownDurationRate = skillStrengthen.GetStrengthenValue1();
        }
    }
    }
}

/*
 * A ShiLing subclass that maps its role states to dedicated sequent and concurrent handlers, sets
 * its AI policy and separation object, and adjusts the combat hooks. An incoming attack first gets
 * a dodge roll; a dodge triggers ornament and strengthen rewards and the 焱梵 passive in place of
 * damage. Outgoing hits feed crit healing, the 暗焱梵 check and 洪刃 follow-ups, while AddBloodBuff
 * stacks 出血 on enemies and can fire an extra bleed. Gas is spent by 技能飞烟 outside time stop, with
 * its cap and regen interval set in UpdateGasSetting.
 */
using System.Collections.Generic;
using UnityEngine;
using Stars;

namespace LORVETRO
{
    public class HongLian : ShiLing
    {
        protected override void InitAI()
        {
            aiPolicy = new HongLianAIPolicy(this);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.技能飞烟:
                    return new HongLianStateFeiYan(this, state);
                case ERoleState.技能霁峰:
                    return new HongLianStateJiFeng(this, state);
                case ERoleState.天赋时间停止攻击:
                    return new HongLianStateTimeStopAttack(this, state);

            }
            return base.CreateSequentState(state);
        }

        protected override StateConcurrent CreateConcurrentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.洪刃:
                    return new HongLianStateHongRen(this, state);
                case ERoleState.猎火:
                    return new HongLianStateLieHuo(this, state);
                case ERoleState.焱梵:
                    return new HongLianStateYanFan(this, state);
                case ERoleState.暗焱梵:
                    // 暗焱梵 reuses the 焱梵 handler class; only the state value passed in tells them
                    // apart.
                    return new HongLianStateYanFan(this, state);
                case ERoleState.水月:
                    return new HongLianStateShuiYue(this, state);

            }
            return base.CreateConcurrentState(state);
        }

        public override ShiLing ReleaseSeparation(string enemyName, Vector3 pos)
        {
            // The field is set to this character's cached object before delegating, since the base
            // call is given only the name and position.
            separationGo = GoCacheService.Instance.SeparationHongLian;
            return base.ReleaseSeparation(enemyName, pos);
        }

        public override void BeATK(BeAttackParam beAttackParam)
        {
            //修改父类的未命中判定
            if (Random.Range(0f, 1f) < GetMissRate())
            {
                // Reached when the roll falls below GetMissRate, so a miss rate of 0.3 dodges
                // about 30% of hits, and base.BeATK is then skipped entirely.
                CheckOrnamentEntry();

                SkillStrengthen strengthen = info.skill.GetStrengthen(1);
                if(strengthen != null)
                {
                    float rate = strengthen.GetStrengthenValue2();
                    // The heal rounds up, so 1000 max HP at rate 0.0125 gives 12.5, which becomes
                    // 13.
                    int addValue = Mathf.CeilToInt(GetMaxHp() * rate);
                    AddHP(addValue, this);
                }

                // The 焱梵 passive fires on every dodge, whether or not strengthen 1 exists.
                ReleasePassive(ERoleState.焱梵);
                return;
            }

            base.BeATK(beAttackParam);
        }

        /// <summary>
        /// 检查饰品3件套效果
        /// </summary>
        protected void CheckOrnamentEntry()
        {
            // 洁身自好:闪避伤害后增加1次洪刃
            if (sceneProxy.BagData.CheckEntrySetOpen(3, info.ornament))
            {
                // Adds one 洁身自好 stack per dodge while the three-piece set is active.
                AddBuff(EBuff.洁身自好, this, 1);
            }
        }

        protected override void HandleAttackHarm(List<Character> hitTargetList, BeAttackParam beAttackParam, ERoleState releaseSkill)
        {
            // Becomes true only on a crit whose 暗焱梵 check passes, and is used only when 洪刃 is
            // released below.
            bool toBreak = false;// 暗焱梵状态是否中断
            if (beAttackParam.hitCrit)
            {
                SkillStrengthen strengthen = info.skill.GetStrengthen(2);
                if (strengthen != null)
                {
                    float rate = strengthen.GetStrengthenValue2();
                    int addValue = Mathf.CeilToInt(GetMaxHp() * rate);
                    AddHP(addValue, this);
                    GameFacade.GetDialogueMgr().HudText(roleAnima2D.transform, EShiLingAttribute.回天.ToString(), FTGraphic.GetColor(2));
                }
                //检查洪刃次数是否满足暗焱梵
                if (CheckAttack(ERoleState.暗焱梵))
                {
                    toBreak = true;
                }
            }

            //霁峰状态使用洪刃
            if (releaseSkill == ERoleState.技能霁峰)
            {
                // Only 技能霁峰 hits release 洪刃; crits from other skills still heal but their toBreak
                // result goes unused.
                ReleasePassive(ERoleState.洪刃, hitTargetList, toBreak);
            }
        }

        public override void StopTimeY()
        {
            // Re-triggering during an ongoing time-stop attack only resets its back time instead
            // of entering the state again; the cast relies on CreateSequentState creating that
            // handler type for this state.
            if (sequentState == ERoleState.天赋时间停止攻击)
            {
                ((HongLianStateTimeStopAttack)sequentStateHandler).ResetBackTime();
                return;
            }

            SetSequentState(ERoleState.天赋时间停止攻击);
        }

        /// <summary>
        /// 给命中目标添加出血Buff(额外添加丰饶云生成的出血)
        /// </summary>
        public void AddBloodBuff(List<Character> hitTargetList, int harm, int stackCount)
        {
            /**
                EWellEffect.苍云出血
                在使用霁峰攻击命中怪物后，为其添加2层【谷雨】的同时,
                再添加6层【出血】（当此技能附带【丰饶云】后，【出血】层数转化为8层）
             */
            SkillStrengthen strengthenToriBlood = info.skill.GetStrengthen(306);
            if (strengthenToriBlood != null)
            {
                // The incoming stackCount is replaced, not added to: value1 of 5.6 rounds to 6,
                // plus an attack number of 2, gives 8.
                stackCount = Mathf.RoundToInt(strengthenToriBlood.GetStrengthenValue1());
                BasicAttack baseAttackToriBlood = GetAttack(ERoleState.丰饶云生成的出血);
                stackCount += baseAttackToriBlood.number;
            }
            /**
                EWellEffect.泛血风云
                当敌人携带出血层数达到【采血】技能的出血增伤时触发：
                额外造成1次为2倍当前对敌人造成的伤害的出血。
             */
            BasicAttack baseAttackToriBlood2 = GetAttack(ERoleState.增伤的丰饶云生成的出血);
            OrnamentTable curOrnamentEntry2 = info.ornament.GetOrnamentById(EItemId.井下之石);//[洁身自好]
            // With a buffRate of 0.5, harm 100 becomes 150; without the ornament it stays 100.
            float harm2 = harm * (1f + (curOrnamentEntry2 == null ? 0 : curOrnamentEntry2.buffRate));
            foreach (Character target in hitTargetList)
            {
                if (target.isDead || !FTHelper.IsEnemy(target.CharacterId))
                {
                    continue;
                }
                // The cast depends on the IsEnemy check above.
                Enemy enemy = (Enemy)target;
                enemy.AddBuff(EBuff.出血, this, stackCount);

                // Stacks are counted after this hit's stacks are added, so the new stacks can
                // reach the threshold.
                if (baseAttackToriBlood2 != null && enemy.info.GetBuffCount(EBuff.出血) >= baseAttackToriBlood2.number)
                {
                    ReleasePassive(ERoleState.增伤的丰饶云生成的出血, enemy, harm2);
                }
            }
        }

        protected override bool CheckAttackCondition(BasicAttack attack)
        {
            // While time is stopped, 飞烟 neither needs nor spends gas.
            if (!FTConfig.stopTimeFlag
                && attack.roleState == ERoleState.技能飞烟)
            {
                if (!CheckGas())
                {
                    return false;
                }
                // One gas is deducted per cast, only after CheckGas passes.
                ChangeGas(-1);
            }
            return true;
        }

        /// <summary>
        /// 更新气的最大值和自动恢复气的时间
        /// </summary>
        public override void UpdateGasSetting()
        {
            maxGas = info.attr.GasBase;
            autoGasTime = TableService.Instance.GetToriAutoGasTime();
            SkillStrengthen strengthen = info.skill.GetStrengthen(3);
            if (strengthen != null)
            {
                // The base regen time is shortened by strengthen 3, for example 5 minus 1.5 gives
                // 3.5.
                autoGasTime -= strengthen.GetStrengthenValue1();
            }
        }
    }
}

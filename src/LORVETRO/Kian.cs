/*
 * Boss that hands its phase change to KianStateAttackPeriod2, maps four skills to chain, landslide
 * and windmill states, reports battle damage on the 羚羊大厅战斗场景 map and records an achievement on a
 * real death.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
	public class Kian : Boss
	{
		protected override void SetParam()
		{
			base.SetParam();
			this.headPos = new Vector3(0f, 1.9f, 0f);
			// A non-闲置 value here makes Boss.NextAttackPeriod enter this state instead of running
			// its default coroutine.
			this.attackPeriod2State = ERoleState.二阶段;
		}

		protected override StateSequent CreateSequentState(ERoleState state)
		{
			switch (state)
			{
			case ERoleState.二阶段:
				return new KianStateAttackPeriod2(this, state);
			case ERoleState.技能1:
				return new KianStateChainAttack(this, state);
			case ERoleState.技能2:
				return new KianStateChainPull(this, state);
			case ERoleState.技能3:
				return new KianStateLandslideAttack(this, state);
			case ERoleState.技能4:
				return new KianStateWindMill(this, state);
			}
			return base.CreateSequentState(state);
		}

		protected override void ReduceHP(int harm, Character releaser)
		{
			// The rate is read after base.ReduceHP. At or below 20% only 第一阶段 sends 2; above 20%
			// up to 50%, 第一阶段 sends 1 and 第二阶段 sends 3.
			base.ReduceHP(harm, releaser);
			if (MapMgr.nowMapId == EGameMap.羚羊大厅战斗场景)
			{
				float hpRate = this.GetHpRate();
				int num = 0;
				if (hpRate <= 0.2f)
				{
					if (this.attackPeriod == EAttackPeriod.第一阶段)
					{
						num = 2;
					}
				}
				else if (hpRate <= 0.5f)
				{
					if (this.attackPeriod == EAttackPeriod.第一阶段)
					{
						num = 1;
					}
					else if (this.attackPeriod == EAttackPeriod.第二阶段)
					{
						num = 3;
					}
				}
				if (num > 0)
				{
					GameFacade.GetMapMgr().mapComponent.SetBattleDamage(num);
				}
			}
		}

		public override void Die(int attackerId = 0)
		{
			if (this.isDead)
			{
				return;
			}
			base.Die(attackerId);
			if (this.isDead)
			{
				SaveService.UpdateAchievement(EAchievement.击败奇恩);
			}
		}
	}
}

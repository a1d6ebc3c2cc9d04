/*
 * Boss whose four skills are colour-named states, with its own death state, and which reports
 * battle damage to the map on the Boss关卡沼泽 map.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
	public class Hardwin : Boss
	{
		protected override void SetParam()
		{
			base.SetParam();
			this.headPos = new Vector3(0f, 1.6f, 0f);
		}

		protected override StateSequent CreateSequentState(ERoleState state)
		{
			switch (state)
			{
			case ERoleState.死亡:
				return new HardwinStateDead(this, state);
			case ERoleState.技能1:
				return new HardwinStateRed(this, state);
			case ERoleState.技能2:
				return new HardwinStateBlue(this, state);
			case ERoleState.技能3:
				return new HardwinStateYellow(this, state);
			case ERoleState.技能4:
				return new HardwinStateGreen(this, state);
			}
			return base.CreateSequentState(state);
		}

		protected override void ReduceHP(int harm, Character releaser)
		{
			// After the HP change, at or below 50% the level is 1 in 第一阶段 and 2 in 第二阶段; above 50%
			// nothing is sent. Example: 30% HP in 第二阶段 sends 2.
			base.ReduceHP(harm, releaser);
			if (MapMgr.nowMapId == EGameMap.Boss关卡沼泽)
			{
				int num = 0;
				if (this.GetHpRate() <= 0.5f)
				{
					if (this.attackPeriod == EAttackPeriod.第一阶段)
					{
						num = 1;
					}
					else if (this.attackPeriod == EAttackPeriod.第二阶段)
					{
						num = 2;
					}
				}
				if (num > 0)
				{
					GameFacade.GetMapMgr().mapComponent.SetBattleDamage(num);
				}
			}
		}
	}
}

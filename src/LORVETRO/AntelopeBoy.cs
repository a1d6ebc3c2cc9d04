/*
 * Enemy that raises its head point, drives itself with AntelopeBoyAIPolicy, and builds its own
 * states for 技能1 and 技能2, while any other state falls back to the base factory.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
	public class AntelopeBoy : Enemy
	{
		protected override void SetParam()
		{
			base.SetParam();
			this.headPos = new Vector3(0f, 1.55f, 0f);
		}

		protected override void InitAI()
		{
			this.aiPolicy = new AntelopeBoyAIPolicy(this);
		}

		protected override StateSequent CreateSequentState(ERoleState state)
		{
			switch (state)
			{
			case ERoleState.技能1:
				return new AntelopeBoyStateSkill1(this, state);
			case ERoleState.技能2:
				return new AntelopeBoyStateSkill2(this, state);
			}
			return base.CreateSequentState(state);
		}
	}
}

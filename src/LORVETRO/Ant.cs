/*
 * Configures an Enemy subclass: SetParam enlarges the shadow and raises the head and center points
 * on top of the base defaults, InitAI installs AntAIPolicy, and CreateSequentState maps 技能1 to 技能3
 * to Ant-specific states while every other state falls back to the base factory.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
	public class Ant : Enemy
	{
		protected override void SetParam()
		{
			base.SetParam();
			this.shadowScale = 1.5f;
			this.headPos = new Vector3(0f, 2.5f, 0f);
			this.centerOffest = new Vector2(0f, 1.5f);
		}

		protected override void InitAI()
		{
			this.aiPolicy = new AntAIPolicy(this);
		}

		protected override StateSequent CreateSequentState(ERoleState state)
		{
			switch (state)
			{
			case ERoleState.技能1:
				return new AntStateSkill1(this, state);
			case ERoleState.技能2:
				return new AntStateSkill2(this, state);
			case ERoleState.技能3:
				return new AntStateSkill3(this, state);
			}
			return base.CreateSequentState(state);
		}
	}
}

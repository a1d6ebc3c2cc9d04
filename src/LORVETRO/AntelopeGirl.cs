/*
 * Enemy with a raised head point that builds AntelopeGirlStateSkill1 for 技能1; it does not override
 * InitAI, so the base AI setup stays in effect.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
	public class AntelopeGirl : Enemy
	{
		protected override void SetParam()
		{
			base.SetParam();
			this.headPos = new Vector3(0f, 1.55f, 0f);
		}

		protected override StateSequent CreateSequentState(ERoleState state)
		{
			if (state == ERoleState.技能1)
			{
				return new AntelopeGirlStateSkill1(this, state);
			}
			return base.CreateSequentState(state);
		}
	}
}

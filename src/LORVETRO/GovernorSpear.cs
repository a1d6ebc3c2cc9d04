/*
 * Boss with custom down, appear, death and skill states that also switches the map animation once
 * below half HP and records an achievement on a real death.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
	public class GovernorSpear : Boss
	{
		protected override void SetParam()
		{
			base.SetParam();
			this.headPos = new Vector3(0f, 1.8f, 0f);
		}

		protected override StateSequent CreateSequentState(ERoleState state)
		{
			switch (state)
			{
			case ERoleState.死亡:
				return new GovernorStateDead(this, state);
			case ERoleState.倒地:
				return new GovernorSpearStateDown(this, state);
			case ERoleState.出场:
				return new GovernorSpearStateAppear(this, state);
			case ERoleState.技能1:
				return new GovernorSpearStateSwingHorizon(this, state);
			case ERoleState.技能3:
				return new GovernorSpearStateSwingCircle(this, state);
			case ERoleState.技能2:
				return new GovernorSpearStateSpike(this, state);
			case ERoleState.技能4:
				return new GovernorSpearStateXuanMu(this, state);
			case ERoleState.技能5:
				return new GovernorSpearStateZhaoLai(this, state);
			}
			return base.CreateSequentState(state);
		}

		public override bool ForbiddenStateChange(ERoleState newState)
		{
			if (this.sequentState == ERoleState.死亡)
			{
				// In 死亡 only 奔跑 is allowed; every other state is refused.
				return newState != ERoleState.奔跑;
			}
			return base.ForbiddenStateChange(newState);
		}

		public void ChangeMapMotion()
		{
			// Plays 战损3 the first time it is called with HP under 50%, after which the
			// changeMapMotion flag blocks repeats.
			if (this.changeMapMotion)
			{
				return;
			}
			if (this.GetHpRate() < 0.5f)
			{
				GameFacade.GetMapMgr().mapComponent.PlayAnimation(EMapMotion.战损3);
				this.changeMapMotion = true;
			}
		}

		public override void Die(int attackerId = 0)
		{
			if (this.isDead)
			{
				return;
			}
			// isDead is checked again after base.Die because Boss.Die can return without killing,
			// for example by starting the second phase.
			base.Die(attackerId);
			if (this.isDead)
			{
				SaveService.UpdateAchievement(EAchievement.击败总督);
			}
		}

		private bool changeMapMotion;
	}
}

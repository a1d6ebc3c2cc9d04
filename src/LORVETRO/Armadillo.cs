/*
 * Enemy with a small shadow and a low head that shows the 犰狳 hit effect whatever type is
 * requested, and replaces the hard-straight reaction: SetParam sets forbiddenHardStraight and
 * HandleHardStraight only stalls the AI and checks for death.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
	public class Armadillo : Enemy
	{
		protected override void SetParam()
		{
			base.SetParam();
			this.shadowScale = 0.6f;
			this.centerOffest = new Vector2(0f, 0.2f);
			this.headPos = new Vector3(0f, 0.8f, 0f);
			this.forbiddenHardStraight = true;
		}

		protected override void InitAI()
		{
			this.aiPolicy = new ArmadilloAIPolicy(this);
		}

		protected override StateSequent CreateSequentState(ERoleState state)
		{
			if (state == ERoleState.技能1)
			{
				return new ArmadilloStateSkill1(this, state);
			}
			return base.CreateSequentState(state);
		}

		protected override GameObject ShowBeAttackedEffect(EBeAttackEffect effectType)
		{
			return base.ShowBeAttackedEffect(EBeAttackEffect.犰狳);
		}

		/// <summary>
		/// Puts a free armadillo into AI state 停滞 instead of a stagger, skips the death check while
		/// FTConfig.stopTimeFlag is set, and returns false on every path.
		/// </summary>
		protected override bool HandleHardStraight(BeAttackParam beAttackParam)
		{
			if (this.IsFree())
			{
				this.SetAI(EAIState.停滞, new object[0]);
			}
			if (!FTConfig.stopTimeFlag)
			{
				this.CheckDie(beAttackParam.attacker);
			}
			return false;
		}
	}
}

/*
 * Boss with custom appear, death, phase-two and skill states that registers itself with
 * EnemyService on awake and can carry a shield that blocks hits. finishCombatRound gates the
 * shield: AddShield only shows the cached ThunderShield effect once that flag is true, BeATK shows
 * a Miss and skips damage while shielded, and RemoveShield drops the shield and clears the flag
 * again.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
	public class GovernorNormal : Boss
	{
		protected override void SetParam()
		{
			base.SetParam();
			this.headPos = new Vector3(0f, 1.8f, 0f);
		}

		protected override void OnAwake()
		{
			base.OnAwake();
			SingletonMonoBehaviour<EnemyService>.Instance.governorNormal = this;
			this.finishCombatRound = false;
		}

		protected override StateSequent CreateSequentState(ERoleState state)
		{
			switch (state)
			{
			case ERoleState.死亡:
				return new GovernorStateDead(this, state);
			case ERoleState.出场:
				return new GovernorNormalStateAppear(this, state);
			case ERoleState.二阶段:
				return new GovernorNormalStateAttackPeriod2(this, state);
			case ERoleState.技能1:
				return new GovernorNormalStateWeiYa(this, state);
			case ERoleState.技能2:
				return new GovernorNormalStateGrab(this, state);
			case ERoleState.技能3:
				return new GovernorNormalStatePound(this, state);
			case ERoleState.技能4:
				return new GovernorNormalStateKnock(this, state);
			}
			return base.CreateSequentState(state);
		}

		public override bool ForbiddenStateChange(ERoleState newState)
		{
			if (this.sequentState == ERoleState.死亡)
			{
				// In 死亡 every state except 闲置 and 奔跑 is forbidden.
				return newState != ERoleState.闲置 && newState != ERoleState.奔跑;
			}
			return base.ForbiddenStateChange(newState);
		}

		public void ChangeMapMotion()
		{
			// Plays the 战损1 map animation once, the first time it is called with HP below 50%;
			// later calls return at once.
			if (this.changeMapMotion)
			{
				return;
			}
			if (this.GetHpRate() < 0.5f)
			{
				GameFacade.GetMapMgr().mapComponent.PlayAnimation(EMapMotion.战损1);
				this.changeMapMotion = true;
			}
		}

		public void AddShield()
		{
			if (this.hasShield)
			{
				return;
			}
			if (this.finishCombatRound)
			{
				this.shieldEffect = SingletonMonoBehaviour<GoCacheService>.Instance.ThunderShield;
				this.shieldEffect.SetActive(true);
				// FollowTarget keeps the effect 0.3 above modelCenter as the boss moves.
				this.shieldEffect.transform.GetOrAddComponent<FollowTarget>().Init(this.modelCenter, new Vector3(0f, 0.3f, 0f), false);
				this.hasShield = true;
			}
		}

		public void RemoveShield()
		{
			if (this.hasShield)
			{
				this.shieldEffect.SetActive(false);
				this.hasShield = false;
			}
			this.finishCombatRound = false;
		}

		public override void BeATK(BeAttackParam beAttackParam)
		{
			if (this.hasShield)
			{
				GameFacade.GetDialogueMgr().ShowSpecialWords(this, ESpecialCharacter.Miss);
				return;
			}
			base.BeATK(beAttackParam);
		}

		public bool finishCombatRound;

		private bool hasShield;

		private GameObject shieldEffect;

		private bool changeMapMotion;
	}
}

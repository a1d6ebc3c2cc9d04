/*
 * Throws a red rune from the caster's assistant position to the target. When it lands, a coroutine
 * on the caster plays an explosion, waits 0.3 seconds, then places a lingering burn area that
 * deals attack damage scaled by the harm rate. The landing point is kept in a field because the
 * callback and coroutine run later and reuse it. OnMotion picks the diagonal skill animation.
 */
using UnityEngine;
using System.Collections;

namespace LORVETRO
{
	public class HardwinStateRed : HardwinStateCombat
	{
		private Vector3 runePos;
		public HardwinStateRed(RoleCharacter character, ERoleState roleState) : base(character, roleState)
		{
		}
		
		public override bool HandleHit()
		{
			GameObject go = GoCacheService.Instance.RuneThrow;
			go.SetActive(true);
			go.transform.position = hardwin.roleAnima2D.GetAssistantPosition();
			// Stored here and read later by IERuneDown, after the throw finishes.
			runePos = hardwin.GetTargetPos().Value;

			go.transform.GetOrAddComponent<RuneThrow>().Throw(ERuneType.红符石, runePos, RuneDown);
			return false;
		}

		private void RuneDown()
		{
			// The coroutine is hosted on hardwin, so it runs on the caster's object rather than on
			// this state.
			hardwin.StartCoroutine(IERuneDown());
		}

		private IEnumerator IERuneDown()
		{
			var go = GoCacheService.Instance.ExplodeChiWen;
			go.SetActive(true);

			// Waits for the explosion routine to finish before the delay and the burn area start.
			yield return RuneExplode(go, runePos);

			yield return TimerService.Instance.WaitWithTimeStop(0.3f);

			GameObject burn = GoCacheService.Instance.DollExplodeRemain;
			burn.transform.position = runePos;
			var component = burn.transform.GetOrAddComponent<DollExplodeRemain>();
			// Damage is attack value times (1 + harmRate), rounded; an attack value of 100 with
			// harmRate 0.5 gives 150.
			int value = Mathf.RoundToInt(hardwin.GetAttackValue() * (1 + attackData.harmRate));
			component.Init(hardwin, value);
			burn.SetActive(true);
			var sortingComponent = burn.transform.GetOrAddComponent<ParticleSortingOrder>();
			// Draws the burn area 50 sorting steps below the caster so it sits beneath the
			// character.
			sortingComponent.sorting = hardwin.roleSortingOrder - 50;
		}

		public override void OnMotion()
		{
			EMotion eStateName = EMotion.None;
			switch (roleCharacter.currentDirection)
			{
				case EDirection.上左:
				case EDirection.上右:
					eStateName = EMotion.斜上技能1;
					break;
				case EDirection.下左:
				case EDirection.下右:
					eStateName = EMotion.斜下技能1;
					break;
			}
			if (eStateName != EMotion.None)
			{
				roleCharacter.PlayMotion(eStateName);
			}
		}
	}
}

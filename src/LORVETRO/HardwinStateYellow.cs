/*
 * Throws a yellow rune at the target. On landing it computes damage once, then a coroutine on the
 * caster strikes the same spot with three lightning bolts in sequence. Each bolt shows an
 * indicator that fades from opaque to clear over 0.5 seconds of unfrozen time, spawns the thunder
 * effect, waits 0.1 seconds and hits every Player in an oval around the rune. The rune position,
 * strike radius and damage are fields set by HandleHit and RuneDown and read by every bolt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
	public class HardwinStateYellow : HardwinStateCombat
	{
		private Vector3 runePos;
		/// <summary>
		/// Indicator scale; the damage radius in RuneDown is derived from it.
		/// </summary>
		private float indicatorRadius = 0.4f;
		private float thunderRadius;
		BeAttackParam beAttackParam;
		public HardwinStateYellow(RoleCharacter character, ERoleState roleState) : base(character, roleState)
		{
		}
		
		public override bool HandleHit()
		{
			GameObject go = GoCacheService.Instance.RuneThrow;
			go.SetActive(true);
			go.transform.position = hardwin.roleAnima2D.GetAssistantPosition();
			runePos = hardwin.GetTargetPos().Value;

			go.transform.GetOrAddComponent<RuneThrow>().Throw(ERuneType.黄符石, runePos, RuneDown);
			return false;
		}

		private void RuneDown()
		{
			// With the 0.4 indicator this gives 0.4 × 1.5 / 0.65 ≈ 0.923.
			thunderRadius = indicatorRadius * 1.5f / 0.65f;
			AttackParam param = new AttackParam(attackData.attackBuff, 0f);
			// Harm is calculated once here, and the same BeAttackParam is passed to every target
			// of all three bolts.
			beAttackParam = hardwin.CalculateHarm(param);
			hardwin.StartCoroutine(Attack());
		}

		private IEnumerator Attack()
		{
			// Each yield waits for the previous bolt to finish, so the strikes follow one another
			// at least 0.6 seconds apart.
			yield return ReleaseThunder();
			yield return ReleaseThunder();
			yield return ReleaseThunder();
		}

		private IEnumerator ReleaseThunder()
		{
			GameObject indicatorGo = GoCacheService.Instance.ThunderIndicator;
			indicatorGo.transform.position = runePos;
			indicatorGo.transform.localScale = Vector3.one * indicatorRadius;
			indicatorGo.SetActive(true);
			SpriteRenderer indicatorSprite = FTHelper.FindChildNodeComponent<SpriteRenderer>(indicatorGo, "作用区域");
			indicatorSprite.color = Color.white;
			float flashTime = 0.5f;
			float tmpTime = 0;
			while (tmpTime < flashTime)
			{
				float alpha = Mathf.Lerp(1, 0, tmpTime / flashTime);
				indicatorSprite.color = new Color(1, 1, 1, alpha);
				yield return null;
				// The fade clock only advances while time stop is off, so the indicator holds its
				// alpha during a stop.
				if (!FTConfig.stopTimeFlag)
				{
					tmpTime += Time.deltaTime;
				}
			}

			GameObject go = GoCacheService.Instance.MapThunderYellow;
			go.transform.position = runePos;
			go.SetActive(true);
			yield return TimerService.Instance.WaitWithTimeStop(0.1f);
			// Targets are gathered after the flash and the 0.1 second delay, so a player who
			// leaves the oval before then is not hit.
			List<Character> chars = FTGraphic.GetCharactersInOval(runePos, thunderRadius, new string[] { "Player" });
			if (chars.Count > 0)
			{
				foreach (var item in chars)
				{
					item.BeATK(beAttackParam);
				}
			}
			indicatorGo.SetActive(false);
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

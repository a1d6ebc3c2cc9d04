/*
 * Runs Kian's spinning dash. OnStart attaches a spin effect that follows Kian, OnMotion plays the
 * windup and marks 开始, and the next NextState fixes a path from Kian through the target to 1.2
 * units beyond it, then enters 移动. While moving, OnSkill lerps Kian along the path over
 * attackDuration and hits players in an oval each frame, each player at most once per
 * hitTimeInterval. After attackDuration the end animation plays, the effect hides, and 结束 lets the
 * following NextState hand off to the base.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
	/// <summary>
	/// 奇恩风车
	/// </summary>
	public class KianStateWindMill : KianStateCombat
	{
		private EWindMillState windMillState;
		private Vector3 startPos;
		private Vector3 endPos;
		private GameObject effect;
		/// <summary>
		/// Minimum seconds between two hits on the same player.
		/// </summary>
		private float hitTimeInterval = 1f;

		/// <summary>
		/// Maps character id to the Time.time of that character's last hit.
		/// </summary>
		private Dictionary<int, float> hitDic = new Dictionary<int, float>();
		public KianStateWindMill(RoleCharacter character, ERoleState roleState) : base(character, roleState)
		{
		}
		
		public override void NextState()
		{
			switch (windMillState)
			{
				case EWindMillState.开始:
					startPos = kian.transform.position;
					Vector3 targetPos = kian.GetTargetPos().Value;
					Vector3 direction = (targetPos - startPos).normalized;
					// From (0,0) toward a target at (3,4), the end point is (3.72, 4.96).
					endPos = targetPos + direction * 1.2f;
					roleCharacter.PlayMotion(EMotion.正下技能2);
					windMillState = EWindMillState.移动;
					EnableCombat(true);
					break;
				case EWindMillState.结束:
					base.NextState();
					break;
				default:
					break;
			}
		}

		public override void OnStart()
		{
			base.OnStart();
			windMillState = EWindMillState.None;
			// Cleared each start so hits from an earlier dash do not block this one.
			hitDic.Clear();
			effect = GoCacheService.Instance.KianRotate;
			effect.SetActive(true);
			effect.transform.GetOrAddComponent<FollowTarget>().Init(kian.modelParent, Vector3.zero);
            AudioSystem.Get().PlayClipByVolumePercent(548, 1f);
		}

		public override void OnStop()
		{
			base.OnStop();
			if(effect != null)
			{
				effect.SetActive(false);
			}
		}

		public override void OnMotion()
		{
			roleCharacter.PlayMotion(EMotion.正下技能1);
			windMillState = EWindMillState.开始;
		}

		public override void OnSkill()
		{
			if (windMillState == EWindMillState.移动)
			{
				base.OnSkill();
				// On the frame that passes attackDuration Kian is not moved, so he stops at his
				// last lerped position.
				if (skillTimeCount > attackData.attackDuration)
				{
					skillTimeCount = 0;
					roleCharacter.PlayMotion(EMotion.正下技能3);
					windMillState = EWindMillState.结束;

					if(effect != null)
					{
						effect.SetActive(false);
					}
				}
				else
				{
					Vector3 currPos = Vector3.Lerp(startPos, endPos, skillTimeCount / attackData.attackDuration);
					kian.transform.position = currPos;
				}
				// Hits are still checked on the frame the dash ends.
				MoveHit();
			}
		}

		private void MoveHit()
		{
			List<RoleCharacter> roles = FTGraphic.GetRolesInOval(kian.transform.position, attackData.attackRangeA, new string[] { "Player" });
			// Expired entries are pruned only while someone is in range; stale ids stay until the
			// next check with a player inside.
			if (roles.Count > 0)
			{
				float now = Time.time;
				Dictionary<int, float> newHitDic = null;
				foreach (var item in hitDic)
				{
					// Keeps only entries younger than hitTimeInterval; a player hit at time 2.0
					// can be hit again from time 3.0 on.
					if (now - item.Value < hitTimeInterval)
					{
						if (newHitDic == null)
						{
							newHitDic = new Dictionary<int, float>();
						}
						newHitDic.Add(item.Key, item.Value);
					}
				}
				if(newHitDic != null)
				{
					hitDic = newHitDic;
				}
				else
				{
					hitDic.Clear();
				}

				foreach (var player in roles)
				{
					int id = player.CharacterId;
					if (!hitDic.ContainsKey(id))
					{
						hitDic.Add(id, now);
						AttackParam attackParam = new AttackParam(attackData.attackBuff, attackData.beAttackedMove);
						kian.AttackHarm(new List<RoleCharacter> { player }, attackParam);
					}
				}
			}
		}
	}
}

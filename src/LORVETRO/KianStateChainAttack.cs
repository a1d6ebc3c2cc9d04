/*
 * Plays Kian's chain attack: starting the state plays a sound and triggers the dialogue murmur
 * condition for this attack, and OnMotion picks the up or down diagonal animation from Kian's
 * facing.
 */
using UnityEngine;

namespace LORVETRO
{
	/// <summary>
	/// 奇恩锁链攻击
	/// </summary>
	public class KianStateChainAttack : KianStateCombat
	{
		public KianStateChainAttack(RoleCharacter character, ERoleState roleState) : base(character, roleState)
		{
		}

		public override void OnStart()
		{
			base.OnStart();
            AudioSystem.Get().PlayClipByVolumePercent(551, 1f);

			GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.奇恩锁链攻击);
		}

		public override void OnMotion()
		{
			EMotion eStateName = EMotion.None;
			// Non-diagonal facings leave None, so no animation plays.
			switch (roleCharacter.currentDirection)
			{
				case EDirection.上左:
				case EDirection.上右:
					eStateName = EMotion.斜上技能0;
					break;
				case EDirection.下左:
				case EDirection.下右:
					eStateName = EMotion.斜下技能0;
					break;
			}

			if (eStateName != EMotion.None)
			{
				roleCharacter.PlayMotion(eStateName);
			}
		}
	}
}

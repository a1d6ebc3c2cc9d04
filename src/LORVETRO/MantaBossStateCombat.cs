/*
 * Base class for Manta boss combat states. It caches the boss, names states through
 * RoleStateMantaBoss, and provides BounceOff. BounceOff pushes every player within hitRange of the
 * boss along a fixed 210-degree direction, down and to the left, by the attack's beAttackedMove.
 */
using UnityEngine;

namespace LORVETRO
{
	public class MantaBossStateCombat : EnemyStateCombat
	{
		protected MantaBoss mantaBoss;
		public MantaBossStateCombat(RoleCharacter character, ERoleState roleState) : base(character, roleState)
		{
			mantaBoss = character as MantaBoss;
		}
		
		protected override string GetCustomStateName()
		{
			return ((RoleStateMantaBoss)currentState).ToString();
		}

		protected void BounceOff()
		{
			Vector3 bossPos = mantaBoss.transform.position;
			Vector3 offDir = (Quaternion.Euler(0, 0, 210f) * Vector3.right).normalized;
			foreach (var item in PlayerService.Instance.GetAllPlayer())
			{
				if (Vector3.Distance(bossPos, item.transform.position) <= attackData.hitRange)
				{
					item.PhysicMove(offDir, attackData.beAttackedMove, false, PhysicMoveType.击打后退);
				}
			}
		}
	}
}

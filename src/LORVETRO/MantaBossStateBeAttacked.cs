/*
 * Plays the hit reaction only while the Manta boss is standing; in any other posture no hit
 * animation is played.
 */
using UnityEngine;

namespace LORVETRO
{
	public class MantaBossStateBeAttacked : EnemyStateBeAttack
	{
		public MantaBossStateBeAttacked(RoleCharacter character, ERoleState roleState) : base(character, roleState)
		{
		}

		public override void OnMotion()
		{
			if (roleCharacter.modelPosture == EModelPosture.站立)
			{
				base.OnMotion();
			}
		}
	}
}

/*
 * Running state with speed 5 whose PathDetour override always returns false.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
	public class SwordFishStateMoving : StateRunning
	{
		public SwordFishStateMoving(RoleCharacter character, ERoleState roleState) : base(character, roleState)
		{
			this.moveSpeed = 5f;
		}

		protected override bool PathDetour(Vector3 currentPos, Vector3 nextPos)
		{
			return false;
		}
	}
}

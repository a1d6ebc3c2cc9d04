/*
 * Running state with speed 10 whose PathDetour override always returns false.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
	public class SeagullStateFly : StateRunning
	{
		public SeagullStateFly(RoleCharacter character, ERoleState roleState) : base(character, roleState)
		{
			this.moveSpeed = 10f;
		}

		protected override bool PathDetour(Vector3 currentPos, Vector3 nextPos)
		{
			return false;
		}
	}
}

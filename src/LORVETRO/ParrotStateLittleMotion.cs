/*
 * State that always plays the 斜上行走 motion, whatever the direction, and names itself after its
 * current ERoleState through GetCustomStateName.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
	public class ParrotStateLittleMotion : StateSequent
	{
		public ParrotStateLittleMotion(RoleCharacter character, ERoleState roleState)
		{
			Init(character, roleState);
		}

		protected override string GetCustomStateName()
		{
			return this.currentState.ToString();
		}

		public override void OnMotion()
		{
			this.roleCharacter.PlayMotion(EMotion.斜上行走, 1f);
		}
	}
}

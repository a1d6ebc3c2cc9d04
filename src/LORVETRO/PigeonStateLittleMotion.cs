/*
 * State for a small motion: it names itself after its current ERoleState and plays the upward or
 * downward 小动作 motion for diagonal directions, playing nothing for any other direction.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
	public class PigeonStateLittleMotion : StateSequent
	{
		public PigeonStateLittleMotion(RoleCharacter character, ERoleState roleState)
		{
			Init(character, roleState);
		}

		protected override string GetCustomStateName()
		{
			return this.currentState.ToString();
		}

		public override void OnMotion()
		{
			EMotion emotion = EMotion.None;
			switch (this.roleCharacter.currentDirection)
			{
			case EDirection.上右:
			case EDirection.上左:
				emotion = EMotion.斜上小动作;
				break;
			case EDirection.下右:
			case EDirection.下左:
				emotion = EMotion.斜下小动作;
				break;
			}
			if (emotion != EMotion.None)
			{
				this.roleCharacter.PlayMotion(emotion, 1f);
			}
		}
	}
}

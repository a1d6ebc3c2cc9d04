/*
 * Ground move state that walks the character straight toward a target from data[0] at 3 units per
 * second, plays a run motion for diagonal directions, and goes idle once within 0.1 of the target.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
	public class PatchCrabStateMoving : StateSequent
	{
		public PatchCrabStateMoving(RoleCharacter character, ERoleState roleState)
		{
			Init(character, roleState);
			this.OnParam = delegate(object[] data)
			{
				this.targetPos = (Vector3)data[0];
				this.roleCharacter.UpdateMoveDirection(this.targetPos, 0f);
			};
		}

		public override void OnMotion()
		{
			EMotion emotion = EMotion.None;
			switch (this.roleCharacter.currentDirection)
			{
			case EDirection.上右:
			case EDirection.上左:
				emotion = EMotion.斜上奔跑;
				break;
			case EDirection.下右:
			case EDirection.下左:
				emotion = EMotion.斜下奔跑;
				break;
			}
			if (emotion != EMotion.None)
			{
				this.roleCharacter.PlayMotion(emotion, 1f);
			}
		}

		public override void MyUpdate()
		{
			base.MyUpdate();
			// The step is speed times frame time: at 0.02 s a frame it moves 0.06, and MoveTowards
			// never passes the target.
			float num = this.moveSpeed * Time.deltaTime;
			Vector3 position = this.roleCharacter.transform.position;
			if (Vector3.Distance(position, this.targetPos) < 0.1f)
			{
				this.Idle();
				return;
			}
			this.roleCharacter.transform.position = Vector3.MoveTowards(position, this.targetPos, num);
		}

		private Vector3 targetPos;

		private float moveSpeed = 3f;
	}
}

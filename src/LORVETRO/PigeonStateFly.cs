/*
 * Flight state that carries the character along a curve to a target from data[0]: OnParam samples
 * a curve through a point 0.5 above the midpoint and faces the target, MyUpdate advances one
 * sample per frame and goes idle at the end, NextState plays the flying motion and OnMotion the
 * walking one for the four diagonal directions.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
	public class PigeonStateFly : StateSequent
	{
		public PigeonStateFly(RoleCharacter character, ERoleState roleState)
		{
			Init(character, roleState);
			this.OnParam = delegate(object[] data)
			{
				this.targetPos = (Vector3)data[0];
				Vector3 position = this.roleCharacter.transform.position;
				this.pathIndex = 0;
				// With distanceRatio 0.15 a 3-unit flight gives 20 points, so the same distance
				// takes fewer frames than with a finer ratio.
				int num = Mathf.RoundToInt(Vector3.Distance(position, this.targetPos) / this.distanceRatio);
				Vector3 vector = (position + this.targetPos) * 0.5f;
				vector.y += 0.5f;
				this.linePoints = FTGraphic.GetBeizerList(position, vector, this.targetPos, num);
				this.roleCharacter.UpdateMoveDirection(this.targetPos, 0f);
			};
		}

		public override void NextState()
		{
			this.FlyMotion();
		}

		public override void OnMotion()
		{
			EMotion emotion = EMotion.None;
			switch (this.roleCharacter.currentDirection)
			{
			case EDirection.上右:
			case EDirection.上左:
				emotion = EMotion.斜上行走;
				break;
			case EDirection.下右:
			case EDirection.下左:
				emotion = EMotion.斜下行走;
				break;
			}
			if (emotion != EMotion.None)
			{
				this.roleCharacter.PlayMotion(emotion, 1f);
			}
		}

		private void FlyMotion()
		{
			EMotion emotion = EMotion.None;
			switch (this.roleCharacter.currentDirection)
			{
			case EDirection.上右:
			case EDirection.上左:
				emotion = EMotion.斜上飞行;
				break;
			case EDirection.下右:
			case EDirection.下左:
				emotion = EMotion.斜下飞行;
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
			// The Length check covers an empty point list; with t = 1 Lerp yields the next point
			// itself, one point per frame.
			if (this.linePoints.Length != 0 && this.pathIndex < this.linePoints.Length - 1)
			{
				this.roleCharacter.transform.position = Vector3.Lerp(this.linePoints[this.pathIndex], this.linePoints[this.pathIndex + 1], 1f);
				this.pathIndex++;
				return;
			}
			this.Idle();
		}

		private Vector3 targetPos;

		private Vector3[] linePoints;

		private int pathIndex;

		private float distanceRatio = 0.15f;
	}
}

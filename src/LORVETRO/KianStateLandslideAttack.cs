/*
 * Moves Kian through jump, drop and landing stages, driven by landslideState. OnMotion starts the
 * jump, and each NextState from the animation advances to the drop, then the landing, then the
 * base transition. MotionMove prepares each stage: the jump raises the model to jumpTop and locks
 * the target, and the drop lowers the model while setting a velocity that carries the body to just
 * short of the target. OnSkill applies both each frame, offsetting the model locally and the
 * character in world space.
 */
using UnityEngine;

namespace LORVETRO
{
	/// <summary>
	/// 奇恩滑铲攻击
	/// </summary>
	public class KianStateLandslideAttack : KianStateCombat
	{
		private ELandslideState landslideState;
		private Vector3 targetPos;
		private RoleAnima2D kianModel;
		/// <summary>
		/// Peak local height of the model during the jump.
		/// </summary>
		private float jumpTop = 3f;
		private float moveTime;
		private Vector3 angleMove;

		private Vector3 jumpHeightStart;
		private Vector3 jumpHeightEnd;

		public KianStateLandslideAttack(RoleCharacter character, ERoleState roleState) : base(character, roleState)
		{
			kianModel = character.roleAnima2D;
		}

		public override void OnStart()
		{
			base.OnStart();
			landslideState = ELandslideState.None;
			moveTime = 0;
			angleMove = Vector3.zero;
			jumpHeightStart = Vector3.zero;
			jumpHeightEnd = Vector3.zero;
			AudioSystem.Get().PlayClipByVolumePercent(549, 1f);
		}

		public override void NextState()
		{
			switch (landslideState)
			{
				case ELandslideState.起跳:
					DropMotion();
					break;
				case ELandslideState.下落:
					GroundMotion();
					break;
				case ELandslideState.触地:
					// Resets the model offset before leaving, so the model sits back on the
					// character for the next state.
					kianModel.transform.localPosition = Vector3.zero;
					base.NextState();
					break;
			}
		}

		public override void MotionMove()
		{
			if (landslideState == ELandslideState.起跳)
			{
				// The jump lasts two frames' worth of time; with a FrameRate of 30 that is about
				// 0.067 seconds.
				moveTime = 2f / FTConfig.FrameRate;
				jumpHeightEnd = new Vector3(0f, jumpTop, 0f);
				EnableCombat(true);
				// The target is locked at takeoff, and the drop aims at this stored point even if
				// the player moves.
				targetPos = kian.GetTargetPos().Value;
			}
			else if (landslideState == ELandslideState.下落)
			{
				moveTime = 1f / FTConfig.FrameRate;
				jumpHeightStart = new Vector3(0f, jumpTop, 0f);
				jumpHeightEnd = Vector3.zero;

				Vector3 selfPos = kian.transform.position;
				// The direction points from the target back toward Kian, so the landing point is
				// 0.3 units short of the target on Kian's side.
				Vector3 direction = (selfPos - targetPos).normalized;
				Vector3 kianEndPos = targetPos + direction * 0.3f;
				// Velocity that covers the whole distance in moveTime; 3 units over 1/30 second
				// gives 90 units per second.
				angleMove = (kianEndPos - selfPos) / moveTime;
				// Restarts the stage timer so the drop's lerp and movement begin from zero.
				skillTimeCount = 0;
			}
		}

		public override void OnMotion()
		{
			EMotion eStateName = EMotion.None;
			switch (roleCharacter.currentDirection)
			{
				case EDirection.上左:
				case EDirection.上右:
					eStateName = EMotion.斜上技能1;
					break;
				case EDirection.下左:
				case EDirection.下右:
					eStateName = EMotion.斜下技能1;
					break;
			}

			if (eStateName != EMotion.None)
			{
				roleCharacter.PlayMotion(eStateName);
				// The jump stage is set only when a diagonal motion plays; otherwise NextState
				// matches no case and does nothing.
				landslideState = ELandslideState.起跳;
			}
		}

		private void DropMotion()
		{
			EMotion eStateName = EMotion.None;
			switch (roleCharacter.currentDirection)
			{
				case EDirection.上左:
				case EDirection.上右:
					eStateName = EMotion.斜上技能2;
					break;
				case EDirection.下左:
				case EDirection.下右:
					eStateName = EMotion.斜下技能2;
					break;
			}

			if (eStateName != EMotion.None)
			{
				roleCharacter.PlayMotion(eStateName);
				landslideState = ELandslideState.下落;
			}
		}

		private void GroundMotion()
		{
			EMotion eStateName = EMotion.None;
			switch (roleCharacter.currentDirection)
			{
				case EDirection.上左:
				case EDirection.上右:
					eStateName = EMotion.斜上技能3;
					break;
				case EDirection.下左:
				case EDirection.下右:
					eStateName = EMotion.斜下技能3;
					break;
			}

			if (eStateName != EMotion.None)
			{
				roleCharacter.PlayMotion(eStateName);
				landslideState = ELandslideState.触地;
			}
		}

		public override void OnSkill()
		{
			base.OnSkill();
			// Once skillTimeCount passes moveTime nothing is applied, so the model keeps its last
			// offset until landing resets it.
			if (skillTimeCount <= moveTime)
			{
				kianModel.transform.localPosition = Vector3.Lerp(jumpHeightStart, jumpHeightEnd, skillTimeCount / moveTime);
				// angleMove stays zero through the jump, so only the drop moves the character's
				// world position.
				if (angleMove != Vector3.zero)
				{
					roleCharacter.transform.position += angleMove * Time.deltaTime;
				}
			}
		}
	}
}

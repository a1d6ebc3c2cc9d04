/*
 * Stages the Manta boss's transition. On start it sets woodenChild, binds the camera to the boss
 * and opens the curtain UI. The motion effect turns on the earthquake camera effect, and the hit
 * pushes nearby players away. On stop it refills HP and Ke, clears the flag and invincibility,
 * turns the quake off and restores camera and UI.
 */
using UnityEngine;

namespace LORVETRO
{
	/// <summary>
	/// 曼塔二攻前摇
	/// </summary>
	public class MantaBossStateAttackPeriod2 : MantaBossStateCombat
	{
		public MantaBossStateAttackPeriod2(RoleCharacter character, ERoleState roleState) : base(character, roleState)
		{
		}

		protected override void SetAttackData()
		{
			// Uses the BOSS_MA_TA_ER_DIE_2 attack entry at index 0, whatever role state this
			// instance was built with.
			attackData = roleCharacter.GetAttackData(ERoleState.BOSS_MA_TA_ER_DIE_2, 0);
			initAttackData = true;
		}

		public override void OnStart()
		{
			base.OnStart();
			mantaBoss.woodenChild = true;
			GameFacade.GetCameraMgr().SetBind(0, mantaBoss);

			UIService.Instance.OpenUI(UIName.UICurtain);
		}

		public override void OnStop()
		{
			base.OnStop();
			mantaBoss.FullHP();
			mantaBoss.FullKe();
			mantaBoss.woodenChild = false;

			mantaBoss.SetInvincible(false);
			SetScreenQuake(EOnOff.关闭);

			GameFacade.GetCameraMgr().SetUnBind();

			UIService.Instance.CloseUI(UIName.UICurtain);
		}

		public override void MotionEffect()
		{
			SetScreenQuake(EOnOff.开启);
		}

		/// <summary>
		/// Builds a one-off CameraOperation for the earthquake effect; the same call switches it on
		/// or off depending on onOff.
		/// </summary>
		private void SetScreenQuake(EOnOff onOff)
		{
			CameraOperation co = new CameraOperation
			{
				cameraEffect = ECameraEffect.Earthquake,
				onOff = onOff,
			};
			co.Effect();
		}

		public override bool HandleHit()
		{
			BounceOff();
			return false;
		}
		
		public override void OnMotion()
		{
			mantaBoss.PlayMotion(EMotion.正下技能1);
		}
	}
}

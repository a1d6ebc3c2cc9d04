/*
 * Keeps Kian in a staged transition. On start it sets woodenChild, binds the camera to Kian and
 * opens the curtain UI. On stop it refills HP and Ke, clears the flag and invincibility, and
 * unbinds the camera and closes the curtain.
 */
using UnityEngine;

namespace LORVETRO
{
	/// <summary>
	/// 奇恩二攻前摇
	/// </summary>
	public class KianStateAttackPeriod2 : KianStateCombat
	{
		public KianStateAttackPeriod2(RoleCharacter character, ERoleState roleState) : base(character, roleState)
		{
		}
		
		public override void OnStart()
		{
			base.OnStart();
			kian.woodenChild = true;
			GameFacade.GetCameraMgr().SetBind(0, kian);
			UIService.Instance.OpenUI(UIName.UICurtain);
		}

		public override void OnStop()
		{
			base.OnStop();
			kian.FullHP();
			kian.FullKe();
			kian.woodenChild = false;
			kian.SetInvincible(false);
			GameFacade.GetCameraMgr().SetUnBind();
			UIService.Instance.CloseUI(UIName.UICurtain);
		}
		
		public override void OnMotion()
		{
			kian.PlayMotion(EMotion.正下技能4);
		}
	}
}

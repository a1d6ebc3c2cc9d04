/*
 * Log frame that pauses game time while it is open. Init pauses before base.Init, and Close
 * resumes after base.Close, so each open needs a matching Close. On Steam Deck the desktop layout
 * moves both left grids left and both right panels right by scaled offsets.
 */
using Stars;

namespace LORVETRO
{
	/// <summary>
	/// 日志
	/// </summary>
	public class UILog : UITabWithListChild
	{
		public override void Init(params object[] data)
		{
			SingletonMonoBehaviour<TimerService>.Instance.GamePause(true);
			frameName = EUIText.日志;
			frameIcon = "标题日志";
			hasOpenSound = false;
			checkInteractiveExist = false;
			base.Init(data);
		}

		protected override void InitDesktop()
		{
			base.InitDesktop();

			if (FTConfig.isSteamDeck)
			{
				var xx = FTConfig.GetScaleOffsetX(900);
				// Both offsets come from GetScaleOffsetX, with 900 for the left side and 500 for
				// the right.
				var yy = FTConfig.GetScaleOffsetX(500);
				leftGridTransArr[0].localPosition += new UnityEngine.Vector3(-xx, 0, 0);
				leftGridTransArr[1].localPosition += new UnityEngine.Vector3(-xx, 0, 0);
				rightTransArr[0].localPosition += new UnityEngine.Vector3(yy, 0, 0);
				rightTransArr[1].localPosition += new UnityEngine.Vector3(yy, 0, 0);
			}
		}

		public override void Close(UnityEngine.GameObject go = null)
		{
			base.Close(go);
			SingletonMonoBehaviour<TimerService>.Instance.GamePause(false);
		}
	}
}

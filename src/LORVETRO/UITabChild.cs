/*
 * Page of a tabbed UI. Init takes the parent's _UIName before base.Init and registers its tab
 * button with the parent. OpenUI and CloseUI toggle the page object, with opening also playing a
 * sound. HandlerClose and RefreshUI are overridable hooks that by default allow closing and do
 * nothing.
 */
namespace LORVETRO
{
    using Stars;
    using UnityEngine;

    /// <summary>
    /// Tab子页
    /// </summary>
    public class UITabChild : UICommon
    {
        public UILabelButton btn;
        public UIBase parentUI;

		public override void Init(params object[] data)
		{
			_UIName = parentUI._UIName;
			base.Init(data);
			btn.RegisterMouseEvent(parentUI, null);
		}

		public virtual void OpenUI()
		{
			gameObject.SetActive(true);
            SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(311, 1f, false, EAudioType.音效);
        }

        public virtual void CloseUI()
		{
			gameObject.SetActive(false);
		}

		public virtual bool HandlerClose()
		{
			return true;
		}

		/// <summary>
		/// 刷新 UI
		/// </summary>
		public virtual void RefreshUI(params object[] data)
		{

		}
	}
}

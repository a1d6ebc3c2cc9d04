/*
 * Modal confirm dialog. GlobalTipParam bundles a title, a description and two optional callbacks,
 * and UIGlobalTip shows them in a scrollable describe panel with a confirm button, plus a cancel
 * button for YesNo tips. Init blocks player input, scales its size constants and builds the panel.
 * Show stores the callbacks, lays out the buttons and grows the box to fit the text. Either button
 * runs its callback, closes the dialog and plays a sound, and Close hands input back through
 * UIService.
 */
namespace LORVETRO
{
	using Stars;
	using System;
	using UnityEngine;

	public class GlobalTipParam
	{
		public string _title;  //说明题目
		public string _desc;   //说明
		public Action _confirm;//确定回调
		public Action _cancle; //取消回调

		public GlobalTipParam(string title, string desc, Action confirm = null, Action cancle = null)
		{
			this._desc = desc;
			this._title = title;
			this._confirm = confirm;
			this._cancle = cancle;
		}
	}

	//确认提示界面
	//用于游戏或者版本升级时弹出提示
	public class UIGlobalTip : UIBase
	{
		public UILabelButton btnConfirm;
		public UILabelButton btnCancle;
		UIDescribe uiDescribe;

		Action confirm;
		Action cancle;

		//界面尺寸处理
		int defaultWidth = 540;
		int defaultHeight = 400;
		int maxWidth = 600;
		int maxHeight = 600;
		int scaleInterval = 50; //规定外框长宽自适应变化的节点
		int bgSpace = 300;

		void PartialDescribe()
		{
			uiDescribe = CreateDescribe(transform, basePanel.depth + 1, defaultWidth, defaultHeight, 150, isCanScroll:true, isConstrain: true, bgStyle: EDescribeBgStyle.针);
		}

		//标签信息初始化 注意描述初始化
		public override void Init(params object[] data)
		{
			InputService.DisablePlayerInput = true;
			useAlpha = false;
			hasMask = true;
			maskAlpha = 0.8f;
			// The size constants are replaced by their scaled values here, so Show compares and
			// resizes in scaled units.
			defaultWidth = FTConfig.GetScaleSize(defaultWidth);
			defaultHeight = FTConfig.GetScaleSize(defaultHeight);
			maxWidth = FTConfig.GetScaleSize(maxWidth);
			maxHeight = FTConfig.GetScaleSize(maxHeight);
			scaleInterval = FTConfig.GetScaleSize(scaleInterval);
			bgSpace = FTConfig.GetScaleSize(bgSpace);

			btnConfirm.RegisterMouseEvent(this, ConfirmAct);
			btnCancle.RegisterMouseEvent(this, CancleAct);
			// PartialDescribe passes the scaled default size to CreateDescribe, so it must come
			// after the scaling above.
			PartialDescribe();
			uiDescribe.SetButton(btnCancle.transform);
			uiDescribe.SetButton(btnConfirm.transform);
			base.Init();
		}

		protected override void InitDesktop()
		{
			base.InitDesktop();
			uiDescribe.transform.localPosition = new Vector3(0, 100, 0);
		}

		/// <summary>
		/// Counterpart to Init setting InputService.DisablePlayerInput: input is handed back
		/// through UIService after the base close.
		/// </summary>
		public override void Close(GameObject go = null)
		{
			base.Close(go);
			Stars.SingletonMonoBehaviour<UIService>.Instance.AllowPlayerInput();
		}

		//输入处理
		private void Update()
		{
			// Keyboard and pad shortcuts only run outside mobile mode. If cancel and OK both fire
			// in one frame, cancel is clicked first. Clicks go through UILabelButton.Click, so
			// they respect AllowClick.
			if (FTConfig.MobileMode)
				return;
			if (InputService.CheckHandleKBMouseCancel())
			{
				btnCancle.Click();
			}
			if (InputService.CheckHandleKBOK())
			{
				btnConfirm.Click();
			}
			//描述滚动
			float scrollAvl = HandleInput.GetRightStickV();
			if (scrollAvl != 0)
			{
				// Right-stick deflection is multiplied by FTConfig.RightStickScroll to get the
				// scroll amount.
				uiDescribe.Scroll(FTConfig.RightStickScroll * scrollAvl);
			}
		}

		//===================================功能函数===================================
		/// <summary>
		/// 展示tip页面
		/// </summary>
		public void Show(string title, string desc, GlobalTipType tipType, bool center, Action confirm, Action cancle = null, string texturePath = null)
		{
			this.confirm = confirm;
			this.cancle = cancle;
			//显示按钮设置
			bool isYesNo = tipType == GlobalTipType.YesNo;
			// Tips that are not YesNo hide cancel and move the confirm button to x = 0 so it sits
			// alone in the centre.
			btnCancle.Display(isYesNo);
			if (!isYesNo)
			{
				var posTmp = btnConfirm.transform.localPosition;
				posTmp.x = 0;
				btnConfirm.transform.localPosition = posTmp;
			}
			uiDescribe.SetInfo(title, desc, center);
			int desHeight = uiDescribe.describeLabel.height;
			int boxWidth = defaultWidth;
			// Box height is the text height plus bgSpace. Take scaled values equal to the declared
			// ones: a 180-high label gives 480, which is above 400 and under 600, so it is rounded
			// up to the next multiple of 50, giving 500. A 320-high label gives 620, which caps
			// the box at 600 by 600 and leaves the rest to scrolling. At 400 or less, Resize is
			// skipped.
			int boxHeight = desHeight + bgSpace;
			if (boxHeight > defaultHeight)
			{
				if (boxHeight >= maxHeight)
				{
					//过大则展示滚动条
					boxWidth = maxWidth;
					boxHeight = maxHeight;
				}
				else
				{
					boxHeight = Mathf.CeilToInt((float)boxHeight / scaleInterval) * scaleInterval;
				}
				uiDescribe.Resize(boxWidth, boxHeight, true);
			}

			// An icon texture is loaded only when a non-empty path is given.
			if (!string.IsNullOrEmpty(texturePath))
			{
				uiDescribe.SetIconTexture(Stars.Singleton<TextureService>.Instance.LoadTextureAbsolute(texturePath));
			}
		}

		/// <summary>
		/// 确定回调
		/// </summary>
		public void ConfirmAct()
		{
			// The callback runs before Close, while the dialog is still open.
			confirm?.Invoke();
			Close();
            SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(307, 1f, false, EAudioType.音效);
        }

		/// <summary>
		/// 取消回调
		/// </summary>
		public void CancleAct()
		{
			// Same order as ConfirmAct, using the cancel callback, which may be null.
			cancle?.Invoke();
			Close();
            SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(305, 1f, false, EAudioType.音效);
        }

	}
}

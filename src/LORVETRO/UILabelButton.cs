/*
 * Label button whose visuals come from a UIButton prefab instantiated in Awake. The
 * LocalizationButtonMono on that prefab holds the label, icon and focus texture that Active, Focus
 * and SetText drive. Tab-style buttons get a title font size, a focus texture and their own focus
 * scale; other styles scale by uiFocusScale and tint the icon. Click flashes the focus texture for
 * two frames with a sound and then invokes trigger.
 */
namespace LORVETRO
{
	using Stars;
	using System.Collections;
	using UnityEngine;

	public class UILabelButton : UIFTButton
	{
		public int fontSize = 30;
		public int tabIndex = -1;

		public bool showIcon { get; set; } = true;

		public EButtonStyle buttonStyle; //按钮样式
		public EUIText textKey;
		public GameObject btn;
		public LocalizationButtonMono buttonMono;
		public EHandlerIcon handlerIcon; //按键图标

		public bool forbiddenScale; //禁止缩放

		private void PartialAwake()
		{

			if (buttonStyle == EButtonStyle.Tab)
			{
				// The Tab font size is converted each time Awake runs, overwriting the serialized
				// value.
				fontSize = FTConfig.GetTitleFontSize(fontSize);
			}

		}

		private void PartialFocus(bool isFocus, Color focusColor)
		{

			if (buttonStyle == EButtonStyle.Tab)
			{
                buttonMono.focusTexture.gameObject.SetActive(isFocus);
                btn.transform.localScale = Vector3.one * (isFocus ? FTConfig.tabFocusScale : 1f);
				buttonMono.SetTextureMat(null, null);
			}
			else
			{
				btn.transform.localScale = Vector3.one * (isFocus ? FTConfig.uiFocusScale : 1f);
                buttonMono.iconSprite.color = focusColor;
            }

		}

		protected override void Awake()
		{
			base.Awake();
			PartialAwake();
			// btn and buttonMono exist only after Awake, so Focus, Active, SetText, AllowClick and
			// Click need it to have run.
			btn = Stars.ResourceMgr.GetGameObject("Prefabs\\UI\\UIButton.prefab", transform);
			buttonMono = btn.GetComponent<LocalizationButtonMono>();
			buttonMono.Init(this);
		}

		/// <summary>
		/// 显示隐藏图标
		/// </summary>
		/// <param name="flag"></param>
		public void DisplayIcon(bool flag)
		{
			showIcon = flag;
			// showIcon is stored even before Awake; the picture is refreshed only once buttonMono
			// exists.
			if (buttonMono)
			{
                buttonMono.SetPic();
            }
		}

		public override bool AllowClick
		{
			// Clicks are refused while the prefab instance is inactive, on top of the base rules.
			get { return btn.activeSelf && base.AllowClick;	}
		}

		public override void Active(bool flag = true, bool setCollider = true)
		{
			base.Active(flag, setCollider);
			Color color = flag ? FTConfig.uiDesktopNormalColor : FTConfig.uiDesktopDisableColor;
            buttonMono.label.color = color;
            // 背景Shader设置
            Material mat = flag ? null : UIService.matBgDisable;
			// icon Shader设置
			Material iconMat = flag ? null : UIService.matIconDisable;
            buttonMono.SetTextureMat(mat, iconMat);
		}

		public override void Focus(bool isFocus)
		{
			Color focusColor = isFocus ? FTConfig.uiIconFocusColor : FTConfig.uiLabelNormalColor;
            buttonMono.label.color = focusColor;
            PartialFocus(isFocus, focusColor);
		}

		public void SetText(EUIText textKey)
		{
			this.textKey = textKey;
			buttonMono.textKey = textKey;
			buttonMono.RefreshText();
		}

		public override void Click()
		{
			if (!AllowClick)
			{
				return;
			}
			StartCoroutine(IEAnimaButton());
		}

		private IEnumerator IEAnimaButton()
		{
            SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(319, 1f, false, EAudioType.音效);
            buttonMono.focusTexture.gameObject.SetActive(true);
			// Two yields keep the focus texture visible for two frames before the callback fires,
			// so trigger runs after Click has returned.
			for (int count = 0; count < 2; count++)
			{
				yield return null;
			}
			buttonMono.focusTexture.gameObject.SetActive(false);
			trigger?.Invoke();
		}

	}
}

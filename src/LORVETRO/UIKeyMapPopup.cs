// file UIKeyMapPopup.cs
using Stars;

namespace LORVETRO
{
	using System;
	using UnityEngine;

	/// <summary>
	/// UIKeyMapPopup.cs
	/// 按键绑定选项
	/// </summary>
	public class UIKeyMapPopup : UILabelPopup
	{
		const string itemIconName = "icon";
		const int iconSize = 30;

		UISprite infoIcon;
		SystemSave systemSave;
		EKeyMapFunction keyMapFunction;

		/// <summary>
		/// Current bindings read from systemSave by InitKeyOption; Settingkey compares the chosen
		/// value against them to decide whether anything changed.
		/// </summary>
		EKeyMapHandler nowKeyMapHandler;
		EKeyMapKB nowKeyMapKB;
		EConfirmStyle nowConfirmStyle;

		bool handlerActive; //true 手柄 false 键鼠
		bool isOkCancle;

		public void Init(UICommon uiParent, SystemSave systemSave, EKeyMapFunction keyMapFunction, bool isOkCancle)
		{
			Init(uiParent);
			this.systemSave = systemSave;
			this.keyMapFunction = keyMapFunction;
			this.isOkCancle = isOkCancle;
			infoIcon = FTHelper.FindChildNodeComponent<UISprite>(gameObject, itemIconName);
			// Every value change of the popup goes through Settingkey.
			EventDelegate.Add(onChange, Settingkey);
		}

		/// <summary>
		/// handlerActive 为 true 时为手柄，否则为键鼠
		/// </summary>
		/// <param name="handlerActive"></param>
		public void InitKeyOption(bool handlerActive)
		{
			this.handlerActive = handlerActive;
			// Rebuilds the item list from scratch. Item strings are key names that also serve as
			// sprite names in the key atlas, and focusName ends as the name of the current
			// binding.
			items.Clear();
			string focusName = "";
			if (handlerActive)
			{
				if (isOkCancle)
				{
					//确认取消
					nowConfirmStyle = systemSave.confirmStyle;
					// One item per EConfirmStyle value: A_OK becomes "A" and every other value
					// becomes "B".
					foreach (EConfirmStyle style in Enum.GetValues(typeof(EConfirmStyle)))
					{
						string key = style == EConfirmStyle.A_OK ? "A" : "B";
						if (style == nowConfirmStyle)
						{
							focusName = key;
						}
						items.Add(key);
					}
					//设置目前的按键图标
					infoIcon.spriteName = nowConfirmStyle == EConfirmStyle.A_OK ? "A" : "B";
				}
				else
				{
					nowKeyMapHandler = systemSave.keyMapHandlerDic[keyMapFunction];
					// Every controller key except None, named by its enum name.
					foreach (EKeyMapHandler handler in Enum.GetValues(typeof(EKeyMapHandler)))
					{
						if (handler == EKeyMapHandler.None)
						{
							continue;
						}
						string key = handler.ToString();
						if (handler == nowKeyMapHandler)
						{
							focusName = key;
						}
						items.Add(key);
					}
					//设置目前的按键图标
					infoIcon.spriteName = nowKeyMapHandler.ToString();
				}
			}
			else
			{
				nowKeyMapKB = systemSave.keyMapKBDic[keyMapFunction];
                foreach (EKeyMapKB kb in Enum.GetValues(typeof(EKeyMapKB)))
                {
                    // None and the two mouse buttons are not offered for keyboard binding.
                    if (kb == EKeyMapKB.None || kb == EKeyMapKB.左键 || kb == EKeyMapKB.右键)
                        continue;
                    string key = kb.ToString();
                    if (kb == nowKeyMapKB)
                    {
                        focusName = key;
                    }
                    items.Add(key);
                }
				//设置目前的按键图标
				infoIcon.spriteName = nowKeyMapKB.ToString();
			}
			if (infoIcon != null)
			{
				// Atlas and icon size depend on mobile mode and on controller versus keyboard, so
				// they are set after the sprite name; size[0] is the width and size[1] the height.
				infoIcon.atlas = Stars.SingletonMonoBehaviour<AtlasService>.Instance.GetKeyAtlas(FTConfig.MobileMode, handlerActive);
				int[] size = Stars.SingletonMonoBehaviour<AtlasService>.Instance.GetKeyIconSize(FTConfig.MobileMode, handlerActive, infoIcon.spriteName, iconSize);
				infoIcon.width = size[0];
				infoIcon.height = size[1];
			}
			// The current binding is selected last. If this raises onChange, Settingkey sees a
			// value equal to the stored binding and changes nothing.
			value = focusName;
		}

		public override void SetInfoFocus(bool isFocus)
		{
			base.SetInfoFocus(isFocus);
			// Tints the summary icon like the label; this is skipped while the popup is disabled.
			if (enableFlag && infoIcon != null)
			{
				infoIcon.color = isFocus ? FTConfig.uiLabelFocusColor : Color.white;
			}
		}

		public override void SetItemFocus(GameObject itemGo, bool isFocus)
		{
			base.SetItemFocus(itemGo, isFocus);
			// Finds the icon that InitLabel created, by its child name.
			UISprite itemIcon = FTHelper.FindChildNodeComponent<UISprite>(itemGo, itemIconName);
			if (enableFlag && itemIcon != null)
			{
				itemIcon.color = isFocus ? FTConfig.uiLabelFocusColor : Color.white;
			}
		}

		protected override void InitLabel(UILabel label)
		{
			// The label text stays the key name, which is used as the sprite name and for
			// MarkSelected, but the label is given font size 0 and depth -1. A child sprite named
			// itemIconName at depth 2 shows the key image, centred on the label through UIAnchor.
			label.depth = -1;
			label.fontSize = 0;
			//加载字符对应图片
			GameObject btnChild = null;
			UISprite btnSprite = null;
			btnChild = new GameObject(itemIconName);
			btnChild.transform.SetParent(label.transform);
			btnChild.transform.localPosition = Vector3.zero;
			btnChild.transform.localScale = Vector3.one;
			btnSprite = btnChild.AddComponent<UISprite>();
			btnSprite.depth = 2;
            btnSprite.atlas = Stars.SingletonMonoBehaviour<AtlasService>.Instance.GetKeyAtlas(FTConfig.MobileMode, handlerActive);
            btnSprite.spriteName = label.text;
			int[] size = Stars.SingletonMonoBehaviour<AtlasService>.Instance.GetKeyIconSize(FTConfig.MobileMode, handlerActive, label.text, iconSize);
			btnSprite.width = size[0];
			btnSprite.height = size[1];
			// Marks as selected the entry whose key name matches the current icon.
			if (infoIcon && infoIcon.spriteName == label.text)
			{
				MarkSelected(label);
			}

			UIAnchor ancherItem = btnChild.AddComponent<UIAnchor>();
			ancherItem.container = label.gameObject;
			ancherItem.side = UIAnchor.Side.Center;
		}

		//ui选择
		/// <summary>
		/// 设置选中键位功能
		/// </summary>
		public void Settingkey()
		{
			// Maps value back to a binding and saves only when it differs from the one
			// InitKeyOption read; "A" gives A_OK and any other value gives B_OK.
			bool isChange = false;
			if (handlerActive)
			{
				if (isOkCancle)
				{
					//是否确认取消
					EConfirmStyle newConfirmStyle = value == "A" ? EConfirmStyle.A_OK : EConfirmStyle.B_OK;
					if (newConfirmStyle != nowConfirmStyle)
					{
						systemSave.confirmStyle = newConfirmStyle;
						isChange = true;
						FTConfig.onHandlerChanged?.Invoke();
					}
				}
				else
				{
					// Enum.Parse relies on the items being enum names, as InitKeyOption builds
					// them.
					EKeyMapHandler newKeyMapHandler = (EKeyMapHandler)Enum.Parse(typeof(EKeyMapHandler), value);
					if (newKeyMapHandler != nowKeyMapHandler)
					{
						systemSave.SetKeyMapHandler(keyMapFunction, newKeyMapHandler);
						isChange = true;
					}
				}
			}
			else
			{
				EKeyMapKB newKeyMapKB = (EKeyMapKB)Enum.Parse(typeof(EKeyMapKB), value);
				if (newKeyMapKB != nowKeyMapKB)
				{
					systemSave.SetKeyMapKB(keyMapFunction, newKeyMapKB);
					isChange = true;
				}
			}
			// uiParent must be a UISetUp here or the cast throws. Confirm-style changes skip
			// SaveService.SetKeyMapInput, while key changes apply it.
			if (isChange)
			{
				((UISetUp)uiParent).RefreshKeyMap(handlerActive);
				((UISetUp)uiParent).hasChange = true;
				if (!isOkCancle)
				{
					Stars.SingletonMonoBehaviour<SaveService>.Instance.SetKeyMapInput();
				}
			}
		}
	}
}

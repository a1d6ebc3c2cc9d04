/*
 * Extends NGUI's UIPopupList so the dropdown can be driven by UICommon's interactive navigation.
 * Init must run first to capture the parent, the collider and the arrow child. While the list is
 * open, Show swaps the parent's interactive set for one UIInteractivePopupItem per row, saving the
 * previous set and current item, and CloseSelf restores them. enableFlag gates clicks and focus
 * tinting.
 */
using System;
using System.Collections.Generic;
using Stars;
using UnityEngine;

namespace LORVETRO
{
	public class UIFTPopup : UIPopupList
	{
		public bool recoverInfoFocusOnClose { get; set; }

		public bool enableFlag { get; set; } = true;

		public bool reFocusPopupParent { get; set; } = true;

		public virtual void Init(UICommon uiParent)
		{
			this.uiParent = uiParent;
			this.boxCollider2D = base.gameObject.GetComponent<BoxCollider2D>();
			this.arrow = FTHelper.FindChildNode(base.gameObject, "arrow");
			this.arrow.gameObject.SetActive(true);
		}

		/// <summary>
		/// Keeps enableFlag, the collider and the parent's label and sprite dimming in step; the
		/// parent dims when flag is false.
		/// </summary>
		public void Active(bool flag)
		{
			this.enableFlag = flag;
			if (this.boxCollider2D != null)
			{
				this.boxCollider2D.enabled = flag;
			}
			if (this.uiParent)
			{
				this.uiParent.DisableLabel(base.gameObject, !flag, null);
				this.uiParent.DisableSprite(base.gameObject, !flag, null);
			}
		}

		public void Click()
		{
			if (!this.enableFlag)
			{
				return;
			}
			base.OnClick();
		}

		public void PickOn(int index)
		{
			// index is the row number, which matches the y that Show gives each popup item.
			this.Select(this.mLabelList[index], false);
		}

		public void EndPickOn(int index)
		{
			this.SetItemFocus(this.mLabelList[index].gameObject, false);
		}

		public virtual void SetInfoFocus(bool isFocus)
		{
		}

		public virtual void SetItemFocus(GameObject itemGo, bool isFocus)
		{
			// Tints only the check-mark child made by MarkSelected; rows without one, or a
			// disabled popup, are left unchanged.
			UISprite uisprite = FTHelper.FindChildNodeComponent<UISprite>(itemGo, "选中");
			if (this.enableFlag && uisprite != null)
			{
				uisprite.color = (isFocus ? FTConfig.uiIconFocusColor : Color.white);
			}
		}

		protected virtual void InitLabel(UILabel label)
		{
		}

		public override void Show()
		{
			// If the base call left no source or panel, no navigation setup is done.
			base.Show();
			if (this.source == null || this.mPanel == null)
			{
				return;
			}
			if (this.enableFlag && this.boxCollider2D != null)
			{
				// The popup's own collider is off while the list is open, and CloseSelf turns it
				// back on; the arrow flips 180 degrees to show the open state.
				this.boxCollider2D.enabled = false;
			}
			this.arrow.localEulerAngles = new Vector3(0f, 0f, 180f);
			SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(319U, 1f, false, EAudioType.音效, 0f);
			if (!this.uiParent)
			{
				return;
			}
			List<UIInteractive> list = new List<UIInteractive>();
			for (int i = 0; i < this.mLabelList.Count; i++)
			{
				UILabel uilabel = this.mLabelList[i];
				// An itemData entry that is a UIFont overrides that row's label font.
				if (this.itemData.Count > i && this.itemData[i] is UIFont)
				{
					uilabel.bitmapFont = (UIFont)this.itemData[i];
				}
				this.InitLabel(uilabel);
				// Each row becomes a navigation node whose y is its index, which PickOn and
				// EndPickOn use to find the label again.
				UIInteractivePopupItem orAddComponent = uilabel.gameObject.AddComponent<UIInteractivePopupItem>();
				orAddComponent.parentPopup = this;
				orAddComponent.y = i;
				this.uiParent.RegisterHandleEvent(orAddComponent);
				list.Add(orAddComponent);
			}
			if (this.reFocusPopupParent)
			{
				// If the popup sits under a UIInteractive that is not current, that node is made
				// current first, so the focus saved below and restored on close is the popup's own
				// node.
				UIInteractive componentInParent = base.gameObject.GetComponentInParent<UIInteractive>();
				if (componentInParent != null && this.uiParent.nowUIInteractive != null && this.uiParent.nowUIInteractive != componentInParent)
				{
					this.uiParent.nowUIInteractive.EndPitchOn();
					this.uiParent.SetNowUIInteractive(componentInParent, false);
				}
			}
			// The parent's state is saved before InteractiveUIInit replaces it. The current item
			// is cleared so the initialisation does not keep a node from the old set.
			this.parentNowInteractive = this.uiParent.nowUIInteractive;
			this.parentInteractiveArr = this.uiParent.interactives;
			this.uiParent.nowUIInteractive = null;
			this.uiParent.InteractiveUIInit(list, false);
			// Focus starts on the highlighted row, so navigation begins at the current selection.
			if (this.mHighlightedLabel != null)
			{
				this.SetItemFocus(this.mHighlightedLabel.gameObject, true);
				this.uiParent.nowUIInteractive = this.mHighlightedLabel.transform.GetComponent<UIInteractive>();
			}
		}

		public override void CloseSelf()
		{
			base.CloseSelf();
			// The collider is re-enabled only while the popup is enabled, so a disabled popup
			// stays unclickable after closing.
			if (this.enableFlag && this.boxCollider2D != null)
			{
				this.boxCollider2D.enabled = true;
			}
			this.arrow.localEulerAngles = Vector3.zero;
			if (this.recoverInfoFocusOnClose)
			{
				this.SetInfoFocus(false);
			}
			if (this.uiParent != null && this.parentInteractiveArr != null)
			{
				// The saved set is restored with the current item cleared first, then the item
				// focused before opening is reinstated.
				this.uiParent.nowUIInteractive = null;
				this.uiParent.InteractiveUIInit(this.parentInteractiveArr, false);
				this.uiParent.nowUIInteractive = this.parentNowInteractive;
			}
		}

		protected override void OnItemHover(GameObject go, bool isOver)
		{
			base.OnItemHover(go, isOver);
			if (this.uiParent)
			{
				this.uiParent.UIHoverOver(go);
			}
		}

		protected override void OnItemPress(GameObject go, bool isPressed)
		{
			base.OnItemPress(go, isPressed);
			if (isPressed)
			{
				SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(319U, 1f, false, EAudioType.音效, 0f);
			}
		}

		protected override void Highlight(UILabel lbl, bool instant)
		{
			base.Highlight(lbl, instant);
			// Tints whichever label the base class has just highlighted.
			this.SetItemFocus(this.mHighlightedLabel.gameObject, true);
		}

		protected void MarkSelected(UILabel lbl)
		{
			// Adds an 18 by 18 check sprite at depth 2, anchored 10 units inside the label's right
			// edge. Its child name is the one SetItemFocus looks up.
			GameObject gameObject = new GameObject("选中");
			gameObject.transform.SetParent(lbl.transform);
			gameObject.transform.localScale = Vector3.one;
			UISprite uisprite = gameObject.AddComponent<UISprite>();
			uisprite.depth = 2;
			uisprite.atlas = SingletonMonoBehaviour<AtlasService>.Instance.GetAtlasRelative("系统");
			uisprite.spriteName = "选项勾";
			uisprite.width = 18;
			uisprite.height = 18;
			UIAnchor uianchor = gameObject.AddComponent<UIAnchor>();
			uianchor.container = lbl.gameObject;
			uianchor.side = UIAnchor.Side.Right;
			uianchor.pixelOffset = new Vector2(-10f, 0f);
		}

		protected UICommon uiParent;

		protected BoxCollider2D boxCollider2D;

		protected Transform arrow;

		[NonSerialized]
		public UIInteractive parentNowInteractive;

		[NonSerialized]
		public UIInteractive[] parentInteractiveArr;
	}
}

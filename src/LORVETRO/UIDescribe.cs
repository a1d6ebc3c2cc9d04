/*
 * Builds a fixed-layout description panel from NGUI widgets: a background, an optional title with
 * a divider, a scrolling text body with its scroll bar, an optional icon, an optional button row,
 * an optional close button and a mask. Init must run first, because it records which parts exist,
 * looks up child widgets by name and then calls Resize. Resize places every widget from the
 * background size and the shared spacing fields, using coordinates centred on the panel. SetInfo
 * and AddInfo fill the text, and the icon, button and anchoring helpers reuse the same layout
 * values.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
	public class UIDescribe : MonoBehaviour
	{
		public void Init(int panelDepth, int _bgWidth, int _bgHeight, int _bgIndex, bool _hasTitle, int _titleHeight, int _iconSize, bool _hasButton, bool hasMask, UIBase closeParentUI)
		{
			// Sizes are scaled through FTConfig.GetScaleSize. titleHeight is stored even when
			// hasTitle is false, so Resize still reserves a title band and sizes the close button
			// from it.
			this.iconSize = FTConfig.GetScaleSize(_iconSize, 0f);
			this.titleHeight = FTConfig.GetScaleSize(_titleHeight, 0f);
			this.hasTitle = _hasTitle;
			this.hasButton = _hasButton;
			this.hasClose = (closeParentUI != null);
			// The button band is one title height plus 10 tall (70 for a scaled title height of
			// 60) and 0 without buttons, which lets Resize subtract it unconditionally.
			this.bottomHeight = (this.hasButton ? (this.titleHeight + 10) : 0);
			base.gameObject.GetComponent<UIPanel>().depth = panelDepth;
			// _bgIndex indexes bgArr directly, and the enum overload passes the EDescribeBgStyle
			// value here, so the array order has to follow the enum.
			this.bgTexture.mainTexture = this.bgArr[_bgIndex];
			this.titleLabel.gameObject.SetActive(this.hasTitle);
			this.splitTop.gameObject.SetActive(this.hasTitle);
			if (this.hasTitle)
			{
				this.titleLabel.fontSize = this.fontSize;
			}
			this.describeLabel.fontSize = this.fontSize;
			this.splitBottom.gameObject.SetActive(this.hasButton);
			this.buttonGrid.gameObject.SetActive(this.hasButton);
			// Both icon widgets are looked up by child name, replacing any inspector references;
			// HideIcon dereferences them, so these lookups must come before it.
			this.iconTexture = FTHelper.FindChildNodeComponent<UITexture>(base.gameObject, "iconTexture");
			this.iconSprite = FTHelper.FindChildNodeComponent<UISprite>(base.gameObject, "iconSprite");
			this.HideIcon();
			if (this.iconSize > 0)
			{
				this.iconTexture.width = this.iconSize;
				this.iconTexture.height = this.iconSize;
				this.iconSprite.width = this.iconSize;
				this.iconSprite.height = this.iconSize;
			}
			this.scrollView = FTHelper.FindChildNodeComponent<UIScrollView>(base.gameObject, "ScrollView");
			this.scrollBar = FTHelper.FindChildNodeComponent<UIScrollBar>(base.gameObject, "ScrollBar");
			UIPanel panel = this.scrollView.transform.GetComponent<UIPanel>();
			// The scroll view's panel is one depth above the dialog so the clipped text draws over
			// the background, and the 25 vertical clip softness fades text at the top and bottom
			// edges.
			panel.depth = panelDepth + 1;
			panel.clipSoftness = new Vector2(0f, 25f);
			this.dragCollider = FTHelper.FindChildNodeComponent<BoxCollider2D>(base.gameObject, "dragBox");
			this.dragCollider.transform.localPosition = new Vector3(0f, 0f, 0.001f);
			this.closeBtn.SetActive(this.hasClose);
			if (this.hasClose)
			{
				// Clicks on the close button are routed to closeParentUI under the name "Close";
				// when closeParentUI is null the button stays hidden and unregistered.
				closeParentUI.RegisterClick(this.closeBtn, "Close", null, null);
				closeParentUI.RegisterMouseHover(this.closeBtn);
			}
			this.mask = FTHelper.FindChildNode(base.gameObject, "mask").gameObject;
			this.mask.SetActive(hasMask);
			// Init always passes ignoreScale false, so the given background size is scaled like
			// the other sizes.
			this.Resize(_bgWidth, _bgHeight, false);
		}

		public void Resize(int _bgWidth, int _bgHeight, bool ignoreScale)
		{
			// ignoreScale lets later callers pass sizes that are already scaled.
			this.bgWidth = (ignoreScale ? _bgWidth : FTConfig.GetScaleSize(_bgWidth, 0f));
			this.bgHeight = (ignoreScale ? _bgHeight : FTConfig.GetScaleSize(_bgHeight, 0f));
			// Worked example with borderSpace 40, scrollSpaceX 20, scrollSpaceY 0, title 60 and
			// button band 70: a 600 by 500 background gives content 600 - 120 = 480 wide and 500 -
			// 80 - 60 - 70 = 290 high.
			int contentWidth = this.bgWidth - (this.borderSpace + this.scrollSpaceX) * 2;
			int contentHeight = this.bgHeight - (this.borderSpace + this.scrollSpaceY) * 2 - this.titleHeight - this.bottomHeight;
			this.bgTexture.width = this.bgWidth;
			this.bgTexture.height = this.bgHeight;
			if (this.hasTitle)
			{
				// The title is centred in the band just under the top border and the divider sits
				// at its lower edge; for a height of 500 that is 250 - 40 - 30 = 180 and 250 - 40
				// - 60 = 150.
				this.titleLabel.transform.localPosition = new Vector3(0f, this.bgHeight / 2 - this.borderSpace - this.titleHeight / 2, 0f);
				this.splitTop.transform.localPosition = new Vector3(0f, this.bgHeight / 2 - this.borderSpace - this.titleHeight, 0f);
				this.splitTop.width = contentWidth;
			}
			this.describeLabel.width = contentWidth;
			this.describeLabel.transform.localPosition = new Vector3(-contentWidth / 2, 0f, 0f);
			if (this.hasButton)
			{
				// With the example sizes the lower divider sits at -250 + 40 + 70 = -140, and the
				// button grid is centred half a band below it at -175. Each grid cell is half the
				// background wide.
				float splitBottomY = -this.bgHeight / 2 + this.borderSpace + this.bottomHeight;
				this.splitBottom.transform.localPosition = new Vector3(0f, splitBottomY, 0f);
				this.splitBottom.width = contentWidth;
				this.buttonGrid.cellWidth = this.bgWidth / 2;
				this.buttonGrid.transform.localPosition = new Vector3(0f, splitBottomY - this.bottomHeight / 2, 0f);
			}
			if (this.iconSize > 0)
			{
				// The icon sits in the bottom-right corner, just above the button band; the sums
				// are integers before becoming floats. A 600 by 500 background with a 100 icon
				// gives x = 250 - 40 = 210 and y = -200 + 40 + 70 = -90.
				float iconX = (this.bgWidth - this.iconSize) / 2 - this.borderSpace;
				float iconY = -(this.bgHeight - this.iconSize) / 2 + this.borderSpace + this.bottomHeight;
				this.iconPos = new Vector3(iconX, iconY, 0f);
				this.iconTexture.transform.localPosition = this.iconPos;
				this.iconSprite.transform.localPosition = this.iconPos;
			}
			this.scrollView.transform.localPosition = Vector3.zero;
			// Shifts the clip region to sit centred between the title band and the button band,
			// for example (70 - 60) / 2 = 5.
			int clipOffsetY = (this.bottomHeight - this.titleHeight) / 2;
			UIPanel panel = this.scrollView.transform.GetComponent<UIPanel>();
			panel.clipOffset = new Vector2(0f, clipOffsetY);
			panel.baseClipRegion = new Vector4(0f, 0f, contentWidth, contentHeight);
			this.dragCollider.size = new Vector2(contentWidth, contentHeight);
			this.dragCollider.offset = new Vector2(0f, clipOffsetY);
			// The scroll bar sits one unit outside the right border at the clip region's vertical
			// centre. Its height uses the same formula as contentHeight, so it spans exactly the
			// clipped area.
			int scrollBarX = this.bgWidth / 2 - this.borderSpace + 1;
			int scrollBarY = (this.bottomHeight - this.titleHeight) / 2;
			this.scrollBar.transform.localPosition = new Vector3(scrollBarX, scrollBarY, 0f);
			int scrollBarHeight = this.bgHeight - this.titleHeight - this.bottomHeight - this.borderSpace * 2 - this.scrollSpaceY * 2;
			// Passing true includes inactive sprites, so hidden parts of the bar are resized too.
			foreach (UISprite sprite in this.scrollBar.transform.GetComponentsInChildren<UISprite>(true))
			{
				sprite.height = scrollBarHeight;
			}
			if (this.hasClose)
			{
				// The close button is centred in a title-height square in the top-right corner,
				// with a small negative z.
				int closeX = this.bgWidth / 2 - this.borderSpace - this.titleHeight / 2;
				int closeY = this.bgHeight / 2 - this.borderSpace - this.titleHeight / 2;
				this.closeBtn.transform.localPosition = new Vector3(closeX, closeY, -0.001f);
			}
		}

		public void SetInfo(string title, string content, bool center = false)
		{
			// Only true changes the alignment; a later call with false leaves an earlier Center
			// alignment in place.
			if (center)
			{
				this.describeLabel.alignment = NGUIText.Alignment.Center;
			}
			this.titleLabel.text = FTHelper.BoldText(title);
			this.describeLabel.text = content;
			// Both labels must carry an FTLabelMono component, or GetComponent returns null here.
			this.titleLabel.transform.GetComponent<FTLabelMono>().RefreshText();
			this.describeLabel.transform.GetComponent<FTLabelMono>().RefreshText();
			// Reposition resets the bar to the top, so centred content then overrides it with 0.5.
			this.Reposition();
			this.scrollBar.value = (float)(center ? 0.5 : 0.0);
		}

		public void AddInfo(string content)
		{
			// Appends a wrapped line without refreshing or repositioning, so the scroll position
			// is left as it was.
			this.describeLabel.text += FTHelper.WrapLine(content);
		}

		public void AddInfo(string content, Color color, bool bold)
		{
			// Bold markup is applied inside the colour markup.
			content = FTHelper.ColorText(bold ? FTHelper.BoldText(content) : content, color);
			this.describeLabel.text += FTHelper.WrapLine(content);
		}

		public void HideIcon()
		{
			this.iconTexture.gameObject.SetActive(false);
			this.iconSprite.gameObject.SetActive(false);
		}

		public void SetIconTexture(Texture texture)
		{
			this.iconTexture.mainTexture = texture;
			this.iconTexture.gameObject.SetActive(true);
		}

		public void SetIconSprite(string atlasName, string spriteName)
		{
			// The atlas is looked up only when none is assigned or the name differs, so repeated
			// sprites from one atlas skip the lookup.
			if (this.iconSprite.atlas == null || atlasName != this.iconSprite.atlas.name)
			{
				this.iconSprite.atlas = SingletonMonoBehaviour<AtlasService>.Instance.GetAtlasRelative(atlasName);
			}
			this.iconSprite.spriteName = spriteName;
			this.iconSprite.gameObject.SetActive(true);
		}

		public void SetButton(Transform button)
		{
			// The button is reparented into the grid with its local position and scale reset, and
			// the grid then lays it out beside any earlier buttons.
			button.SetParent(this.buttonGrid.transform);
			button.localPosition = Vector3.zero;
			button.localScale = Vector3.one;
			this.buttonGrid.Reposition();
		}

		public void SetAnchorGo(Transform goTrans, Vector3 offset, UIAnchor.Side alignment)
		{
			goTrans.SetParent(base.transform);
			Vector3 anchorPos = Vector3.zero;
			// Only TopLeft and BottomRight are handled; any other side leaves anchorPos at the
			// panel centre. With 600 by 500 and a 70 band, TopLeft is (-260, 210) and BottomRight
			// is (260, -215 + 40 = -175).
			if (alignment != UIAnchor.Side.TopLeft)
			{
				if (alignment == UIAnchor.Side.BottomRight)
				{
					anchorPos = new Vector3(this.bgWidth / 2 - this.borderSpace, -(this.bgHeight - this.bottomHeight) / 2 + this.borderSpace, 0f);
				}
			}
			else
			{
				anchorPos = new Vector3(-this.bgWidth / 2 + this.borderSpace, this.bgHeight / 2 - this.borderSpace, 0f);
			}
			goTrans.localPosition = anchorPos + offset;
		}

		public void RefitGo(Transform goTrans)
		{
			// SetParent keeps world position by default, which alters localPosition; restoring the
			// saved value keeps the same local offset under this panel.
			Vector3 localPosition = goTrans.localPosition;
			goTrans.SetParent(base.transform);
			goTrans.localPosition = localPosition;
		}

		public void Scroll(float vr)
		{
			// A zero step, or a scroll bar with its collider disabled, leaves the value unchanged;
			// a positive vr moves toward 0, the top.
			if (vr != 0f && this.scrollBar.isColliderEnabled)
			{
				this.scrollBar.value -= vr;
			}
		}

		public void ScrollToBottom()
		{
			// Jumps to the end only when the content can actually move.
			if (this.scrollView.shouldMoveHorizontally || this.scrollView.shouldMoveVertically)
			{
				this.scrollBar.value = 1f;
			}
		}

		public void Reposition()
		{
			this.scrollView.UpdatePosition();
			this.scrollBar.value = 0f;
		}

		/// <summary>
		/// Stores the style, then calls the index overload with the enum value as the bgArr index.
		/// </summary>
		public void Init(int panelDepth, int _bgWidth, int _bgHeight, EDescribeBgStyle _bgStyle, bool _hasTitle, int _titleHeight, int _iconSize, bool _hasButton, bool hasMask, UIBase closeParentUI)
		{
			this.bgStyle = _bgStyle;
			this.Init(panelDepth, _bgWidth, _bgHeight, (int)_bgStyle, _hasTitle, _titleHeight, _iconSize, _hasButton, hasMask, closeParentUI);
		}

		public void SetItemTexture(uint itemId, ItemTable itemTable)
		{
			FTConfig.SetItemTexture(this.iconTexture, itemId, itemTable, null);
			this.iconTexture.gameObject.SetActive(true);
			// Places the item texture 10% of the icon size below iconPos (10 units for a 100
			// icon); iconPos stays zero unless Resize ran with an icon size above 0.
			this.iconTexture.transform.localPosition = this.iconPos - new Vector3(0f, this.iconSize * 0.1f, 0f);
		}

		public void AddBgAlpha(bool onlyHandheld = false)
		{
			// GetOrAddComponent reuses an existing UIAlphaTexture, so repeated calls only update
			// the flag.
			this.bgTexture.transform.GetOrAddComponent<UIAlphaTexture>().onlyHandheld = onlyHandheld;
		}

		public UILabel titleLabel;

		public UILabel describeLabel;

		public UIScrollView scrollView;

		public UIScrollBar scrollBar;

		public UISprite iconSprite;

		public UITexture iconTexture;

		public UITexture splitTop;

		public UITexture splitBottom;

		public UITexture bgTexture;

		public UIGrid buttonGrid;

		public GameObject closeBtn;

		public GameObject mask;

		/// <summary>
		/// Applied unscaled to both labels in Init.
		/// </summary>
		private int fontSize = 30;

		private int borderSpace = 40;

		/// <summary>
		/// Replaced by the scaled value in Init; the default only matters before Init.
		/// </summary>
		private int titleHeight = 60;

		private int scrollSpaceX = 20;

		/// <summary>
		/// Never assigned here, so it stays 0 and adds no vertical inset.
		/// </summary>
		private int scrollSpaceY;

		private int bgWidth;

		private int bgHeight;

		private int bottomHeight;

		private int iconSize;

		public Texture[] bgArr;

		private Vector3 iconPos;

		private bool hasTitle;

		private bool hasButton;

		private bool hasClose;

		private BoxCollider2D dragCollider;

		private EDescribeBgStyle bgStyle;
	}
}

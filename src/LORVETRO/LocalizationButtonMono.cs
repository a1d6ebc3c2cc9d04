/*
 * Lays out a localized button from the label's measured size: the label text, an optional
 * controller-button icon, two background textures (normal and focus) and the button's box
 * collider. Init must be called with the owning UILabelButton before any sizing, because
 * RefreshPic does nothing until uiButton is set. Init copies the button's settings, assigns draw
 * depths, applies style-specific setup and sets the text. Text changes re-measure the label and
 * call SetPic, which places the icon and label and passes the sizes to PartialSetPic. SetPic is
 * also subscribed to FTConfig.onHandlerChanged for the whole lifetime of the object.
 */
using UnityEngine;

namespace LORVETRO
{
    /*多语言的按钮*/
    public class LocalizationButtonMono : LocalizationLabelMono
    {
        public int spritePadding;

        public bool autoChangeWidth = true;
        public UISprite iconSprite;

        public UITexture normalTexture;
        public UITexture focusTexture;
        public Texture[] normalTextureArr;
        public Texture[] focusTextureArr;

        private UILabelButton uiButton;

        /*子类的特殊初始化*/
        private void PartialInit()
        {
            // Tab-style buttons draw only the focus texture, and they give it a fixed border.
            if (uiButton.buttonStyle == EButtonStyle.Tab)
            {
                normalTexture.gameObject.SetActive(false);
                focusTexture.border = new Vector4(46, 23, 44, 27);
            }
        }

        /*子类的图片设置*/
        private void PartialSetPic(int lableHeight, int totalWidth, bool showIcon)
        {
            // lableHeight receives the label height from SetPic. For example, a label 120 wide and
            // 30 high with font size 24, no icon and spritePadding 0 gives picW 120 + 48 = 168 and
            // a height of 54. With an icon the extra width is 36 instead of 48.
            int padding = lableHeight + defaultFontSize;
            int picW = totalWidth + Mathf.RoundToInt(defaultFontSize * (showIcon ? 1.5f : 2f)) + spritePadding;
            // The styles listed here override the default size: Tab uses fixed margins of 80 and
            // 15, and the green style keeps a minimum width of 150 and switches both textures to
            // Simple.
            switch (uiButton.buttonStyle)
            {
                case EButtonStyle.Tab:
                    picW = totalWidth + 80;
                    padding = lableHeight + 15;
                    break;
                case EButtonStyle.绿色:
                    if (picW < 150)
                    {
                        picW = 150;
                    }

                    normalTexture.type = UIBasicSprite.Type.Simple;
                    focusTexture.type = UIBasicSprite.Type.Simple;
                    break;
            }

            normalTexture.width = picW;
            normalTexture.height = padding;
            focusTexture.width = picW;
            focusTexture.height = padding;
            // The collider is given the same size as the backgrounds, so the clickable area
            // matches what is drawn.
            uiButton.boxCollider.size = new Vector2(picW, padding);
        }

        protected override void Awake()
        {
            base.Awake();
            // A change in handler configuration re-runs the layout, since that can show or hide
            // the icon.
            FTConfig.onHandlerChanged += SetPic;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            FTConfig.onHandlerChanged -= SetPic;
        }

        public void Init(UILabelButton uiButton)
        {
            this.uiButton = uiButton;
            forbiddenScale = uiButton.forbiddenScale;
            defaultFontSize = uiButton.fontSize;
            // The depths put the normal background at 10, the focus background at 11 and the label
            // and icon at 12, so the text always draws above the backgrounds.
            int tepDepth = 10;
            normalTexture.depth = tepDepth++;
            focusTexture.depth = tepDepth++;
            label.depth = tepDepth;
            iconSprite.depth = tepDepth;
            PartialInit();
            if (autoChangeWidth)
            {
                // With ResizeFreely the label's width follows its text, and SetPic sizes the
                // button from that width.
                label.overflowMethod = UILabel.Overflow.ResizeFreely;
            }

            SetText(uiButton.textKey);
            // When the button has no controller icon, the icon is hidden and SetPic is not called
            // here, so sizing depends on the text refresh path.
            if (uiButton.handlerIcon == EHandlerIcon.None)
            {
                iconSprite.gameObject.SetActive(false);
                return;
            }

            SetPic();
        }

        public void SetTextureMat(Material matBg, Material matIcon)
        {
            normalTexture.material = matBg;
            focusTexture.material = matBg;
            iconSprite.material = matIcon;
        }

        public void SetText(string text)
        {
            label.text = bold ? FTHelper.BoldText(text) : text;
            RefreshPic();
        }

        public override void RefreshText()
        {
            base.RefreshText();

            RefreshPic();
        }

        private void RefreshPic()
        {
            if (!autoChangeWidth)
            {
                return;
            }

            if (!uiButton)
            {
                return;
            }

            // Forcing NGUI to reprocess the label now makes label.width and label.height reflect
            // the new text before SetPic reads them.
            label.MarkAsChanged();
            label.ProcessText();
            SetPic();
        }

        public void SetPic()
        {
            // lableHeight actually holds the label's width and seeds totalWidth; padding holds the
            // label's height.
            int lableHeight = label.width;
            int padding = label.height;
            int totalWidth = lableHeight;

            // The icon is shown only when handler input is active, the button asks for an icon and
            // an icon is assigned.
            bool showIcon = FTConfig.handlerActive && uiButton.showIcon && uiButton.handlerIcon != EHandlerIcon.None;
            iconSprite.gameObject.SetActive(showIcon);
            if (showIcon)
            {
                int itemH = GetTargetFontSize(); //图标的直径尽量和字的一样大
                iconSprite.atlas = AtlasService.Instance.GetKeyAtlas();
                string sprName = uiButton.handlerIcon.ToString();
                // When the confirm style swaps the two keys, the A and B icons are exchanged so
                // the icon matches the key that actually performs the action.
                if (uiButton.handlerIcon == EHandlerIcon.A || uiButton.handlerIcon == EHandlerIcon.B)
                {
                    if (SaveService.SystemSave.confirmStyle == EConfirmStyle.B确认A取消)
                    {
                        sprName = (uiButton.handlerIcon == EHandlerIcon.A) ? "B" : "A";
                    }
                }

                iconSprite.spriteName = sprName;
                // The icon is scaled to the target height while keeping its aspect ratio: a 40×32
                // icon with itemH 24 becomes round(40 × 24 / 32) = 30 wide.
                int tepW = Mathf.RoundToInt(iconSprite.width * itemH * 1f / iconSprite.height);
                iconSprite.width = tepW;
                iconSprite.height = itemH;
                // With a label 120 wide and an icon 30 wide, totalWidth is 150: the icon goes to x
                // = -75 and the label moves right by 15.
                totalWidth += tepW;
                iconSprite.transform.localPosition = new Vector3(-totalWidth * 0.5f, 0, 0);
                label.transform.localPosition = new Vector3(tepW * 0.5f, 0, 0);
            }
            else
            {
                label.transform.localPosition = Vector3.zero;
            }

            // Background textures are indexed by the button style's integer value, so both arrays
            // need an entry at the index of every style that is used.
            normalTexture.mainTexture = normalTextureArr[(int)uiButton.buttonStyle];
            focusTexture.mainTexture = focusTextureArr[(int)uiButton.buttonStyle];

            PartialSetPic(padding, totalWidth, showIcon);
        }
    }
}

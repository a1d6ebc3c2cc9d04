/*
 * Applies a focused or unfocused look to one UI element by scaling it, showing or hiding its
 * pick-on arrow and background, and recolouring its child labels, sprites and textures. Init must
 * run first to set the colours and find the two pick-on children by name.
 */
using UnityEngine;

namespace LORVETRO
{
	public class UIFocus : MonoBehaviour
	{
		public void Init(Color defaultLabelColor, Color defaultSpriteColor, Color bgLabelFocusColor, Color bgSpriteFocusColor)
		{
			this.defaultLabelColor = defaultLabelColor;
			this.defaultSpriteColor = defaultSpriteColor;
			this.bgLabelFocusColor = bgLabelFocusColor;
			this.bgSpriteFocusColor = bgSpriteFocusColor;
			this.labelFocusColor = FTConfig.uiLabelFocusColor;
			this.spriteFocusColor = FTConfig.uiIconFocusColor;
			this.focusScale = FTConfig.uiFocusScale;
			this.bgPickOn = FTHelper.FindChildNode(base.gameObject, "bgPickOn");
			this.arrowPickOn = FTHelper.FindChildNode(base.gameObject, "arrowPickOn");
		}

		public void FocusOn(bool isFocus, bool pickOn)
		{
			// Scaling is used only when neither pick-on child exists. It switches only between
			// exactly 1 and focusScale, so other scales are left alone.
			if (!this.bgPickOn && !this.arrowPickOn)
			{
				float num = isFocus ? this.focusScale : 1f;
				float x = base.transform.localScale.x;
				if ((isFocus && x == 1f) || (!isFocus && x == this.focusScale))
				{
					base.transform.localScale = Vector3.one * num;
				}
			}
			// The background focus colours apply only when pickOn is set and a bgPickOn child
			// exists.
			bool flag = false;
			if (pickOn)
			{
				if (this.arrowPickOn)
				{
					this.arrowPickOn.gameObject.SetActive(isFocus);
				}
				if (this.bgPickOn)
				{
					this.bgPickOn.gameObject.SetActive(isFocus);
					flag = true;
				}
			}
			Color color = flag ? this.bgLabelFocusColor : this.labelFocusColor;
			Color b = isFocus ? color : this.defaultLabelColor;
			foreach (UILabel uilabel in base.gameObject.GetComponentsInChildren<UILabel>())
			{
				// Only labels whose current colour passes FTConfig's check are recoloured.
				if (FTConfig.CheckLabelColorChangeable(uilabel.color))
				{
					uilabel.color = b;
				}
			}
			Color color2 = flag ? this.bgSpriteFocusColor : this.spriteFocusColor;
			Color color3 = isFocus ? color2 : this.defaultSpriteColor;
			foreach (UISprite uisprite in base.gameObject.GetComponentsInChildren<UISprite>())
			{
				// The pick-on background itself and anything tagged IgnoreFocus keep their
				// colours.
				if (!(uisprite.transform == this.bgPickOn) && !uisprite.CompareTag("IgnoreFocus") && FTConfig.CheckIconColorChangeable(uisprite.color))
				{
					uisprite.color = color3;
				}
			}
			foreach (UITexture uitexture in base.gameObject.GetComponentsInChildren<UITexture>())
			{
				// Unlike sprites, a texture is recoloured only when its colour is one of the two
				// focus colours or the normal icon colour.
				if (!(uitexture.transform == this.bgPickOn) && !uitexture.CompareTag("IgnoreFocus") && (uitexture.color == this.bgSpriteFocusColor || uitexture.color == this.spriteFocusColor || uitexture.color == FTConfig.uiIconNormalColor))
				{
					uitexture.color = color3;
				}
			}
		}

		public Transform bgPickOn;

		public Transform arrowPickOn;

		public Color bgLabelFocusColor;

		public Color bgSpriteFocusColor;

		public Color labelFocusColor;

		public Color spriteFocusColor;

		public Color defaultLabelColor;

		public Color defaultSpriteColor;

		public float focusScale;
	}
}

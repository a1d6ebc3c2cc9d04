/*
 * Sizes a plain text list row and sets its text. Init first scales the size when isSteamDeck is
 * set, then resizes the labels, textures and colliders under the row and moves the tag child if
 * one exists.
 */
using UnityEngine;

namespace LORVETRO
{
    public class UIListItem : MonoBehaviour
    {
        public UILabel content;

        //上层控制像素的尺寸是固定的
        public void Init(int width, int height)
        {
            if (FTConfig.isSteamDeck)
            {
                width = FTConfig.GetScaleSize(width);
                height = FTConfig.GetScaleSize(height);
            }

            FTConfig.AddLabelMono(gameObject);
            FTConfig.AddFocusMono(gameObject);

            foreach (var lb in gameObject.GetComponentsInChildren<UILabel>(true))
            {
                // ResizeFreely labels keep their size. Other labels are 10 pixels narrower than
                // the row, and 10 pixels shorter unless they use ResizeHeight. ClampContent labels
                // also get an ellipsis. A 360 by 50 row gives 350 by 40 labels.
                if (lb.overflowMethod != UILabel.Overflow.ResizeFreely)
                {
                    lb.width = width - 10;
                    if (lb.overflowMethod != UILabel.Overflow.ResizeHeight)
                    {
                        lb.height = height - 10;
                    }
                    if (lb.overflowMethod == UILabel.Overflow.ClampContent)
                    {
                        lb.overflowEllipsis = true;
                    }
                }
            }
            // Textures and colliders, inactive ones included, take the full row size.
            foreach (var texture in gameObject.GetComponentsInChildren<UITexture>(true))
            {
                texture.width = width;
                texture.height = height;
            }

            //collider
            foreach (var colider in gameObject.GetComponentsInChildren<BoxCollider2D>(true))
            {
                colider.size = new Vector2(width, height);
            }
            //调整标签位置
            var tag = FTHelper.FindChildNode(gameObject, "tag");
            if (tag)
            {
                // A child named tag is moved 30 pixels in from the left edge; a 360 width puts it
                // at x -150.
                tag.localPosition = new Vector3(-width * 0.5f + 30f, 0f, 0f);
            }
        }

        public void SetText(string text)
        {
            content.text = text;
        }
    }
}

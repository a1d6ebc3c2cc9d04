/*
 * Lays out one item row with an icon, name, count and price. Init sizes the row: it places the
 * count and price labels from the right edge, the icon from the left edge and the name in between,
 * and stores those widths. SetInfo fills in an item's name, count, price and icon. SetInfo uses
 * the stored widths to recenter the name when the price is hidden, so Init must run first.
 */
using UnityEngine;

namespace LORVETRO
{
    public class UIListGood : MonoBehaviour
    {
        public UILabel nameLabel, numLabel, priceLabel;
        public UITexture icon;
        public UISprite gold;
        public GameObject e;
        public UITexture bg;
        public UITexture pickOn;

        private int iconSize, goldSize, numWidth, priceWidth;

        //上层控制像素的尺寸是固定的
        public void Init(int width, int height, int margin)
        {
            if (FTConfig.isSteamDeck)
            {
                width = FTConfig.GetScaleSize(width);
                height = FTConfig.GetScaleSize(height);
            }
            FTConfig.AddLabelMono(gameObject);
            FTConfig.AddFocusMono(gameObject);

            iconSize = icon.width;
            goldSize = gold.width;

            // Label widths are 2.5 times the scaled font size. With width 300, margin 10 and a
            // scaled font of 20, w is 140 and each width is 50, so the count sits at x 115 and the
            // price at 140 - 50 - 50 = 40.
            int w = width / 2 - margin;
            var lbPixel = FTConfig.GetScaleSize(numLabel.fontSize);
            numWidth = Mathf.RoundToInt(lbPixel * 2.5f);
            var lbPixel2 = FTConfig.GetScaleSize(priceLabel.fontSize);
            priceWidth = Mathf.RoundToInt(lbPixel2 * 2.5f);
            numLabel.transform.localPosition = new Vector3(w - numWidth * 0.5f, 0f, 0f);
            priceLabel.transform.localPosition = new Vector3(w - numWidth - priceWidth, 0f, 0f);
            icon.transform.localPosition = new Vector3(-w + iconSize * 0.5f + 5, 0f, 0f);
            // The name is offset by half of the icon width minus the gold, count and price widths.
            nameLabel.transform.localPosition = new Vector3((iconSize - goldSize - numWidth - priceWidth) * 0.5f, 0f, 0f);
            if (bg)
            {
                bg.width = width;
                bg.height = height;
            }
            if (pickOn)
            {
                pickOn.width = width;
                pickOn.height = height;
            }

            //collider
            foreach (var colider in gameObject.GetComponentsInChildren<BoxCollider2D>(true))
            {
                // Every collider, inactive ones included, is sized to the whole row, so a click
                // anywhere on the row hits it.
                colider.size = new Vector2(width, height);
            }
        }

        public void SetInfo(ItemTable itemTable, int num, int price, bool equiped = false)
        {
            nameLabel.text = LocalizationService.GetItemName(itemTable);
            numLabel.text = "x" + num;
            // A negative count hides the count label.
            if (num < 0)
            {
                numLabel.gameObject.SetActive(false);
            }
            priceLabel.text = price + "";
            FTConfig.SetItemTexture(icon, itemTable.id, itemTable);
            e.SetActive(equiped);
            // A price of zero or less hides the price label, and the name is recentered using only
            // the icon and count widths.
            if (price <= 0)
            {
                priceLabel.gameObject.SetActive(false);
                nameLabel.transform.localPosition = new Vector3((iconSize - numWidth) * 0.5f, 0f, 0f);
            }
        }
    }
}

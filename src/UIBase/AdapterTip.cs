/*
 * Lays out a row of key hints. Each active child of tipGo gets the key atlas and a fixed icon
 * size, then is placed after the previous one along x. Init stores the icon size and subscribes
 * Refresh to input-handler changes once; OnDestroy removes that subscription.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 按键提示（"按键提示"节点）：图标换成当前输入方式（触屏/手柄/键鼠）的图集并统一大小，
    /// 可见的提示从左到右排开；切换手柄/键鼠时自动刷新
    /// </summary>
    public class AdapterTip : MonoBehaviour
    {
        //提示内容的根节点，每个子节点是一个按键（图标 + 文字）
        public GameObject tipGo;

        //返回按钮（触屏点它关闭界面）
        public Transform returnGo;

        //提示之间的间距
        private const int spacing = 10;

        public bool inited { get; private set; }

        private int iconWidth;
        private int iconHeight;

        /// <summary>
        /// tipName：使用提示的界面名（提示内容由预制体决定），iconWidth/iconHeight：按键图标大小
        /// </summary>
        public void Init(string tipName, int iconWidth, int iconHeight)
        {
            this.iconWidth = iconWidth;
            this.iconHeight = iconHeight;
            if (!inited)
            {
                inited = true;
                // Subscribed only on the first Init, so calling Init again resizes the icons
                // without adding a duplicate handler.
                FTConfig.onHandlerChanged += Refresh;
            }
            Refresh();
        }

        private void OnDestroy()
        {
            if (inited)
            {
                FTConfig.onHandlerChanged -= Refresh;
            }
        }

        /// <summary>
        /// 子节点显隐变化或输入方式变化后重新排布
        /// </summary>
        public void Refresh()
        {
            UIAtlas keyAtlas = Stars.SingletonMonoBehaviour<AtlasService>.Instance.GetKeyAtlas();
            float x = 0;
            // Walks direct children only, in hierarchy order; inactive ones are skipped and take
            // no space.
            foreach (Transform item in tipGo.transform)
            {
                if (!item.gameObject.activeSelf)
                {
                    continue;
                }
                int itemWidth = 0;
                UISprite icon = item.GetComponentInChildren<UISprite>(true);
                if (icon != null)
                {
                    // With no key atlas available, the icon keeps its current atlas but is still
                    // resized.
                    if (keyAtlas != null)
                    {
                        icon.atlas = keyAtlas;
                    }
                    icon.width = iconWidth;
                    icon.height = iconHeight;
                    itemWidth += iconWidth;
                }
                UILabel label = item.GetComponentInChildren<UILabel>(true);
                if (label != null && label.gameObject.activeSelf)
                {
                    // Only an active label adds width. Example: with icon 40 and label 60, the
                    // item is 40+10+60 = 110 wide and the next item starts at 110+10 = 120.
                    itemWidth += spacing + label.width;
                }
                // Only x changes; y and z keep the values the child already had.
                item.localPosition = new Vector3(x, item.localPosition.y, item.localPosition.z);
                x += itemWidth + spacing;
            }
        }
    }
}

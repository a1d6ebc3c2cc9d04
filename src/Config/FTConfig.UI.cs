/*
 * Groups UI helpers for screen scaling, input mode and widget setup, all reading the shared
 * FTConfig state. Scaling hinges on IsSmallScreen: on a Steam Deck, or a monitor whose height is
 * at most 800, sizes, offsets and transform scales use steamDeckScale; otherwise the rate is 1.
 * Input helpers switch between gamepad and keyboard/mouse, notifying onHandlerChanged, and project
 * mouse or touch positions onto the map plane at mapZ. Component helpers attach localization and
 * focus components, load item icons and keep minimap icons at a fixed world size.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public static partial class FTConfig
    {
        #region 屏幕缩放（界面按1920x1080设计，小屏幕上放大）
        /// <summary>
        /// 小屏幕：Steam Deck或显示器高度不超过800（窗口模式下整个界面等比缩小，不算小屏幕）
        /// </summary>
        public static bool IsSmallScreen
        {
            get
            {
                return isSteamDeck || Screen.currentResolution.height <= 800;
            }
        }

        /// <summary>
        /// 界面放大倍数
        /// </summary>
        public static float GetScaleRate()
        {
            return IsSmallScreen ? steamDeckScale : 1f;
        }

        /// <summary>
        /// 按界面放大倍数缩放的像素尺寸，offset加在倍数上
        /// </summary>
        public static int GetScaleSize(int size, float offset = 0f)
        {
            // The offset is added to the rate before multiplying. Size 20 at rate 1.5 with offset
            // 0.1 gives RoundToInt(20 × 1.6) = 32.
            return Mathf.RoundToInt(size * (GetScaleRate() + offset));
        }

        /// <summary>
        /// 距中心x的界面放大后需要多移的距离
        /// </summary>
        public static float GetScaleOffsetX(float x)
        {
            // At rate 1.5, a point 100 units from centre moves a further 50. At rate 1 the result
            // is always 0.
            return x * (GetScaleRate() - 1f);
        }

        public static void SetGoScale(this Transform transform)
        {
            // On normal screens the scale is left as it was, not reset to one.
            if (IsSmallScreen)
            {
                transform.localScale = Vector3.one * GetScaleRate();
            }
        }

        public static int GetTitleFontSize(int fontSize)
        {
            return GetScaleSize(fontSize);
        }
        #endregion

        #region 输入
        /// <summary>
        /// 切换手柄/键鼠
        /// </summary>
        public static void ActiveHandler(bool active)
        {
            // The early return for an unchanged mode means onHandlerChanged fires only on a real
            // switch.
            if (handlerActive == active)
            {
                return;
            }
            handlerActive = active;
            // Keyboard/mouse counts as active only when the gamepad is off and not in mobile mode.
            // In mobile mode both flags can end up false.
            kbMouseActive = !active && !MobileMode;
            if (onHandlerChanged != null)
            {
                onHandlerChanged();
            }
        }

        /// <summary>
        /// 摇杆/十字键连续移动焦点的间隔帧数
        /// </summary>
        public static int GetJoystickCrossCount()
        {
            // One tenth of a second of frames, rounded. At FrameRate 60 focus steps every 6
            // frames, at 30 every 3.
            return Mathf.RoundToInt(FrameRate * 0.1f);
        }

        /// <summary>
        /// 鼠标在地图平面上的世界坐标
        /// </summary>
        public static Vector3 GetMouseWordPos()
        {
            return ScreenToMapPos(Input.mousePosition);
        }

        /// <summary>
        /// 第一个触点在地图平面上的世界坐标
        /// </summary>
        public static Vector3 GetTouchWordPos()
        {
            // Needs at least one active touch, since Input.GetTouch(0) throws when touchCount is
            // 0.
            Vector2 touchPos = Input.GetTouch(0).position;
            return ScreenToMapPos(new Vector3(touchPos.x, touchPos.y, 0f));
        }

        private static Vector3 ScreenToMapPos(Vector3 screenPos)
        {
            // ScreenToWorldPoint reads z as the distance from the camera. mapZ is set before the
            // conversion and written back after it so the result lies exactly on the map plane.
            screenPos.z = mapZ;
            Vector3 worldPos = Camera.main.ScreenToWorldPoint(screenPos);
            worldPos.z = mapZ;
            return worldPos;
        }
        #endregion

        #region 界面组件
        /// <summary>
        /// 给所有文字加上多语言组件
        /// </summary>
        public static void AddLabelMono(GameObject go, bool forbiddenScale = false)
        {
            foreach (UILabel label in go.GetComponentsInChildren<UILabel>(true))
            {
                // Any existing FTLabelMono, including a LocalizationLabelMono, is reused. Only
                // labels without one get a new LocalizationLabelMono.
                FTLabelMono labelMono = label.GetComponent<FTLabelMono>();
                if (labelMono == null)
                {
                    labelMono = label.gameObject.AddComponent<LocalizationLabelMono>();
                }
                // Also applied to existing components, overwriting their earlier setting.
                labelMono.forbiddenScale = forbiddenScale;
            }
        }

        /// <summary>
        /// 加上焦点组件，颜色为null时用默认颜色
        /// </summary>
        public static void AddFocusMono(this GameObject go, Color? defaultLabelColor = null, Color? defaultSpriteColor = null, Color? bgLabelFocusColor = null, Color? bgSpriteFocusColor = null)
        {
            UIFocus focus = go.GetComponent<UIFocus>();
            if (focus == null)
            {
                focus = go.AddComponent<UIFocus>();
            }
            // The default label colour depends on HandheldMode. Calling again on the same
            // GameObject reuses its UIFocus and re-runs Init with the new colours.
            focus.Init(defaultLabelColor ?? (HandheldMode ? uiLabelNormalColor : uiDesktopNormalColor),
                defaultSpriteColor ?? uiIconNormalColor,
                bgLabelFocusColor ?? uiLabelFocusColor,
                bgSpriteFocusColor ?? uiIconFocusColor);
        }

        /// <summary>
        /// 物品图标，iconName为null时用物品表的图标
        /// </summary>
        public static void SetItemTexture(UITexture texture, uint itemId, ItemTable itemTable = null, string iconName = null)
        {
            // With itemId 0 no table is looked up. If iconName is also null, the texture ends up
            // cleared.
            if (itemTable == null && itemId > 0)
            {
                itemTable = TableService.GetItemTable(itemId);
            }
            if (iconName == null && itemTable != null)
            {
                iconName = itemTable.iconName;
            }
            // An empty iconName, whether passed in or taken from the table, clears the texture
            // instead of loading a file.
            texture.mainTexture = string.IsNullOrEmpty(iconName) ? null : Singleton<TextureService>.Instance.LoadTextureAbsolute("Texture\\物品图标\\" + iconName + ".png");
        }

        /// <summary>
        /// 小地图图标：不随父节点缩放，世界尺寸为scale
        /// </summary>
        public static void ScaleMinimapIcon(GameObject icon, float scale)
        {
            Vector3 parentScale = Vector3.one;
            // Multiplies the localScale of every ancestor up to the root. With two parents each
            // scaled 2, parentScale is 4, so scale 1 gives a local scale of 0.25.
            for (Transform parent = icon.transform.parent; parent != null; parent = parent.parent)
            {
                Vector3 s = parent.localScale;
                parentScale = new Vector3(parentScale.x * s.x, parentScale.y * s.y, parentScale.z * s.z);
            }
            // z is fixed at 1, so only x and y are compensated.
            icon.transform.localScale = new Vector3(scale / parentScale.x, scale / parentScale.y, 1f);
        }

        /// <summary>
        /// 文字是界面默认色时才随焦点变色
        /// </summary>
        public static bool CheckLabelColorChangeable(Color color)
        {
            // Uses exact Color equality, so a label tinted with any other colour keeps that colour
            // when focused.
            return color == uiLabelNormalColor || color == uiLabelFocusColor || color == uiPickOnColor || color == uiDesktopNormalColor;
        }

        /// <summary>
        /// 图标是界面默认色时才随焦点变色
        /// </summary>
        public static bool CheckIconColorChangeable(Color color)
        {
            return color == uiIconNormalColor || color == uiIconFocusColor || color == uiPickOnColor;
        }
        #endregion
    }
}

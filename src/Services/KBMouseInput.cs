/*
 * Static wrappers over Unity's Input for the mouse buttons, the scroll wheel, WASD and arrow keys
 * and a fixed set of keys. SetMouse also swaps the cursor image. The only shared state is the last
 * cursor state, kept so that repeated SetMouse calls with the same state do nothing. Held methods
 * use GetKey or GetMouseButton and are true every frame the input is down. Down and Up methods are
 * true only on the frame it changes.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 键盘鼠标的物理按键读取；功能到按键的映射（系统存档中的键位）由 InputService.InitHandlerKeyMapInput 处理
    /// </summary>
    public static class KBMouseInput
    {
        /// <summary>
        /// Starts at Default, so asking for Default before any other state leaves the cursor
        /// untouched.
        /// </summary>
        private static EMouseState mouseState = EMouseState.Default;

        #region 鼠标
        /// <summary>
        /// In Unity's numbering, button 0 is the left mouse button and 1 is the right.
        /// </summary>
        public static bool GetMouseLeft()
        {
            return Input.GetMouseButton(0);
        }

        public static bool GetMouseLeftDown()
        {
            return Input.GetMouseButtonDown(0);
        }

        public static bool GetMouseRight()
        {
            return Input.GetMouseButton(1);
        }

        public static bool GetMouseRightDown()
        {
            return Input.GetMouseButtonDown(1);
        }

        public static bool GetMouseRightUp()
        {
            return Input.GetMouseButtonUp(1);
        }

        /// <summary>
        /// 滚轮，向上为正
        /// </summary>
        public static float GetMouseScroll()
        {
            // Only the vertical wheel axis is read; horizontal scrolling is ignored.
            return Input.mouseScrollDelta.y;
        }

        /// <summary>
        /// 切换鼠标光标（GameFacade.cursors 按 EMouseState 排列；没有光标贴图时用系统光标）
        /// </summary>
        public static void SetMouse(EMouseState state)
        {
            // The early return skips Cursor.SetCursor when callers set the same state every frame.
            if (state == mouseState)
            {
                return;
            }
            // Stored before the texture lookup, so a failed lookup still counts as the current
            // state and isn't retried on the next call with it.
            mouseState = state;
            Texture2D cursor = null;
            GameFacade facade = GameFacade.Get();
            // The state's enum value is the index into cursors. A missing facade or array, or an
            // index past the end, leaves cursor null, and Cursor.SetCursor then shows the system
            // cursor.
            if (facade != null && facade.cursors != null && (int)state < facade.cursors.Length)
            {
                cursor = facade.cursors[(int)state];
            }
            // 默认光标以左上角为点击点，锁定光标（准星）以中心为点击点
            Vector2 hotspot = Vector2.zero;
            // The hotspot is centred only for a non-Default state that has a texture; for example,
            // a 32x32 cursor gets (16, 16).
            if (cursor != null && state != EMouseState.Default)
            {
                hotspot = new Vector2(cursor.width * 0.5f, cursor.height * 0.5f);
            }
            Cursor.SetCursor(cursor, hotspot, CursorMode.Auto);
        }
        #endregion

        #region 方向（WASD 与方向键）
        /// <summary>
        /// 水平方向：右为 1，左为 -1
        /// </summary>
        public static float GetDirectionH()
        {
            // Opposite keys cancel, so D with A gives 0. D with RightArrow still gives 1, because
            // each side adds once through the or.
            float h = 0f;
            if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            {
                h += 1f;
            }
            if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            {
                h -= 1f;
            }
            return h;
        }

        /// <summary>
        /// 竖直方向：上为 1，下为 -1
        /// </summary>
        public static float GetDirectionV()
        {
            // Same rules as GetDirectionH. Each axis is only -1, 0 or 1, so combining both axes
            // gives a diagonal of length about 1.41 unless the caller normalizes it.
            float v = 0f;
            if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
            {
                v += 1f;
            }
            if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
            {
                v -= 1f;
            }
            return v;
        }
        #endregion

        #region 按键
        public static bool GetE()
        {
            return Input.GetKey(KeyCode.E);
        }

        public static bool GetEDown()
        {
            return Input.GetKeyDown(KeyCode.E);
        }

        public static bool GetF()
        {
            return Input.GetKey(KeyCode.F);
        }

        public static bool GetFDown()
        {
            return Input.GetKeyDown(KeyCode.F);
        }

        public static bool GetQ()
        {
            return Input.GetKey(KeyCode.Q);
        }

        public static bool GetQDown()
        {
            return Input.GetKeyDown(KeyCode.Q);
        }

        public static bool GetR()
        {
            return Input.GetKey(KeyCode.R);
        }

        public static bool GetRDown()
        {
            return Input.GetKeyDown(KeyCode.R);
        }

        public static bool GetSpace()
        {
            return Input.GetKey(KeyCode.Space);
        }

        public static bool GetSpaceDown()
        {
            return Input.GetKeyDown(KeyCode.Space);
        }

        /// <summary>
        /// Space has held, down and up forms; most keys below have only a down form.
        /// </summary>
        public static bool GetSpaceUp()
        {
            return Input.GetKeyUp(KeyCode.Space);
        }

        public static bool GetEscDown()
        {
            return Input.GetKeyDown(KeyCode.Escape);
        }

        public static bool GetTabDown()
        {
            return Input.GetKeyDown(KeyCode.Tab);
        }

        public static bool GetLeftShift()
        {
            return Input.GetKey(KeyCode.LeftShift);
        }

        public static bool GetLeftShiftDown()
        {
            return Input.GetKeyDown(KeyCode.LeftShift);
        }

        /// <summary>
        /// Alpha keys are the number row, not the numeric keypad.
        /// </summary>
        public static bool GetAlpha1Down()
        {
            return Input.GetKeyDown(KeyCode.Alpha1);
        }

        public static bool GetAlpha2Down()
        {
            return Input.GetKeyDown(KeyCode.Alpha2);
        }

        public static bool GetAlpha3Down()
        {
            return Input.GetKeyDown(KeyCode.Alpha3);
        }

        /// <summary>
        /// Same name as HandleInput.GetBDown, but this one reads the keyboard B key, not a
        /// controller button.
        /// </summary>
        public static bool GetBDown()
        {
            return Input.GetKeyDown(KeyCode.B);
        }

        public static bool GetGDown()
        {
            return Input.GetKeyDown(KeyCode.G);
        }

        public static bool GetIDown()
        {
            return Input.GetKeyDown(KeyCode.I);
        }

        public static bool GetMDown()
        {
            return Input.GetKeyDown(KeyCode.M);
        }

        public static bool GetUDown()
        {
            return Input.GetKeyDown(KeyCode.U);
        }

        /// <summary>
        /// Return is the main Enter key; the keypad Enter has its own KeyCode and isn't read here.
        /// </summary>
        public static bool GetReturnDown()
        {
            return Input.GetKeyDown(KeyCode.Return);
        }
        #endregion
    }
}

/*
 * Merges player input from touch (when FTConfig.MobileMode is set), keyboard/mouse through
 * KBMouseInput, and the HandleInput source into single static queries for the rest of the game.
 * The per-frame Update only flips FTConfig.showDebug on a debug gesture or key. Movement axes let
 * a non-zero KBMouseInput value win over the HandleInput stick. Mapped action queries read four
 * static delegate dictionaries that InitHandlerKeyMapInput fills; until it runs, they return
 * false, apart from the Space fallback for 交互. Trigger queries keep static latch flags so one pull
 * past FTConfig.TriggerThreashold reports a single press.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
namespace LORVETRO
{
    public class InputService :Stars.SingletonMonoBehaviour<InputService>
    {
        /// <summary>
        /// Touch count seen on the previous frame while debug is allowed. The toggle needs a jump
        /// from 0 straight to exactly 3 touches, so holding three fingers toggles once, and 0→2→3
        /// across frames never toggles.
        /// </summary>
        private int lastTouchCount;

        protected void Update()
        {
            bool needToggleDebug = false;
            if (FTConfig.MobileMode)
            {
                if (FTConfig.setupConfig.allowDebug)
                {
                    int count = Input.touchCount;

                    if (lastTouchCount==0 && count == 3 )  //3指按下 
                    {
                        needToggleDebug = true;

                    }
                    // Updated only while allowDebug is true, so after allowDebug is re-enabled the
                    // first comparison uses whatever count was stored before.
                    lastTouchCount = count;
                }
            }
            else
            {
                bool mouseLeftDown=KBMouseInput.GetMouseLeftDown();
                bool mouseRightDown=KBMouseInput.GetMouseRightDown();

               if (needToggleDebug == false && FTConfig.setupConfig.allowDebug)
                {
                    // Both checks are press edges (GetKeyDown, InControl's WasPressed), so holding
                    // RightShift or the active device's Select button toggles once per press, not
                    // every frame.
                    if (Input.GetKeyDown(KeyCode.RightShift) || InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.Select).WasPressed)
                    {
                        needToggleDebug = true;
                    }              

                }
            }
           
            if (needToggleDebug)
            {
                // At most one flip per frame, because each branch can set the flag only once.
                FTConfig.showDebug = !FTConfig.showDebug;
            }

            PartialUpdate();
        }

        void PartialUpdate()
        {

        }

        /// <summary>
        /// Static, so every caller shares the one value no matter which InputService instance
        /// exists.
        /// </summary>
        private static bool disablePlayerInput = false;


        public static bool DisablePlayerInput
        {
            get { return disablePlayerInput; }
            set
            {
                disablePlayerInput = value;
                // In mobile mode the notification carries the inverse of the stored value: setting
                // true sends false. It is sent on every assignment, even when the value does not
                // change.
                if (FTConfig.MobileMode)
                {
                    Stars.Game.Get().SendNotification("CV_ETC_ENABLE", !disablePlayerInput, null);
                }
            }
        }

        /// <summary>
        ///移动 X
        /// </summary>
        /// <returns></returns>
        public static float GetMoveH()
        {
            if (FTConfig.MobileMode)
            {
                return TouchInput.GetJoystickH();

            }
            // Keyboard wins whenever it reads non-zero. Example: keyH = -1 with a stick at 0.8
            // returns -1. Only an exact 0 falls through to the stick.
            float keyH = KBMouseInput.GetDirectionH();
            if (keyH != 0f)
            {
                return keyH;
            }
            return HandleInput.GetLeftStickH();
        }

        /// <summary>
        /// 移动 Y 
        /// </summary>
        /// <returns></returns>
        public static float GetMoveV()
        {
            if (FTConfig.MobileMode)
            {
                return TouchInput.GetJoystickV();

            }


            // Same precedence as GetMoveH: a non-zero keyboard value hides the stick for this axis
            // only, so the two axes can come from different sources in one frame.
            float keyV = KBMouseInput.GetDirectionV();
            if (keyV != 0f)
            {
                return keyV;
            }
            return HandleInput.GetLeftStickV();
        }

        /// <summary>
        /// 震动
        /// </summary>
        public void Viberate()
        {
            // Gated on MobileMode, while ViberateStart and ViberateEnd are gated on
            // FTConfig.handlerActive.
            if (!FTConfig.MobileMode)
            {
                return;
            }
			
            // Needs this MonoBehaviour to be active to run the coroutine. Each call starts its own
            // coroutine, so when pulses overlap, the earliest pending stop ends the rumble for all
            // of them.
            StartCoroutine(IEJoystickVibrate());
        }


		  /// <summary>
        /// 震动
        /// </summary>
        IEnumerator IEJoystickVibrate()
        {
            HandleInput.Viberate(0.5f,0.5f);


            // WaitForSeconds uses scaled time, so with Time.timeScale at 0 the stop below does not
            // run until time resumes.
            yield return new WaitForSeconds(0.15f);

            HandleInput.Viberate(0, 0);
        }

        /// <summary>
        /// Leaves the rumble running with no timeout. A matching ViberateEnd must follow, and it is
        /// skipped as well if handlerActive changes in between.
        /// </summary>
        public void ViberateStart()
        {
            if (!FTConfig.handlerActive)
            {
                return;
            }
            HandleInput.Viberate(0.5f, 0.5f);          
        }

        public void ViberateEnd()
        {
            if (!FTConfig.handlerActive)
            {
                return;
            }
          
            HandleInput.Viberate(0, 0);
        }

      


        /// <summary>
        /// 获得点击的屏幕位置
        /// </summary>
        /// <returns></returns>
        public static Vector2 GetScreenClickPosition()
        {
            // Mobile reads only the first touch, and with no touch it returns Vector2.zero, which
            // looks the same as a real touch at the bottom-left corner.
            if (FTConfig.MobileMode)
            {
                if (Input.touchCount > 0)
                {
                    Touch touch = Input.GetTouch(0);
                    return touch.position;
                }
            }
            else
            {
                // Input.mousePosition is a Vector3, and its z is dropped by the implicit
                // conversion to Vector2.
                return Input.mousePosition;
            }
            return Vector2.zero;
        }


        /*
		 
		 * 按键映射部分
		 
		 */

        public delegate bool KeMapInput();
        /// <summary>
        /// Four static tables keyed by game function: press edge and hold for HandleInput, and
        /// press edge and hold for keyboard/mouse. Only InitHandlerKeyMapInput fills them, through
        /// the Set* helpers.
        /// </summary>
        private static Dictionary<EKeyMapFunction, KeMapInput> keyMapHandlerInputDownDic = new Dictionary<EKeyMapFunction, KeMapInput>();
        private static Dictionary<EKeyMapFunction, KeMapInput> keyMapHandlerInputKeepDic = new Dictionary<EKeyMapFunction, KeMapInput>();
        private static Dictionary<EKeyMapFunction, KeMapInput> keyMapKBInputDownDic = new Dictionary<EKeyMapFunction, KeMapInput>();
        private static Dictionary<EKeyMapFunction, KeMapInput> keyMapKBInputKeepDic = new Dictionary<EKeyMapFunction, KeMapInput>();

        /// <summary>
        /// For each function-to-button pair, registers a press-edge delegate and a hold delegate
        /// for that button. Entries are replaced, never cleared, so a function left out of a later
        /// call keeps its earlier binding. Several functions may share one button.
        /// </summary>
        public static void InitHandlerKeyMapInput(Dictionary<EKeyMapFunction, EKeyMapHandler> keyMapHandlerDic, Dictionary<EKeyMapFunction, EKeyMapKB> keyMapKBDic)
        {
            foreach (KeyValuePair<EKeyMapFunction, EKeyMapHandler> pair in keyMapHandlerDic)
            {
                // Enum values with no case here register nothing, so that function stays unbound
                // for this source.
                switch (pair.Value)
                {
                    case EKeyMapHandler.X:
                        SetHandlerKeyMapInputDown(pair.Key, HandleInput.GetXDown);
                        SetHandlerKeyMapInputKeep(pair.Key, HandleInput.GetX);
                        break;
                    case EKeyMapHandler.Y:
                        SetHandlerKeyMapInputDown(pair.Key, HandleInput.GetYDown);
                        SetHandlerKeyMapInputKeep(pair.Key, HandleInput.GetY);
                        break;
                    case EKeyMapHandler.A:
                        SetHandlerKeyMapInputDown(pair.Key, HandleInput.GetADown);
                        SetHandlerKeyMapInputKeep(pair.Key, HandleInput.GetA);
                        break;
                    case EKeyMapHandler.B:
                        SetHandlerKeyMapInputDown(pair.Key, HandleInput.GetBDown);
                        SetHandlerKeyMapInputKeep(pair.Key, HandleInput.GetB);
                        break;
                    case EKeyMapHandler.LB:
                        SetHandlerKeyMapInputDown(pair.Key, HandleInput.GetLBDown);
                        SetHandlerKeyMapInputKeep(pair.Key, HandleInput.GetLB);
                        break;
                    case EKeyMapHandler.RB:
                        SetHandlerKeyMapInputDown(pair.Key, HandleInput.GetRBDown);
                        SetHandlerKeyMapInputKeep(pair.Key, HandleInput.GetRB);
                        break;
                }
            }
            foreach (KeyValuePair<EKeyMapFunction, EKeyMapKB> pair in keyMapKBDic)
            {
                switch (pair.Value)
                {
                    case EKeyMapKB.左键:
                        SetKBKeyMapInputDown(pair.Key, KBMouseInput.GetMouseLeftDown);
                        SetKBKeyMapInputKeep(pair.Key, KBMouseInput.GetMouseLeft);
                        break;
                    case EKeyMapKB.右键:
                        SetKBKeyMapInputDown(pair.Key, KBMouseInput.GetMouseRightDown);
                        SetKBKeyMapInputKeep(pair.Key, KBMouseInput.GetMouseRight);
                        break;
                    case EKeyMapKB.E:
                        SetKBKeyMapInputDown(pair.Key, KBMouseInput.GetEDown);
                        SetKBKeyMapInputKeep(pair.Key, KBMouseInput.GetE);
                        break;
                    // The shift entry binds only left shift, through GetLeftShiftDown and
                    // GetLeftShift.
                    case EKeyMapKB.shift:
                        SetKBKeyMapInputDown(pair.Key, KBMouseInput.GetLeftShiftDown);
                        SetKBKeyMapInputKeep(pair.Key, KBMouseInput.GetLeftShift);
                        break;
                    case EKeyMapKB.F:
                        SetKBKeyMapInputDown(pair.Key, KBMouseInput.GetFDown);
                        SetKBKeyMapInputKeep(pair.Key, KBMouseInput.GetF);
                        break;
                    case EKeyMapKB.Q:
                        SetKBKeyMapInputDown(pair.Key, KBMouseInput.GetQDown);
                        SetKBKeyMapInputKeep(pair.Key, KBMouseInput.GetQ);
                        break;
                    case EKeyMapKB.R:
                        SetKBKeyMapInputDown(pair.Key, KBMouseInput.GetRDown);
                        SetKBKeyMapInputKeep(pair.Key, KBMouseInput.GetR);
                        break;
                }
            }
        }

        public static bool GetKeyMapInputDown(EKeyMapFunction keyMapFunction)
        {
            // Public entry point that forwards straight to the protected Partial variant.
            return PartialGetKeyMapInputDown(keyMapFunction);
        }

        /// <summary>
        /// Only the ten functions listed are checked; any other function returns false even if it
        /// has bindings. The order is HandleInput binding, then keyboard/mouse binding, then the
        /// Space fallback. A missing binding gives null, and ?.Invoke ?? false turns it into false.
        /// </summary>
        protected static bool PartialGetKeyMapInputDown(EKeyMapFunction keyMapFunction)
        {
            bool isGet = false;
            switch (keyMapFunction)
            {
                case EKeyMapFunction.普攻:
                case EKeyMapFunction.蓄力攻击:
                case EKeyMapFunction.弓箭:
                case EKeyMapFunction.爆发:
                case EKeyMapFunction.闪避:
                case EKeyMapFunction.切换互动角色:
                case EKeyMapFunction.交互:
                case EKeyMapFunction.时停:
                case EKeyMapFunction.托莉特技:
                case EKeyMapFunction.切换目标:
                    {
                        isGet = GetHandlerKeyMapInputDown(keyMapFunction)?.Invoke() ?? false;
                        if (isGet)
                        {
                            return true;
                        }
                        //键盘鼠标按键
                        
                        isGet = GetKBKeyMapInputDown(keyMapFunction)?.Invoke() ?? false;
                        if (isGet)
                        {
                            return true;
                        }
                        
                        // Space always counts as 交互, even when 交互 is bound to another key or to
                        // nothing.
                        if (keyMapFunction == EKeyMapFunction.交互)
                        {
                            isGet = KBMouseInput.GetSpaceDown();
                        }
                        return isGet;
                    }
            }
            return false;
        }
        public static bool GetKeyMapInputKeep(EKeyMapFunction keyMapFunction)
        {
            return PartialGetKeyMapInputKeep(keyMapFunction);
        }
        /// <summary>
        /// Hold is answered only for 普攻, 托莉互动 and 切换目标. For example, 蓄力攻击 returns false here even
        /// when bound, and 托莉互动 has a hold answer but no press answer in the method above.
        /// </summary>
        protected static bool PartialGetKeyMapInputKeep(EKeyMapFunction keyMapFunction)
        {
            switch (keyMapFunction)
            {
                case EKeyMapFunction.普攻:
                case EKeyMapFunction.托莉互动:
                case EKeyMapFunction.切换目标:
                    {
                        bool isGet = GetHandlerKeyMapInputKeep(keyMapFunction)?.Invoke() ?? false;
                        if (isGet)
                        {
                            return true;
                        }
                        isGet = GetKBKeyMapInputKeep(keyMapFunction)?.Invoke() ?? false;
                        return isGet;
                    }
            }
            return false;
        }
        /// <summary>
        /// Add-or-replace, so a later binding for the same function overwrites the earlier one. The
        /// other three setters follow the same pattern.
        /// </summary>
        private static void SetHandlerKeyMapInputDown(EKeyMapFunction keyMapFunction, KeMapInput keMapInput)
        {
            if (!keyMapHandlerInputDownDic.ContainsKey(keyMapFunction))
            {
                keyMapHandlerInputDownDic.Add(keyMapFunction, keMapInput);
            }
            else
            {
                keyMapHandlerInputDownDic[keyMapFunction] = keMapInput;
            }
        }
        /// <summary>
        /// Returns null for an unbound function, and callers handle that with ?.Invoke. The other
        /// three getters follow the same pattern.
        /// </summary>
        private static KeMapInput GetHandlerKeyMapInputDown(EKeyMapFunction keyMapFunction)
        {
            if (keyMapHandlerInputDownDic.ContainsKey(keyMapFunction))
            {
                return keyMapHandlerInputDownDic[keyMapFunction];
            }
            return null;
        }
        private static void SetHandlerKeyMapInputKeep(EKeyMapFunction keyMapFunction, KeMapInput keMapInput)
        {
            if (!keyMapHandlerInputKeepDic.ContainsKey(keyMapFunction))
            {
                keyMapHandlerInputKeepDic.Add(keyMapFunction, keMapInput);
            }
            else
            {
                keyMapHandlerInputKeepDic[keyMapFunction] = keMapInput;
            }
        }
        private static KeMapInput GetHandlerKeyMapInputKeep(EKeyMapFunction keyMapFunction)
        {
            if (keyMapHandlerInputKeepDic.ContainsKey(keyMapFunction))
            {
                return keyMapHandlerInputKeepDic[keyMapFunction];
            }
            return null;
        }
        private static void SetKBKeyMapInputDown(EKeyMapFunction keyMapFunction, KeMapInput keMapInput)
        {
            if (!keyMapKBInputDownDic.ContainsKey(keyMapFunction))
            {
                keyMapKBInputDownDic.Add(keyMapFunction, keMapInput);
            }
            else
            {
                keyMapKBInputDownDic[keyMapFunction] = keMapInput;
            }
        }
        private static KeMapInput GetKBKeyMapInputDown(EKeyMapFunction keyMapFunction)
        {
            if (keyMapKBInputDownDic.ContainsKey(keyMapFunction))
            {
                return keyMapKBInputDownDic[keyMapFunction];
            }
            return null;
        }
        private static void SetKBKeyMapInputKeep(EKeyMapFunction keyMapFunction, KeMapInput keMapInput)
        {
            if (!keyMapKBInputKeepDic.ContainsKey(keyMapFunction))
            {
                keyMapKBInputKeepDic.Add(keyMapFunction, keMapInput);
            }
            else
            {
                keyMapKBInputKeepDic[keyMapFunction] = keMapInput;
            }
        }
        private static KeMapInput GetKBKeyMapInputKeep(EKeyMapFunction keyMapFunction)
        {
            if (keyMapKBInputKeepDic.ContainsKey(keyMapFunction))
            {
                return keyMapKBInputKeepDic[keyMapFunction];
            }
            return null;
        }

        /// <summary>
        /// 键盘或手柄开始
        /// </summary>
        /// <returns></returns>
        public static bool CheckOptionDown()
        {
            if (KBMouseInput.GetEscDown() || KBMouseInput.GetIDown())
            {
                return true;
            }

            return HandleInput.GetStartDown();
        }

        /// <summary>
        /// UI检查键盘或手柄确认
        /// </summary>
        /// <returns></returns>
        public static bool CheckUIOK()
        {
            // Returns false while UIService reports a global UI as opened, which suppresses
            // confirm input from this path during that time.
            if (Stars.SingletonMonoBehaviour<UIService>.Instance.IsGlobalOpened())
            {
                return false;
            }
            return CheckHandleKBOK();
        }
        /// <summary>
        /// 检查键盘或手柄确认
        /// </summary>
        /// <returns></returns>
        public static bool CheckHandleKBOK()
        {
            // Space, Return or the HandleInput OK button all confirm.
            if (KBMouseInput.GetSpaceDown() || KBMouseInput.GetReturnDown())
            {
                return true;
            }

            return HandleInput.GetOkDown();
        }

        /// <summary>
        /// 检查键盘或手柄取消
        /// </summary>
        /// <returns></returns>
        public static bool CheckHandleKBCancel()
        {
            if (KBMouseInput.GetEscDown())
            {
                return true;
            }
            return HandleInput.GetCancelDown();

        }

        /// <summary>
        /// UI检查键盘或手柄取消
        /// </summary>
        /// <returns></returns>
        public static bool CheckUICancel()
        {
            if (Stars.SingletonMonoBehaviour<UIService>.Instance.IsGlobalOpened())
            {
                return false;
            }
            return CheckHandleKBMouseCancel();
        }
        /// <summary>
        /// 检查键盘或手柄或鼠标右键取消
        /// </summary>
        /// <returns></returns>
        public static bool CheckHandleKBMouseCancel()
        {
            // The mouse part fires on the right button's release, not on its press.
            if (CheckHandleKBCancel() || KBMouseInput.GetMouseRightUp())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts HandleInput Y or keyboard R, and is blocked by a global UI like the other
        /// CheckUI methods.
        /// </summary>
        public static bool CheckUIHandleYKeybordRDown()
        {
            if (Stars.SingletonMonoBehaviour<UIService>.Instance.IsGlobalOpened())
            {
                return false;
            }
            return HandleInput.GetYDown() || KBMouseInput.GetRDown();
        }

        /// <summary>
        /// 检查UI手柄Y
        /// </summary>
        /// <returns></returns>
        public static bool CheckUIHandleYDown()
        {
            if (Stars.SingletonMonoBehaviour<UIService>.Instance.IsGlobalOpened())
            {
                return false;
            }
            return HandleInput.GetYDown();
        }

        /// <summary>
        /// 检查UI手柄X或鼠标右键
        /// </summary>
        /// <returns></returns>
        public static bool CheckUIHandleXMouseRightDown()
        {
            if (Stars.SingletonMonoBehaviour<UIService>.Instance.IsGlobalOpened())
            {
                return false;
            }
            return HandleInput.GetXDown() || KBMouseInput.GetMouseRightDown();
        }
        /// <summary>
        /// 检查UI手柄X
        /// </summary>
        /// <returns></returns>
        public static bool CheckUIHandleXDown()
        {
            if (Stars.SingletonMonoBehaviour<UIService>.Instance.IsGlobalOpened())
            {
                return false;
            }
            return HandleInput.GetXDown();
        }
        /// <summary>
        /// 检查UI手柄右摇杆按下
        /// </summary>
        /// <returns></returns>
        public static bool CheckUIRightStickDown()
        {
            if (Stars.SingletonMonoBehaviour<UIService>.Instance.IsGlobalOpened())
            {
                return false;
            }
            return HandleInput.GetRightStickDown();
        }


        /// <summary>
        /// Latch for the left trigger. It returns true only on the first poll where the trigger
        /// exceeds the threshold and clears when it drops below. Example with threshold T: readings
        /// above T, above T, below T, above T return true, false, false, true. A reading exactly
        /// equal to T neither sets nor clears the latch.
        /// </summary>
        private static bool isLTOn = false;
        public static bool CheckLtGDown()
        {
            if (FTConfig.handlerActive)
            {
                if (!isLTOn)
                {
                    if (HandleInput.GetTriggerLeft() > FTConfig.TriggerThreashold)
                    {
                        isLTOn = true;
                        return true;
                    }
                }
                else
                {
                    // The release is seen only if this method is polled while the trigger is below
                    // the threshold; otherwise the latch stays on and the next pull is not
                    // reported.
                    if (HandleInput.GetTriggerLeft() < FTConfig.TriggerThreashold)
                    {
                        isLTOn = false;
                    }
                }
                return false;
            }
            else
            {
                // Without handlerActive, this reduces to the keyboard G press edge.
                return KBMouseInput.GetGDown();
            }
        }


        private static bool isRTOn = false;
        /// <summary>
        /// Sets isRTOn but never clears it; only CheckRtUp clears it. If CheckRtUp is not polled
        /// after a pull, this method returns false for every later pull.
        /// </summary>
        public static bool CheckRtDown()
        {
            if (FTConfig.MobileMode)
            {
                // Mobile mode goes to TouchInput and ignores the latch entirely.
                return TouchInput.GetTouchRtDown();
            }


            if (FTConfig.handlerActive )
            {
                if (!isRTOn)
                {
                    if (HandleInput.GetTriggerRight() > FTConfig.TriggerThreashold)
                    {
                        isRTOn = true;
                        return true;
                    }
                }                           
                return false;
            }
            else
            {
                // Without handlerActive, the right trigger maps to the right mouse button press.
                return KBMouseInput.GetMouseRightDown();
            }
        }
        public static bool CheckRt()
        {
            if (FTConfig.MobileMode)
            {
                return TouchInput.GetTouchRt();
            }
            
            if (FTConfig.handlerActive  )
            {
                 
                // Raw level check with no latch: true on every frame the trigger is above the
                // threshold.
                return HandleInput.GetTriggerRight() > FTConfig.TriggerThreashold;
            }
            else
            {
                return KBMouseInput.GetMouseRight();
            }
        }
        public static bool CheckRtUp()
        {
            if (FTConfig.MobileMode)
            {
                return TouchInput.GetTouchRtUp();
            }
            if (FTConfig.handlerActive )
            {
                // Reports true once, on the first poll after a latched press where the trigger is
                // below the threshold, and clears the latch so CheckRtDown can fire again.
                if (isRTOn)
                {
                    if (HandleInput.GetTriggerRight() < FTConfig.TriggerThreashold)
                    {
                        isRTOn = false;
                        return true;
                    }
                }
                return false;
            }
            else
            {
                return KBMouseInput.GetMouseRightUp();
            }
        }

        public static bool CheckCrossYDown()
        {
            if (FTConfig.MobileMode)
            {
              // In mobile mode this reports the release of the ETCInput button "Q", not a press.
              return  ETCInput.GetButtonUp("Q");

            }
            if (FTConfig.handlerActive)
            {
                // Not an edge: returns true on every frame the cross Y value goes past the
                // threshold in either direction. With neither mobile mode nor handlerActive, it is
                // always false.
                if (Mathf.Abs(HandleInput.GetCrossY()) > FTConfig.CrossThreashold)
                {
                   
                    return true;
                }
               
            }
          return false;
        }
        
        public static bool CheckRBTabDown()
        {
            // Tab on the keyboard or the HandleInput RB press both count.
            if (KBMouseInput.GetTabDown())
            {
                return true;
            }
            else
            {
                return HandleInput.GetRBDown();
            }
        }
    }

}

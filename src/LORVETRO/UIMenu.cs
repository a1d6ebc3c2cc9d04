/*
 * Runs the pause menu: Init pauses the game, sets up the blurred mask, plays an opening clip and
 * registers every child interactive, greying all but SettingBtn when the map cannot be left.
 * Update turns the stick angle into focus on one of six buttons, uses the focused one on UI-OK and
 * closes on option or cancel input. Trigger closes the menu and opens the chosen screen; while
 * fighting only SettingBtn opens one. Close resumes the game.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class UIMenu : UIBase
    {
        public GameObject btnIllustration;
        public GameObject btnBag;
        public GameObject btnRole;
        public GameObject btnSetting;
        public GameObject btnMap;
        public GameObject btnNote;
        //战斗中隐藏图标
        private bool isFighting = false;
        /// <summary>
        /// Stick angle, 0 to 360 degrees, that last moved the focus; -1 means the stick was at
        /// rest.
        /// </summary>
        private float lastAngle = 0;
        public override void Init(params object[] data)
        {
            //游戏暂停
            Stars.SingletonMonoBehaviour<TimerService>.Instance.GamePause(true);

            cameraBlur = true;
            hasMask = true;
            hasOpenSound = false;
            if (UIService.IsDialogOpen)
            {
                // The mask is almost opaque over an open dialog and a little lighter otherwise.
                maskAlpha = 0.99f;
            }
            else
            {
                maskAlpha = 0.90f;
            }
            customFocusScale = 1.2f;
            FTConfig.SetGoScale(transform);
            // Runs after the fields above are set so base.Init uses them.
            base.Init();
            SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(314, 1, false);
            // A map that cannot be left counts as a fight.
            isFighting = !GameFacade.GetMapMgr().IsLeavable();
            //交互注册
            UIInteractive[] uiInteractives = gameObject.GetComponentsInChildren<UIInteractive>();
            foreach (UIInteractive interactive in uiInteractives)
            {
                RegisterAllEvent(interactive);
                if (isFighting && interactive.gameObject.name != "SettingBtn")
                {
                    // Greys the icons of every button except SettingBtn while fighting.
                    FTHelper.SetUIWidgetMaterial<UITexture>(interactive.gameObject, UIService.matIconDisable);
                }
            }
            InteractiveUIInit(uiInteractives, false);
        }
        public void Update()
        {
            if (FTConfig.MobileMode)
            {
                return;
            }
            float rightH = InputService.GetMoveH();
            float rightV = InputService.GetMoveV();
            if (Mathf.Abs(rightH) > FTConfig.JoystickThreashold || Mathf.Abs(rightV) > FTConfig.JoystickThreashold)
            {
                float degree = FTGraphic.JoystickAxisAngle(rightH, rightV);
                // Brings the angle into 0 to 360, e.g. -30 becomes 330.
                degree = (degree + 360) % 360;
                float angleOffset = Mathf.Abs(degree - lastAngle);
                // A new angle counts only right after rest or within 45 degrees of the last one,
                // with the 0/360 seam counted as close; e.g. last 350 and now 10 give an offset of
                // 340, which passes. A larger jump is ignored and lastAngle stays.
                if (lastAngle == -1 || angleOffset < 45 || angleOffset > 315)
                {
                    GameObject iconGo = null;
                    // Six sectors of 60 degrees; both ends of the circle, up to 30 and above 330,
                    // go to btnNote.
                    if (degree <= 30)
                    {
                        iconGo = btnNote;
                    }
                    else if (degree <= 90)
                    {
                        iconGo = btnRole;
                    }
                    else if (degree <= 150)
                    {
                        iconGo = btnBag;
                    }
                    else if (degree <= 210)
                    {
                        iconGo = btnIllustration;
                    }
                    else if (degree <= 270)
                    {
                        iconGo = btnSetting;
                    }
                    else if (degree <= 330)
                    {
                        iconGo = btnMap;
                    }
                    else if (degree <= 360)
                    {
                        iconGo = btnNote;
                    }
                    if (iconGo)
                    {
                        UIInteractive interactive = iconGo.GetComponent<UIInteractive>();
                        // Focus moves only to a different button, so holding the stick does not
                        // re-focus the same one.
                        if (interactive != nowUIInteractive)
                        {
                            HandleUIInteractive(interactive);
                        }
                    }
                    lastAngle = degree;
                }
            }
            else
            {
                // After rest the next push is accepted in any direction.
                lastAngle = -1;
            }
            if (InputService.CheckUIOK())
            {
                if (nowUIInteractive != null)
                {
                    nowUIInteractive.Use();
                }
            }
            // Option and cancel both close the menu.
            if (InputService.CheckOptionDown() || InputService.CheckUICancel())
            {
                Close();
            }
        }
        protected override void Show()
        {
            base.Show();
            GameObject maskGo = FTHelper.FindChildNode(mask, "mask").gameObject;
            // Clicks on the mask child go to UIClick, which closes the menu.
            RegisterClick(maskGo, "UIClick");
        }
        public override void Close(GameObject go = null)
        {
            base.Close(go);
            //取消游戏暂停
            Stars.SingletonMonoBehaviour<TimerService>.Instance.GamePause(false);
        }
        public override void UIClick(GameObject obj)
        {
            // Clicks that CheckClickEffective rejects do nothing.
            if (!CheckClickEffective())
            {
                return;
            }
            if (obj.name == "mask")
            {
                Close();
                return;
            }
            base.UIClick(obj);
        }
        public override void Trigger(GameObject obj)
        {
            // Each button name maps to one screen; while fighting all but SettingBtn map to None
            // and nothing opens.
            UIName selectedName = UIName.None;
            if (obj.name == "RoleBtn")
            {
                if (!isFighting)
                    selectedName = UIName.UIRole;
            }
            else if (obj.name == "BagBtn")
            {
                if (!isFighting)
                    selectedName = UIName.UIBag;
            }
            else if (obj.name == "IllustrationBtn")
            {
                if (!isFighting)
                    selectedName = UIName.UIIllustration;
            }
            else if (obj.name == "SettingBtn")
            {
                selectedName = UIName.UISetUp;
            }
            else if (obj.name == "MapBtn")
            {
                if (!isFighting)
                    selectedName = UIName.UIMap;
            }
            else if (obj.name == "NoteBtn")
            {
                if (!isFighting)
                    selectedName = UIName.UILog;
            }

            if (selectedName != UIName.None)
            {
                // Set before Close so the menu's own close leaves the info UI shown while the next
                // screen opens.
                hideInfoUI = false;
                Close();
                Stars.SingletonMonoBehaviour<UIService>.Instance.OpenUI(selectedName);
            }
        }

        public override void UIFocus(GameObject obj, bool isFocus, bool pickOn)
        {
            // Greyed buttons get no highlight, scale change or focus sound.
            if (isFighting && obj.name != "SettingBtn")
            {
                return;
            }
            FTHelper.FindChildNode(obj, "PickOn").gameObject.SetActive(isFocus);
            GameObject stickerGo = FTHelper.FindChildNode(obj, "Sprite").gameObject;
            FocusScale(stickerGo, isFocus, true);
            if (isFocus)
            {
                SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(310, 1);
            }
        }
    }

}

/*
 * Runs an on-screen touch control overlay. Init caches the joystick background and the three
 * cooldown masks, button handlers pass presses on to the player, hero and time-stop services, and
 * the refresh methods switch button sprites and visibility as game state changes. Init must run
 * before the joystick, fill and enable methods, because they use the Image references it stores.
 * The whole overlay is shown or hidden by scaling it to one or zero, and that state is copied into
 * FTConfig.easyTouchShow. Input is cut separately by turning the GraphicRaycaster off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVETRO
{
    public class UIGameEtc : MonoBehaviour
    {
        UIGame uiGame;
        public GameObject etcCopy;
        public GameObject etcNotTimeStop;

        public ETCJoystick etcJoystick;
        public ETCButton etcX;
        public ETCButton etcInteractive;
        public ETCButton etcQ;
        public ETCButton etcLB;
        public ETCButton etcDodge;
        public ETCButton etcY;
        public ETCButton etcRt;
        public ETCButton etcG;

        public Sprite toriX;
        public Sprite defaultX;
        public Sprite toriY;
        public Sprite defaultY;

        Image joystickBg;
        Image dodgeDisable;
        Image xDisable;
        Image yDisable;

        public void Init(UIGame _uiGame)
        {
            this.uiGame = _uiGame;
            // The canvas is given UIService.uiCamera as its world camera, so it is drawn through
            // that camera.
            GetComponent<Canvas>().worldCamera = UIService.uiCamera;
            // The object is switched on and then scaled to zero by Display(false), so it is live
            // for the lookups below but not visible yet.
            gameObject.SetActive(true);
            Display(false);

            // Each lookup takes a child by name under the given button, and the joystick and
            // cooldown methods use these cached Images.
            joystickBg = FTHelper.FindChildNodeComponent<Image>(etcJoystick.gameObject, "Bg");
            dodgeDisable = FTHelper.FindChildNodeComponent<Image>(etcDodge.gameObject, "disable");
            xDisable = FTHelper.FindChildNodeComponent<Image>(etcX.gameObject, "disable");
            yDisable = FTHelper.FindChildNodeComponent<Image>(etcY.gameObject, "disable");

            RefreshRefit();
        }

        public void RefreshTori(bool openTori, bool timeStopOpen)
        {
            // The two flags are independent, so Q and LB can each be shown or hidden on their own.
            etcQ.gameObject.SetActive(openTori);
            etcLB.gameObject.SetActive(timeStopOpen);
        }

        // 刷新摇杆Bg
        public void EtcJoystickSpeed(Vector2 move)
        {
            // Normalizing only feeds a direction to JoystickAxisAngle. A zero move normalizes to
            // the zero vector.
            Vector2 hat = move.normalized;
            var angle = FTGraphic.JoystickAxisAngle(hat.x, hat.y);
            // The background turns about Z by the returned angle minus 90 degrees. EtcJoystickEnd
            // sets it back to zero.
            joystickBg.transform.localEulerAngles = new Vector3(0, 0, angle - 90);
        }

        public void EtcJoystickEnd()
        {
            joystickBg.transform.localEulerAngles = Vector3.zero;
        }

        public void ShowMinimap()
        {
            Stars.Game.Get().SendNotification("UI_MINIMAP_DISPLAY", true, null);
        }

        public void HideMinimap()
        {
            Stars.Game.Get().SendNotification("UI_MINIMAP_DISPLAY", false, null);
        }

        public void OpenMenu()
        {
            if (FTConfig.IsPlayerControllable)
                UIService.Instance.OpenUI(UIName.UIMenu);
        }

        public void DodgeDown()
        {
            var player = PlayerService.Instance.characterControlled;
            // The character id is checked as a player id before the cast to Player, so the dodge
            // is only sent to such characters.
            if (player && FTHelper.IsPlayer(player.CharacterId))
            {
                ((Player)player).ReleaseDodge();
            }
        }

        public void InteractiveDown()
        {
            Hero hero = PlayerService.Instance.Hero;
            if (hero)
                hero.InteractiveResource();
        }

        public void LBDown()
        {
            // Nothing happens while FTConfig.stopTimeFlag is set, so repeated presses do not call
            // StopTime again.
            if (!FTConfig.stopTimeFlag)
            {
                PlayerService.Instance.StopTime(true, false);
            }
        }

        public void GDown()
        {
            Hero hero = PlayerService.Instance.Hero;
            if (hero)
                hero.LtGAction();
        }

        #region 显示开关
        public void Display(bool flag)
        {
            // Scaling instead of deactivating keeps the object and its children active while it is
            // hidden.
            if (flag)
                this.transform.localScale = Vector3.one;
            else
                this.transform.localScale = Vector3.zero;

            FTConfig.easyTouchShow = flag;
        }

        public void DisplayQTECopy(bool flag)
        {
            // One flag controls visibility, the etcCopy group and raycasting together, so a hidden
            // overlay also takes no touches.
            Display(flag);
            etcCopy.SetActive(flag);
            EnableInput(flag);
        }

        public void EnableInput(bool flag)
        {
            this.GetComponent<GraphicRaycaster>().enabled = flag;
        }

        public void DisplayStopTime(bool flag)
        {
            // etcNotTimeStop is hidden exactly while the time-stop display is on.
            etcNotTimeStop.SetActive(!flag);
            Sprite spriteX, spriteY;
            if (flag)
            {
                spriteX = toriX;
                spriteY = toriY;
                etcY.gameObject.SetActive(true);
            }
            else
            {
                spriteX = defaultX;
                spriteY = defaultY;
                // Turning the display off goes through RefreshRefit, which sets Y and G visibility
                // again from the hero's refit state.
                RefreshRefit();
            }
            // X 按键
            etcX.normalSprite = spriteX;
            // normalSprite, pressedSprite and the Image sprite are all set, so the button looks
            // the same whether it is pressed or not.
            etcX.pressedSprite = spriteX;
            etcX.GetComponent<Image>().sprite = spriteX;

            // Y 按键
            etcY.normalSprite = spriteY;
            etcY.pressedSprite = spriteY;
            etcY.GetComponent<Image>().sprite = spriteY;
        }

        public void RefreshRefit()
        {
            bool yFlag = false;
            bool gFlag = false;
            Hero hero = PlayerService.Instance.Hero;
            if (hero != null)
            {
                // G is shown only when a hero exists and its refitId equals 15.
                gFlag = hero.info.refitId == 15;  // 时之魂
            }
            etcY.gameObject.SetActive(yFlag);
            etcG.gameObject.SetActive(gFlag);
        }

        public void RefreshType()
        {
            Display(true);
            if (MapMgr.currentMapType == EMapType.副本)
            {
                // etcCopy is shown only when the current map type is 副本.
                etcCopy.SetActive(true);
            }
            else
            {
                etcCopy.SetActive(false);
            }
            RefreshInteractive();
        }
        // F 拾取和背包按钮
        public void RefreshInteractive()
        {
            bool pickUpFlag = false;
            // The button is shown only when a current event exists and its characterId fails
            // FTHelper.IsTimeSoul. With no event it stays hidden.
            if (PlayerEventListener.HasCurrentEvent())
                if (!FTHelper.IsTimeSoul(PlayerEventListener.GetCurrentEvent().pe.characterId))
                {
                    pickUpFlag = true;
                }
            etcInteractive.gameObject.SetActive(pickUpFlag);
        }

        #endregion

        #region 技能冷却
        // 某些按键由不可使用冷却状态,冷却好后变为可使用状态 冷却状态由半透明的粒子遮罩实现
        public void EnableDodge(bool flag)
        {
            // The mask is active while the button is disabled, so true hides it and false shows
            // it.
            dodgeDisable.gameObject.SetActive(!flag);
        }

        public void SetDodgeFill(float val)
        {
            // The value sets how much of the mask is filled, for example 0.5 for half. At zero or
            // below the mask is hidden, and only EnableDodge(false) shows it again.
            dodgeDisable.fillAmount = val;
            if (val <= 0)
            {
                EnableDodge(true);
            }
        }

        public void EnableX(bool flag)
        {
            xDisable.gameObject.SetActive(!flag);
        }

        public void SetXFill(float val)
        {
            xDisable.fillAmount = val;
            if (val <= 0)
            {
                EnableX(true);
            }
        }

        public void EnableY(bool flag)
        {
            yDisable.gameObject.SetActive(!flag);
        }

        public void SetYFill(float val)
        {
            yDisable.fillAmount = val;
            if (val <= 0)
            {
                EnableY(true);
            }
        }

        #endregion
    }
}

/*
 * Drives a hold-to-confirm progress bar with language-dependent tips. ShowAllowLeaving puts it
 * into leave mode. In that mode, Update counts consecutive frames of held input (touch, controller
 * cancel or right mouse) and fills the slider. When the count passes its limit, the panel hides, a
 * sound plays, and the track flow is checked with FTConfig.leavingClick raised; if that check
 * returns false, the last map is restored and the flow is checked again. DisplayOperationProgress
 * shows other tip types without enabling leave mode. External callers can also fill the bar
 * through RefreshOperationProgress.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVETRO
{
    public class OperationProgress : MonoBehaviour
    {
        Transform opTip;
        RectTransform sliderRect;
        Slider opBar;
        UITexture bgTexture;
        UILabel opDescribe;
        /// <summary>
        /// Held frames needed to confirm. Progress is bCount/bCountMax, and the action fires when
        /// bCount first exceeds 60, on the 61st frame.
        /// </summary>
        int bCountMax = 60;
        int bCount;
        /// <summary>
        /// Keeps the leave action from firing more than once per ShowAllowLeaving.
        /// </summary>
        bool leaveClicked;
        /// <summary>
        /// Set only by ShowAllowLeaving; DisplayOperationProgress leaves it unchanged.
        /// </summary>
        bool allowLeaving;

        
        void Awake()
        {
            opTip = FTHelper.FindChildNode(gameObject, "操作提示");
            opBar = FTHelper.FindChildNodeComponent<Slider>(gameObject, "Slider");
            sliderRect = opBar.transform as RectTransform;
            opDescribe = FTHelper.FindChildNodeComponent<UILabel>(gameObject, "描述");
            bgTexture = FTHelper.FindChildNodeComponent<UITexture>(opDescribe.gameObject, "bg");
        }

        void Update()
        {
            if (allowLeaving)
            {
                if (CheckLeavingInput())
                {
                    bCount++;
                    // Example: 30 held frames give 30/60 = 0.5.
                    RefreshOperationProgress((bCount * 1.0f) / bCountMax);
                    if (!leaveClicked && bCount > bCountMax)
                    {
                        leaveClicked = true;
                        // Hiding the object also stops Update from running on later frames.
                        gameObject.SetActive(false);
                        Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(101, 1, false, EAudioType.音效, 0);
                        // The flag is true only for the duration of this CheckFlow call and is
                        // cleared straight after.
                        FTConfig.leavingClick = true;
                        bool b = GameFacade.GetTrackMgr().CheckFlow();
                        FTConfig.leavingClick = false;
                        if (!b)
                        {
                            MapMgr map = GameFacade.GetMapMgr();
                            // The second CheckFlow runs in the callback, after the restore has
                            // finished.
                            map.RestoreMap(map.lastMapData, () =>
                            {
                                GameFacade.GetTrackMgr().CheckFlow();
                            });
                        }
                    }
                }
                else
                {
                    // Releasing the input resets the count, so the hold must not break.
                    bCount = 0;
                    RefreshOperationProgress(0);
                }
            }
        }

        bool CheckLeavingInput()
        {
            // On mobile, any touch counts unless the first touch is over UI. With a controller
            // active the cancel input is used; otherwise the right mouse button is used.
            if (FTConfig.MobileMode)
            {
                bool leaving = Input.touchCount > 0;
                if (leaving)
                {
                    if (UIService.CheckUIOver(Input.GetTouch(0).position))
                    {
                        leaving = false;
                    }
                }
                return leaving;
            }
            else if (FTConfig.handlerActive)
            {
                return HandleInput.GetCancel();

            }
            else
            {
                return KBMouseInput.GetMouseRight();
            }
        }

        public void ShowAllowLeaving()
        {
            gameObject.SetActive(true);
            // Hides every tip under the tip node so that only the leave tip is shown.
            FTHelper.InactiveChildren(opTip);
            // English widens the background to 550 and the slider to 472. Other languages use the
            // 350/272 from DefaultSize.
            if (SaveService.Language == ELanguageName.英语)
            {
                bgTexture.width = 550;
                sliderRect.sizeDelta = new Vector2(472, 12);
            }
            else
            {
                DefaultSize();
            }
            RefreshOperationProgress(0);
            //显示离开按键
            GameObject leaveObj = FTHelper.FindChildNode(opTip.gameObject, "离开战斗").gameObject;
            leaveObj.SetActive(true);
            AdapterTip at = leaveObj.GetComponent<AdapterTip>();
            at.Init("OperationProgress", 25, 25);

            // Languages not listed keep an offset of 0 with label1 shown; Japanese also hides
            // label1.
            float offsetX = 0;
            bool showLabel1 = true;
            switch (SaveService.Language)
            {
                case ELanguageName.简体中文:
                case ELanguageName.繁体中文:
                    offsetX = -30;
                    break;
                case ELanguageName.日语:
                    offsetX = -65;
                    showLabel1 = false;
                    break;
                case ELanguageName.英语:
                    offsetX = -68;
                    break;
            }
            FTHelper.FindChildNode(at.tipGo, "label1").gameObject.SetActive(showLabel1);
            leaveObj.transform.localPosition = new Vector3(offsetX, 0, 0);
            // Each call rearms leave mode and clears the held count and the fired flag.
            allowLeaving = true;
            leaveClicked = false;
            bCount = 0;
            Hero hero = Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero;
            // The Hero may be absent; when it exists, refitting is turned off.
            if (hero)
            {
                hero.allowRefit = false;
            }
        }

        public void DisplayOperationProgress(bool flag, EOPType opType)
        {
            // With flag false the panel is only hidden, and no tip state changes.
            gameObject.SetActive(flag);
            if (flag)
            {
                FTHelper.InactiveChildren(opTip);
                bool isEnglish = false;
                GameObject go = null;
                float offsetX = 0;
                bool showTip1 = true;
                // None leaves label2's text unchanged.
                EUIText showTip2 = EUIText.None;
                // An opType not listed leaves go null, so only the cleared tip node remains.
                switch (opType)
                {
                    case EOPType.托莉互动:
                        go = FTHelper.FindChildNode(opTip.gameObject, "托莉互动").gameObject;
                        switch (SaveService.Language)
                        {
                            case ELanguageName.简体中文:
                            case ELanguageName.繁体中文:
                                offsetX = -30;
                                isEnglish = false;
                                break;
                            case ELanguageName.日语:
                                offsetX = -165;
                                showTip1 = false;
                                break;
                            case ELanguageName.英语:
                                offsetX = -90;
                                break;
                        }
                        break;
                    case EOPType.长按关闭:
                        go = FTHelper.FindChildNode(opTip.gameObject, "长按关闭").gameObject;
                        switch (SaveService.Language)
                        {
                            case ELanguageName.简体中文:
                            case ELanguageName.繁体中文:
                                offsetX = 0;
                                isEnglish = false;
                                showTip2 = EUIText.关闭;
                                break;
                            case ELanguageName.日语:
                                offsetX = -120;
                                isEnglish = false;
                                showTip1 = false;
                                showTip2 = EUIText.长按关闭;
                                break;
                            case ELanguageName.英语:
                                offsetX = 0;
                                isEnglish = false;
                                showTip2 = EUIText.关闭;
                                break;
                        }
                        break;
                }
                if (go != null)
                {
                    // isEnglish is never set true on the paths above, so DefaultSize runs.
                    if (isEnglish)
                    {
                        bgTexture.width = 500;
                        sliderRect.sizeDelta = new Vector2(422, 12);
                    }
                    else
                    {
                        DefaultSize();
                    }
                    opBar.value = 0;
                    go.transform.localPosition = new Vector3(offsetX, 0, 0);
                    go.SetActive(true);
                    AdapterTip at = go.GetComponent<AdapterTip>();
                    at.Init("OperationProgress", 25, 25);
                    FTHelper.FindChildNode(at.tipGo, "label1").gameObject.SetActive(showTip1);
                    if (showTip2 != EUIText.None)
                    {
                        // Only label2's localized text is swapped, and only when a text was chosen
                        // above.
                        FTHelper.FindChildNodeComponent<LocalizationLabelMono>(at.tipGo, "label2").SetText(showTip2);
                    }
                }
            }
        }

        /// <summary>
        /// Default widths used by every language except English in leave mode.
        /// </summary>
        private void DefaultSize()
        {
            bgTexture.width = 350;
            sliderRect.sizeDelta = new Vector2(272, 12);
        }

        public void RefreshOperationProgress(float rate)
        {
            // Does nothing while the panel is hidden. At rate 0 the slider itself is hidden, so an
            // empty bar is never drawn.
            if (gameObject.activeSelf)
            {
                opBar.value = rate;
                if (rate == 0)
                {
                    opBar.gameObject.SetActive(false);
                }
                else
                {
                    opBar.gameObject.SetActive(true);
                }
            }
        }
    }
}

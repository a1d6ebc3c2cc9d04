/*
 * Overlay whose behaviour depends on the EInstructionType in data[0]. In skip mode, input first
 * reveals a skip tip, which hides again after more than 2 seconds. While the tip is shown, holding
 * Space for over maxSpaceTime or pressing Start sets EventMgr.skipMovie and closes, and clicking
 * the tip does the same. In completion mode, any key or touch starts a screen fade whose callback
 * returns to the main menu. After a skip, the available flag stops Update.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class UIInstruction : UIBase
    {
        /// <summary>
        /// Seconds Space must be held to skip; the mask fill is spaceTime / maxSpaceTime, so 0.5 s
        /// held fills half.
        /// </summary>
        const float maxSpaceTime = 1f;

        private EInstructionType instructionType;

        /// <summary>
        /// Cleared before SkipMovie so Update does nothing afterwards.
        /// </summary>
        private bool available = true;

        private AdapterTip skipTip;
        private UISprite skipMask;
        /// <summary>
        /// Grows only while Space is not held; once it passes 2 seconds, the tip hides.
        /// </summary>
        private float hideTimeCount;
        private float spaceTime;

        #region[生命周期]

        public override void Init(params object[] data)
        {
            // data must hold an EInstructionType at index 0.
            instructionType = (EInstructionType)data[0];
            
            // Found before base.Init because InitHandheld dereferences it; the tip starts hidden.
            skipTip = base.gameObject.FindChildNodeComponent<AdapterTip>("跳过");

            base.Init(data);
            skipTip.gameObject.SetActive(false);
        }
        
        protected override void InitHandheld()
        {
            base.InitHandheld();

            // In handheld skip mode, the tip is offset to (-290, -100) and its GameObject is
            // registered for mouse events so that clicking it reaches UIClick.
            if (instructionType == EInstructionType.跳过)
            {
                Transform pressTrans = skipTip.transform;
                UIAnchor anchor = pressTrans.gameObject.GetComponent<UIAnchor>();
                
                var temPos = anchor.pixelOffset;
                temPos.x = -290;
                temPos.y = -100;
                anchor.pixelOffset = temPos;

                skipTip.Init(_UIName.ToString(), 25, 25);
                var comp = skipTip.tipGo.transform.GetOrAddComponent<UIInteractive>();
                RegisterMouseEvent(comp.gameObject);
            }
        }
        #endregion

        void Update()
        {
            if (!available) return;
            
            if (instructionType == EInstructionType.跳过)
            {
                if (skipTip.gameObject.activeSelf)
                {
                    //中间没有按键就进行累计
                    if(spaceTime == 0) hideTimeCount += Time.deltaTime;
                    
                    if (hideTimeCount > 2f)
                    {
                        skipTip.gameObject.SetActive(false);
                    }
                    else
                    {
                        //移动端就只能点击跳过了
                        if (FTConfig.MobileMode) return;
                        
                        bool skip = false;
                        
                        // Only one branch runs per frame: press and release reset the hold,
                        // holding accumulates it, and Start is checked only when Space has no
                        // event that frame.
                        if (KBMouseInput.GetSpaceDown())
                        {
                            spaceTime = 0f;
                            UpateSkipMask(0);
                        }
                        else if(KBMouseInput.GetSpace())
                        {
                            spaceTime += Time.deltaTime;
                            UpateSkipMask(spaceTime / maxSpaceTime);
                        }
                        else if (KBMouseInput.GetSpaceUp())
                        {
                            spaceTime = 0f;
                            UpateSkipMask(0);
                        }
                        else if (HandleInput.GetStartDown())
                        {
                            skip = true;
                        }

                        // For example, a hold reaching 1.02 s passes the 1 s limit and skips.
                        if (!skip && spaceTime > maxSpaceTime)
                        {
                            skip = true;
                        }
                    
                        if (skip)
                        {
                            available = false;
                            SkipMovie();
                        }
                        
                    }
                }
                else
                {
                    // While the tip is hidden, a touch on mobile or any controller or keyboard
                    // input shows it. Each reveal reinitialises it, fetches its "mask" sprite and
                    // restarts the hide timer.
                    bool showUi = false;
                    
                    if(FTConfig.MobileMode)
                    {
                        if (Input.touchCount > 0)
                        {
                            showUi = true;

                        }
                    }else if(HandleInput.CheckHandleKeyDown() || Input.anyKeyDown)
                    {
                        showUi = true;
                    }
                    
                    if (showUi)
                    {
                        skipTip.Init(_UIName.ToString(), 25, 25);
                        skipTip.gameObject.SetActive(true);
                        skipMask = skipTip.tipGo.FindChildNodeComponent<UISprite>("mask");

                        hideTimeCount = 0;
                    }
                }
            }
            else if (instructionType == EInstructionType.通关)
            {
                bool next = false;

                if(FTConfig.MobileMode)
                {
                    if (Input.touchCount > 0)
                    {
                        next = true;
                    }
                }else if(HandleInput.CheckHandleKeyDown() || Input.anyKeyDown)
                {
                    next = true;
                }

                if (next)
                {
                    // Returns to the main menu: marks the map invalid, closes pop-ups and the
                    // minimap, opens UIMain, then closes this overlay.
                    Callback action = () =>
                    {
                        MapMgr.MapIsValid = false;
                        SingletonMonoBehaviour<UIService>.Instance.CloseAllPop();
                        SingletonMonoBehaviour<UIService>.Instance.CloseUI(UIName.UIMiniMap);
                        SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIMain, new MainScene());
                        Close();
                    };
                    SingletonMonoBehaviour<FlipService>.Instance.FadeScreenColorIn(action);
                }
            }
        }

        /// <summary>
        /// skipMask exists only after the tip has been shown once, hence the null check.
        /// </summary>
        private void UpateSkipMask(float rate)
        {
            if (skipMask != null)
            {
                skipMask.fillAmount = rate;
            }
        }

        private void SkipMovie()
        {
            GameFacade.GetEventMgr().skipMovie = true;
            Close();
        }

        /// <summary>
        /// Performs the same main-menu sequence as the completion callback in Update.
        /// </summary>
        private void ReturnToMainMenu() 
        { 
            MapMgr.MapIsValid = false;
            SingletonMonoBehaviour<UIService>.Instance.CloseAllPop();
            SingletonMonoBehaviour<UIService>.Instance.CloseUI(UIName.UIMiniMap);
            SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIMain, new MainScene());
            Close();
        }

        /// <summary>
        /// Any click routed to this overlay skips the movie.
        /// </summary>
        public override void UIClick(GameObject obj)
        {
            SkipMovie();
        }
    }
}

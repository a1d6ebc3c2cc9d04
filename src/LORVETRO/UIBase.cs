/*
 * Base behaviour for a UI form. Init applies per-form setup: for forms FTHelper treats as function
 * UIs it blocks player input and hides the game info UI, it can start a camera blur, it marks Pop
 * forms for depth renumbering, and it registers the mediator. Start then calls Show, which plays
 * the open sound, runs the fade and scale coroutines, creates a mask panel below the form and
 * renumbers child panels. The base panel found by SetPanel must exist before Show, ResetPanel and
 * SetAlpha run. Close hands the form to UIService; Exit removes the mediator, restores input,
 * destroys the object and undoes the hiding and blur.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns.Facade;
using PureMVC.Patterns.Mediator;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class UIBase : UICommon
    {
        public UIFormMode FormMode;
        public int depth = 1;

        public UIPanel basePanel { get; set; }
        public bool tabOpening;
        protected List<UIPanel> PanelList = new List<UIPanel>();
        protected Mediator CurMediator; //与此UI相关联的调解器
        /// <summary>
        /// Set in Init for Pop forms; Show then renumbers the depths of all child panels.
        /// </summary>
        protected bool resetDepth;
        protected float alphaTime = 0.2f;
        protected float maskAlpha = 0.8f;
        protected bool useAlpha = true;
        protected bool useScale;
        protected bool alphaEnd;
        protected bool hasOpenSound = true;
        protected bool hasCloseSound = true;
        protected bool hasMask;
        protected GameObject tipParent;
        protected GameObject mask;
        protected bool hideInfoUI;

        protected bool cameraBlur;

        private void PartialInit()
        {
            if (FTHelper.IsFuntionUI(this._UIName))
            {
                InputService.DisablePlayerInput = true;
                hideInfoUI = true;
            }

            if (hideInfoUI)
            {
                DisplayInfoUI(false);
            }

            if (cameraBlur && GameFacade.GetCameraMgr() != null)
            {
                GameFacade.GetCameraMgr().OpenBlur();
            }
        }

        private void PartialSetPanel()
        {
            // Higher panel depths pull the form toward the camera: depth 5 gives z = -0.05.
            this.transform.localPosition = new Vector3(0, 0, -0.01f * this.basePanel.depth);
        }

        private void PartialClose()
        {
            // Closing any of these four forms fires the player's pending event, if there is one.
            if (this._UIName == UIName.UIEquipStrengthen || this._UIName == UIName.UIAlchemy ||
                this._UIName == UIName.UIDeal || this._UIName == UIName.UIAttributeReset)
            {
                if (PlayerEventListener.HasCurrentEvent())
                {
                    PlayerEventListener.TriggerCurrentEvent();
                }
            }
        }

        private void PartialExit()
        {
            if (hideInfoUI)
            {
                DisplayInfoUI(true);
            }

            if (cameraBlur && GameFacade.GetCameraMgr() != null)
            {
                GameFacade.GetCameraMgr().CloseBlur();
            }
        }

        private void Start()
        {
            Show();
        }

        public override void Init(params object[] data)
        {
            PartialInit();

            if (FormMode == UIFormMode.Pop)
            {
                resetDepth = true;
            }

            // Registration happens after base.Init, and only when CurMediator has been assigned by
            // then.
            base.Init(data);
            this.RegisterMediator(CurMediator);
        }

        /// <summary>
        /// The recursion gathers every nested UIPanel into PanelList, and the renumbering loop runs
        /// again at each level, so the outermost call sets the final depths. For example, with base
        /// depth 10 and panels [A, UIMask, B], A gets 11, UIMask gets 9 and B gets 13.
        /// </summary>
        protected void ResetPanel(GameObject obj)
        {
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                UIPanel uiPanel = obj.transform.GetChild(i).GetComponent<UIPanel>();
                if (uiPanel != null)
                {
                    PanelList.Add(uiPanel);
                }

                ResetPanel(obj.transform.GetChild(i).gameObject);
            }

            int basePanelDepth = this.basePanel.depth;
            for (int j = 0; j < PanelList.Count; j++)
            {
                if (PanelList[j].gameObject.name == "UIMask")
                {
                    PanelList[j].depth = basePanelDepth - 1;
                }
                else
                {
                    PanelList[j].depth = basePanelDepth + j + 1;
                }
            }
        }

        protected virtual void Show()
        {
            if (this.hasOpenSound && FTHelper.IsFuntionUI(this._UIName))
            {
                AudioSystem.Get().PlayClipByVolumePercent(315, 1, false,
                    EAudioType.音效); //打开界面声音
            }

            if (useAlpha)
            {
                StartCoroutine(AlphaUI(0, 1, alphaTime));
            }

            if (useScale)
            {
                StartCoroutine(ScaleUI(this.transform));
            }

            if (hasMask)
            {
                mask = UIService.Instance.CreateMask(transform);
                // The mask sits one depth below the form's base panel, so it darkens what lies
                // behind the form without covering it.
                mask.GetComponent<UIPanel>().depth = basePanel.depth - 1;
                FTHelper.FindChildNodeComponent<UITexture>(mask, "mask").color = new Color(1, 1, 1, maskAlpha);
            }

            if (resetDepth)
            {
                ResetPanel(this.gameObject);
            }
        }

        public void SetPanel()
        {
            if (this.basePanel == null)
            {
                this.basePanel = this.transform.GetComponent<UIPanel>();
            }

            PartialSetPanel();
        }

        /// <summary>
        /// 界面关闭
        /// </summary>
        public virtual void Close(GameObject go = null)
        {
            UIService.Instance.CloseUI(this);
            PartialClose();
            if (this.hasCloseSound && FTHelper.IsFuntionUI(this._UIName))
            {
                AudioSystem.Get().PlayClipByVolumePercent(317, 1, false,
                    EAudioType.音效); //界面关闭
            }
        }

        /// <summary>
        /// 界面退出
        /// </summary>
        public virtual void Exit()
        {
            if (CurMediator != null)
            {
                RemoveMediator(CurMediator.MediatorName);
            }

            // Returns player input that Init blocked for function UIs.
            if (FTHelper.IsFuntionUI(this._UIName))
            {
                UIService.Instance.AllowPlayerInput(this._UIName);
            }

            Destroy(gameObject);
            // Destroy takes effect at the end of the frame, so PartialExit still runs and restores
            // the info UI and camera blur.
            PartialExit();
        }

        public IEnumerator ScaleUI(Transform uiTrans, System.Action callBack = null)
        {
            // The scale grows from 0 to 1 by fixedDeltaTime on each rendered frame, so the
            // duration depends on the frame rate. With uiScaleTime 0.2 and a step of 0.02 it takes
            // about 11 frames, then snaps to exactly 1.
            for (float timeCount = 0, timeMax = FTConfig.uiScaleTime, min = 0, max = 1; timeCount <= timeMax;
                    timeCount += Time.fixedDeltaTime)
            {
                float t = timeCount / timeMax;
                float s = Mathf.Lerp(min, max, t);
                uiTrans.localScale = Vector3.one * s;
                yield return null;
            }

            uiTrans.localScale = Vector3.one;
            callBack?.Invoke();
        }

        public virtual IEnumerator AlphaUI(float aStart, float aEnd, float timeMax, System.Action finish = null)
        {
            // Each rendered frame advances by fixedDeltaTime; the final SetAlpha guarantees that
            // the end value is reached even if the loop stops short.
            for (float t = 0f; t <= timeMax; t += Time.fixedDeltaTime)
            {
                float temp = Mathf.Lerp(aStart, aEnd, t / timeMax);
                this.SetAlpha(temp);
                yield return null;
            }

            this.SetAlpha(aEnd);

            // alphaEnd is set only after a fade that ends fully visible.
            if (aEnd == 1)
            {
                alphaEnd = true;
            }

            finish?.Invoke();
        }

        protected virtual void SetAlpha(float alpha)
        {
            this.basePanel.alpha = alpha;
        }

        protected void RegisterMediator(IMediator mediator)
        {
            // The check is on CurMediator, not on the argument, so nothing is registered while the
            // form has no mediator.
            if (CurMediator == null)
            {
                return;
            }

            // GetInstance creates the shared Facade with the given factory if none exists yet.
            Facade.GetInstance(() => new Facade()).RegisterMediator(mediator);
        }

        protected void RemoveMediator(string NAME)
        {
            Facade.GetInstance(() => new Facade()).RemoveMediator(NAME);
        }


        /// <summary>
        /// 显示或隐藏游戏界面 
        /// </summary>
        /// <param name="flag"></param>
        protected void DisplayInfoUI(bool flag)
        {
            // In little theater mode the game info UI is left unchanged.
            if (FTConfig.isLittleTheater)
            {
                return;
            }

            if (flag)
            {
                //射击场地不允许打开隐藏的UI
                if (MapMgr.nowMapId == EGameMap.射击场地)
                {
                    return;
                }
            }

            Game.Get().SendNotification(
                "UI_GAME_INFO_DISPLAY", flag);

            // The minimap is only shown or hidden outside mobile mode.
            if (!FTConfig.MobileMode)
            {
                Game.Get().SendNotification(
                    "UI_MINIMAP_DISPLAY", flag);
            }
        }
    }
}

/*
 * Shows a guide entry for the EGameGuide passed in, records it as opened and blocks player input
 * while it is open. It closes on a UI click, or on non-mobile with a controller active when A is
 * held past aMax frames; a progress bar fills during the hold. Closing plays a sound and gives
 * input back through UIService.
 */
using PureMVC.Interfaces;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class UIGuide : UIBase
    {
        EGameGuide eGameGuide;
        /// <summary>
        /// This is a count of Update calls rather than seconds, so the real hold time depends on
        /// the frame rate.
        /// </summary>
        int aMax = 60;

        public GameObject[] keyTips;
        public Transform guideParent;
        OperationProgress operationProgress;
        int aCount = 0;
        bool opStart;

        public override void Init(params object[] data)
        {
            InputService.DisablePlayerInput = true;
            if (!UIService.IsDialogOpen)
                hideInfoUI = true;
            hasMask = true;
            eGameGuide = (EGameGuide)data[0];
            // The 未知 value creates no entry and records nothing as opened.
            if (eGameGuide != EGameGuide.未知)
            {
                GameObject clone = Stars.ResourceMgr.GetGameObject("Prefabs\\UI\\GuideItem.prefab", guideParent, eGameGuide.ToString(), false);
                clone.GetComponent<UIGuideItem>().Init(eGameGuide);
                clone.SetActive(true);
                sceneProxy.OpenData.AddGuideOpened((int)eGameGuide);
            }
            FTConfig.SetGoScale(guideParent);
            base.Init(data);
        }

        protected override void InitTip()
        {
            base.InitTip();
            if (!FTConfig.MobileMode && adapterTip.returnGo)
                RegisterMouseEvent(adapterTip.returnGo.gameObject);
        }
        public override void UIClick(GameObject obj)
        {
            Close();
        }

        void Update()
        {
            if (FTConfig.MobileMode)
                return;
            InputKey();
            if (FTConfig.handlerActive && HandleInput.GetA())
            {
                aCount++;
                //长按1秒算关闭
                if (!opStart)
                    DisplayOP(true);
                // Progress is aCount divided by aMax; for example, 30 frames shows 0.5. Closing
                // happens on frame 61, when aCount first exceeds aMax.
                operationProgress.RefreshOperationProgress(aCount * 1f / aMax);
                if (aCount > aMax)
                {
                    aCount = 0;
                    operationProgress.RefreshOperationProgress(1);
                    Close();
                    DisplayOP(false);
                }
            }
            else
            {
                // Releasing A resets the count, so the hold must be continuous.
                aCount = 0;
                if (opStart)
                    DisplayOP(false);
            }
        }
        public override void Close(GameObject go = null)
        {
            base.Close(go);
            SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)EAudioEventId.UI_GUIDE_KNOWLEDGE, 1f, false);
            SingletonMonoBehaviour<UIService>.Instance.AllowPlayerInput();
        }
        void DisplayOP(bool flag)
        {
            opStart = flag;
            if (flag)
            {
                //交互进度条
                GameObject clone = SingletonMonoBehaviour<GoCacheService>.Instance.OperationProgress;
                // Shifts the cached progress bar 100 units down from wherever it currently sits,
                // each time the bar is shown.
                clone.transform.localPosition += new Vector3(0, -100, 0);
                operationProgress = clone.GetComponent<OperationProgress>();
            }
            operationProgress.DisplayOperationProgress(flag, EOPType.长按关闭);
        }
    }
}

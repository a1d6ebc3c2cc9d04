using UnityEngine;
#if UNITY_PS4
#endif

namespace LORVETRO
{
    public class UIFrame : UIBase
    {
        public string frameIcon { get; set; } = "";

        public int tabSpace { get; set; } = 400;

        public EUIText frameName { get; set; }

        public UnityEngine.Transform tabTrans;

        public UIFrameMono frameMono { get; set; }

        public UnityEngine.Transform[] leftTransArr;

        public UnityEngine.Transform[] rightTransArr;

        public UnityEngine.Transform[] centerTransArr;

        public UnityEngine.Transform[] leftGridTransArr;

        public UnityEngine.Transform[] rightGridTransArr;

        public override void Init(params object[] data)
        {
            hasMask = true;
            InitFrame();
            base.Init(data);
        }

        protected override void InitDesktop()
        {
            if (UIService.IsDialogOpen)
            {
                maskAlpha = 0.99f;
            }
            base.InitDesktop();
        }

        protected override void InitHandheld()
        {
            cameraBlur = true;
            maskAlpha = UIService.IsDialogOpen ? 0.99f : 0.8f;

            ((UIFrameHandheld)frameMono).Init(gameObject, frameName, frameIcon, tabTrans, tabSpace,
                leftTransArr, rightTransArr, centerTransArr, leftGridTransArr, rightGridTransArr);
            base.InitHandheld();
        }

        public UIFrameMono InitFrame()
        {
            var frameGo = Stars.SingletonMonoBehaviour<UIService>.Instance.CreateFrame(transform);
            frameMono = frameGo.transform.GetComponent<UIFrameMono>();
            return frameMono;
        }

        protected override void OnLanguageChanged()
        {
            base.OnLanguageChanged();
            frameMono.uiFrameTitle.OnLanguageChanged();
        }

        public virtual bool SwitchTab(int index)
        {
            ShowChild(leftTransArr, index);
            ShowChild(rightTransArr, index);
            ShowChild(centerTransArr, index);
            ShowChild(rightGridTransArr, index);
            ShowChild(leftGridTransArr, index);

            return true;
        }

        void ShowChild(UnityEngine.Transform[] transArr, int index)
        {
            for (int i = 0; i < transArr.Length; i++)
            {
                if (transArr[i] != null)
                {
                    transArr[i].gameObject.SetActive(index == i);
                }
            }
        }


    }


}

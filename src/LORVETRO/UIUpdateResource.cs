/*
 * Update screen for resource download. UIUpdateResource shows the state, version numbers and a
 * progress bar. UIUpdateResourceMediator, created in Init, turns the notifications UPDATE_STATE,
 * UPDATE_PROGRESS and UPDATE_SRCBYTE into calls to UpdateState, UpdateProgress and SetStrByte. The
 * size must arrive before progress for the size text to make sense, since UpdateProgress formats
 * from the mb and str fields that SetStrByte sets.
 */
namespace LORVETRO
{
    using PureMVC.Interfaces;
    using PureMVC.Patterns.Mediator;
    using System.Collections.Generic;
    using UnityEngine;

    public enum EUpdateState
    {
        Check,
        Download,
        Load,
        Complete
    }

    public class UIUpdateResource:UIBase
    {
        public UISlider slider;
        public UILabel stateLbl;
        public UILabel perLbl;
        public UILabel mbLbl;
        public UILabel tipLbl;
        public UILabel psLbl;
        public UILabel versonLbl;
        public UILabel resVLbl;
        

        public override void Init(params object[] data)
        {
            // The mediator is assigned before base.Init so it is in place when base initialization
            // runs.
            CurMediator = new UIUpdateResourceMediator(UIUpdateResourceMediator.NAME, this);
            base.Init(data);
            useAlpha = false;
            versonLbl.text = "App v" + FTConfig.setupConfig.versionId;
            resVLbl.text = "Res v" + UpdateSystem.ResourceVersion;
            UpdateState(EUpdateState.Check);
        }
        public void UpdateState(EUpdateState state)
        {
            // Each state starts with the bar, size and percent hidden and the tip cleared; only
            // Download shows them again, starting at 0.
            slider.transform.parent.gameObject.SetActive(false);
            mbLbl.gameObject.SetActive(false);
            perLbl.gameObject.SetActive(false);

            tipLbl.text = "";
            string str = "";
            switch (state)
            {
                case EUpdateState.Check:
                    str = "检查更新";
                    break;
                case EUpdateState.Download:
                    str = "下载更新";
                    UpdateProgress(0);
                    perLbl.gameObject.SetActive(true);
                    mbLbl.gameObject.SetActive(true);
                    slider.transform.parent.gameObject.SetActive(true);
                    break;
                case EUpdateState.Load:
                    str = "加载更新";
                    break;
                case EUpdateState.Complete:
                    str = "完成";
                    break;
            }
            if (!string.IsNullOrEmpty(str))
            {
                stateLbl.text = FTHelper.BoldText(str);
            }
        }

        /// <summary>
        /// Shared by SetStrByte and UpdateProgress; the local str in UpdateState hides this field
        /// and never changes it. Before any size arrives, mb is 0 and str is empty, so the progress
        /// text reads 0.0/0.
        /// </summary>
        int mb = 0;
        string str = "";
        public void SetStrByte(float b)
        {
            // Picks a unit and floors: 2048 gives 2 K, and 5,500,000 gives 5 M (about 5.25,
            // floored).
            if (b< 1024)
            {
                mb = Mathf.FloorToInt(b);
                str = "B";
            }
            else if (b < (float)1024 * 1024)
            {
                mb = Mathf.FloorToInt(b / 1024);
                str = "K";
            }
            else 
            {
                mb = Mathf.FloorToInt(b / 1024 / 1024);
                str = "M";
            }
        }

        public void UpdateProgress(float per)
        {
            // Below 1, the percent is rounded up and the finished part is per*mb with one decimal.
            // For example, per 0.423 with 5 M gives 43% and 2.1M/5M. At 1 or more, the full total
            // is shown.
            if (per<1)
            {
                int a = Mathf.CeilToInt(per * 100);
                perLbl.text = a.ToString() + "%";
                slider.value = per;
                mbLbl.text = (per * mb).ToString("f1")+str+"/"+ mb + str;
            }
            else
            {
                perLbl.text = "100%";
                slider.value = 1;
                mbLbl.text= mb + str + "/" + mb + str;
            }
        }
    }
    public class UIUpdateResourceMediator : Mediator
    {
        /// <summary>
        /// new hides the base NAME; the constructor takes the name explicitly, and Init passes this
        /// constant.
        /// </summary>
        public new const string NAME = "UIUpdateResourceMediator";
        public UIUpdateResourceMediator(string medatorName, object vieComponet = null) : base(medatorName, vieComponet)
        {

        }
        UIUpdateResource uIUpdateResource
        {
            get { return (UIUpdateResource)ViewComponent; }
        }

        public override string[] ListNotificationInterests()
        {
            return new List<string>
            {
                "UPDATE_STATE", //更新状态
                "UPDATE_PROGRESS",  //更新进度
                "UPDATE_SRCBYTE"  //更新资源大小
            }.ToArray();
        }


        /// <summary>
        /// Body is unboxed to an exact type, so UPDATE_STATE needs an EUpdateState and the other
        /// two need a float; any other boxed type, such as double, throws InvalidCastException.
        /// </summary>
        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                case "UPDATE_STATE":
                    EUpdateState state = (EUpdateState)notification.Body;
                    uIUpdateResource.UpdateState(state);
                    break;
                case "UPDATE_PROGRESS":
                    float progress = (float)notification.Body;
                    uIUpdateResource.UpdateProgress(progress);
                    break;
                case "UPDATE_SRCBYTE":
                    float b = (float)notification.Body;
                    uIUpdateResource.SetStrByte(b);
                    break;
            }
            base.HandleNotification(notification);
        }
    }
}

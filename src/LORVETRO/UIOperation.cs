/*
 * Holds the data for UI steps. ShowTexture drives the custom image layer by opening UICustom or
 * sending move and close notifications with this operation as payload. OpenUI and DisplayUI open,
 * close, hide or show named screens. DisplayQTE starts a QTE of the chosen type, and PlayMotion
 * toggles the camera's flat view or sends a motion notification.
 */
using System;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    [Serializable]
    public class UIOperation : DefaultOperation
    {
        public EUIOperation eUIOperation;

        public string ImageName;

        public float OffsetX;

        public float OffsetY;

        public float Scale = 1;

        /// <summary>
        /// 覆盖整个屏幕
        /// </summary>
        public bool fullScreen;

        /// <summary>
        /// 覆盖状态
        /// </summary>
        public ECoverType coverType;

        public EUIFunction motion;

        public Hint hint;

        public MotionPicture picture;

        public bool isPlay;

        /// <summary>
        /// 主界面背景序号
        /// </summary>
        public int mainBGindex;

        public string mainBG;

        /// <summary>
        /// Not serialized, so it is left out of saved operation data.
        /// </summary>
        [NonSerialized]
        public int ImageIndex;

        public UIName uiName;

        /// <summary>
        /// 自动计时关闭
        /// </summary>
        public bool AutoClose;

        /// <summary>
        /// 图层加载内容类型
        /// </summary>
        public EPicShowType picShowType;

        public float picShowTime;

        /// <summary>
        /// 图层关闭内容类型
        /// </summary>
        public EPicCloseType picCloseType;

        public float picCloseTime;

        /// <summary>
        /// 打开引导
        /// </summary>
        public EGameGuide eGameGuide;

        /// <summary>
        /// 打开介绍界面
        /// </summary>
        public EInstructionType eInstructionType;

        /// <summary>
        /// 显示界面
        /// </summary>
        public EDisplay display;

        public EOnOff onOff;

        public EQTEType qteType;

        public bool movable;

        public SVector2 moveTarget;

        public float moveTime;

        public UIOperation()
        { }

        public UIOperation(BaseEvent d) : base(d)
        { }

        public void ShowTexture()
        {
            // A null ImageName does nothing, while an empty one passes. movable takes precedence:
            // only the move notification is sent, onOff is ignored and no log line is written.
            if (ImageName != null)
            {
                if (movable)
                {
                    Game.Get().SendNotification("UI_CUSTOM_MOVE", this);
                    return;
                }
                if (onOff == EOnOff.开启)
                {
                    UIService.Instance.OpenUI(UIName.UICustom, this);
                }
                else if (onOff == EOnOff.关闭)
                {
                    Stars.Game.Get().SendNotification("UI_CUSTOM_CLOSE", this);
                }
                LogOutService.Instance.LogInfo(onOff.ToString() + "UI图片：" + ImageName, LogType.Log);
            }
        }

        public void OpenUI()
        {
            if (onOff == EOnOff.开启)
            {
                // In the 测试演出 running mode a guide opens directly; otherwise
                // SceneProxy.CheckAndOpenGuide decides. The save screen opens in 存档 mode, the
                // instruction screen receives eInstructionType, and other screens open with no
                // argument.
                switch (uiName)
                {
                    case UIName.UIGuide://引导
                        if (FTConfig.runningMode == ERunningMode.测试演出)
                        {
                            UIService.Instance.OpenUI(uiName, eGameGuide);
                        }
                        else
                        {
                            var sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
                            sceneProxy.CheckAndOpenGuide(eGameGuide);
                        }
                        break;
                    case UIName.UISave://存档
                        UIService.Instance.OpenUI(uiName, ESaveUIMode.存档);
                        break;
                    case UIName.UIInstruction://介绍
                        UIService.Instance.OpenUI(uiName, eInstructionType);
                        break;
                    default:
                        UIService.Instance.OpenUI(uiName);
                        break;
                }
            }
            else if (onOff == EOnOff.关闭)
            {
                // Closing calls both CloseUI and ClosePop for the same name.
                var uiService = UIService.Instance;
                uiService.CloseUI(uiName);
                uiService.ClosePop(uiName);
            }
        }

        public void DisplayUI()
        {
            // Does nothing unless the UI is already open. UIDialog is shown or hidden through
            // DisplayDialog. Any other screen is hidden by scaling to zero, and every display
            // value except 隐藏, 无 included, restores scale one.
            if (UIService.Instance.IsOpened(uiName))
            {
                var ui = UIService.Instance.GetUIBaseByName(uiName);
                if (uiName == UIName.UIDialog)
                {
                    (ui as UIDialog).DisplayDialog(display == EDisplay.显示);
                }
                else
                {
                    float scale = display == EDisplay.隐藏 ? 0 : 1;
                    ui.transform.localScale = Vector3.one * scale;
                }
            }
        }

        public void DisplayQTE()
        {
            GameObject qte = GoCacheService.Instance.QTE;
            qte.SetActive(true);
            // The cached QTE object is activated before its QTE component is initialized with
            // qteType.
            qte.GetComponent<QTE>().Init(qteType);
        }

        public void SaveMainBG()
        {
        }

        public void PlayMotion()
        {
            // Only these three motions act; any other value does nothing.
            if (motion == EUIFunction.显示幕布)
            {
                GameFacade.GetCameraMgr().FlatView();
            }
            else if (motion == EUIFunction.隐藏幕布)
            {
                GameFacade.GetCameraMgr().UnFlatView();
            }
            else if (motion == EUIFunction.大蝠鲼眼睛)
            {
                Stars.Game.Get().SendNotification("CV_GAME_MOTION", MotionNormal.大蝠鲼眼睛);
            }
        }
    }
}

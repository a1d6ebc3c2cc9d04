/*
 * Shows the end-of-run panel from a GameOverInfo passed as the first Init argument. The panel
 * either reports a death or, when isJustNotify is set, shows a plain notice. The title is always
 * written, and the content only when it is non-empty. Init wires a mediator, sets the fade from
 * alphaTime, offsets the button row by language, binds the load and home buttons, fills the text
 * and then destroys the current map. Update lets the confirm and cancel inputs act as the two
 * buttons. The mediator registers no notifications and handles none.
 */
using PureMVC.Interfaces;
using Stars;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// Plain data carrier handed to UIGameOver.Init. An alphaTime of zero or less turns the fade-in
    /// off, and isJustNotify picks the notice layout over the death layout.
    /// </summary>
    public class GameOverInfo
    {
        public string title;
        public string content;
        public float alphaTime;
        public bool isJustNotify;
        /// <summary>
        /// isJustNotify stays false with this overload, so it always produces the death layout.
        /// </summary>
        public GameOverInfo(string title, string content, float alphaTime = 1f)
        {
            this.title = title;
            this.content = content;
            this.alphaTime = alphaTime;
        }
        public GameOverInfo(string title, string content, float alphaTime, bool isJustNotify)
            : this(title, content, alphaTime)
        {
            this.isJustNotify = isJustNotify;
        }
    }
    public class UIGameOver : UIBase
    {
        bool clickFlag;
        GameOverInfo overInfo;
        public Transform btnParent;
        public UILabelButton loadBtn;
        public UILabelButton homeBtn;

        public override void Init(params object[] data)
        {
            CurMediator = new UIGameOverMediator("UIGameOverMediator", this);
            base.Init(data);
            // data[0] must be a GameOverInfo; a missing or different argument throws here.
            overInfo = (GameOverInfo)data[0];
            if (overInfo.alphaTime > 0)
            {
                useAlpha = true;
                alphaTime = overInfo.alphaTime;
            }
            else
                useAlpha = false;
            ELanguageName eLang = SaveService.Language;
            // The button row sits 105 units to the right by default. Only two language cases
            // change this, to 145 and 160; the others keep 105.
            float deltaX = 105;
            switch (eLang)
            {
                case ELanguageName.简中:

                    break;
                case ELanguageName.英语:
                    deltaX = 145;
                    break;
                case ELanguageName.日语:
                    deltaX = 160;
                    break;
                case ELanguageName.韩语:

                    break;
                default:
                    break;
            }
            // On small screens the offset is scaled. For example, 145 with a rate of 0.8 becomes
            // 116.
            if (FTConfig.IsSmallScreen)
                deltaX *= FTConfig.GetScaleRate();
            btnParent.localPosition = new Vector3(deltaX, 0, 0);
            loadBtn.RegisterMouseEvent(this, HandleLoad);
            homeBtn.RegisterMouseEvent(this, HandleHome);
            InfoText();
            GameFacade.GetMapMgr().DestroyMap(EGameMap.None);
        }
        void Update()
        {
            // clickFlag is set on the first confirm or cancel press and never cleared, so this
            // input triggers at most one action for the panel's lifetime. Mouse clicks go through
            // the registered button handlers and are not gated by it.
            if (!clickFlag)
            {
                if (HandleInput.GetOkDown())
                {
                    clickFlag = true;
                    HandleLoad();
                }
                if (HandleInput.GetCancelDown())
                {
                    clickFlag = true;
                    HandleHome();
                }
            }
        }
        public void HandleLoad()
        {
            SingletonMonoBehaviour<SaveService>.Instance.LoadNewestSave();
        }
        public void HandleHome()
        {
            SingletonMonoBehaviour<UIService>.Instance.PartialBackHome();
        }
        /// <summary>
        /// Toggles between the "dead" and "notify" child groups and fills the chosen group's Info
        /// and Content labels. When content is null or empty, the Content label keeps the text it
        /// already has.
        /// </summary>
        public void InfoText()
        {
            GameObject dead = FTHelper.FindChildNode(gameObject, "dead").gameObject;
            GameObject notify = FTHelper.FindChildNode(gameObject, "notify").gameObject;
            dead.SetActive(!overInfo.isJustNotify);
            notify.SetActive(overInfo.isJustNotify);
            UILabel info;
            UILabel content;
            if (overInfo.isJustNotify)
            {
                info = FTHelper.FindChildNodeComponent<UILabel>(notify, "Info");
                content = FTHelper.FindChildNodeComponent<UILabel>(notify, "Content");
            }
            else
            {
                info = FTHelper.FindChildNodeComponent<UILabel>(dead, "Info");
                content = FTHelper.FindChildNodeComponent<UILabel>(dead, "Content");
            }
            info.text = overInfo.title;
            if (!string.IsNullOrEmpty(overInfo.content))
                content.text = overInfo.content;
        }
    }
    public class UIGameOverMediator : PureMVC.Patterns.Mediator.Mediator
    {

        public new const string NAME = "UIGameOverMediator";
        public UIGameOver _Ui
        {
            get
            {
                return (UIGameOver)ViewComponent;
            }
        }
        public UIGameOverMediator(string mediatorName, object viewComponent = null)
            : base(mediatorName, viewComponent)
        {
        }

        /// <summary>
        /// Returns an empty array, so this mediator subscribes to nothing and HandleNotification
        /// has no case to match.
        /// </summary>
        public override string[] ListNotificationInterests()
        {
            List<string> noteList = new List<string>();

            return noteList.ToArray();
        }
        public override void HandleNotification(INotification notification)
        {
            string noteName = notification.Name;
            switch (noteName)
            {
                default:
                    break;
            }
        }
    }
}

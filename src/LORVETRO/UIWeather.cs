/*
 * Shows a day or night panel for the current time period, plays a looping sound and stops
 * background music on open, then fades out and closes itself. Show starts ShowMask, which keeps
 * full alpha for 3 s and fades linearly to zero by 4 s before calling Close. Close destroys the
 * sound's object and asks the map manager to refresh its music. UIWeatherMediator is attached in
 * Init and lists no notification interests.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
using UnityEngine;
using System.Collections;

namespace LORVETRO
{

    public class UIWeather : UIBase
    {
        GameObject dayGo;
        GameObject nightGo;
        AudioSource soundEffect;
        public override void Init(params object[] data)
        {
            // The mediator is assigned before base.Init runs.
            CurMediator = new UIWeatherMediator("UIWeatherMediator", this);
            base.Init(data);

            useAlpha = false;
            hasOpenSound = false;
            hasCloseSound = false;
            dayGo = FTHelper.FindChildNode(gameObject, "白天").gameObject;
            nightGo = FTHelper.FindChildNode(gameObject, "夜晚").gameObject;

            // The returned AudioSource is kept so Close can destroy its object.
            soundEffect = Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(106, 2f, true, EAudioType.音效);
            //关闭全局背景音乐播放
            Stars.SingletonNewFirst<AudioSystem>.Get().StopAllBgm();
            if (!FTConfig.IsDemo)
            {
                sceneProxy.ClearBattleCache();
            }
        }
        protected override void Show()
        {
            base.Show();
            StartCoroutine(ShowMask());
        }

        public override void Close(GameObject go = null)
        {
            base.Close(go);
            if (soundEffect)
            {
                Destroy(soundEffect.gameObject);
            }
            GameFacade.GetMapMgr().UpdateMapBgm();
        }

        IEnumerator ShowMask()
        {
            var timeCount = 0f;
            var timeMax = 4f;
            var timeWait = 3f;

            // Only the panel for the current period is switched on; any other period shows
            // neither.
            switch (sceneProxy.CurrentTimePeriod)
            {
                case ETimePeriod.白天:
                    dayGo.SetActive(true);
                    break;
                case ETimePeriod.夜晚:
                    nightGo.SetActive(true);
                    break;
            }
            //UIMinimap是在Mediator里面监听的，此时界面关闭无法调用UIMinimap刷新
            Stars.Game.Get().SendNotification("UI_MINIMAP_TIMEPERIOD");
            while (timeCount <= timeMax)
            {
                // progress stays negative before 3 s, keeping alpha at 1; at 3.5 s progress is
                // 0.5, giving alpha 0.5, and alpha reaches 0 at 4 s.
                var progress = (timeCount - timeWait) / (timeMax - timeWait);
                basePanel.alpha = progress < 0 ? 1 : (1 - progress);
                yield return null;
                timeCount += Time.deltaTime;
            }

            Close();
        }
    }

    public class UIWeatherMediator : Mediator
    {
        public new const string NAME = "UIWeatherMediator";

        public UIWeather _Ui { get { return (UIWeather)ViewComponent; } }

        public UIWeatherMediator(string mediatorName, System.Object viewComponent = null) : base(mediatorName, viewComponent)
        {
        }

        public override string[] ListNotificationInterests()
        {
            // The list is empty, so HandleNotification receives nothing.
            return new System.Collections.Generic.List<string>{

            }.ToArray();
        }

        public override void HandleNotification(INotification notification)
        {
           
        }
    }
}

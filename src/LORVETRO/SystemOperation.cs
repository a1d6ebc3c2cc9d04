/*
 * Holds the data for system steps whose methods each change global game state: time stop, chapter
 * progression, items, time of day and movie playback, mostly through the SceneProxy retrieved from
 * Game.
 */
using System;
using Stars;

namespace LORVETRO
{
    [Serializable]
    public class SystemOperation : DefaultOperation
    {
        public ESystemOperation eSystemOperation;

        public EOnOff onOff;

        public EItemType itemType;

        public int itemId;

        public ETimePeriod timePeriod;

        public bool addHalfDay;

        public string moviePath;

        public bool showAnimation;

        public EAchievement achievement;

        public SystemOperation()
        { }

        public SystemOperation(BaseEvent d) : base(d)
        { }

        public void TimeStop()
        {
            // Only 开启 starts the stop; any other onOff value passes false.
            bool start = onOff == EOnOff.开启;
            var playerService = PlayerService.Instance;
            playerService.StopTime(start, true);
        }

        public void OpenTimeStop()
        {
            var sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
            sceneProxy.OpenData.openTimeStop = true;
            // The notification is sent after the flag is set, so listeners that refresh on it see
            // the opened state.
            Game.Get().SendNotification("CV_SHILING_REFRESHUI");
        }

        public void NextChapter()
        {
            var sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
            //场景数据章节切换
            sceneProxy.CurrentChapter += 1;
            // The chapter is incremented before the dialog UI closes and LoadNewChapter runs, so
            // the reload works on the new chapter.
            UIService uiService = UIService.Instance;
            uiService.CloseUI(UIName.UIDialog);
            //任务管理重加载本章
            GameFacade.GetTrackMgr().LoadNewChapter();
        }

        public void GetItem()
        {
            BagMgr bagMgr = GameFacade.GetBagMgr();
            // Adds exactly one of the item.
            bagMgr.IncreaseItemInBag((uint)itemId, 1, itemType);
        }

        public void SetTimePeriod()
        {
            var sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
            // An explicit timePeriod takes precedence over addHalfDay; addHalfDay adds the table's
            // period range to the counter and then checks for a change. The weather UI opens only
            // when showAnimation is set and a change happened, and the map refresh also needs a
            // valid map.
            bool isChanged = false;
            //自然时间段变化
            if (timePeriod != ETimePeriod.无)
            {
                isChanged = sceneProxy.SetTimePeriod(timePeriod);
            }
            else if (addHalfDay)
            {
                sceneProxy.saveData.timePeriodCount += TableService.Instance.GetTimePeriodRange();
                isChanged = sceneProxy.CheckTimePeriodChanged();
            }
            if (showAnimation && isChanged)
            {
                UIService.Instance.OpenUI(UIName.UIWeather);
                if (MapMgr.MapIsValid)
                {
                    MapMgr mapMgr = GameFacade.GetMapMgr();
                    mapMgr.UpdateWeather();
                    mapMgr.UpdateCharacterShader();
                    mapMgr.UpdateCamera();
                }
            }
        }

        public void PlayMovie()
        {
            GameFacade.GetEventMgr().PlayMovie(moviePath);
        }
    }
}

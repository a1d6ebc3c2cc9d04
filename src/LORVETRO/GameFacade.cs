/*
 * Keeps a single facade component that creates eight sub-managers, stores them in the static
 * allMgr list and forwards each Unity lifecycle callback to them in list order. The static getters
 * reach the managers through the static instance and return null until Init has run. Event
 * sequences arrive as RunNeed objects through CallStartCoroutine. BeginEvents steps through their
 * events, waits through WaitLogic and dispatches each event through ExecuteEvent to EventMgr,
 * while EventMgr's needBroke and skipMovie flags can cut a sequence or its waits short. Each
 * frame, Update also works out whether the player may act, from the event state and the open UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Stars;
namespace LORVETRO
{
    /// <summary>
    /// 为其它子系统提供单例的总系统
    /// 包含: 全局事件分发、全局变量维护、游戏系统启动及关闭
    /// </summary>
    public class GameFacade : MonoBehaviour
    {
        #region Field
        SceneProxy sceneProxy;
        #endregion
        public Texture2D[] cursors;
        /// <summary>
        /// Read by GetCharacterMaterial at indices 0, 1, 3, 5 and 6, so the array needs at least
        /// seven entries for every branch there to work.
        /// </summary>
        public Material[] materials;
        /// <summary>
        /// Set only by the first Init call; later Init calls leave it and the managers as they are.
        /// </summary>
        static GameFacade instance;
        /// <summary>
        /// Static, so it is shared by every GameFacade object; its order (map, camera, event,
        /// dialogue, track, bag, weapon, ornament) is the order in which each lifecycle callback
        /// reaches the managers.
        /// </summary>
        public static List<SubMgr> allMgr;

        MapMgr mapMgr;
        SceneCameraMgr cameraMgr;
        EventMgr eventMgr;
        DialogueMgr dialogueMgr;
        TrackMgr trackMgr;
        BagMgr bagMgr;
        WeaponMgr weaponMgr;
        OrnamentMgr ornamentMgr;

        #region 获得游戏核心设施
        public static GameFacade Get()
        {
            return instance;
        }
        
        /// <summary>
        /// Like this one, every getter below returns null until Init has stored an instance, so
        /// code that runs before the facade's Awake must handle null.
        /// </summary>
        public static MapMgr GetMapMgr()
        {
            if (instance != null)
                return instance.mapMgr;
            else
                return null;
        }

        public static SceneCameraMgr GetCameraMgr()
        {
            if (instance != null)
                return instance.cameraMgr;
            else
                return null;
        }

        public static EventMgr GetEventMgr()
        {
            if (instance != null)
                return instance.eventMgr;
            else
                return null;
        }

        public static DialogueMgr GetDialogueMgr()
        {
            if (instance != null)
                return instance.dialogueMgr;
            else
                return null;
        }
        public static TrackMgr GetTrackMgr()
        {
            if (instance != null)
                return instance.trackMgr;
            else
                return null;
        }

        public static BagMgr GetBagMgr()
        {
            if (instance != null)
                return instance.bagMgr;
            else
                return null;
        }

        public static WeaponMgr GetWeaponMgr()
        {
            if (instance != null)
                return instance.weaponMgr;
            else
                return null;
        }

        public static OrnamentMgr GetOrnamentMgr()
        {
            if (instance != null)
                return instance.ornamentMgr;
            else
                return null;
        }
        #endregion

        #region MonoBehavior function
        /// <summary>
        /// The instance check means the managers and allMgr are built only once, by whichever
        /// facade initialises first.
        /// </summary>
        private void Init()
        {
            if (instance == null)
            {
                Debug.Log("初始化GameFacade");
                // 开始事件的触发
                instance = this;
                // Looked up by the name SceneProxy in the Game proxy registry; the as cast gives
                // null if the registered proxy has another type.
                sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;

                mapMgr = new MapMgr();
                cameraMgr = new SceneCameraMgr();
                eventMgr = new EventMgr();
                dialogueMgr = new DialogueMgr();
                trackMgr = new TrackMgr();
                bagMgr = new BagMgr();
                weaponMgr = new WeaponMgr();
                ornamentMgr = new OrnamentMgr();

                // A new list is built here, and the Add order below sets the callback order.
                allMgr = new List<SubMgr>();
                allMgr.Add(mapMgr);
                allMgr.Add(cameraMgr);
                allMgr.Add(eventMgr);
                allMgr.Add(dialogueMgr);
                allMgr.Add(trackMgr);
                allMgr.Add(bagMgr);
                allMgr.Add(weaponMgr);
                allMgr.Add(ornamentMgr);
            }
        }

        /// <summary>
        /// Init has to run before the loop, because allMgr stays null until the first Init.
        /// </summary>
        public void Awake()
        {
            Init();
            foreach (var temp in allMgr)
            {
                temp.Awake();
            }
        }
        
        public void Start()
        {
            foreach (var temp in allMgr)
            {
                temp.Start();
            }
        }
        
        public void Update()
        {
            foreach (var temp in allMgr)
            {
                temp.Update();
            }

            // Copied from EventMgr.IsRun after the managers have updated, so the flag reflects
            // this frame's event state.
            FTConfig.IsMovieRunning = eventMgr.IsRun;
            // Player control is off while a sequence runs or a global or function UI is open, and
            // comes back on the first frame none of the three holds.
            if (FTConfig.IsMovieRunning || SingletonMonoBehaviour<UIService>.Instance.IsGlobalOpened() || SingletonMonoBehaviour<UIService>.Instance.HasFuntionUIOpened())
            {
                FTConfig.IsPlayerControllable = false;
            }
            else
            {
                FTConfig.IsPlayerControllable = true;
            }
        }

        public void LateUpdate()
        {
            foreach (var temp in allMgr)
            {
                temp.LateUpdate();
            }
        }

        public void FixedUpdate()
        {
            foreach (var temp in allMgr)
            {
                temp.FixedUpdate();
            }
        }
        
        public void OnDestroy()
        {
            foreach (var temp in allMgr)
            {
                temp.OnDestroy();
            }
        }
        #endregion

        #region 协程
        /// <summary>
        /// Each call starts its own BeginEvents coroutine on this component, so several sequences
        /// can run at once, and all of them share EventMgr's flags.
        /// </summary>
        public void CallStartCoroutine(RunNeed rn)
        {
            StartCoroutine(BeginEvents(rn));
        }

        /// <summary>
        /// 只运行新的延迟子事件
        /// </summary>
        IEnumerator RunDelayEvt(EventNeed eventNeed)
        {
            // Used for events whose bools[2] is false: the delay and the execution run in their
            // own coroutine, so BeginEvents goes on to the next event without waiting.
            eventNeed.FillDelay();

            eventMgr.runState = eventNeed.evtCur.name + "->子事件延迟等待" + eventNeed.delay.ToString() + "秒";
            // A zero or negative delay runs the event in the same frame.
            if(eventNeed.delay > 0)
                yield return WaitLogic(eventNeed.delay);
            ExecuteEvent(eventNeed.evtCur);
        }

        /// <summary>
        /// 执行协程监管
        /// </summary>
        IEnumerator BeginEvents(RunNeed rn)
        {
            /// 执行逻辑
            eventMgr.runningList.Add(rn);
            // rn is added to runningList before any step and is removed both on the break path and
            // at the normal end.
            eventMgr.runState = "";

            // Input stays off until the normal end calls UIService.AllowPlayerInput.
            InputService.DisablePlayerInput = true;

            // Starting at rn.start lets a sequence resume partway; for example, start 3 with 5
            // events runs indices 3 and 4 only.
            rn.index = rn.start;
            while (rn.index < rn.events.Count)  // 若从中间开始则 rn.index != 0
            {
                // needBroke is checked before each event, so a break takes effect between events
                // and does not undo an event already executed.
                if (eventMgr.needBroke)
                {
                    eventMgr.runState = "未运行";
                    eventMgr.runningList.Remove(rn);
                    if (eventMgr.IsDialogMovieRun)
                        eventMgr.IsDialogMovieRun = false;
                    yield break;
                }

                BaseEvent evt = rn.events[rn.index];

                // While skipMovie is set, events are passed over until one that closes
                // UIName.UIInstruction through EUIOperation.打开关闭UI with EOnOff.关闭. That event gets
                // a zero delay, the UIText and UICustom pops close, skipMovie is cleared, and
                // normal running resumes from that event.
                if(eventMgr.skipMovie)
                {
                    bool IsOK = false;
                    if (evt.type == MyEventType.UI)
                    {
                        UIOperation uiOpe = (UIOperation)evt;
                        if (uiOpe.eUIOperation == EUIOperation.打开关闭UI && 
                            uiOpe.onOff == EOnOff.关闭 && 
                            uiOpe.uiName == UIName.UIInstruction)
                        {
                            evt.Delay = 0;
                            IsOK = true;
                        }
                    }

                    if(IsOK)
                    {
                        SingletonMonoBehaviour<UIService>.Instance.ClosePop(UIName.UIText);
                        SingletonMonoBehaviour<UIService>.Instance.ClosePop(UIName.UICustom);
                        eventMgr.skipMovie = false;
                    }
                    else
                    { 
                        eventMgr.runState = "跳过";
                        rn.index++;
                        continue;
                    }
                }

                // An event runs only if it is not debug-only or the mode is 测试演出, and it is not
                // demo-disabled or this is not a demo. Otherwise it is passed over, but the index
                // still advances.
                if ((!evt.debugMode || FTConfig.runningMode == ERunningMode.测试演出) &&
                    (!evt.demoDisable || !FTConfig.IsDemo))
                {
                    // When playSelected is set, only events whose bools[1] is true run.
                    if (evt.bools[1] ||
                        !eventMgr.playSelected)
                    {
                        // evtNext is null at the last event. GotoEnd is true when the next event
                        // is the final one; for example, with 4 events and index 2, i is 3, which
                        // equals Count - 1.
                        int i = rn.index + 1;
                        BaseEvent evtNext = null;
                        bool GotoEnd = (i == rn.events.Count - 1);
                        if (i < rn.events.Count)
                            evtNext = rn.events[i];

                        EventNeed eventNeed = new EventNeed(evt, evtNext, GotoEnd);

                        /// 为了下一个动画的正常播放，手动设置Map标志变量为true
                        if (evt.type == MyEventType.相机)
                        {
                            CameraOperation camOp = (CameraOperation)evt;
                            // A 视野 camera event with 淡出 also has bools[2] forced false, so it
                            // always takes the non-blocking RunDelayEvt path below.
                            if (camOp.eCameraOperation == ECameraOperation.视野 &&
                                camOp.fadeAction == MotionMask.淡出)
                            {
                                MapMgr.MapIsValid = true;
                                evt.bools[2] = false;
                            }
                        }
                        // When bools[2] is true the event blocks the sequence: delay, execute,
                        // then wait runTime before the next event.
                        if (evt.bools[2])
                        {
                            //延迟开始动作
                            eventNeed.FillDelay();

                            eventMgr.runState = evt.name + "->延迟等待" + eventNeed.delay.ToString() + "秒";
                            if(eventNeed.delay > 0)
                                yield return WaitLogic(eventNeed.delay);

                            //执行动作Execute
                            ExecuteEvent(eventNeed.evtCur);


                            //动作过程中的等待时间
                            eventNeed.FillRunning();

                            eventMgr.runState = evt.name + "->运行完等待" + eventNeed.runTime.ToString() + "秒";
                            // WaitLogic returns early once needBroke or skipMovie is set, so a
                            // skip or break request also cuts the current wait short.
                            yield return WaitLogic(eventNeed.runTime);
                        }
                        else
                        { 
                            StartCoroutine(RunDelayEvt(eventNeed));
                        }
                    }
                }

                rn.index++; // 不能放在循环外否则 building state
            }

            // StartCoroutine runs ExecuteFinished at once up to its yield break, so the MapIsValid
            // change and the murmur check happen before rn.action is invoked.
            StartCoroutine(ExecuteFinished(rn));
            rn.action?.Invoke();
            /// 结束
            eventMgr.runningList.Remove(rn);
            eventMgr.runState = "未运行";
            if (eventMgr.IsDialogMovieRun)
                eventMgr.IsDialogMovieRun = false;

            SingletonMonoBehaviour<UIService>.Instance.AllowPlayerInput();
        }

        /// <summary>
        /// Picks the EventMgr handler by evt.type, using an as cast; None and 导演 do nothing, and
        /// any type not listed in the switch is ignored.
        /// </summary>
        void ExecuteEvent(BaseEvent evt)
        {
            eventMgr.runState = evt.name + "->运行中...";
            if (evt != null)
            {
                switch (evt.type)
                {
                    case MyEventType.None:
                    case MyEventType.导演:
                        break;
                    case MyEventType.相机:
                        eventMgr.CameraEvt(evt as CameraOperation);
                        break;
                    case MyEventType.角色:
                        eventMgr.ActorEvt(evt as CharacterOperation);
                        break;
                    case MyEventType.文字:
                        eventMgr.DialogEvt(evt as DialogOperation);
                        break;
                    case MyEventType.场景:
                        eventMgr.SceneEvt(evt as SceneOperation);
                        break;
                    case MyEventType.音频:
                        eventMgr.AudioEvt(evt as AudioOperation);
                        break;
                    case MyEventType.系统:
                        eventMgr.SystemEvt(evt as SystemOperation);
                        break;
                    case MyEventType.UI:
                        eventMgr.UIEvt(evt as UIOperation);
                        break;
                }
            }
            else
                Debug.LogWarning("警告, 检查到空事件");
        }

        /// <summary>
        /// Adds the scaled Time.deltaTime after each yielded frame, so any positive time lasts at
        /// least one frame; for example, 0.5 seconds at 60 frames per second ends after about 30
        /// frames. A time of zero or less returns at once.
        /// </summary>
        IEnumerator WaitLogic(float time)
        {
            float timeCount = 0f;
            while (timeCount < time)
            {
                if (eventMgr.needBroke || eventMgr.skipMovie)
                    yield break;
                yield return null;
                timeCount += Time.deltaTime;
            }
        }
        
        /// <summary>
        /// 等到反应差不多才能继续写逻辑
        /// </summary>
        IEnumerator ExecuteFinished(RunNeed rn)
        {
            // In 测试演出 mode, MapIsValid is forced true whenever a sequence finishes.
            if(FTConfig.runningMode == ERunningMode.测试演出)
            {
                MapMgr.MapIsValid = true;
            }

            ///观察触发甄判断
            dialogueMgr.HitMurmurCondition(EMurmurOpenType.任务1000触发后, rn.movieName);

            yield break;
        }
        #endregion

        /// <summary>
        /// The map groups are tested in order and the first match wins. FTHelper.IsHongShanLin maps
        /// get materials[1], except character id 1020, which gets null. IsPassage, IsSwamp and
        /// IsSnowMountainTower maps get materials[3]. Any other map gets null.
        /// </summary>
        public Material GetCharacterMaterial(EGameMap mapId, int characterId)
        {
            if (FTHelper.IsTownOutdoor(mapId) || 
                FTHelper.IsIsland(mapId) || 
                FTHelper.IsLuShanHu(mapId))
            {
                // The proxy is fetched again at each call instead of reading the sceneProxy field.
                SceneProxy sp = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
                // At night, roles get materials[6] on island maps and materials[0] elsewhere, and
                // non-roles get materials[5]. Any other period builds a new Sprites/Default
                // material on every call.
                if (sp.CurrentTimePeriod == ETimePeriod.夜晚)
                {
                    if (FTHelper.IsRole(characterId))
                    {
                        if (FTHelper.IsIsland(mapId))
                            return materials[6];
                        else
                            return materials[0];
                    }
                    else
                        return materials[5];
                }
                else
                { return new Material(Shader.Find("Sprites/Default")); }
            }
            else if (FTHelper.IsHongShanLin(mapId))
                return characterId != 1020 ? materials[1] : null;
            else if (FTHelper.IsPassage(mapId) || 
                      FTHelper.IsSwamp(mapId) ||
                      FTHelper.IsSnowMountainTower(mapId))
                return  materials[3];
            else   // null 代表使用预设的，还没配置的 
                return null;
        }
    }
}

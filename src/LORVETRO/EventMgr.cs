/*
 * Holds cutscene playback state and sends each scripted event to the operation method that matches
 * its sub-type. PlayMovie imports event data from a path, and PlayEvent copies its events into a
 * RunNeed starting at index 0. Play resets the break and skip flags and hands that RunNeed to
 * GameFacade's coroutine starter. runningList being non-empty makes IsRun true, which blocks Play
 * only when repeats are not allowed, and ForceStop empties it and raises needBroke. EventNeed
 * derives an event's wait and run time, padding some camera, scene, role and UI operations and
 * shortening some English text waits.
 */
using Cinemachine;
using System.Collections.Generic;
using Stars;

namespace LORVETRO
{
    /// <summary>
    /// One playback request handed to GameFacade.CallStartCoroutine. PlayEvent fills only events
    /// and start, so movieName stays empty, taskId and index stay 0, action stays null and saveFlag
    /// stays false.
    /// </summary>
    public class RunNeed
    {
        public string movieName = "";
        public List<BaseEvent> events;
        public int taskId;
        public int start;
        public int index;
        public System.Action action;
        public bool saveFlag;
    }

    /// <summary>
    /// Pairs an event with the one after it so its delay and run time can be derived. The next
    /// event may be null.
    /// </summary>
    public class EventNeed
    {
        public float delay;
        public float runTime;
        bool isLastEntry;
        public BaseEvent evtCur;
        public BaseEvent evtNext;

        public EventNeed(BaseEvent evtCur, BaseEvent evtNext, bool isLastEntry)
        {
            this.evtCur = evtCur;
            this.evtNext = evtNext;
            this.isLastEntry = isLastEntry;
        }

        public void FillDelay()
        {
            // The base delay is the event's own Delay. A camera 屏幕遮罩 event with 淡出 and a zero
            // delay is given 0.5 instead.
            this.delay = evtCur.Delay;
            if (evtCur.type == MyEventType.相机 && ((CameraOperation)evtCur).eCameraOperation == ECameraOperation.屏幕遮罩)
            {
                if (((CameraOperation)evtCur).fadeAction == MotionMask.淡出 && delay==0)
                {
                    delay = 0.5f;
                }
            }
            // In English only, when the current event is text and the next is screen text or the
            // UIInstruction open/close, the next event's Delay is divided by
            // FTConfig.englishStyleRate. For example, a rate of 2 turns 4 into 2. Other pairs
            // divide by 1 and are unchanged.
            if (evtNext != null && evtCur.type == MyEventType.文字 && SaveService.Language == ELanguageName.英语)
            {
                float lan = 1f;
                if (evtNext.type == MyEventType.文字)
                {
                    if (((DialogOperation)evtNext).eDialogOperation == EDialogOperation.屏幕文字) lan = FTConfig.englishStyleRate;//英文状态下，屏幕文字保护时间减半
                }
                else if (evtNext.type == MyEventType.UI)
                {
                    if (((UIOperation)evtNext).eUIOperation == EUIOperation.打开关闭UI && ((UIOperation)evtNext).uiName == UIName.UIInstruction) lan = FTConfig.englishStyleRate;//英文状态下，技能说明提示框消失时间减半
                }
                // This writes to the next event object's own Delay, so the change stays on that
                // event for later use.
                evtNext.Delay /= lan;
            }
        }

        public void FillRunning()
        {
            // Run time starts from the event's RunTime, with fixed padding added for certain
            // operations.
            runTime = evtCur.RunTime;
            if (evtCur.type == MyEventType.相机)
            {
                if (((CameraOperation)evtCur).eCameraOperation == ECameraOperation.屏幕遮罩 && ((CameraOperation)evtCur).fadeAction == MotionMask.显示)
                {
                    // A 屏幕遮罩 with 显示 gets an extra 0.5, a 创建场景 gets 0.15, and role creation or a
                    // QTE gets 0.1. For example, creating a role with a RunTime of 1 gives 1.1.
                    runTime += 0.5f;
                }
            }
            else if (evtCur.type == MyEventType.场景)
            {
                if (((SceneOperation)evtCur).eMapOperation == EMapOperation.创建场景)
                {
                    runTime += 0.15f;
                }
            }
            else if (evtCur.type == MyEventType.角色)
            {
                CharacterOperation actor = (CharacterOperation)evtCur;
                if (actor.eActorOperation == EActorOperation.创建角色 || actor.eActorOperation == EActorOperation.创建互动角色)
                {
                    runTime += 0.1f;
                }
            }
            else if (evtCur.type == MyEventType.UI && ((UIOperation)evtCur).eUIOperation == EUIOperation.QTE)
            {
                runTime += 0.1f;
            }
        }
    }

    public class EventMgr : SubMgr
    {
        /// <summary>
        /// IsRun is derived from this list, and ForceStop empties it.
        /// </summary>
        public List<RunNeed> runningList = new List<RunNeed>();
        public bool IsRun
        {
            get
            {
                return runningList.Count > 0;
            }
        }
        public string runState = "";
        /// <summary>
        /// Set by ForceStop and cleared by the next Play, so it stays raised between those two
        /// calls.
        /// </summary>
        public bool needBroke = false;
        public bool IsDialogMovieRun = false;

        public void PlayMovie(string moviePath)
        {
            // A null import makes PlayEvent do nothing.
            EventData eventData = TrackMgr.ImportEvent(moviePath, true);
            PlayEvent(eventData);
        }

        public void PlayEvent(EventData movieData)
        {
            if (movieData != null)
            {
                RunNeed rn = new RunNeed();
                // The new list is separate from movieData.events, although both lists hold the
                // same event objects.
                rn.events = new List<BaseEvent>();
                rn.events.AddRange(movieData.events);
                rn.start = 0;
                // allowRepeat is true, so a run starts here even while another is running.
                Play(rn, true, false);
            }
        }

        public bool playSelected = false;

        public bool skipMovie = false;

        /// <summary>
        /// 播放剧情
        /// </summary>
        /// <param name="rn"></param>
        /// <param name="allowRepeat">允许重复播放</param>
        public bool Play(RunNeed rn, bool allowRepeat = true, bool _playSelected = false)
        {
            // The flags are reset before the gate, so even a rejected Play clears needBroke and
            // skipMovie and overwrites playSelected.
            playSelected = _playSelected;

            bool result = false;
            needBroke = false;
            skipMovie = false;
            //允许重复播放，或当前没有剧情在播放
            if (!IsRun || allowRepeat)
            {
                GameFacade.Get().CallStartCoroutine(rn);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 强制停止剧情
        /// </summary>
        public void ForceStop()
        {
            // The "exiting" state is overwritten within the same call, so callers only ever see
            // 未运行 afterwards.
            runState = "正在强制退出...";
            SingletonNewFirst<AudioSystem>.Get().StopAllBgm();
            needBroke = true;
            runState = "未运行";
            runningList.Clear();
        }

        #region ===========执行行为=====================

        public void CameraEvt(CameraOperation evt)
        {
            // Each dispatcher below maps a sub-type to the event's own method. Sub-types without a
            // case do nothing.
            switch (evt.eCameraOperation)
            {
                case ECameraOperation.匀速移动:
                    evt.MoveBySpeed();
                    break;
                case ECameraOperation.移动一段距离:
                    evt.MoveByDistance();
                    break;
                case ECameraOperation.移动到位置:
                    evt.MoveByTarget();
                    break;
                case ECameraOperation.移动到角色:
                    evt.MoveToCharacter();
                    break;
                case ECameraOperation.跟随角色:
                    evt.Bind();
                    break;
                case ECameraOperation.屏幕遮罩:
                    evt.Fade();
                    break;
                case ECameraOperation.镜头特效:
                    evt.Effect();
                    break;
                case ECameraOperation.镜头尺寸缩放:
                    evt.SetCameraSize();
                    break;
            }
        }

        public void ActorEvt(CharacterOperation evt)
        {

            switch (evt.eActorOperation)
            {
                // Normal and interactive creation share Create, told apart by its bool argument.
                case EActorOperation.创建角色:
                    evt.Create(false);
                    break;
                case EActorOperation.角色销毁:
                    evt.DestroyRole();
                    break;
                case EActorOperation.角色变身:
                    evt.Transformation();
                    break;
                case EActorOperation.角色控制:
                    evt.Controllable();
                    break;
                case EActorOperation.释放技能:
                    evt.ReleaseSkill();
                    break;
                case EActorOperation.角色动画:
                    evt.PlayMotion();
                    break;
                case EActorOperation.角色跟随:
                    evt.FollowCharacter();
                    break;
                case EActorOperation.角色显示:
                    evt.ShowCharacter();
                    break;
                case EActorOperation.移动到角色:
                    evt.MoveToCharacter();
                    break;
                case EActorOperation.移动到位置:
                    evt.MoveToPos();
                    break;
                case EActorOperation.移动一段距离:
                    evt.MoveByPos();
                    break;
                case EActorOperation.角色缩放:
                    evt.ScaleCharacter();
                    break;
                case EActorOperation.角色朝向:
                    evt.DirectionCharacter();
                    break;
                case EActorOperation.创建互动角色:
                    evt.Create(true);
                    break;
                case EActorOperation.小表情:
                    evt.PlayCharacterExpress();
                    break;
                case EActorOperation.木头人:
                    evt.WoodenChildCharacter();
                    break;
                case EActorOperation.角色碰撞:
                    evt.Collider2DCharacter();
                    break;
                case EActorOperation.角色状态:
                    evt.SetStateCharacter();
                    break;
                case EActorOperation.动画控制:
                    evt.ControlMotion();
                    break;
                case EActorOperation.角色无敌:
                    evt.InvincibleRole();
                    break;
                case EActorOperation.Boss血条:
                    evt.DisplayBossHpSlider();
                    break;
            }
        }
        public void DialogEvt(DialogOperation evt)
        {
            switch (evt.eDialogOperation)
            {
                case EDialogOperation.对白:
                    evt.ShowDialogue();
                    break;
                case EDialogOperation.屏幕文字:
                    evt.ShowText();
                    break;
            }
        }

        public void AudioEvt(AudioOperation evt)
        {
            switch (evt.AudioType)
            {
                case EAudioType.背景音:
                    // Background audio is split once more by fade direction. Other InOut values
                    // play nothing.
                    switch (evt.InOut)
                    {
                        case EAudioFade.淡入:
                            evt.BgmIn();
                            break;
                        case EAudioFade.淡出:
                            evt.BgmOut();
                            break;
                    }
                    break;
                case EAudioType.音效:
                    evt.PlayEffect();
                    break;
                case EAudioType.环境音:
                    evt.MapEffect();
                    break;
            }
        }

        public void SystemEvt(SystemOperation evt)
        {
            switch (evt.eSystemOperation)
            {
                case ESystemOperation.进入下一章:
                    evt.NextChapter();
                    break;
                case ESystemOperation.时停:
                    evt.TimeStop();
                    break;
                case ESystemOperation.获得物品:
                    evt.GetItem();
                    break;
                case ESystemOperation.设置天气时段:
                    evt.SetTimePeriod();
                    break;
                case ESystemOperation.开放时停技能:
                    evt.OpenTimeStop();
                    break;
                case ESystemOperation.播放演出:
                    evt.PlayMovie();
                    break;
                case ESystemOperation.怪物全部死亡:
                    // These two cases call the enemy and save services directly instead of a
                    // method on the event.
                    SingletonMonoBehaviour<EnemyService>.Instance.DeadAll();
                    break;
                case ESystemOperation.获得成就:
                    SaveService.UpdateAchievement(evt.achievement);
                    break;
            }
        }
        public void SceneEvt(SceneOperation evt)
        {
            MapMgr mgr = GameFacade.GetMapMgr();
            switch (evt.eMapOperation)
            {
                case EMapOperation.创建场景:
                    evt.ChangeMap();
                    break;
                case EMapOperation.场景动画:
                    evt.AnimateMap();
                    break;
                case EMapOperation.设置加载完成:
                    // Sets the static MapMgr.MapIsValid flag directly.
                    MapMgr.MapIsValid = true;
                    break;
                case EMapOperation.刷新场景阻挡物:
                    evt.RefreshObstacle();
                    break;
                case EMapOperation.销毁场景:
                    evt.DestroyMap();
                    break;
                case EMapOperation.保存场景:
                    // Saving and restoring go through MapMgr, and restoring uses its lastMapData
                    // with a null second argument.
                    mgr.SaveMapData();
                    break;
                case EMapOperation.复原场景:
                    mgr.RestoreMap(mgr.lastMapData, null);
                    break;
            }
        }

        public void UIEvt(UIOperation evt)
        {
            // Sub-types without a case here are ignored.
            switch (evt.eUIOperation)
            {
                case EUIOperation.图片:
                    evt.ShowTexture();
                    break;
                case EUIOperation.动画:
                    evt.PlayMotion();
                    break;
                case EUIOperation.QTE:
                    evt.DisplayQTE();
                    break;
                case EUIOperation.首页背景:
                    evt.SaveMainBG();
                    break;
                case EUIOperation.打开关闭UI:
                    evt.OpenUI();
                    break;
                case EUIOperation.显示隐藏UI:
                    evt.DisplayUI();
                    break;
            }
        }
        #endregion
    }
}

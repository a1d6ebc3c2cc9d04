/*
 * Defines an abstract, serializable flow step and the small data types it is configured with.
 * Preprocess either completes the step at once or registers Achieve as the observer of a player
 * event. Achieve checks the prerequisites again through CheckPre, which reads the track flow's
 * other tasks, scene proxy data, map, enemy and bag state. It then hands the step to the track
 * flow's Finish and marks it executed. Addition pushes follow-up steps into the flow and gives up
 * the listed ones. UnRegister removes the event observer, and two steps count as equal when their
 * tid values match.
 */
using System.Collections.Generic;
using System;
using Stars;

namespace LORVETRO
{
    /// <summary>
    /// Task流程的数据结构
    /// </summary>
    [System.Serializable]
    public abstract class Task : ClonableObject, IComparable<Task>
    {
        #region 变量属性
        /// <summary>
        /// 流程组Id
        /// </summary>
        [FiledName("流程组Id")]
        public int flowId;
        /// <summary>
        /// task流程标识
        /// </summary>
        [FiledName("流程标识")]
        public int tid;
        /// <summary>
        /// 对话权重
        /// </summary>
        [FiledName("对话权重")]
        public int weight;
        /// <summary>
        /// 已经执行完成的task
        /// </summary>
        [FiledName("完成状态")]
        bool IsExecuted;
        /// <summary>
        /// 是否是最后一个子任务
        /// </summary>
        public bool IsHide { get; set; } = true;
        /// <summary>
        /// 流程组类型
        /// </summary>
        public ETaskType flowType { get; set; }
        /// <summary>
        /// 流程描述
        /// </summary>
        [FiledName("流程名称")]
        public string tname = "新流程";
        #endregion

        #region 触发条件
        /// <summary>
        /// 前置任务需求
        /// </summary>
        [FiledName("前置任务")]
        public List<PreTaskNeed> pre = new List<PreTaskNeed>();
        /// <summary>
        /// 触发方式是否是事件触发
        /// </summary>
        [FiledName("触发方式 -> 事件触发")]
        public PlayerEvent evt;
        /// <summary>
        /// 标记可变条件变量管理结构
        /// </summary>
        [FiledName("变量条件")]
        public List<TaskCondition> conditionList = new List<TaskCondition>();
        #endregion

        #region 触发内容
        /// <summary>
        /// 是否有特殊演出事件列表
        /// </summary>
        [FiledName("流程内容 -> 触发事件")]
        public List<SpecMov> SpeMovs = new List<SpecMov>();
        /// <summary>
        /// 条件演出事件名 key : 时间段 , value : 演出名
        /// </summary>
        [FiledName("流程内容 -> 条件演出")]
        public List<CondMov> condMovs = new List<CondMov>();
        /// <summary>
        /// 随机演出事件名
        /// </summary>
        [FiledName("流程内容 -> 随机演出")]
        public List<RandomMov> randomMovs = new List<RandomMov>();
        /// <summary>
        /// 固定演出
        /// </summary>
        [FiledName("流程内容-> 播放演出")]
        public FixedMovie fixedMov;
        /// <summary>
        /// 设置Npc位置
        /// </summary>
        [FiledName("流程内容 -> 设置Npc位置")]
        public List<NpcPosOperation> npcPosOperations = new List<NpcPosOperation>();
        /// <summary>
        /// 是否循环
        /// </summary>
        [FiledName("是否循环")]
        public bool loop;
        /// <summary>
        /// 将后面的N个流程视作此流程的子流程
        /// </summary>
        [FiledName("将后面N个流程视作子任务")]
        public int children;
        #endregion

        #region task后续
        /// <summary>
        /// 后续Tasks
        /// </summary>
        [FiledName("后续流程")]
        public List<int> next = new List<int>();
        /// <summary>
        /// 放弃任务
        /// </summary>
        [FiledName("放弃流程")]
        public List<int> givs = new List<int>();
        #endregion
        #region 执行过程

        /// <summary>
        /// IsExecuted is private, so other steps read it only through these accessors, as CheckPre
        /// does when it checks prerequisite tasks.
        /// </summary>
        public void SetIsExecuted(bool b) { IsExecuted = b; }
        public bool GetIsExecuted() { return IsExecuted; }

        /// <summary>
        /// 从前置中监听事件
        /// </summary>
        public virtual void Preprocess()
        {
            // An event counts as a trigger only when it names a nonzero characterId. A null event
            // or a characterId of 0 is treated as having no trigger, and the step tries to
            // complete immediately.
            if (evt != null && evt.characterId != 0)
            {
                // When forceComplate is set and there are no variable conditions, waiting for the
                // event is skipped entirely.
                if (conditionList.Count == 0 && evt.forceComplate)
                {
                    Achieve();
                }
                else
                {
                    // The parameterless Achieve is registered, so prerequisites are checked again
                    // each time the event fires. UnRegister removes this same method, so the two
                    // must stay paired.
                    PlayerEventListener.AddObserver(evt, Achieve);
                }
            }
            else
            {
                // Achieve() still runs CheckPre, and no listener exists on this path. If the
                // prerequisites fail here, nothing in this class retries the step.
                Achieve();
            }         
        }

        public void StopTimer()
        {
            // Only broadcasts a notification with null arguments; it holds no timer state of its
            // own.
            Game.Get().SendNotification("CV_TIMER_STOP", null, null);
        }

        /// <summary>
        /// 检查前置条件
        /// </summary>
        /// <returns></returns>
        public TaskPreResult CheckPre(bool showInfo = true)
        {
            // The dictionary is keyed by task id, so each PreTaskNeed.taskID is looked up directly
            // in it.
            Dictionary<int, Task> taskDic = GameFacade.GetTrackMgr().trackFlow.taskDic;
            //前置任务
            foreach (PreTaskNeed need in pre)
            {
                // Ids missing from the dictionary are skipped, so they never block. For example,
                // with need {taskID=5, stateNeed=true} and task 5 not yet executed, the result is
                // false with the default murmur type and no feedback shown.
                if (taskDic.ContainsKey(need.taskID) && taskDic[need.taskID].GetIsExecuted() != need.stateNeed)
                {
                    return new TaskPreResult(false);
                }
            }

            // curType and curMovie stay None and null unless a condition fails. They then take the
            // failing condition's murmurType and taskMovie.
            SceneProxy proxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
            EMurmurOpenType curType = EMurmurOpenType.None;
            string curMovie = null;
            bool satisfy = true;
            ShiLing shiLing = PlayerService.Instance.ShiLing;

            // Conditions are evaluated in list order, and the loop stops at the first failure, so
            // only that condition's feedback is reported. satisfy is therefore always true on
            // entry to each case.
            foreach (TaskCondition condition in conditionList)
            {
                switch (condition.eCountOperation)
                {
                    case EFlowCondition.怪物全部死亡:
                        //过渡用 -> 羚羊街游信息 特殊条件
                        bool enemyFlag = EnemyService.Instance.IsEnemyAllDead();

                        // Special case: on 关卡2_2, a single remaining enemy whose id is 炸弹走私犯
                        // counts as all enemies dead.
                        if (enemyFlag == false && MapMgr.nowMapId == EGameMap.关卡2_2
                            && EnemyService.Instance.enemyList.Count == 1
                            && EnemyService.Instance.enemyList[0].movePoint.enemyId == EEnemyId.炸弹走私犯)
                        {
                            enemyFlag = true;
                        }

                        // XOR fails when the actual state differs from needed. needed=true demands
                        // that all enemies are dead; needed=false demands that some are still
                        // alive.
                        if (condition.needed ^ enemyFlag)
                        {
                            satisfy = false;
                        }
                        break;
                    case EFlowCondition.第一次进入生活区:
                        //小黑房间为生活区【测试功能】
                        if (MapMgr.nowMapId != EGameMap.生活区 || proxy.EnterLivingArea)
                        {
                            satisfy = false;
                        }
                        break;
                    case EFlowCondition.第一次进入副本:
                        // Passes only in a 副本 map type while proxy.EnterCopy is still false.
                        if (MapMgr.currentMapType != EMapType.副本 || proxy.EnterCopy)
                        {
                            satisfy = false;
                        }
                        break;
                    case EFlowCondition.第一次进入Boss关卡下水道:
                        // Passes only when standing in the Boss map and the proxy reports it as
                        // never entered.
                        if (MapMgr.nowMapId != EGameMap.Boss关卡下水道 || !proxy.NeverEnterRoom(EGameMap.Boss关卡下水道))
                        {
                            satisfy = false;
                        }
                        break;
                    case EFlowCondition.第一次进入Boss关卡鼠洞:
                        if (MapMgr.nowMapId != EGameMap.Boss关卡巨鼠 || !proxy.NeverEnterRoom(EGameMap.Boss关卡巨鼠))
                        {
                            satisfy = false;
                        }
                        break;
                    case EFlowCondition.及时进入Boss关卡下水道:
                        // The result of EnterBossRoom1OnTime is compared against needed by XOR,
                        // the same way as the enemy check.
                        bool flag = GameFacade.GetMapMgr().EnterBossRoom1OnTime();
                        if (condition.needed ^ flag)
                        {
                            satisfy = false;
                        }
                        break;
                    case EFlowCondition.托莉可以离开:
                        // Assigns rather than only clearing the flag. Because satisfy is true on
                        // entry, the outcome is the same. When no ShiLing is present, the
                        // condition is satisfied.
                        satisfy = shiLing == null || shiLing.IsAttackable();
                        break;
                    case EFlowCondition.托莉需召回:
                        // Satisfied when there is no ShiLing or when it is not leaving.
                        satisfy = shiLing == null || !shiLing.isLeaving;
                        break;
                    case EFlowCondition.第一次进入工坊:
                        if (MapMgr.nowMapId != EGameMap.工坊 || !proxy.NeverEnterRoom(EGameMap.工坊))
                        {
                            satisfy = false;
                        }
                        break;
                    case EFlowCondition.第一次从工坊二楼下楼:
                        // Requires arriving in 工坊 from 工坊二楼 and an arrival count of exactly 1 for
                        // 工坊二楼. A second descent, with a count of 2, fails.
                        if (MapMgr.nowMapId != EGameMap.工坊 || MapMgr.lastMapId != EGameMap.工坊二楼 || proxy.GetRoomArriveTime(EGameMap.工坊二楼) != 1)
                        {
                            satisfy = false;
                        }
                        break;
                    case EFlowCondition.第一次从鬣狗公会下楼:
                        // Same pattern as the 工坊 case: current map, previous map and an arrival
                        // count of exactly 1.
                        if (MapMgr.nowMapId != EGameMap.鬣狗公会一楼 || MapMgr.lastMapId != EGameMap.鬣狗公会二楼 || proxy.GetRoomArriveTime(EGameMap.鬣狗公会二楼) != 1)
                        {
                            satisfy = false;
                        }
                        break;
                    case EFlowCondition.所在场景:
                        // The map must match mapId. Inside a 副本, MapMgr.MapIsValid must also hold
                        // even when the id matches.
                        if (MapMgr.nowMapId != condition.mapId)
                        {
                            satisfy = false;
                        }
                        else if (MapMgr.currentMapType == EMapType.副本 && !MapMgr.MapIsValid)
                        {
                            satisfy = false;
                        }
                        break;
                    case EFlowCondition.离开剧情战斗:
                        // Reads the static FTConfig.leavingClick flag directly.
                        if (!FTConfig.leavingClick)
                        {
                            satisfy = false;
                        }
                        break;
                    case EFlowCondition.允许离开关卡5:
                        // Blocks only when miSiTeTransform is set and miSiTeDead is not. Every
                        // other combination passes.
                        if (proxy.OpenData.miSiTeTransform && !proxy.OpenData.miSiTeDead)
                        {
                            satisfy = false;
                        }
                        break;
                    case EFlowCondition.米斯特战斗:
                        // XOR against needed: needed=true requires miSiTeDead, needed=false
                        // requires it to be false.
                        if (condition.needed ^ proxy.OpenData.miSiTeDead)
                        {
                            satisfy = false;
                        }
                        break;
                    case EFlowCondition.好感度:
                        {
                            // npcId is cast to int for the proxy lookup. An operator not listed
                            // below leaves compareResult false, so the condition fails. Example:
                            // haoGan 30 with 大于等于 and haoGanDu 30 gives true.
                            int haoGan = proxy.GetHaoGanDu((int)condition.npcId);
                            bool compareResult = false;
                            switch (condition.eOperator)
                            {
                                case EOperator.等于:
                                    compareResult = haoGan == condition.haoGanDu;
                                    break;
                                case EOperator.大于:
                                    compareResult = haoGan > condition.haoGanDu;
                                    break;
                                case EOperator.小于:
                                    compareResult = haoGan < condition.haoGanDu;
                                    break;
                                case EOperator.大于等于:
                                    compareResult = haoGan >= condition.haoGanDu;
                                    break;
                                case EOperator.小于等于:
                                    compareResult = haoGan <= condition.haoGanDu;
                                    break;
                            }
                            if (!compareResult)
                            {
                                satisfy = false;
                            }
                            break;
                        }
                    case EFlowCondition.完成任务:
                        // The finished state of missionId is compared with needed by XOR.
                        bool finished = proxy.CheckMissionFinished(condition.missionId);
                        if (condition.needed ^ finished)
                        {
                            satisfy = false;
                        }
                        break;
                    case EFlowCondition.拥有物品:
                        //根据传入的物品id判断是否获得
                        if (!GameFacade.GetBagMgr().HasItem((uint)condition.itemId, 1))
                        {
                            satisfy = false;
                        }
                        break;
                    case EFlowCondition.小游戏:
                        // If no result is recorded for the mini game, the condition fails whatever
                        // needed says.
                        if (proxy.MiniGameResult.ContainsKey(condition.miniGameType))
                        {
                            bool mini = proxy.MiniGameResult[condition.miniGameType];
                            if (condition.needed ^ mini)
                            {
                                satisfy = false;
                            }
                        }
                        else
                        {
                            satisfy = false;
                        }
                        break;
                    case EFlowCondition.时间:
                        // Strict equality with the proxy's current time period.
                        if (condition.timePeriod != proxy.CurrentTimePeriod)
                        {
                            satisfy = false;
                        }
                        break;
                    case EFlowCondition.允许门互动:
                        // A forbidden door fails the condition. For door 85 it also overwrites the
                        // condition's murmurType, which is read at the break below. The change
                        // persists on the shared condition object.
                        if (proxy.OpenData.CheckDoorForbidden(condition.doorIndex))
                        {
                            satisfy = false;
                            //羚羊街交通管理办公室提示
                            if (condition.doorIndex == 85)
                            {
                                condition.murmurType = EMurmurOpenType.禁止羚羊街进入羚羊大厅;
                            }
                        }
                        //有序六区安保值班室 羚羊街34区安保值班室
                        else if (condition.doorIndex == 198)
                        {
                            if (!proxy.OpenData.CheckDoorOpened(178))
                            {
                                satisfy = false;
                            }
                        }
                        //烈火城焚烧铁塔【使用 烈火城也要提示，好讨厌】
                        else if (condition.doorIndex == 243 && !proxy.OpenData.openTower)
                        {
                            satisfy = false;
                        }
                        break;
                }

                // Condition types with no case leave satisfy untouched and so pass.
                if (!satisfy)
                {
                    curType = condition.murmurType;
                    curMovie = condition.taskMovie;
                    break;
                }
            }

            // Feedback is shown only when showInfo is true and a player event is current. Achieve
            // relies on the default showInfo of true.
            if (showInfo && PlayerEventListener.HasCurrentEvent())
            {
                if (curType != EMurmurOpenType.None)
                {
                    GameFacade.GetDialogueMgr().HitMurmurCondition(curType);
                }
                if (!string.IsNullOrEmpty(curMovie))
                {
                    GameFacade.GetEventMgr().PlayMovie(curMovie);
                }
            }

            // When every condition holds, curType is still None. murmurType is meaningful only on
            // failure.
            return new TaskPreResult(satisfy, curType);
        }
        /// <summary>
        /// 任务完成
        /// </summary>
        public void Achieve()
        {
            // Used as the event observer callback, so prerequisites are always checked on this
            // path.
            Achieve(true);
        }

        /// <summary>
        /// 任务完成
        /// </summary>
        public void Achieve(bool needCheckPre)
        {
            // trackFlow supplies both the membership test and Finish.
            TrackFlow taskFlow = GameFacade.GetTrackMgr().trackFlow;
            SingletonMonoBehaviour<LogOutService>.Instance.LogDebug("调用 " + tname + ". Achieve()");

            // A step no longer held by the flow drops its listener and stops. This keeps a stale
            // observer from finishing it again.
            if (!taskFlow.tasks.Contains(this))
            {
                UnRegister();
                return;
            }
            //二次检查前置条件是否满足
            if (needCheckPre && !CheckPre().result)
            {
                // The listener is left registered, so a later firing of the event can retry
                // completion.
                SingletonMonoBehaviour<LogOutService>.Instance.LogDebug("前置条件不满足 : " + tname);
                return;
            }

            // A looping step adds its own tid to next so the flow re-queues it. The Contains check
            // stops repeated completions from adding duplicates.
            if (loop && !next.Contains(tid))
            {
                next.Add(tid);
            }

            //当前流程完成了
            taskFlow.Finish(this);
            // Set after Finish, so code run inside Finish that reads this step's GetIsExecuted
            // still sees its previous value.
            IsExecuted = true;
        }
        /// <summary>
        /// 放入多余的纵向任务
        /// </summary>
        public void Addition()
        {
            SingletonMonoBehaviour<LogOutService>.Instance.LogDebug("接受后续任务");
            //将后续流程放进TrackFlow中
            TrackFlow taskFlow = GameFacade.GetTrackMgr().trackFlow;
            // The flow is handed this step to queue its follow-ups. The ids in givs are then
            // passed to GiveUp one by one in list order.
            taskFlow.NextTask(this);
            if (givs.Count > 0)
            {
                //将抛弃的流程删除
                foreach (int giv in givs)
                {
                    taskFlow.GiveUp(giv);
                }
            }
        }


        #endregion

        #region 注销监听
        public void UnRegister()
        {
            // With a null evt there is nothing to remove. The removal passes the same Achieve
            // method that Preprocess registered.
            if (evt != null)
            {
                PlayerEventListener.RemoveObserver(evt, Achieve);
                // Only logs the removed event's map, character name and event type.
                SingletonMonoBehaviour<LogOutService>.Instance.LogDebug("移除" + evt.map + "-" + FTHelper.GetCharacterName(evt.characterId)
                    + "-" + evt.playerEvent + "事件监听");
            }
        }
        #endregion
        int IComparable<Task>.CompareTo(Task other)
        {
            // The arguments are reversed, so sorting orders steps by descending tid. Example: tids
            // 3 and 7 sort as 7, then 3.
            return other.tid.CompareTo(tid);
        }

        public override bool Equals(object obj)
        {
            // Equality depends only on tid, ignoring the concrete subtype and every other field.
            return obj is Task task &&
                   tid == task.tid;
        }

        public override int GetHashCode()
        {
            // The hash is a constant plus tid's hash, so equal tids give equal hashes, matching
            // Equals.
            return -406633058 + tid.GetHashCode();
        }
    }
    /// <summary>
    /// In CheckPre, the task with taskID must have an executed state equal to stateNeed. taskID
    /// defaults to -1.
    /// </summary>
    [System.Serializable]
    public class PreTaskNeed
    {
        /// <summary>
        /// 需要前置任务的状态
        /// </summary>
        [FiledName("需要状态")]
        public bool stateNeed;
        /// <summary>
        /// 前置任务的标识
        /// </summary>
        [FiledName("任务标识")]
        public int taskID = -1;
    }
    #region task完成条件的实际结构
    /// <summary>
    /// One variable condition. Only the fields that its eCountOperation case reads matter, and
    /// needed is used only by the XOR-based cases.
    /// </summary>
    [System.Serializable]
    public class TaskCondition
    {
        /// <summary>
        /// 标记条件变量的类型
        /// </summary>
        [FiledName("条件类型")]
        public EFlowCondition eCountOperation;
        /// <summary>
        /// 该条件是否为整个前置条件集合的成立必要条件
        /// </summary>
        [FiledName("需满足条件")]
        public bool needed = true;
        /// <summary>
        /// 记录条件变量的值
        /// </summary>
        [FiledName("好感度")]
        public int haoGanDu;
        /// <summary>
        /// 任务前置条件完成后的任务id
        /// </summary>
        [FiledName("需完成任务")]
        public int missionId;
        /// <summary>
        /// 前置条件需要的物品id
        /// </summary>
        [FiledName("需获得物品")]
        public int itemId;
        /// <summary>
        /// 可以选择的纵向流程
        /// </summary>
        [NonSerialized]
        public Dictionary<int, string> missionDic = new Dictionary<int, string>();
        /// <summary>
        /// 剧情跳转【弃用】
        /// </summary>
        [NonSerialized]
        public int selectedMissionGroupId;
        /// <summary>
        /// npc标识
        /// </summary>
        public ENpcId npcId;
        /// <summary>
        /// 条件关系
        /// </summary>
        public EOperator eOperator;
        /// <summary>
        /// 剧情抉择
        /// </summary>
        public int missionGroupId;
        /// <summary>
        /// 小游戏类型
        /// </summary>
        public EMiniGameType miniGameType;
        /// <summary>
        /// 时间段类型
        /// </summary>
        public ETimePeriod timePeriod;
        /// <summary>
        /// 场景id
        /// </summary>
        public EGameMap mapId;
        /// <summary>
        /// Reported as the failure murmur. It may be rewritten at runtime by the door 85 check in
        /// CheckPre.
        /// </summary>
        public EMurmurOpenType murmurType;
        /// <summary>
        /// 不满足条件切入的演出
        /// </summary>
        public string taskMovie;
        /// <summary>
        /// 门Index
        /// </summary>
        public int doorIndex;
    }
    #endregion
    #region 触发task流程后的效果结构体
    /// <summary>
    /// 需要跳转通知暂时停用
    /// </summary>
    public class TaskPreResult
    {
        /// <summary>
        /// True when every prerequisite task and condition held.
        /// </summary>
        public bool result;                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                          
        /// <summary>
        /// Left at the enum's default value by the single-argument constructor, which CheckPre uses
        /// for prerequisite-task failures.
        /// </summary>
        public EMurmurOpenType murmurType;

        public TaskPreResult(bool result)
        {
            this.result = result;
        }
        /// <summary>
        /// Chains to the single-argument constructor, then records the murmur type.
        /// </summary>
        public TaskPreResult(bool result, EMurmurOpenType murmurType) : this(result)
        {
            this.murmurType = murmurType;
        }
    }

    /// <summary>
    /// A movie name plus a flag for saving after the movie. eventName defaults to an empty string.
    /// </summary>
    [System.Serializable]
    public class FixedMovie
    {
        /// <summary>
        /// 演出完成后存档
        /// </summary>
        [FiledName("演出完成后存档")]
        public bool saveFlag;
        /// <summary>
        /// 演出名字
        /// </summary>
        [FiledName("演出名称")]
        public string eventName = "";
    }

    /// <summary>
    /// Pairs a time period with a movie name.
    /// </summary>
    [System.Serializable]
    public class CondMov
    {
        public ETimePeriod timePeriod;
        public string movName = "";
    }

    /// <summary>
    /// A movie name with a selection weight that defaults to 1.
    /// </summary>
    [System.Serializable]
    public class RandomMov
    {
        public string movName = "";
        public int randomWeight = 1;
    }

    /// <summary>
    /// A serializable wrapper holding a list of SpecMov entries.
    /// </summary>
    [System.Serializable]
    public class PlaySpecialMovie
    {
        /// <summary>
        /// 事件列表
        /// </summary>
        [FiledName("事件列表")]
        public List<SpecMov> SpeMovs = new List<SpecMov>();
    }

    /// <summary>
    /// Holds only a movie name.
    /// </summary>
    [System.Serializable]
    public class SpecMov
    {
        public string movName = "";
    }

    /// <summary>
    /// A favour increase amount paired with the npc it applies to.
    /// </summary>
    [System.Serializable]
    public class HaoGanDu
    {
        /// <summary>
        /// 好感度的增加值
        /// </summary>
        [FiledName("好感度增加值")]
        public int increase;
        /// <summary>
        /// 角色Id
        /// </summary>
        [FiledName("角色ID")]
        public ENpcId npcId;
    }
    #endregion
}

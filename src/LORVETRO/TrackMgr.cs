/*
 * Runs the story flow (TrackFlow tasks) and the mission tracker (TrackMission) for a play session.
 * On Start it either builds a new game from binary task and mission files or restores the save
 * held by the scene proxy. Each frame it advances the flow, and it loads deferred mission data
 * only once the map reports valid, polling about every half second. It also merges later chapters'
 * data, clears old or branch missions, and applies NPC position operations. It reads and writes
 * the BinaryFormatter flow, mission and movie files, and records the paths of loaded movies in the
 * static eventList.
 */
using Stars;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace LORVETRO
{
    public class TrackMgr : SubMgr
    {
        /// <summary>
        /// 当前演出中加载的演出文件，用于上传日志使用
        /// </summary>
        public static List<string> eventList = new List<string>();

        /// <summary>
        /// 剧情任务流程
        /// </summary>
        public TrackMission trackMission;
        /// <summary>
        /// 任务流程
        /// </summary>
        public TrackFlow trackFlow;

        /// <summary>
        /// Accumulates frame time so the deferred mission load is checked only about every 0.5 s.
        /// </summary>
        float timeCount = 0;
        /// <summary>
        /// 需要延时加载的任务（防止地图信息没有初始化）
        /// </summary>
        private MissionData firstMissionNeedLoad = null;

        /// <summary>
        /// 这种方法里面不要处理地图上的东西，可能地图还在加载中，地图上的信息还没有准备好
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            // Both trackers are created here, before Start, so that LoadNewGame or Restore in
            // Start can use them. Each tracker receives this manager.
            trackFlow = new TrackFlow(this);
            trackMission = new TrackMission(this);
        }

        /// <summary>
        /// 如果需要处理地图上东西，请在这里处理（主要是Awake和Start初始化了过程顺序问题）
        /// </summary>
        public override void Start()
        {
            // In the movie-test running mode, neither a new game nor a save is loaded.
            if (FTConfig.runningMode == ERunningMode.测试演出)
            {
                return;
            }
            //开始新游戏状态
            if (FTConfig.isNewGame)
            {
                // The flag is cleared before loading, so a later Start takes the restore path.
                FTConfig.isNewGame = false;
                LoadNewGame();
            }
            else//读取存档状态
            {
                Restore();
            }
        }
        public override void Update()
        {
            //处理任务流程
            if (trackFlow != null)
            {
                // The flow advances every frame, with no throttling.
                trackFlow.CheckNextTask();
            }
            //监听时间，防止场景还没有准备好
            timeCount += Time.deltaTime;
            if (timeCount > 0.5f)
            {
                timeCount = 0;
                // Mission data deferred by LoadNewGame or LoadNewChapter waits here until
                // MapMgr.MapIsValid. It is then loaded once and cleared.
                if (firstMissionNeedLoad != null && MapMgr.MapIsValid)
                {
                    Debug.LogWarning("延时加载第一个流程");
                    trackMission.LoadMission(firstMissionNeedLoad);
                    firstMissionNeedLoad = null;
                }
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData()
        {
            //初始化演出文件缓存
            eventList.Clear();
            //清理任务监听、完成中任务列表
            trackFlow.taskMonitorDic.Clear();
            trackFlow.currentTask = null;
            //清理任务
            List<Task> taskList = trackFlow.tasks;
            // Walks the task list from the end. Tasks with an evt are given up, and the whole list
            // is cleared afterwards.
            for (int i = taskList.Count - 1; i >= 0; i--)
            {
                if (taskList[i].evt != null)
                {
                    trackFlow.GiveUp(taskList[i]);
                }
            }
            taskList.Clear();
            trackFlow.taskDic.Clear();
            // Reseeds the task dictionary with the common flow's tasks. A tid repeated across its
            // TaskConfigs makes Add throw.
            foreach (TaskConfig tc in ImportCommonFlow())
            {
                foreach (Task task in tc.tasks)
                {
                    trackFlow.taskDic.Add(task.tid, task);
                }
            }

            // Mission state gets fresh collections rather than being cleared, so anything still
            // holding the old collections keeps their contents.
            trackMission.missions = new List<Mission>();
            trackMission.nowMainMission = null;
            trackMission.nowBranchMission = null;
            trackMission.doneGroup = new List<MissionGroupConfig>();
            trackMission.closeGroup = new List<MissionGroupConfig>();
            trackMission.groupMissionDic = new Dictionary<int, Mission>();
            trackMission.dialogInMainSet = new HashSet<DialogTable>();
            trackMission.dialogInBranchSet = new HashSet<DialogTable>();
        }

        public bool CheckFlow() 
        {
            return trackFlow.CheckMonitorTask();
        }
        
        public int GetNewFlowId()
        {
            // Ids are pre-incremented: the first call when newTaskId is n returns n + 1.
            trackFlow.newTaskId += 1;
            return trackFlow.newTaskId;
        }

        /// <summary>
        /// 外部调用是为了保证当前流程一定能进行下去，而监听目标停止的时候添加动态流程
        /// 监听目标停止的时候添加清理动态任务，会把这个动态任务也清理了（如果这个动态任务不是监听结束的那种流程）
        /// </summary>
        public void AddTempFlow(Task newTask)
        {
            // Registers the task and queues its tid for the next monitor round. A tid already in
            // the dictionary makes Add throw before anything is queued.
            CreateTempFlow(newTask);
            trackFlow.taskNextList.Add(newTask.tid);
        }

        /// <summary>
        /// 不需要把动态任务放在下一个监听的任务列表里，要和AddTempFlow配合用
        /// 并且这种方式是等待当前监听完成的方式
        /// </summary>
        public void CreateTempFlow(Task newTask)
        {
            trackFlow.taskDic.Add(newTask.tid, newTask);
        }

        /// <summary>
        /// 添加下一个任务
        /// </summary>
        public void AddNextTempFlow(Task newTask)
        {
            trackFlow.taskDic.Add(newTask.tid, newTask);
            // Chains the new task after the current one, creating the next list if it is missing.
            // currentTask must be set when this is called.
            var t = trackFlow.currentTask;
            if (t.next == null)
            {
                t.next = new List<int>();
            }
            t.next.Add(newTask.tid);
        }

        /// <summary>
        /// 放弃生命周期内的动态任务
        /// </summary>
        /// <param name="range"></param>
        public void GiveUpLifeFlow(EPlayerEvtLifeRange range)
        {
            trackFlow.RemoveLifeTask(range);
        }

        /// <summary>
        /// 该接口慎用
        /// </summary>
        public void GiveUpTempFlow()
        {
            trackFlow.RemoveTempTask();
        }

        public void CheckMission(EMissionCondition conditionType, params object[] data)
        {
            string desc = "";
            // Builds a '/'-joined suffix for the log. For example, data (3, null) gives "/3/".
            if (data != null && data.Length != 0)
            {
                foreach (var da in data)
                {
                    desc += ("/" + (da != null ? da.ToString() : null));
                }
            }
            // In movie-test mode the condition is only logged and no mission trigger is checked.
            if (FTConfig.runningMode == ERunningMode.测试演出)
            {
                SingletonMonoBehaviour<LogOutService>.Instance.LogDebug("对话ID：" + conditionType.ToString() + desc);
                return;
            }

            SingletonMonoBehaviour<LogOutService>.Instance.LogDebug("检查任务是否命中"+ conditionType.ToString() + desc);
            trackMission.CheckAllMissionTrigger(conditionType, data);
        }
        #region 新建游戏流程
        /// <summary>
        /// 开始一个新的游戏
        /// </summary>
        public void LoadNewGame()
        {
            // Order of steps: reset state, load this chapter's missions, append a deep clone of
            // config mission data 9, load the chapter flow plus flowGlobal, build the task
            // dictionary, accept each ready task, and defer the mission load to Update.
            InitData();
            //目前新游戏只有第一章没有其他章节，如果以后有其他章节需要换一下取数据的方式
            sceneProxy.MissionData = ImportMission();
            //任务9对应t第一章的任务数据存档，这个数据最后存储到sceneProxy.MissionData中
            var org = FTHelper.DepthClone(FTConfig.GetMissionData(9)) as MissionData;
            sceneProxy.MissionData.Concat(org);
            sceneProxy.FlowData = ImportFlow();
            //功能解锁的流程单独存储
            var unlockData = ImportFlow("flowGlobal");
            sceneProxy.FlowData.Concat(unlockData);
            // The dictionary is built from the combined flow data before LoadFlow picks the tasks
            // to accept.
            trackFlow.LoadTaskDic(sceneProxy.FlowData);
            var readyTask = trackFlow.LoadFlow(sceneProxy.FlowData);
            foreach (Task t in readyTask)
            {
                trackFlow.Accept(t);
            }
            // Missions are not loaded here. Update loads them once the map is valid.
            firstMissionNeedLoad = sceneProxy.MissionData;
        }
        /// <summary>
        /// 切换到下一个章节
        /// 数据的最终效果是，上个章节的任务已经做好，这边做直接开启本章的任务触发器即可
        /// 主线的章节任务总是被放在每个章节的倒数第二个位置
        /// </summary>
        public void LoadNewChapter()
        {
            //流程清掉旧章节的，副线
            int rangeStart = (int)sceneProxy.CurrentChapter * FTConfig.flowGroupIdRang * FTConfig.flowIdRang;
            // Flow tasks whose tid is below the chapter's first id are given up. For example, if
            // the chapter value were 2 and both ranges 100, the cutoff would be 20000. ToArray
            // takes a snapshot, so GiveUp changing tasks cannot disturb this loop.
            foreach (Task t in trackFlow.tasks.ToArray())
            {
                if (t.tid < rangeStart)
                {
                    trackFlow.GiveUp(t);
                }
            }
            //任务（目前只有副本）清掉旧章节的，副本只做清理，不会做任何掉落
            rangeStart = (int)sceneProxy.CurrentChapter * FTConfig.missionGroupIdRang * FTConfig.missionIdRang;
            // The mission cutoff uses the mission ranges instead. Groups of removed missions that
            // were already showing are collected in a set, so each group is finished only once.
            HashSet<MissionGroupConfig> closeGroupAll = new HashSet<MissionGroupConfig>();
            foreach (Mission m in trackMission.missions.ToArray())
            {
                if (m.id < rangeStart)
                {
                    MissionGroupConfig mg = sceneProxy.MissionData.GetGroup(m.groupId);
                    trackMission.RemoveMission(m, mg.missionType, false);
                    //如果已经显示出来了，强制关闭动画
                    if (sceneProxy.MissionInfo.showableGroup.Contains(mg.id))
                    {
                        closeGroupAll.Add(mg);
                    }
                }
            }
            //动条动画在一开始就弹出
            if (closeGroupAll.Count > 0)
            {
                // Each collected group is finished, then the map's mission markers and the mission
                // view are refreshed once.
                foreach(var group in closeGroupAll)
                {
                    trackMission.FinishMissionGroup(group);
                }
                GameFacade.GetMapMgr().RefreshMapMission();
                Game.Get().SendNotification("CV_MISSION_REFRESH");
            }
            //清掉正在做的主线任务，因为要换到下一个任务了
            trackMission.nowMainMission = null;

            // Switches the file names to the new chapter. For example, chapter value 3 gives
            // flowChapter3 and missionChapter3, and the trial chapter uses flowTrial and
            // missionTrial. ImportFlow and ImportMission read these names when called without one.
            FTConfig.flowFileName = sceneProxy.CurrentChapter == EChapter.试玩 ? "flowTrial" : "flowChapter" + (int)sceneProxy.CurrentChapter;
            FTConfig.missionFileName = sceneProxy.CurrentChapter == EChapter.试玩 ? "missionTrial" : "missionChapter" + (int)sceneProxy.CurrentChapter;
            var flowData = ImportFlow();
            var missionData = ImportMission();
            //创建流程字典
            trackFlow.LoadTaskDic(flowData);
            sceneProxy.FlowData.Concat(flowData);
            sceneProxy.MissionData.Concat(missionData);
            var readyTask = trackFlow.LoadFlow(flowData);
            foreach(Task t in readyTask)
            {
                trackFlow.Accept(t);
            }
            //根据章节做对应发数据处理
            switch (sceneProxy.CurrentChapter)
            {
                case EChapter.第一章:
                    sceneProxy.DealData.AddSystemItem(117, new List<ItemData> { new ItemData(1, 1, EItemType.消耗) });
                    sceneProxy.DealData.AddSystemItem(102, new List<ItemData> { new ItemData(100, 2, EItemType.消耗) });
                    break;
                case EChapter.第二章:
                    sceneProxy.DealData.AddSystemItem(102, new List<ItemData> { new ItemData(100, 2, EItemType.消耗) });
                    sceneProxy.DealData.AddSystemItem(102, new List<ItemData> { new ItemData(1, 1, EItemType.消耗) });
                    break;
                case EChapter.第三章:
                    sceneProxy.DealData.AddSystemItem(117, new List<ItemData> { new ItemData(1, 3, EItemType.消耗) });
                    sceneProxy.DealData.AddSystemItem(102, new List<ItemData> { new ItemData(100, 3, EItemType.消耗) });
                    sceneProxy.OpenData.statueFitting = true;
                    break;
            }
            // As in LoadNewGame, Update loads the new missions once the map is valid.
            firstMissionNeedLoad = missionData;
        }

        /// <summary>
        /// 关闭所有支线
        /// </summary>
        public void CloseAllBranch()
        {
            // Removes every mission whose group type is 支线, and collects groups already showing so
            // that each is finished once. The map and mission view are refreshed only when at
            // least one group was collected.
            HashSet<MissionGroupConfig> closeGroupAll = new HashSet<MissionGroupConfig>();
            foreach (Mission m in trackMission.missions.ToArray())
            {
                MissionGroupConfig mg = sceneProxy.MissionData.GetGroup(m.groupId);
                if (mg.missionType == EMissionType.支线)
                {
                    trackMission.RemoveMission(m, mg.missionType, false);
                    //如果已经显示出来了，强制关闭动画
                    if (sceneProxy.MissionInfo.showableGroup.Contains(mg.id))
                    {
                        closeGroupAll.Add(mg);
                    }
                }
            }
            //动条动画
            if (closeGroupAll.Count > 0)
            {
                foreach (var group in closeGroupAll)
                {
                    trackMission.FinishMissionGroup(group);
                }
                GameFacade.GetMapMgr().RefreshMapMission();
                Game.Get().SendNotification("CV_MISSION_REFRESH");
            }
            // The current branch mission is cleared whether or not any mission was removed.
            trackMission.nowBranchMission = null;
        }
        #endregion

        #region 读取存档
        /// <summary>
        /// 读取存档
        /// </summary>
        public void Restore()
        {
            // Rebuilds state from the save in this order: reset, load the task dictionary from the
            // saved flow data, update the flow, accept each saved task id, update missions, then
            // restore the map from its saved origin data. Unlike a new game, missions are not
            // deferred to Update.
            InitData();
            //读取存档里的流程
            trackFlow.LoadTaskDic(sceneProxy.FlowData);
            trackFlow.UpdateFlow();
            SaveData sd = sceneProxy.saveData;
            foreach (int taskId in sd.taskIdSet)
            {
                trackFlow.Accept(taskId);
            }
            trackMission.UpdateMission();
            GameFacade.GetMapMgr().RestoreMap(sd.originMapData);
        }
        #endregion

        #region 与npc固定位置相关

        /// <summary>
        /// 处理特殊的npc固定位置信息
        /// </summary>
        /// <param name="npcPosOperation"></param>
        public void HandleNpcPos(NpcPosOperation npcPosOperation)
        {
            // 增加 adds each listed position id. 删除 either clears every setting or removes each
            // listed time period. Any other operation changes nothing.
            NpcInfo nif = sceneProxy.saveData.GetNpcInfo(npcPosOperation.npc.characterId);
            if (npcPosOperation.varyOperation == EVaryOperation.增加)
            {
                foreach (int npcPosId in npcPosOperation.npcPosIdAdd)
                {
                    nif.AddSetting(npcPosId);
                }
            }
            else if(npcPosOperation.varyOperation == EVaryOperation.删除)
            {
                if (npcPosOperation.removeAllNpcPos)
                {
                    nif.ClearSetting();
                }
                else
                {
                    foreach (ETimePeriod npcPosId in npcPosOperation.npcPosIdRemove)
                    {
                        nif.RemoveSetting(npcPosId);
                    }
                }
            }
        }
        #endregion

        #region 任务流程角色数据配置
        /// <summary>
        /// 初始化所有公用的流程和任务角色数据
        /// </summary>
        public static List<TaskConfig> ImportCommonFlow()
        {
            // Copies the TaskConfigs held in the common flow file's task dictionary into a new
            // list.
            FlowData flowData = ImportFlow("flowCommon");
            List<TaskConfig> list = new List<TaskConfig>();
            list.AddRange(flowData.task.Values);
            return list;
        }

        /// <summary>
        /// 导入flow文件
        /// </summary>
        public static FlowData ImportFlow(string fileName = null)
        {
            // With no name, the current chapter file is read. For example, flowChapter3 resolves
            // to Tasks/flowChapter3.gtsk under the data asset path.
            string callPath = FTConfig.getDataAssetPath("Tasks/" + (fileName == null ? FTConfig.flowFileName : fileName) + ".gtsk");
            // If the read or deserialisation fails, the message is logged and this empty FlowData
            // is returned instead of an exception.
            FlowData flowData = new FlowData();
            BinaryFormatter bf = new BinaryFormatter();
            Stream stream = null;
            try
            {
                stream = STUtils.WWWReadStream(callPath);
                flowData = (FlowData)bf.Deserialize(stream);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
            finally
            {
                // The stream is closed whether or not deserialisation succeeded.
                if (stream != null)
                    stream.Close();
            }
            return flowData;
        }
        
        /// <summary>
        /// 导入mission文件
        /// </summary>
        public static MissionData ImportMission(string fileName = null)
        {
            // Follows the same pattern as ImportFlow but uses the mission file name. A failed read
            // yields a new, empty MissionData.
            string callPath = FTConfig.getDataAssetPath("Tasks/" + (fileName == null ? FTConfig.missionFileName : fileName) + ".gtsk");
            MissionData missionData = new MissionData();
            BinaryFormatter bf = new BinaryFormatter();
            Stream stream = null;
            try
            {

                stream = STUtils.WWWReadStream(callPath);
                missionData = (MissionData)bf.Deserialize(stream);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            return missionData;
        }
        #endregion

        #region 演出文件读取和存储
        /// <summary>
        /// 读取演出数据
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static EventData ImportEvent(string path, bool log=true)
        {
            EventData eventData = null;
            string filePath = "Movies/" + path + ".gmov";
            // Collapses doubled slashes. For example, "ch1//m" becomes "Movies/ch1/m.gmov".
            if (filePath.Contains("//"))
            {
                filePath = filePath.Replace("//", "/");
            }
            //演出获取方式变化
            if (FTConfig.useDataFile)
            {
                // With data files enabled, the relative path is replaced by the filePath from the
                // data-file table entry.
                filePath = SingletonMonoBehaviour<TableService>.Instance.GetDataFileTable(filePath).filePath;
            }

            Debug.Log("读取演出文件：" + filePath);
            string callPath = FTConfig.getDataAssetPath(filePath);
            BinaryFormatter bf = new BinaryFormatter();
            Stream stream = null;
            try
            {
                stream = STUtils.WWWReadStream(callPath);
                eventData = (EventData)bf.Deserialize(stream);
                // A path is recorded only when the read succeeds and log is true. On failure the
                // method logs the error and returns null.
                if (log)
                {
                    eventList.Add(callPath);
                }
            }
            catch(Exception e)
            {
                Debug.Log(e.Message);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            return eventData;
        }

        /// <summary>
        /// 保存演出数据
        /// </summary>
        /// <param name="movieData"></param>
        /// <param name="exportName"></param>
        public static void ExportEvent(EventData movieData, string exportName)
        {
            Debug.Log("保存演出文件：" + exportName);
            // Unlike ImportEvent, the name is neither slash-cleaned nor mapped through the
            // data-file table. File.Create replaces any existing file.
            string callPath = FTConfig.getDataAssetPath("Movies/" + exportName + ".gmov");
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Create(callPath);
            bf.Serialize(file, movieData);
            file.Close();
        }
        #endregion
    }
}

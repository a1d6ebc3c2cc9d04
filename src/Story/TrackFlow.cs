/*
 * Keeps the task flow state for TrackMgr: every configured task is indexed by tid, accepted tasks
 * sit in tasks, and tasks without a player event also wait in taskMonitorDic until
 * CheckMonitorTask finds their prerequisites met. Finish unregisters a task and plays its movies
 * through EventMgr. Only after the movie ends, or at once when there is none, it calls
 * Task.Addition, which queues follow-up ids through NextTask. CheckNextTask accepts the queued ids
 * only while no movie runs, then saves if a finished task asked for it. LoadTaskDic must run
 * before Accept(int), UpdateFlow and the cleanups, which all look tasks up in taskDic.
 */
using System.Collections.Generic;
using System.Linq;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 任务流程：接受的流程监听玩家事件或条件，完成后播放演出，演出结束后接受后续流程
    /// </summary>
    public class TrackFlow
    {
        /// <summary>
        /// 动态流程id的起点：配置流程的 tid = 流程组id * flowIdRang + 序号，流程组id = 章节 * flowGroupIdRang + 序号，
        /// 最大章节（试玩 = 10）也在 1000000 之内，动态流程 id 从这里往上分配，不存档
        /// </summary>
        public static int tempTaskIdStart = 10000000;

        /// <summary>
        /// 最后分配的动态流程id
        /// </summary>
        public int newTaskId = tempTaskIdStart;

        /// <summary>
        /// 已接受（进行中）的流程
        /// </summary>
        public List<Task> tasks = new List<Task>();

        /// <summary>
        /// 所有流程 tid/task
        /// </summary>
        public Dictionary<int, Task> taskDic = new Dictionary<int, Task>();

        /// <summary>
        /// 没有玩家事件、等条件满足的流程 tid/task
        /// </summary>
        public Dictionary<int, Task> taskMonitorDic = new Dictionary<int, Task>();

        /// <summary>
        /// 等待接受的后续流程（没有演出播放时接受）
        /// </summary>
        public List<int> taskNextList = new List<int>();

        /// <summary>
        /// 最近完成的流程（它的演出播放中可以追加后续流程）
        /// </summary>
        public Task currentTask;

        /// <summary>
        /// trackMgr applies the npc position changes in Finish; sceneProxy supplies the save data,
        /// the flow data and the current time period.
        /// </summary>
        private TrackMgr trackMgr;
        private SceneProxy sceneProxy;

        /// <summary>
        /// 演出完成后存档，等后续流程接受完再存
        /// </summary>
        private bool saveAfterNext = false;

        /// <summary>
        /// 演出名/演出里出现的对话id
        /// </summary>
        private Dictionary<string, HashSet<uint>> movieDialogDic = new Dictionary<string, HashSet<uint>>();

        public TrackFlow(TrackMgr trackMgr)
        {
            this.trackMgr = trackMgr;
            // If this lookup gives no SceneProxy, the as-cast leaves sceneProxy null and
            // UpdateFlow and GetPlayMovies cannot run.
            sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
        }

        //---------------------------------读取数据--------------------------------//
        /// <summary>
        /// 把流程数据里的所有流程放进字典
        /// </summary>
        public void LoadTaskDic(FlowData flowData)
        {
            foreach (TaskConfig tc in flowData.task.Values)
            {
                foreach (Task task in tc.tasks)
                {
                    // Indexing by tid means a tid repeated across task groups keeps only the last
                    // task read.
                    taskDic[task.tid] = task;
                }
            }
        }

        /// <summary>
        /// 新流程数据：返回每个流程组的开始流程，由调用者接受
        /// </summary>
        public List<Task> LoadFlow(FlowData flowData)
        {
            List<Task> readyTasks = new List<Task>();
            foreach (FlowConfig flow in flowData.flow)
            {
                // Groups with no task config or an empty task list give null and are skipped, so
                // the returned list can be shorter than flowData.flow.
                Task start = GetStartTask(flowData, flow);
                if (start != null)
                {
                    readyTasks.Add(start);
                }
            }
            return readyTasks;
        }

        /// <summary>
        /// 读档：存档只记录进行中的流程，每个流程组从开始流程沿后续流程走到进行中的流程为止，途经的流程视为已完成
        /// </summary>
        public void UpdateFlow()
        {
            HashSet<int> nowTaskSet = sceneProxy.saveData.taskIdSet;
            FlowData flowData = sceneProxy.FlowData;
            foreach (FlowConfig flow in flowData.flow)
            {
                Task start = GetStartTask(flowData, flow);
                if (start == null)
                {
                    continue;
                }
                // Breadth-first walk over next links: visited keeps cycles and shared branches
                // from being queued twice, and a next id missing from taskDic ends that branch.
                HashSet<int> visited = new HashSet<int> { start.tid };
                Queue<Task> queue = new Queue<Task>();
                queue.Enqueue(start);
                while (queue.Count > 0)
                {
                    Task task = queue.Dequeue();
                    // A task in progress in the save stops the walk on its branch: it is not
                    // marked executed and its successors are not visited. Example: for A → B → C
                    // with C saved, A and B are marked executed and C is left as it is.
                    if (nowTaskSet.Contains(task.tid))
                    {
                        continue;
                    }
                    task.SetIsExecuted(true);
                    foreach (int id in task.next)
                    {
                        if (visited.Add(id) && taskDic.TryGetValue(id, out Task nextTask))
                        {
                            queue.Enqueue(nextTask);
                        }
                    }
                }
            }
        }

        private Task GetStartTask(FlowData flowData, FlowConfig flow)
        {
            if (!flowData.task.TryGetValue(flow.id, out TaskConfig tc) || tc.tasks.Count == 0)
            {
                return null;
            }
            // When the configured start id gives no task, the group's first task is used instead.
            return tc.GetTask(flow.startTaskId) ?? tc.tasks[0];
        }

        //---------------------------------流程逻辑-------------------------------//
        public void Accept(int taskId)
        {
            if (taskDic.TryGetValue(taskId, out Task task))
            {
                Accept(task);
            }
            else
            {
                Debug.Log("流程不存在：" + taskId);
            }
        }

        /// <summary>
        /// 接受流程：有玩家事件的登记监听，没有的马上检查条件，不满足就放进监听字典等 CheckMonitorTask
        /// </summary>
        public void Accept(Task task)
        {
            // Dropping the id from the waiting list first keeps CheckNextTask from accepting it a
            // second time; a task already in progress is then ignored.
            taskNextList.Remove(task.tid);
            if (tasks.Contains(task))
            {
                return;
            }
            tasks.Add(task);
            SingletonMonoBehaviour<LogOutService>.Instance.LogDebug("接受流程：" + task.tid + "/" + task.tname);

            // A characterId of 0 counts as no event. hasEvent is read before Preprocess, and the
            // tasks check after it keeps any task that Preprocess already took out of tasks away
            // from the monitor dictionary.
            bool hasEvent = task.evt != null && task.evt.characterId != 0;
            task.Preprocess();
            if (!hasEvent && tasks.Contains(task))
            {
                taskMonitorDic[task.tid] = task;
            }
        }

        public void GiveUp(int taskId)
        {
            // The id leaves the waiting list even when taskDic has no such task.
            taskNextList.Remove(taskId);
            if (taskDic.TryGetValue(taskId, out Task task))
            {
                GiveUp(task);
            }
        }

        /// <summary>
        /// 放弃流程：移出进行中、监听和等待列表，注销事件监听
        /// </summary>
        public void GiveUp(Task task)
        {
            tasks.Remove(task);
            taskMonitorDic.Remove(task.tid);
            taskNextList.Remove(task.tid);
            task.UnRegister();
        }

        /// <summary>
        /// 流程完成（Task.Achieve 调用）：设置npc位置，播放流程演出，演出结束后放入后续流程
        /// </summary>
        public void Finish(Task task)
        {
            tasks.Remove(task);
            taskMonitorDic.Remove(task.tid);
            task.UnRegister();
            // currentTask marks the task whose movie is playing, so RemoveTempTask keeps its
            // dynamic follow-ups.
            currentTask = task;
            SingletonMonoBehaviour<LogOutService>.Instance.LogDebug("完成流程：" + task.tid + "/" + task.tname);

            foreach (NpcPosOperation npcPosOperation in task.npcPosOperations)
            {
                trackMgr.HandleNpcPos(npcPosOperation);
            }

            // Without a player event the movies are converted against the current map and
            // character id 0; saving is requested only by a fixed movie with saveFlag set.
            EGameMap evtMap = task.evt != null ? task.evt.map : MapMgr.nowMapId;
            int characterId = task.evt != null ? task.evt.characterId : 0;
            bool saveFlag = task.fixedMov != null && task.fixedMov.saveFlag;
            //资源点（宝箱、采集点）的互动流程：打开资源点
            if (FTHelper.IsResource(characterId))
            {
                GameFacade.GetMapMgr().mapComponent.HandleResource(characterId);
            }

            RunNeed rn = new RunNeed();
            rn.events = new List<BaseEvent>();
            rn.taskId = task.tid;
            rn.saveFlag = saveFlag;
            foreach (string movName in GetPlayMovies(task))
            {
                EventData eventData = TrackMgr.ImportEvent(movName);
                // A movie that cannot be imported is skipped; the rest are converted and joined in
                // order into one RunNeed, named after the first movie that loaded.
                if (eventData == null)
                {
                    continue;
                }
                //门、电梯等演出需要按触发对象转换
                eventData = MovieConverter.Conver(movName, eventData, evtMap, characterId);
                rn.events.AddRange(eventData.events);
                if (string.IsNullOrEmpty(rn.movieName))
                {
                    rn.movieName = movName;
                }
            }

            // With no events Addition runs at once; otherwise the same steps run in the RunNeed
            // callback once EventMgr has played it. currentTask is cleared only if no later Finish
            // has replaced it in the meantime.
            if (rn.events.Count == 0)
            {
                task.Addition();
                saveAfterNext |= saveFlag;
                if (currentTask == task)
                {
                    currentTask = null;
                }
                return;
            }
            rn.action = () =>
            {
                task.Addition();
                saveAfterNext |= saveFlag;
                if (currentTask == task)
                {
                    currentTask = null;
                }
            };
            GameFacade.GetEventMgr().Play(rn);
        }

        /// <summary>
        /// 流程要播放的演出：触发事件、当前时间段的条件演出、按权重随机的一个演出、固定演出，依次播放
        /// </summary>
        private List<string> GetPlayMovies(Task task)
        {
            List<string> movies = new List<string>();
            // Every special movie with a name is added; of the conditional movies only the first
            // that has a name and matches the current time period is added.
            foreach (SpecMov specMov in task.SpeMovs)
            {
                if (!string.IsNullOrEmpty(specMov.movName))
                {
                    movies.Add(specMov.movName);
                }
            }
            foreach (CondMov condMov in task.condMovs)
            {
                if (condMov.timePeriod == sceneProxy.CurrentTimePeriod && !string.IsNullOrEmpty(condMov.movName))
                {
                    movies.Add(condMov.movName);
                    break;
                }
            }
            if (task.randomMovs.Count > 0)
            {
                // Weighted pick: value is drawn in [0, totalWeight) and weights are subtracted
                // until it goes negative. Example: weights 2 and 3 give a total of 5; values 0–1
                // pick the first, 2–4 the second. A zero weight is never picked, and a picked
                // entry with an empty name adds nothing and is not redrawn.
                int totalWeight = task.randomMovs.Sum(m => m.randomWeight);
                int value = Random.Range(0, totalWeight);
                foreach (RandomMov randomMov in task.randomMovs)
                {
                    value -= randomMov.randomWeight;
                    if (value < 0)
                    {
                        if (!string.IsNullOrEmpty(randomMov.movName))
                        {
                            movies.Add(randomMov.movName);
                        }
                        break;
                    }
                }
            }
            // The fixed movie always comes last, after the random one.
            if (task.fixedMov != null && !string.IsNullOrEmpty(task.fixedMov.eventName))
            {
                movies.Add(task.fixedMov.eventName);
            }
            return movies;
        }

        /// <summary>
        /// 后续流程放进等待列表（Task.Addition 调用）
        /// </summary>
        public void NextTask(Task task)
        {
            // Ids already waiting are not added again; ids already in progress are still queued
            // and later ignored by Accept.
            foreach (int id in task.next)
            {
                if (!taskNextList.Contains(id))
                {
                    taskNextList.Add(id);
                }
            }
        }

        /// <summary>
        /// 每帧：没有演出播放时接受等待中的后续流程，需要时存档
        /// </summary>
        public void CheckNextTask()
        {
            EventMgr eventMgr = GameFacade.GetEventMgr();
            // While a movie plays nothing is accepted, so follow-up tasks start only after the
            // finishing movie ends.
            if (eventMgr.IsRun)
            {
                return;
            }
            if (taskNextList.Count > 0)
            {
                // The list is copied and cleared before accepting, because Accept removes ids from
                // it and tasks finished during acceptance can queue new ids; those stay for a
                // later call.
                int[] nextIds = taskNextList.ToArray();
                taskNextList.Clear();
                foreach (int id in nextIds)
                {
                    Accept(id);
                }
            }
            // IsRun is checked again because an accepted task may already have finished and
            // started its movie; the save then waits until that movie ends.
            if (saveAfterNext && !eventMgr.IsRun)
            {
                saveAfterNext = false;
                SingletonMonoBehaviour<SaveService>.Instance.SaveDefault();
            }
        }

        /// <summary>
        /// 检查监听中的流程，条件满足的完成；返回是否有流程完成
        /// </summary>
        public bool CheckMonitorTask()
        {
            bool triggered = false;
            // Iterates a copy because Achieve can finish tasks and change taskMonitorDic; entries
            // whose task is no longer in progress are dropped.
            foreach (Task task in taskMonitorDic.Values.ToArray())
            {
                if (!tasks.Contains(task))
                {
                    taskMonitorDic.Remove(task.tid);
                    continue;
                }
                // A met condition removes the entry and then achieves the task; tasks whose
                // condition fails stay for the next check.
                if (task.CheckPre(false).result)
                {
                    taskMonitorDic.Remove(task.tid);
                    task.Achieve(false);
                    triggered = true;
                }
            }
            return triggered;
        }

        /// <summary>
        /// 任务对话能否显示：该对话的任务角色有进行中的流程会播放这段对话，并且流程条件满足
        /// </summary>
        public bool CheckDialogMissionShowable(uint dialogId)
        {
            DialogTable dialog = TableService.GetDialogTable(dialogId);
            if (dialog == null)
            {
                return false;
            }
            foreach (Task task in tasks)
            {
                // Only in-progress tasks whose event character is the dialog's mission character
                // count. The dialog must appear in any of the task's movies, not only in those
                // this run would play, and the task's prerequisites must also hold.
                if (task.evt == null || task.evt.characterId != (int)dialog.missionCharacter)
                {
                    continue;
                }
                bool showDialog = false;
                foreach (string movName in GetAllMovies(task))
                {
                    if (GetMovieDialogs(movName).Contains(dialogId))
                    {
                        showDialog = true;
                        break;
                    }
                }
                if (showDialog && task.CheckPre(false).result)
                {
                    return true;
                }
            }
            return false;
        }

        private List<string> GetAllMovies(Task task)
        {
            List<string> movies = new List<string>();
            // All candidates are listed, including conditional movies for other time periods and
            // every random movie; null or empty names are removed at the end and duplicates are
            // kept.
            movies.AddRange(task.SpeMovs.Select(m => m.movName));
            movies.AddRange(task.condMovs.Select(m => m.movName));
            movies.AddRange(task.randomMovs.Select(m => m.movName));
            if (task.fixedMov != null)
            {
                movies.Add(task.fixedMov.eventName);
            }
            movies.RemoveAll(string.IsNullOrEmpty);
            return movies;
        }

        /// <summary>
        /// 演出里的对白及其后续对话id（缓存）
        /// </summary>
        private HashSet<uint> GetMovieDialogs(string movName)
        {
            // Results are cached by movie name, including an empty set when the movie does not
            // import, so each movie is read at most once.
            if (movieDialogDic.TryGetValue(movName, out HashSet<uint> dialogs))
            {
                return dialogs;
            }
            dialogs = new HashSet<uint>();
            EventData eventData = TrackMgr.ImportEvent(movName, false);
            if (eventData != null)
            {
                foreach (BaseEvent evt in eventData.events)
                {
                    DialogOperation dialogOperation = evt as DialogOperation;
                    // Only 对白 operations start a chain; other events are ignored.
                    if (dialogOperation != null && dialogOperation.eDialogOperation == EDialogOperation.对白)
                    {
                        AddDialogChain((uint)dialogOperation.dialogId, dialogs);
                    }
                }
            }
            movieDialogDic.Add(movName, dialogs);
            return dialogs;
        }

        /// <summary>
        /// 按对话表的后续操作（0 下一句，正数为下一句id）收集一段对话
        /// </summary>
        private void AddDialogChain(uint dialogId, HashSet<uint> dialogs)
        {
            DialogTable dialog = TableService.GetDialogTable(dialogId);
            // Add returns false for an id already collected, which ends the walk and stops loops
            // between dialogs.
            while (dialog != null && dialogs.Add(dialog.id))
            {
                // Example: dialog 500 at index 3 with operation 0 moves to the row looked up with
                // 501 and index 4; an operation of 520 jumps to dialog 520; a negative value ends
                // the chain.
                if (dialog.nextOperationType == 0)
                {
                    dialog = SingletonMonoBehaviour<TableService>.Instance.GetDialogTableByIndex(dialog.id + 1, dialog.index + 1);
                }
                else if (dialog.nextOperationType > 0)
                {
                    dialog = TableService.GetDialogTable((uint)dialog.nextOperationType);
                }
                else
                {
                    dialog = null;
                }
            }
        }

        /// <summary>
        /// 放弃某个生命周期的流程（离开场景、切换时间段）
        /// </summary>
        public void RemoveLifeTask(EPlayerEvtLifeRange range)
        {
            // Copies are iterated because GiveUp changes both lists. Tasks without a player event
            // are never removed, and waiting ids not in taskDic stay in the list.
            foreach (Task task in tasks.ToArray())
            {
                if (task.evt != null && task.evt.lifeRange == range)
                {
                    GiveUp(task);
                }
            }
            foreach (int id in taskNextList.ToArray())
            {
                if (taskDic.TryGetValue(id, out Task task) && task.evt != null && task.evt.lifeRange == range)
                {
                    taskNextList.Remove(id);
                }
            }
        }

        /// <summary>
        /// 放弃动态流程（销毁地图时）：当前完成中的动态流程和它的后续保留，演出结束后还要接着执行
        /// </summary>
        public void RemoveTempTask()
        {
            HashSet<int> keepSet = new HashSet<int>();
            if (currentTask != null)
            {
                // Breadth-first from currentTask, following only ids above tempTaskIdStart, so
                // dynamic tasks reached only through a configured task are not kept; currentTask
                // itself is kept even if it is configured.
                Queue<Task> queue = new Queue<Task>();
                queue.Enqueue(currentTask);
                keepSet.Add(currentTask.tid);
                while (queue.Count > 0)
                {
                    foreach (int id in queue.Dequeue().next)
                    {
                        if (id > tempTaskIdStart && keepSet.Add(id) && taskDic.TryGetValue(id, out Task nextTask))
                        {
                            queue.Enqueue(nextTask);
                        }
                    }
                }
            }

            // Ids up to and including tempTaskIdStart are never touched. Example: currentTask
            // 10000003 with next ids 10000004 and 2001 keeps 10000003 and 10000004; other dynamic
            // tasks are given up, taken off the waiting list and dropped from taskDic, while 2001
            // stays as it is.
            foreach (Task task in tasks.ToArray())
            {
                if (task.tid > tempTaskIdStart && !keepSet.Contains(task.tid))
                {
                    GiveUp(task);
                }
            }
            taskNextList.RemoveAll(id => id > tempTaskIdStart && !keepSet.Contains(id));
            foreach (int id in taskDic.Keys.ToArray())
            {
                if (id > tempTaskIdStart && !keepSet.Contains(id))
                {
                    taskDic.Remove(id);
                }
            }
        }
    }
}

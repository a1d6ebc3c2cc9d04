/*
 * Static registry that maps PlayerEvent keys to multicast Action handlers and decides which
 * handler runs. AddObserver and RemoveObserver combine or split delegates per key, and they also
 * track the tasks for character 2 with the 小表情 icon, which drive showToriEventTip and the ShiLing
 * view. ExecuteEventWithCheck resolves a key through CheckEventEffective, trying the exact map
 * first and then the map-less key. ExecuteEventNoCheck then picks one NormalTask handler by weight
 * and flowId, or falls back to the whole chain. The registry also holds the single current
 * InteractiveEvent, and Clear resets all of this state.
 */
using Stars;
using System;
using System.Collections.Generic;
using UnityEngine;
using static LORVETRO.NormalTask;

namespace LORVETRO
{
    /// <summary>
    /// 玩家事件监听器，用于可监听玩家动作的事件
    /// 通过类FTCharacterEvents发起事件调用，通过类NormalTask的后补利用事件监听器的逻辑条件调整执行
    /// 通过类UIBattleMainPresenter自动调用清空逻辑，而不是NormalTask的前补干预内容
    /// </summary>
    public class PlayerEventListener
    {
        /// <summary>
        /// 事件监听登记中心--具有互动性,需要通过接近才触发的事件
        /// </summary>
        public static Dictionary<PlayerEvent, Action> funcDic = new Dictionary<PlayerEvent, Action>();

        /// <summary> 当前事件（互动UI）--囧虫与玩家逐渐接近时便可触发事件，所以互动效果碰撞体较大 </summary>
        private static InteractiveEvent currentEvent = null;

        /// <summary> 显示统领的菱形特效 </summary>
        public static bool showToriEventTip = false;

        /// <summary> 统领任务记录 </summary>
        private static List<Task> toriEventList = new List<Task>();

        /// <summary> 清理整个监听队列 </summary>
        public static void Clear()
        {
            funcDic.Clear();
            toriEventList.Clear();
            currentEvent = null;
            showToriEventTip = false;
        }

        /// <summary> 获取当前事件 </summary>
        public static InteractiveEvent GetCurrentEvent()
        {
            return currentEvent;
        }

        /// <summary> 设置当前事件 </summary>
        public static void SetCurrentEvent(InteractiveEvent evt)
        {
            currentEvent = evt;

            // In mobile mode, every change of the current event sends CV_ETC_REFRESH_INTERACTIVE.
            if (FTConfig.MobileMode)
                Game.Get().SendNotification("CV_ETC_REFRESH_INTERACTIVE");
        }

        /// <summary> 触发当前事件 </summary>
        public static void TriggerCurrentEvent()
        {
            // Calls straight through, so a current event must be set; HasCurrentEvent reports
            // whether one is, and ExitCurrentEvent has the same requirement.
            currentEvent.Trigger();
        }

        /// <summary> 退出当前事件 </summary>
        public static void ExitCurrentEvent()
        {
            currentEvent.Exit();
        }

        /// <summary> 针对站离带提示目标不同舍弃相同离开队列 </summary>
        public static bool EqualCurrentEvent(SceneTriggerEvent triggerEvent)
        {
            // True only when the current prompt belongs to this very trigger.
            return currentEvent != null && currentEvent.sceneTriggerEvent == triggerEvent;
        }

        /// <summary> 是否当前有可以触发的事件 </summary>
        public static bool HasCurrentEvent()
        {
            return currentEvent != null;
        }

        /// <summary> 增加监听事件--根据玩家动作触发有关NPC的事件 </summary>
        public static void AddObserver(PlayerEvent pe, Action a)
        {
            // The first handler for a key is stored as it is; later ones are chained with
            // Delegate.Combine, so one key can hold several tasks.
            if (!funcDic.ContainsKey(pe))
            {
                funcDic.Add(pe, a);
            }
            else
            {
                funcDic[pe] = (Action)Delegate.Combine(funcDic[pe], a);
            }

            //统领交互事件监听列表更新
            if (pe.characterId == 2 && pe.iconType == EInteractiveIconType.小表情)
            {
                NormalTask task = a.Target as NormalTask;
                toriEventList.Add(task);
                CheckToriEventTip();
            }
        }

        public static void RemoveObserver(PlayerEvent pe, Action a)
        {
            if (funcDic.ContainsKey(pe))
            {
                // Delegate.Remove drops the last matching occurrence. When nothing is left, the
                // key itself is removed, so ContainsKey stays accurate for the lookups below.
                funcDic[pe] = (Action)Delegate.Remove(funcDic[pe], a);
                if (funcDic[pe] == null)
                {
                    funcDic.Remove(pe);
                }
            }

            if (pe.characterId == 2 && pe.iconType == EInteractiveIconType.小表情)
            {
                NormalTask task = a.Target as NormalTask;
                toriEventList.Remove(task);
                CheckToriEventTip();
            }
        }

        public static void CheckToriEventTip()
        {
            // The flag becomes true as soon as one tracked task is for the current map or for map
            // 0, passes CheckPre and is not a loop task. After that, the ShiLing view refreshes
            // its tip if it exists.
            showToriEventTip = false;
            foreach (Task task in toriEventList)
            {
                PlayerEvent pe = task.evt;
                if (pe.map == MapMgr.nowMapId || (int)pe.map == 0)
                {
                    if (task.CheckPre(true).result)
                    {
                        if (!task.loop)
                        {
                            showToriEventTip = true;
                            break;
                        }
                    }
                }
            }
            
            ShiLing shiLingView = SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;

            if (shiLingView != null)
                shiLingView.DisplayEventTip();
        }

        /// <summary>
        /// 查询事件(方法TEST可用) -- 以180度为界线的两个方向的范围动作
        /// </summary>
        public static Action GetEvent(PlayerEvent pe)
        {
            if (funcDic.ContainsKey(pe))
            {
                return funcDic[pe];
            }

            return null;
        }

        /// <summary> 角色事件执行的入口 -- 丢失目标时允许直接播放阻挡动画 供switch_select方法缓冲用于 </summary>
        public static void ExecuteEventWithCheck(EGameMap eGameMap, int eCharacter, EPlayerEvent ePlayerEvent)
        {
            //判断PlayCharacterEvents的事件对应角编号的PE
            PlayerEvent checkNewPe = CheckEventEffective(new PlayerEvent(eGameMap, eCharacter, ePlayerEvent));//唯一入口
            // A null result means neither the exact-map key nor the map-less key has an acceptable
            // handler, and nothing runs.
            if (checkNewPe != null)
            {
                // For 碰撞开始 events, the hero turns to the NPC, the fade movie starts and the event
                // runs 0.5 s later through TimerService. Other event types run at once.
                if (checkNewPe.playerEvent == EPlayerEvent.碰撞开始) // 当角色属于碰撞触发事件类型时(比如彭格斯犬会阻挡角色行动)
                {
                    //由游戏对象体转换为事件组件对应角
                    Character NPC = GameFacade.GetMapMgr().FoundCharacter(eCharacter);
                    SingletonMonoBehaviour<PlayerService>.Instance.Hero.FaceToCharacter(NPC);

                    GameFacade.GetEventMgr().PlayMovie("事件/淡入淡出");
                    SingletonMonoBehaviour<TimerService>.Instance.RunDeday(0.5f, () => { ExecuteEventNoCheck(checkNewPe); });
                    return;
                }
                else
                    ExecuteEventNoCheck(checkNewPe);
            }
        }

        /// <summary>
        /// 角色事件执行的具体方法
        /// 任务触发入口
        ///具体任务执行-播放用于
        /// </summary>
        public static void ExecuteEventNoCheck(PlayerEvent pe)
        {
            if (!funcDic.ContainsKey(pe)) return;

            //没有执行对话 但是有三个任务 则优先执行pe匹配任务 然后优先执行1-9章的任务
            System.Delegate[] delegates = funcDic[pe].GetInvocationList();
            System.Delegate target_d = null;

            System.Delegate second_d = null;

            // With a single handler the selection is skipped, and that handler is invoked through
            // the whole chain.
            if (delegates.Length > 1)
            {
                int last_first_weight = -1;
                int last_second_weight = -1;
                System.Delegate last_first_d = null;
                System.Delegate last_second_d = null;

                //筛选出1-9章优先权最高,以及创建任务优先权最高 {创建顺序或也是优先权}
                foreach (System.Delegate d in delegates)
                {
                    // Only NormalTask handlers compete. A task passes when it has no conditions or
                    // when CheckPre succeeds; a failing task is never picked here.
                    if (d.Target.GetType() == typeof(NormalTask))
                    {
                        NormalTask task = d.Target as NormalTask;
                        //如果有事件可以播放就不需要显示小闪电 优先级由获取前置判断来做
                        bool pass = false;
                        if (task.conditionList.Count > 0)
                        {
                            if (task.CheckPre(true).result)
                                pass = true;    // 条件满足可执行
                        }
                        else
                            pass = true;    // 无前提条件直接允许执行

                        if (pass)
                        {
                            // Tasks with a tid above TrackFlow.tempTaskIdStart skip the weighting.
                            // The last passing one in invocation order, which is the most recently
                            // added, is kept in second_d.
                            if (task.tid > TrackFlow.tempTaskIdStart)
                            {
                                second_d = d; // 如果优先级相同，后创任务执行优先级高
                                continue;
                            }
                            else
                            {
                                // The other passing tasks are split at flowId 9000, and the
                                // highest weight wins in each group. On equal weight the earlier
                                // handler stays, because the comparison is strict.
                                if (task.flowId < 9000)
                                {
                                    if (task.weight > last_first_weight)
                                    {
                                        last_first_d = d;
                                        last_first_weight = task.weight;
                                    }
                                }
                                else
                                {
                                    if (task.weight > last_second_weight)
                                    {
                                        last_second_d = d;
                                        last_second_weight = task.weight;
                                    }
                                }
                            }
                        }
                    }
                }

                // The flowId-below-9000 winner is chosen unless the other group's weight is
                // strictly higher; for example, weights 5 and 5 pick the first group, while 5 and
                // 6 pick the second. If neither group had a passing task, target_d ends up null.
                if (last_first_weight < last_second_weight)
                    target_d = last_second_d;
                else
                    target_d = last_first_d;
            }

            // The fallback order is the weighted winner, then the newest temporary task, then the
            // whole chain, which runs every handler registered for the key.
            if (target_d != null)
            {
                target_d.DynamicInvoke();
            }
            else if (second_d != null)
            {
                second_d.DynamicInvoke();
            }
            else
            {
                funcDic[pe]();
            }
        }

        /// <summary>
        /// 角色事件存在性检查入口 - 示例点击
        /// 确保先编写了对应的事件，StatusManager中InGame是表现层，Loading是逻辑处理
        /// 【注】一般性需求尽量匹配地图，特殊类型事件不要求匹配地图，只要求玩家角色匹配，囧虫角色匹配，以及事件类别匹配
        /// </summary>
        public static PlayerEvent CheckEventEffective(EGameMap eGameMap, int eCharacter, EPlayerEvent ePlayerEvent)
        {
            return CheckEventEffective(new PlayerEvent(eGameMap, eCharacter, ePlayerEvent));
        }

        /// <summary> 角色事件存在性检查方法 - 用于角色到达角色播放被阻挡的言语 </summary>
        private static PlayerEvent CheckEventEffective(PlayerEvent pe)
        {
            // Candidate keys arrive exact map first and map None second, and the first acceptable
            // one is returned.
            foreach (PlayerEvent newPe in CheckEventExist(pe))
            {
                System.Delegate[] delegates = funcDic[newPe].GetInvocationList();

                if (delegates.Length > 0)
                {
                    foreach (System.Delegate d in delegates)
                    {
                        // Handlers that are not NormalTask are skipped. The first NormalTask
                        // decides for its key unless its conditions fail with murmur type 未知, in
                        // which case the next handler is examined. A task that fails with any
                        // other murmur type still returns the key, so its blocked line can be
                        // played.
                        if (d.Target.GetType() == typeof(NormalTask))
                        {
                            NormalTask task = d.Target as NormalTask;
                            if (task.conditionList.Count > 0)
                            {
                                TaskPreResult tpr = task.CheckPre(true);
                                //存在事件任务,但不满足条件且无被阻挡的对话
                                if (!tpr.result && tpr.murmurType == ETaskPreResultMurmurType.未知)
                                {
                                    continue;
                                }
                                return newPe;
                            }
                            return newPe;
                        }
                    }
                }
            }

            //没有对应事件，组合创建对应触发事件：囧虫和玩家远离了，玩家的对应方向被阻挡
            return null;
        }

        /// <summary> 检查事件问题 编辑器模式用于检查是否存在事件问题，Runtime模式用于检查是否存在原生事件问题 </summary>
        private static List<PlayerEvent> CheckEventExist(PlayerEvent pe)
        {
            List<PlayerEvent> pes = new List<PlayerEvent>();
            if (funcDic.ContainsKey(pe))
            {
                // Returns the key instance stored in the dictionary, not the probe built by the
                // caller.
                pes.Add(GetKey(pe));
            }

            //查询是否为非跳转类型，任意地图执行则丢失map查询
            PlayerEvent p2 = new PlayerEvent(EGameMap.None, pe.characterId, pe.playerEvent);
            // The EGameMap.None key covers events registered to run on any map.
            if (funcDic.ContainsKey(p2))
            {
                pes.Add(GetKey(p2));
            }

            return pes;
        }

        /// <summary> 获取玩家事件 </summary>
        private static PlayerEvent GetKey(PlayerEvent pe)
        {
            // Linear scan over the keys with Equals; returns null if nothing matches.
            foreach (PlayerEvent pk in funcDic.Keys)
            {
                if (pk.Equals(pe))
                    return pk;
            }

            return null;
        }
    }
}

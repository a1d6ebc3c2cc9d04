using System.Collections;
using System.Collections.Generic;
using Stars;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LORVETRO.Tests
{
    // 框架：状态机、表格、存档、计时（在本进程内，跑 Unity 替身的帧循环）
    public class FrameworkTests
    {
        class Step : GameState
        {
            public string next;
            public string onEvent;
            public List<string> log;
            public string name;

            public override void start() { log.Add("start " + name); }
            public override void over() { log.Add("over " + name); }
            public override string update(float d) { return next; }
            public override string postEvent(FSMEvent_C evt) { return evt.name == "go" ? onEvent : null; }
        }

        [Fact]
        public void StateMachineMovesOnReturnedNamesAndEvents()
        {
            List<string> log = new List<string>();
            FSM_C fsm = new FSM_C();
            fsm.addState("Game", new Step { name = "Game", log = log }, null);
            fsm.addState("Init", new Step { name = "Init", log = log, next = "Load" }, "Game");
            fsm.addState("Load", new Step { name = "Load", log = log, onEvent = "Login" }, "Game");
            fsm.addState("Login", new Step { name = "Login", log = log }, "Game");
            fsm.init("Init");
            fsm.update(0.1f);
            fsm.postEvt(new FSMEvent_C("other"));
            fsm.postEvt(new FSMEvent_C("go"));
            Assert.Equal(new[] { "start Game", "start Init", "over Init", "start Load", "over Load", "start Login" }, log);
        }

        [Fact]
        public void TablesGiveRowsByIdAndNullForMissingIds()
        {
            Boot();
            ItemTable item = TableService.GetItemTable(8u);
            Assert.NotNull(item);
            Assert.Equal(8u, item.id);
            Assert.Same(item, ConfigDataManager.GetDataById<ItemTable>(8u));
            Assert.Null(TableService.GetItemTable(999999u));
        }

        [Fact]
        public void SaveDataReadsBackWithItsOpenData()
        {
            Boot();
            SaveData save = SingletonMonoBehaviour<SaveService>.Instance.GetSaveNew();
            save.openData.openTimeStop = true;
            save.openData.AddOpenKey(EOpenKey.关闭沼泽毒气);
            Assert.True(FTConfig.ExportSaveData(save, "Manual"));
            SaveData read = FTConfig.ImportSaveData<SaveData>("Manual");
            Assert.True(read.openData.openTimeStop);
            Assert.True(read.openData.CheckOpenKey(EOpenKey.关闭沼泽毒气));
            Assert.False(read.openData.CheckOpenKey(EOpenKey.关闭总统府关卡1敌人));
            Assert.Null(FTConfig.ImportSaveData<SaveData>("NoSuchSave"));
        }

        class Waiter : MonoBehaviour
        {
            public bool done;
            public IEnumerator Wait()
            {
                yield return SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.5f);
                done = true;
            }
        }

        [Fact]
        public void TimerWaitStandsStillDuringTimeStop()
        {
            Boot();
            Waiter w = new GameObject("waiter").AddComponent<Waiter>();
            w.StartCoroutine(w.Wait());
            FTConfig.stopTimeFlag = true;
            Host.Run(60);
            Assert.False(w.done);
            FTConfig.stopTimeFlag = false;
            Host.Run(40);
            Assert.True(w.done);
        }

        static Game s_Game;

        // 本进程内只启动一次：主对象挂 FTMain 和 FTGame，跑到标题
        static Game Boot()
        {
            if (s_Game == null)
            {
                GameRun.InProcess();
                Boot_Start();
                Host.Run(120);
                s_Game = Game.Get();
            }
            return s_Game;
        }

        static void Boot_Start()
        {
            global::Boot.Start();
        }
    }
}

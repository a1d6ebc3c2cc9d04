using System.Collections;
using Stars;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LORVETRO.Tests
{
    // 框架：计时（在本进程内，跑 Unity 替身的帧循环）
    public class FrameworkTests
    {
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
            // After 60 frames with the flag set, the 0.5 s wait must still be pending. The 40
            // frames after clearing the flag must finish it.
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
            // s_Game caches the first boot, so later calls return the same game without running
            // frames again.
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
            // global:: reaches the top-level Boot class, because inside this class the name Boot
            // means the static method above.
            global::Boot.Start();
        }
    }
}

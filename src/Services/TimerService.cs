/*
 * Groups the game's timing helpers on a singleton MonoBehaviour: pause control through
 * Time.timeScale, coroutine waits and delays, and a list of Timer objects advanced in Update. A
 * pause halts everything here that runs on scaled time, including the timers. Among these helpers,
 * only WaitWithTimeStop also reads the time-stop flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 计时服务：延时执行、协程等待与定时器
    /// 暂停（打开菜单等界面）：Time.timeScale 为 0，游戏时间停止；时停：FTConfig.stopTimeFlag
    /// </summary>
    public class TimerService : SingletonMonoBehaviour<TimerService>
    {
        /// <summary>
        /// 游戏是否暂停
        /// </summary>
        public static bool IsPause { get; private set; }

        private readonly List<Timer> timers = new List<Timer>();

        /// <summary>
        /// 游戏暂停/恢复
        /// </summary>
        public void GamePause(bool pause)
        {
            IsPause = pause;
            // Resuming sets timeScale back to exactly 1, whatever its value was before pausing.
            Time.timeScale = pause ? 0f : 1f;
        }

        /// <summary>
        /// 是否处于时停中
        /// </summary>
        public bool IsTimeStop()
        {
            return FTConfig.stopTimeFlag;
        }

        /// <summary>
        /// 等待游戏时间，时停与暂停期间不计时
        /// </summary>
        public IEnumerator WaitWithTimeStop(float time)
        {
            float count = 0f;
            while (count < time)
            {
                // Yields before counting, so any positive time waits at least one frame, and the
                // frame in which the coroutine starts is not counted.
                yield return null;
                if (!IsPause && !IsTimeStop())
                {
                    count += Time.deltaTime;
                }
            }
        }

        /// <summary>
        /// 等待游戏时间，时停期间照常计时
        /// </summary>
        public WaitForSeconds WaitTime(float time)
        {
            // Uses scaled time, so this wait halts while paused but keeps running during a time
            // stop.
            return new WaitForSeconds(time);
        }

        /// <summary>
        /// 延时执行
        /// </summary>
        public void RunDeday(float time, Action action)
        {
            StartCoroutine(IERunDelay(time, action));
        }

        private IEnumerator IERunDelay(float time, Action action)
        {
            yield return new WaitForSeconds(time);
            // The delay is in scaled time, so a pause postpones the action.
            action();
        }

        /// <summary>
        /// 经过 time 秒（真实时间，声音不受暂停影响）后销毁物体
        /// </summary>
        public void DestroyGo(GameObject go, float time)
        {
            StartCoroutine(IEDestroyGo(go, time));
        }

        private IEnumerator IEDestroyGo(GameObject go, float time)
        {
            yield return new WaitForSecondsRealtime(time);
            Destroy(go);
        }

        /// <summary>
        /// 生成定时器：每隔 interval 秒触发一次 tick，调用 Run 后开始
        /// </summary>
        public Timer GenerateTimer(float interval)
        {
            Timer timer = new Timer(interval);
            timers.Add(timer);
            return timer;
        }

        public void RemoveTimer(Timer timer)
        {
            // Stopping first marks the timer finished, so Advance reports it as done even if
            // something still holds a reference to it.
            timer.Stop();
            timers.Remove(timer);
        }

        private void Update()
        {
            float deltaTime = Time.deltaTime;
            // Iterates over a copy so tick callbacks may add or remove timers during the loop.
            // Timers advance on scaled deltaTime and are dropped once Advance reports them
            // finished.
            foreach (Timer timer in timers.ToArray())
            {
                if (timer.Advance(deltaTime))
                {
                    timers.Remove(timer);
                }
            }
        }
    }
}

/*
 * Tracks elapsed time for one repeating or one-shot callback. TimerService feeds it each frame's
 * deltaTime through Advance, and the return value tells the service when to drop it.
 */
using System;

namespace LORVETRO
{
    /// <summary>
    /// 定时器：由 TimerService.GenerateTimer 生成，TimerService.Update 驱动
    /// </summary>
    public class Timer
    {
        /// <summary>
        /// 每个间隔触发一次
        /// </summary>
        public Action tick;
        /// <summary>
        /// 循环触发，否则触发一次后结束
        /// </summary>
        public bool Isloop;

        private readonly float interval;
        private float count;
        private bool running;
        private bool finished;

        public Timer(float interval)
        {
            this.interval = interval;
        }

        public void Run()
        {
            count = 0f;
            running = true;
        }

        internal void Stop()
        {
            running = false;
            finished = true;
        }

        /// <summary>
        /// 计时，返回 true 表示定时器已结束
        /// </summary>
        internal bool Advance(float deltaTime)
        {
            if (finished)
            {
                return true;
            }
            if (!running)
            {
                return false;
            }
            count += deltaTime;
            // Leftover time carries over, and several intervals can fire in one call: with
            // interval 0.5, looping, a deltaTime of 1.2 ticks twice and keeps 0.2. A one-shot
            // timer calls Stop before its tick, so the loop exits after that single tick.
            while (running && count >= interval)
            {
                count -= interval;
                if (!Isloop)
                {
                    Stop();
                }
                if (tick != null)
                {
                    tick();
                }
            }
            return finished;
        }
    }
}

/*
 * Millisecond accumulator that fills toward period and then stays capped there.
 */
namespace Stars
{
    // 计时器（毫秒）：counter 累加到 period 即满
    public class Counter
    {
        public uint period;
        public uint counter;
        public bool pause;

        // 累加时间，满时返回 true；暂停时不累加
        public bool IncCounter(uint delta)
        {
            // While paused it returns false, even if the counter is already full.
            if (pause)
            {
                return false;
            }
            counter += delta;
            if (counter >= period)
            {
                // Capped so that IsFull stays true. Example: period 1000, counter 900 and delta
                // 200 give 1000 and return true.
                counter = period;
                return true;
            }
            return false;
        }

        public bool IsFull()
        {
            return counter >= period;
        }

        // full 为 true 时直接置满，否则清零
        public void Reset(bool full)
        {
            counter = full ? period : 0u;
        }
    }
}

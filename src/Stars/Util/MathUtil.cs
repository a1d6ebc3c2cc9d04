/*
 * Converts between float and 16.16 fixed point, and clamps a float in place.
 */
namespace Stars
{
    public static class MathUtil
    {
        // 16.16 定点数
        private const float Fix16One = 65536f;

        public static int FloatToFix16(float value)
        {
            // The cast truncates toward zero: 1.5 gives 98304. Values must stay within about
            // ±32768 to fit in an int.
            return (int)(value * Fix16One);
        }

        public static float Fix16ToFloat(int value)
        {
            return value / Fix16One;
        }

        public static void Clamp(ref float value, float min, float max)
        {
            if (value < min)
            {
                value = min;
            }
            else if (value > max)
            {
                value = max;
            }
        }
    }
}

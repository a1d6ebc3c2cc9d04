// Stand-in for UnityEngine.Random (one System.Random for the whole game, with a fixed seed: a run repeats with the same input).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random(1);

        // 0 to 1, both included
        public static float value => (float)(rng.Next(0, 0x1000001) / (double)0x1000000);

        // min included, max excluded (max below min: max excluded on the other side)
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive > minInclusive)
            {
                return rng.Next(minInclusive, maxExclusive);
            }
            if (maxExclusive < minInclusive)
            {
                return minInclusive - rng.Next(0, minInclusive - maxExclusive);
            }
            return minInclusive;
        }

        // both ends included
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }
    }
}

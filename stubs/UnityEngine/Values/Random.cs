// Stand-in for UnityEngine.Random: one seeded generator for the whole program.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random(0);

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
        }

        // Max excluded; equal bounds return min; reversed bounds give (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return generator.Next(minInclusive, maxExclusive);
            }
            if (minInclusive > maxExclusive)
            {
                return minInclusive - (int)(generator.NextDouble() * ((long)minInclusive - maxExclusive));
            }
            return minInclusive;
        }
    }
}

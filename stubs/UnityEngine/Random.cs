// Stand-in for UnityEngine: random numbers from one static System.Random, reseeded by InitState.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _generator = new System.Random();

        public static void InitState(int seed)
        {
            _generator = new System.Random(seed);
        }

        // Inclusive of both 0 and 1, as in Unity.
        public static float value => _generator.Next(0, (1 << 24) + 1) / (float)(1 << 24);

        // Max is exclusive; an empty range returns min.
        public static int Range(int minInclusive, int maxExclusive) =>
            minInclusive < maxExclusive ? _generator.Next(minInclusive, maxExclusive) : minInclusive;

        // Both ends inclusive.
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * value;
    }
}

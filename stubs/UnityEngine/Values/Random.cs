// Stand-in for the Unity engine's Random (UnityEngine).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        // The engine seeds it as it starts: from $GAME_RANDOM_SEED when that is a number (the same draws on every
        // start), else from the clock.
        internal static void Reset()
        {
            rng = int.TryParse(System.Environment.GetEnvironmentVariable("GAME_RANDOM_SEED"), out int seed) ? new System.Random(seed) : new System.Random();
        }

        // 0..1, both ends included.
        public static float value => (float)(rng.Next(0x1000001) / (double)0x1000000);

        // Float range: max is included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // Int range: max is excluded; an empty range returns min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }
            return rng.Next(minInclusive, maxExclusive);
        }

        // Uniformly distributed rotation.
        public static Quaternion rotation
        {
            get
            {
                double u1 = rng.NextDouble(), u2 = rng.NextDouble() * 2 * System.Math.PI, u3 = rng.NextDouble() * 2 * System.Math.PI;
                double a = System.Math.Sqrt(1 - u1), b = System.Math.Sqrt(u1);
                return new Quaternion((float)(a * System.Math.Sin(u2)), (float)(a * System.Math.Cos(u2)),
                    (float)(b * System.Math.Sin(u3)), (float)(b * System.Math.Cos(u3)));
            }
        }
    }
}

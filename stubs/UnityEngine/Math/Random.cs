// Stand-in for UnityEngine: Random, real maths.

namespace UnityEngine
{
    public static class Random
    {
        // 2^24 steps gives every float in [0, 1] on an even grid, both ends included.
        private const long UnitSteps = 1L << 24;

        private static readonly object Gate = new object();
        private static System.Random generator = new System.Random();

        /// <summary>
        /// The same seed gives other numbers here than in Unity, which uses its own generator.
        /// </summary>
        public static void InitState(int seed)
        {
            lock (Gate)
            {
                generator = new System.Random(seed);
            }
        }

        // A number in [0, 1], both ends included.
        public static float value
        {
            get
            {
                long step;
                lock (Gate)
                {
                    step = generator.NextInt64(0, UnitSteps + 1);
                }
                return (float)((double)step / UnitSteps);
            }
        }

        // min is included, max is not; when min == max, min is returned; when min > max, the result is in (max, min].
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            lock (Gate)
            {
                if (min < max)
                {
                    return generator.Next(min, max);
                }
                return (int)generator.NextInt64((long)max + 1, (long)min + 1);
            }
        }

        // Both ends included.
        public static float Range(float min, float max)
        {
            float result = min + (max - min) * value;
            float low = min < max ? min : max;
            float high = min < max ? max : min;
            return Mathf.Clamp(result, low, high);
        }
    }
}

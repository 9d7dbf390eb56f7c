// Stand-in for UnityEngine.Random: a seedable generator (int Range excludes max, float Range includes it).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static int s_Seed = Environment.TickCount;
        static System.Random s_Rng = new System.Random(s_Seed);

        // Setting the seed restarts the sequence.
        public static int seed
        {
            get { return s_Seed; }
            set { s_Seed = value; s_Rng = new System.Random(value); }
        }

        // A float in [0, 1], both ends included.
        public static float value { get { return s_Rng.Next(0, 16777217) / 16777216f; } }

        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            return min < max ? (int)s_Rng.NextInt64(min, max) : (int)s_Rng.NextInt64((long)max + 1, (long)min + 1);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}

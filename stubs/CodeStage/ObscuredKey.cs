// Stand-in for the Anti-Cheat Toolkit plug-in's key generation: a random key for each obscured value.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    internal static class ObscuredKey
    {
        // Its own generator, so that hiding values never shifts the game's UnityEngine.Random sequence.
        private static readonly Random s_random = new Random();

        public static int NextInt()
        {
            return s_random.Next(1, int.MaxValue);
        }

        public static long NextLong()
        {
            return s_random.NextInt64(1, long.MaxValue);
        }
    }
}

// Stand-in for Unity's Random (UnityEngine): Unity's ranges (int max exclusive, float max inclusive)
// over System.Random; Random.InitState makes a run repeatable.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random sRandom = new System.Random();

        /// <summary>Reseeds the generator, so the same seed gives the same sequence.</summary>
        public static void InitState(int seed) { sRandom = new System.Random(seed); }

        /// <summary>[min, max) for min &lt; max; min when they are equal; (max, min] when min &gt; max.</summary>
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return (int)(min + (long)(sRandom.NextDouble() * ((long)max - min)));
            return (int)(min - (long)(sRandom.NextDouble() * ((long)min - max)));
        }

        /// <summary>Between min and max, both included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>Between 0 and 1, both included.</summary>
        public static float value => (float)(sRandom.Next(0, 0x1000001) / (double)0x1000000);

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    var v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }
}

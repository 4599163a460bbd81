// Stand-in for Unity's Random (UnityEngine): Unity's int range (max exclusive) over System.Random;
// Random.InitState makes a run repeatable.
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
    }
}

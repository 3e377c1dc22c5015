// Stand-in for UnityEngine.Random: one seedable generator for the whole game.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        // Both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)(rng.Next() / (double)(int.MaxValue - 1));
        }

        // max excluded; min when the range is empty.
        public static int Range(int min, int max)
        {
            return max > min ? rng.Next(min, max) : min;
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    float s = v.sqrMagnitude;
                    if (s > 1e-4f && s <= 1)
                    {
                        return v / Mathf.Sqrt(s);
                    }
                }
            }
        }
    }
}

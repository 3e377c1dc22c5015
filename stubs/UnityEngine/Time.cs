// Stand-in for UnityEngine.Time: scaled and unscaled frame time and the fixed step.
namespace UnityEngine
{
    public static class Time
    {
        private static float frameDelta;
        internal static bool inFixedStep;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        internal static void BeginFrame(float unscaled)
        {
            frameCount++;
            unscaledDeltaTime = unscaled;
            unscaledTime += unscaled;
            // No cap like Unity's Time.maximumDeltaTime: a long frame passes its full length,
            // scaled by timeScale.
            frameDelta = unscaled * timeScale;
            time += frameDelta;
        }

        internal static void Clear()
        {
            time = unscaledTime = unscaledDeltaTime = frameDelta = 0;
            frameCount = 0;
            timeScale = 1;
        }
    }
}

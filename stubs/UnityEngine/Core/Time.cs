// Stand-in for the Unity engine: Time. Each frame advances a fixed step (1/50 s), scaled by timeScale.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's wall-clock timing, realtimeSinceStartup and unscaledDeltaTime advance only by
    /// the fixed step in BeginFrame. smoothDeltaTime applies no smoothing, and maximumDeltaTime,
    /// maximumParticleDeltaTime and captureFramerate are stored but never read.
    /// </summary>
    public static class Time
    {
        internal const float Step = 0.02f;
        static float scale = 1f;
        static float fixedAccumulator;
        static float levelLoadTime;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float maximumParticleDeltaTime { get; set; } = 0.03f;
        public static int captureFramerate { get; set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Mathf.Max(0f, value); }
        }

        public static float deltaTime
        {
            get { return Engine.InFixedUpdate ? fixedDeltaTime : Step * scale; }
        }

        public static float unscaledDeltaTime
        {
            get { return Step; }
        }

        public static float smoothDeltaTime
        {
            get { return deltaTime; }
        }

        public static float fixedUnscaledDeltaTime
        {
            get { return fixedDeltaTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return unscaledTime; }
        }

        public static float timeSinceLevelLoad
        {
            get { return time - levelLoadTime; }
        }

        internal static void BeginFrame()
        {
            frameCount++;
            time += Step * scale;
            unscaledTime += Step;
            fixedAccumulator += Step * scale;
        }

        internal static bool NextFixedStep()
        {
            if (fixedAccumulator + 0.0001f < fixedDeltaTime)
                return false;
            fixedAccumulator -= fixedDeltaTime;
            fixedTime += fixedDeltaTime;
            return true;
        }

        internal static void OnLevelLoad()
        {
            levelLoadTime = time;
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): time moves only when EngineLoop.Step runs a frame.
namespace UnityEngine
{
    /// <summary>
    /// Advances only through Advance, even realtimeSinceStartup, which in Unity follows the real
    /// clock.
    /// </summary>
    public static class Time
    {
        internal static double exactTime;
        private static double realTime;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        public static float time
        {
            get { return (float)exactTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)realTime; }
        }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            deltaTime = seconds * timeScale;
            realTime += seconds;
            exactTime += deltaTime;
        }
    }
}

// Stand-in for UnityEngine (engine core): frame time, advanced by EngineLoop.Step.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float time { get; private set; }

        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount { get; private set; }

        internal static void Advance(float frameTime)
        {
            unscaledDeltaTime = frameTime;
            // No cap here; Unity limits deltaTime to Time.maximumDeltaTime.
            deltaTime = frameTime * timeScale;
            time += deltaTime;
            frameCount++;
        }
    }
}

// Stand-in for UnityEngine.Time (Unity engine): simulated time advanced by EngineHost's frame loop;
// written from src's callers.
namespace UnityEngine
{
    public sealed class Time
    {
        static double scaledTime, unscaledTime;

        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        /// <summary>Unscaled simulated time since the start (frames run faster than real time).</summary>
        public static float realtimeSinceStartup { get { return (float)unscaledTime; } }

        public static int frameCount { get; private set; }

        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float frameTime)
        {
            frameCount++;
            unscaledDeltaTime = frameTime;
            deltaTime = frameTime * timeScale;
            scaledTime += deltaTime;
            unscaledTime += frameTime;
            time = (float)scaledTime;
        }

        internal static void Reset()
        {
            scaledTime = unscaledTime = 0;
            time = deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}

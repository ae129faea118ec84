// Stand-in for the Unity engine's Time (UnityEngine), advanced by Engine.Step.
namespace UnityEngine
{
    public static class Time
    {
        static float s_timeScale = 1f;

        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float time { get; internal set; }

        public static float unscaledTime { get; internal set; }

        public static float realtimeSinceStartup { get; internal set; }

        public static int frameCount { get; internal set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * s_timeScale;
            time += deltaTime;
            unscaledTime += dt;
            // realtimeSinceStartup moves only by the stepped dt here, not by the wall clock as in
            // Unity.
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            s_timeScale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            unscaledTime = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
        }
    }
}

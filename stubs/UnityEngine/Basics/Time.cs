// Stand-in for Unity's Time (UnityEngine): simulated clock advanced by StandIn.Frame. Not the engine.
using System;

namespace UnityEngine
{
    public static class Time
    {
        private const float DefaultFixedDeltaTime = 0.02f;

        private static float s_FixedDeltaTime = DefaultFixedDeltaTime;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value; }
        }

        // One frame of dt simulated seconds.
        internal static void Advance(float dt)
        {
            // deltaTime takes dt uncapped and realtimeSinceStartup follows simulated time here;
            // Unity caps deltaTime at maximumDeltaTime and counts real seconds.
            deltaTime = dt;
            time += deltaTime;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            frameCount++;
        }

        internal static void Clear()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
            s_FixedDeltaTime = DefaultFixedDeltaTime;
        }
    }
}

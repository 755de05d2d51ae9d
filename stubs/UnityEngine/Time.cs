// Stand-in for Unity's Time and Debug (UnityEngine): game time advanced by the host; log lines printed and kept.
using System;

namespace UnityEngine
{
    public static class Time
    {
        static float dt, udt, t;
        internal static float fixedT;
        internal static bool inFixed;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime => inFixed ? fixedDeltaTime : dt;
        /// <summary>
        /// Unlike Unity, which smooths this value over recent frames, it is the plain deltaTime
        /// here.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float unscaledDeltaTime => udt;
        public static float time => inFixed ? fixedT : t;
        public static int frameCount { get; private set; }

        internal static void Advance(float real)
        {
            frameCount++;
            udt = real;
            // The frame step is not capped here, unlike Unity, which limits deltaTime to
            // maximumDeltaTime.
            dt = real * timeScale;
            t += dt;
        }

        internal static void Reset()
        {
            dt = udt = t = fixedT = 0;
            inFixed = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public static class Debug
    {
        static void Write(string line)
        {
            Console.Out.WriteLine(line);
            Host.Log.Add(line);
        }
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception e) => Write("Exception: " + e);
    }
}

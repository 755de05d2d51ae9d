// Stand-in for Unity's Time and Debug (UnityEngine): game time advanced by the host; log lines printed and kept.
using System;

namespace UnityEngine
{
    public static class Time
    {
        static float dt, udt, t, ut;
        internal static float fixedT;
        internal static bool inFixed;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime => inFixed ? fixedDeltaTime : dt;
        public static float smoothDeltaTime => deltaTime;
        public static float unscaledDeltaTime => udt;
        public static float time => inFixed ? fixedT : t;
        public static float fixedTime => fixedT;
        public static float unscaledTime => ut;
        public static float realtimeSinceStartup => ut;
        public static float timeSinceLevelLoad => t;
        public static int frameCount { get; private set; }

        internal static void Advance(float real)
        {
            frameCount++;
            udt = real;
            ut += real;
            dt = real * timeScale;
            t += dt;
        }

        internal static void Reset()
        {
            dt = udt = t = ut = fixedT = 0;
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
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception e) => Write("Exception: " + e);
        public static void DrawLine(Vector3 a, Vector3 b, Color? color = null, float duration = 0) { }
        public static void DrawRay(Vector3 a, Vector3 dir, Color? color = null, float duration = 0) { }
        public static void Assert(bool condition, object message = null) { if (!condition) LogError("Assertion failed " + message); }
    }
}

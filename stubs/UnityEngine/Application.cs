// Stand-in for Unity's Application, Handheld, Gizmos and immediate-mode GUI (UnityEngine): no device, no drawing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying => true;
        public static void Quit() { Host.QuitRequested = true; Console.Out.WriteLine("(application quit)"); }
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.Out.WriteLine("(vibrate)");
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    /// <summary>OnGUI controls: a Button answers true in the pass after Host.ClickGUI(its label).
    /// A HorizontalSlider answers the value of Host.SlideGUI in the next pass.
    /// The controls of the last pass are kept in Host.GuiLines.</summary>
    public static class GUI
    {
        public delegate void WindowFunction(int id);
        internal static string click;
        internal static float? slide;
        internal static bool inPass;
        static readonly List<string> lines = new List<string>();

        internal static void EndPass()
        {
            click = null;
            slide = null;
            Host.GuiLines.Clear();
            Host.GuiLines.AddRange(lines);
            lines.Clear();
        }
        internal static void Reset() { click = null; slide = null; lines.Clear(); Host.GuiLines.Clear(); }

        public static bool Button(Rect position, string text)
        {
            lines.Add("[" + text + "]");
            if (click != text) return false;
            click = null;
            return true;
        }
        public static void Label(Rect position, string text) => lines.Add(text);
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            if (slide.HasValue) value = Mathf.Clamp(slide.Value, Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue));
            lines.Add("<" + leftValue + " .. " + value + " .. " + rightValue + ">");
            return value;
        }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            lines.Add("== " + text + " ==");
            func(id);
            return clientRect;
        }
        public static void FocusWindow(int windowID) { }
    }

    public static partial class Host
    {
        /// <summary>What the last OnGUI pass showed: labels, "[button]" and "== window ==" lines.</summary>
        public static readonly List<string> GuiLines = new List<string>();
    }
}

// Stand-in for Unity's Input (UnityEngine): mouse, keys and touches as the host sets them, edges per frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Moved exists here, and as the first member it is the phase of a default Touch; Unity
    /// also has Began, Stationary, Ended and Canceled.
    /// </summary>
    public enum TouchPhase { Moved }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>(), setNow = new HashSet<KeyCode>();
        internal static Vector2 mousePos;
        internal static Touch[] touchList = new Touch[0];

        internal static void SetKey(KeyCode k, bool down) { if (down) held.Add(k); else held.Remove(k); }
        internal static void SetMouse(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);

        internal static void BeginFrame()
        {
            heldBefore.Clear();
            heldBefore.UnionWith(setNow);
            setNow.Clear();
            setNow.UnionWith(held);
        }

        internal static void Reset()
        {
            held.Clear(); heldBefore.Clear(); setNow.Clear();
            mousePos = Vector2.zero;
            touchList = new Touch[0];
        }

        public static bool GetKey(KeyCode k) => setNow.Contains(k);
        public static bool GetKeyDown(KeyCode k) => setNow.Contains(k) && !heldBefore.Contains(k);
        public static bool GetKeyUp(KeyCode k) => !setNow.Contains(k) && heldBefore.Contains(k);
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static Vector3 mousePosition => mousePos;
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public struct LayerMask
    {
        int mask;
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int v) => new LayerMask { mask = v };
    }
}

// Replacement for Easy Touch Controls' ETCInput: a stand-in reading the on-screen controls' axes and buttons by name.
using System.Collections.Generic;
using UnityEngine;

public static class ETCInput
{
    internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    internal static readonly HashSet<string> downThisFrame = new HashSet<string>();

    static ETCInput()
    {
        // A press counts for the Updates of the frame that follows it.
        EngineHooks.FrameStep += dt => downThisFrame.Clear();
        EngineHooks.Reset += () => { axes.Clear(); downThisFrame.Clear(); };
    }

    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

    public static bool GetButtonDown(string buttonName) => downThisFrame.Contains(buttonName);
}

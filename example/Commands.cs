using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The typed input of the start, one command a line (design.md, "The start"). Input commands
/// deliver their input and then run one frame, so the game sees it.
/// </summary>
public static class Commands
{
    /// <summary>Runs one line; false when the game should end (quit, or Application.Quit).</summary>
    public static bool Run(string line)
    {
        int hash = line.IndexOf('#');
        if (hash >= 0) line = line.Substring(0, hash);
        line = line.Trim();
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return true;
        Console.WriteLine("> " + line);
        string arg = a.Length > 1 ? a[1] : "";
        switch (a[0].ToLowerInvariant())
        {
            case "wait":
                Host.Run(F(arg));
                break;
            case "move":
                Each<ETCJoystick>(j => j.Move(F(arg), F(a.Length > 2 ? a[2] : "0")));
                Host.Frame();
                break;
            case "release":
                Each<ETCJoystick>(j => j.Release());
                Host.Frame();
                break;
            case "press":
                var button = Find<ETCButton>(b => (b.axisName == "" ? b.name : b.axisName) == arg);
                if (button != null) button.Press();
                Host.Frame();
                break;
            case "click":
                Click(a, line.Substring(a[0].Length).Trim());
                Host.Frame();
                break;
            case "down":
            case "up":
                var pointer = Find<PointerEvents>(p => p.name == arg);
                if (pointer != null) (a[0] == "down" ? pointer.down : pointer.up).Invoke();
                Host.Frame();
                break;
            case "tap":
                Host.SetMouseButton(0, true);
                Host.Frame();
                Host.SetMouseButton(0, false);
                Host.Frame();
                break;
            case "key":
                Host.SetKey(Key(arg), true);
                Host.Frame();
                Host.SetKey(Key(arg), false);
                Host.Frame();
                break;
            case "keydown":
            case "keyup":
                Host.SetKey(Key(arg), a[0] == "keydown");
                Host.Frame();
                break;
            case "mouse":
                Host.SetMousePosition(new Vector2(F(arg), F(a.Length > 2 ? a[2] : "0")));
                Host.Frame();
                break;
            case "pinch":
                Pinch(F(arg));
                break;
            case "slider":
                var slider = Array.Find(UnityEngine.Object.FindObjectsOfType<Slider>(), s => s.name == arg && Reachable(s));
                if (slider != null) slider.value = F(a.Length > 2 ? a[2] : "0");
                else Host.SlideGUI(F(a.Length > 2 ? a[2] : "0"));   // an OnGUI slider
                Host.Frame();
                break;
            case "load":
                Host.LoadScene(arg);
                Host.Frame();
                break;
            case "screen":
                Screen.Print();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + a[0]);
                break;
        }
        return !Host.QuitRequested;
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static KeyCode Key(string s) { return (KeyCode)Enum.Parse(typeof(KeyCode), s, true); }

    /// <summary>A UI element a touch can reach: every CanvasGroup above it lets touches through.</summary>
    public static bool Reachable(Component c)
    {
        for (Transform t = c.transform; t != null; t = t.parent)
        {
            var g = t.GetComponent<CanvasGroup>();
            if (g != null && (!g.blocksRaycasts || !g.interactable)) return false;
        }
        return true;
    }

    static T Find<T>(Predicate<T> match) where T : Component
    {
        foreach (T c in UnityEngine.Object.FindObjectsOfType<T>())
            if (match(c) && Reachable(c)) return c;
        Console.WriteLine("(nothing to use: " + typeof(T).Name + ")");
        return null;
    }

    static void Each<T>(Action<T> act) where T : Component
    {
        foreach (T c in UnityEngine.Object.FindObjectsOfType<T>()) act(c);
    }

    /// <summary>`click NAME [N]`: the Nth (from 0) active, interactable UI Button named NAME (clones
    /// match without "(Clone)"); with no such Button, the OnGUI button whose label is the rest of the line.</summary>
    static void Click(string[] a, string rest)
    {
        var found = new List<Button>();
        if (a.Length > 1)
            foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
                if ((b.name == a[1] || b.name == a[1] + "(Clone)") && b.interactable && Reachable(b)) found.Add(b);
        int n = a.Length > 2 && int.TryParse(a[2], out int i) ? i : 0;
        if (n < found.Count) found[n].onClick.Invoke();
        else if (Host.GuiLines.Contains("[" + rest + "]")) Host.ClickGUI(rest);
        else Console.WriteLine("(no button " + rest + ")");
    }

    /// <summary>Two fingers moving D pixels apart (negative: closer) over one frame.</summary>
    static void Pinch(float d)
    {
        var c = new Vector2(640, 360);
        var half = new Vector2(100 + Mathf.Max(d, 0f), 0);   // the fingers end at least 200 px apart
        var step = new Vector2(d * 0.5f, 0);
        Host.SetTouches(
            new Touch { fingerId = 0, position = c - half, deltaPosition = -step, phase = TouchPhase.Moved },
            new Touch { fingerId = 1, position = c + half, deltaPosition = step, phase = TouchPhase.Moved });
        Host.Frame();
        Host.SetTouches();
        Host.Frame();
    }
}

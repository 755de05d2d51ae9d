// Replacement for the TypeText package's TypeTextComponentUtility: a stand-in typing a UI Text over time.
using System;
using System.Collections.Generic;
using MovementEffects;
using UnityEngine.UI;

public static class TypeTextComponentUtility
{
    class Typing
    {
        public string full;
        public Action onComplete;
        public CoroutineHandle handle;
    }

    static readonly Dictionary<Text, Typing> typing = new Dictionary<Text, Typing>();

    /// <summary>Types text into label one character each speed seconds (a rich text tag at once), then calls onComplete.</summary>
    public static void TypeText(Text label, string text, float speed, Action onComplete)
    {
        if (typing.TryGetValue(label, out Typing old)) Timing.KillCoroutines(old.handle);
        var t = new Typing { full = text, onComplete = onComplete };
        typing[label] = t;
        t.handle = Timing.RunCoroutine(Type(label, t, speed), label.gameObject);
    }

    static IEnumerator<float> Type(Text label, Typing t, float speed)
    {
        label.text = "";
        for (int i = 0; i < t.full.Length; i++)
        {
            int end = t.full[i] == '<' ? t.full.IndexOf('>', i) : -1;
            if (end > i) i = end;
            label.text = t.full.Substring(0, i + 1);
            yield return Timing.WaitForSeconds(speed);
        }
        Finish(label, t);
    }

    static void Finish(Text label, Typing t)
    {
        typing.Remove(label);
        label.text = t.full;
        t.onComplete?.Invoke();
    }

    /// <summary>True while label is still being typed.</summary>
    public static bool IsSkippable(Text label) => typing.TryGetValue(label, out Typing t) && t.handle.IsRunning;

    /// <summary>Shows the rest of the text at once and calls the callback.</summary>
    public static void SkipTypeText(Text label)
    {
        if (!typing.TryGetValue(label, out Typing t)) return;
        Timing.KillCoroutines(t.handle);
        Finish(label, t);
    }
}

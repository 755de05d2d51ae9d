using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Host side of Unity's EventTrigger: the pointer down/up entries of a UI element (the `down` and
/// `up` commands), e.g. the skill slots and the zoom slider.
/// </summary>
public class PointerEvents : MonoBehaviour
{
    public UnityEvent down = new UnityEvent();
    public UnityEvent up = new UnityEvent();
}

/// <summary>
/// Small helpers the scene builders use to create objects the way a scene file would hold them.
/// </summary>
public static partial class Scenes
{
    /// <summary>Every canvas built (global and per scene); the screen printer walks them.</summary>
    public static readonly List<Transform> Canvases = new List<Transform>();

    public static GameObject Go(string name, Transform parent = null, Vector3 pos = default, bool active = true)
    {
        var g = new GameObject(name);
        if (!active) g.SetActive(false);
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = pos;
        return g;
    }

    /// <summary>An inactive root: children are prefabs (kept inactive, cloned active).</summary>
    static Transform PrefabRoot(string name, bool keep)
    {
        var g = Go(name, null, default, false);
        if (keep) Object.DontDestroyOnLoad(g);
        return g.transform;
    }

    static Transform Canvas(string name, bool keep)
    {
        var g = new GameObject(name);
        g.AddComponent<RectTransform>();
        if (keep) Object.DontDestroyOnLoad(g);
        Canvases.Add(g.transform);
        return g.transform;
    }

    public static GameObject Ui(string name, Transform parent, bool active = true)
    {
        var g = new GameObject(name);
        g.AddComponent<RectTransform>();
        g.transform.SetParent(parent, false);
        if (!active) g.SetActive(false);
        return g;
    }

    public static Text Txt(string name, Transform parent, string text = "")
    {
        var t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Img(string name, Transform parent, bool filled = false)
    {
        var i = Ui(name, parent).AddComponent<Image>();
        if (filled) i.type = Image.Type.Filled;
        return i;
    }

    public static Button Btn(string name, Transform parent, UnityAction click, string label = null, bool active = true)
    {
        var g = Ui(name, parent, active);
        g.AddComponent<Image>();
        var b = g.AddComponent<Button>();
        if (click != null) b.onClick.AddListener(click);
        if (label != null) Txt("Label", g.transform, label);
        return b;
    }

    public static Slider Sld(string name, Transform parent, float min, float max, float value, UnityAction<float> change = null)
    {
        var s = Ui(name, parent).AddComponent<Slider>();
        s.minValue = min;
        s.maxValue = max;
        s.value = value;
        if (change != null) s.onValueChanged.AddListener(change);
        return s;
    }

    public static CanvasGropuFadeEvent Group(string name, Transform parent, float alpha)
    {
        var g = Ui(name, parent);
        var cg = g.AddComponent<CanvasGroup>();
        cg.alpha = alpha;
        cg.blocksRaycasts = alpha > 0f;
        var f = g.AddComponent<CanvasGropuFadeEvent>();
        f.cg = cg;
        return f;
    }

    static PointerEvents Pointer(GameObject g, UnityAction down, UnityAction up)
    {
        var p = g.AddComponent<PointerEvents>();
        p.down.AddListener(down);
        p.up.AddListener(up);
        return p;
    }

    public static BoxCollider Box(GameObject g, Vector3 size, Vector3 center = default, bool trigger = false)
    {
        var c = g.AddComponent<BoxCollider>();
        c.size = size;
        c.center = center;
        c.isTrigger = trigger;
        return c;
    }

    public static SphereCollider Sphere(GameObject g, float radius, bool trigger = true)
    {
        var c = g.AddComponent<SphereCollider>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    static Sprite Icon(string path) { return Resources.Load<Sprite>(path); }
    static AudioClip Clip(string name) { return new AudioClip(name); }

    /// <summary>A list-button prefab as MakingWindow, RebellTap and SkillTap read it: the third Image is
    /// the icon, texts 0..2 are name, description and cost.</summary>
    static GameObject ListButton(string name, Transform parent)
    {
        var b = Btn(name, parent, null).gameObject;
        Img("Frame", b.transform);
        Img("Icon", b.transform);
        Txt("Name", b.transform);
        Txt("Description", b.transform);
        Txt("Cost", b.transform);
        return b;
    }
}

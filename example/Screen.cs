/*
 * Renders the current frame as plain text. Text walks each active canvas in Scenes.Canvases
 * depth-first, printing a line for each window, button, slider, text, filled image or touch
 * control and indenting its children beneath it. It then appends the OnGUI lines Host gathered and
 * a world summary: player, main camera, time stop, music, enemies, obstacles, NPCs, projectiles,
 * new sounds and rewind units. The only state kept between calls is the count of sounds already
 * printed.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What a player would see, as text: the scene, every visible window and panel with its texts,
/// buttons ("(x)" when not interactable), sliders and fills, the OnGUI controls, and the world.
/// </summary>
public static class Screen
{
    public static void Print() { Console.Write(Text()); }

    public static string Text()
    {
        var sb = new StringBuilder();
        // Time uses the invariant culture, so 3.5 seconds prints as "t=3.50s" on any system
        // locale.
        sb.AppendLine("== " + SceneManager.GetActiveScene().name + "  t=" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "s");
        foreach (Transform c in Scenes.Canvases)
            if (c != null && c.gameObject.activeInHierarchy) Walk(c, 1, sb);
        foreach (string g in Host.GuiLines) sb.AppendLine("  GUI " + g);
        World(sb);
        return sb.ToString();
    }

    /// <summary>
    /// Strips color, size, bold and italic tags and joins lines. For example,
    /// "&lt;color=red&gt;HP&lt;/color&gt;\nLow" becomes "HP / Low".
    /// </summary>
    static string Clean(string s) { return Regex.Replace(s ?? "", "</?(color|size|b|i)(=[^>]*)?>", "").Replace("\n", " / ").Trim(); }

    /// <summary>
    /// Prints at most two decimals, so 3.456 gives "3.46" and 2.0 gives "2".
    /// </summary>
    static string N(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

    static string P(Vector3 v) { return "(" + N(v.x) + ", " + N(v.y) + ", " + N(v.z) + ")"; }

    static void Walk(Transform t, int depth, StringBuilder sb)
    {
        // Checking activeSelf is enough here, because an inactive parent already stopped the
        // recursion above.
        if (!t.gameObject.activeSelf) return;
        var group = t.GetComponent<CanvasGroup>();
        // An almost transparent group hides its whole subtree, such as the groups HideGlobal sets
        // to alpha 0.
        if (group != null && group.alpha < 0.05f) return;
        // Generic child names get their parent's name in front, as in "Start/Text", so lines stay
        // distinguishable.
        string name = t.name == "Text" || t.name == "Label" || t.name == "Fill" ? t.parent.name + "/" + t.name : t.name;
        string line = null;
        var button = t.GetComponent<Button>();
        if (t.GetComponent<BasicWindow>() != null) line = "[Window " + name + "]";
        else if (button != null && button.enabled)
        {
            var labels = new StringBuilder();
            foreach (Text x in t.GetComponentsInChildren<Text>())
                if (x.enabled && x.text != "") labels.Append(labels.Length > 0 ? " | " : "").Append(Clean(x.text));
            sb.Append(' ', depth * 2).AppendLine((button.interactable ? "[" + name + "]" : "(" + name + " x)") + (labels.Length > 0 ? " \"" + labels + "\"" : ""));
            return;
        }
        else if (t.GetComponent<Slider>() is Slider s && s.enabled) line = name + " = " + N(s.value) + " (" + N(s.minValue) + ".." + N(s.maxValue) + ")";
        else if (t.GetComponent<Text>() is Text text && text.enabled && text.text != "") line = name + ": \"" + Clean(text.text) + "\"";
        else if (t.GetComponent<Image>() is Image img && img.enabled && img.type == Image.Type.Filled) line = name + " fill=" + N(img.fillAmount);
        else if (t.GetComponent<ETCJoystick>() != null || t.GetComponent<ETCButton>() != null) line = "<" + name + ">";
        else if (t.GetComponent<PointerEvents>() != null) line = "<" + name + "> " + (t.GetComponent<Image>()?.sprite?.name ?? "");
        // A Mark adds its target's parent name to whatever line this node already produced.
        if (t.GetComponent<Mark>() is Mark m && m.target != null) line = (line ?? name) + " over " + m.target.parent.name;
        if (t.GetComponent<UIEnemyHealthBar>() is UIEnemyHealthBar bar && bar.target != null) line = name + " over " + bar.target.name;
        if (line != null)
        {
            sb.Append(' ', depth * 2).AppendLine(line);
            // Depth grows only when a line was printed, so containers without a line add no
            // indentation.
            depth++;
        }
        foreach (Transform child in t) Walk(child, depth, sb);
    }

    /// <summary>
    /// This is how many entries of Host.Sounds the previous call already printed.
    /// </summary>
    static int soundsShown;

    /// <summary>
    /// currentState is not public, so it is read through reflection for the NPC lines.
    /// </summary>
    static readonly FieldInfo npcState = typeof(BasicNPCInteraction).GetField("currentState", BindingFlags.NonPublic | BindingFlags.Instance);

    static void World(StringBuilder sb)
    {
        var p = PlayerMovement.Instance;
        if (p != null && p.gameObject.activeInHierarchy)
        {
            sb.AppendLine("Player " + P(p.transform.position) + " hp=" + N(p.currentHealth) + "/" + N(p.GetPlayerMaxHealth())
                + " stamina=" + N(p.steminaStat.currentSteminaAmount) + "/" + N(p.steminaStat.maxSteminaAmount)
                + " lv=" + (int)p.playerLevel + " exp=" + N(p.currentExp) + "/" + N(p.nextExp) + " sp=" + p.pSkill.skillPoints
                + " " + p.playerBattleStat + (p.isActiveControl ? "" : " no-control") + (p.isDead ? " DEAD" : ""));
        }
        var cam = Camera.main;
        if (cam != null)
        {
            var pivot = cam.GetComponent<CamPivotChanger>();
            var blend = cam.GetComponent<AmplifyColorEffect>();
            sb.AppendLine("Camera " + P(cam.transform.position) + " fov=" + N(cam.fieldOfView)
                + " pitch=" + N(cam.transform.eulerAngles.x) + (pivot != null ? " side=" + pivot.currentState : "") + (blend != null && blend.BlendAmount > 0 ? " blend=" + N(blend.BlendAmount) : ""));
        }
        var time = StageTimeManager.Instance;
        if (time != null && time.timeState) sb.AppendLine("Time STOPPED gauge=" + N(time.timeStopCurrentAmount) + "/" + N(time.timeStopMaxAmount));
        var audio = GlobalAudioManager.Instance;
        if (audio != null && audio.bgmSource.isPlaying) sb.AppendLine("BGM " + audio.bgmSource.clip?.name + " vol=" + N(audio.bgmSource.volume));
        // FindObjectsOfType returns only active objects, so templates under inactive holders never
        // show up here.
        foreach (EnemyCharacter e in UnityEngine.Object.FindObjectsOfType<EnemyCharacter>())
            sb.AppendLine((e is BossAI ? "Boss " : "Enemy ") + e.name + " " + P(e.transform.position) + " " + e.enemyStats
                + " hp=" + N(e.enemyCurrentHealth) + "/" + N(e.enemyMaxHealth));
        foreach (HitTrigger h in UnityEngine.Object.FindObjectsOfType<HitTrigger>())
            if (h.rigid != null && !h.rigid.isKinematic) sb.AppendLine("Obstacle " + h.name + " " + P(h.transform.position));
        foreach (BasicNPCInteraction n in UnityEngine.Object.FindObjectsOfType<BasicNPCInteraction>())
            sb.AppendLine("NPC " + n.name + " " + P(n.transform.position) + " " + npcState.GetValue(n) + " talk=" + n.interactionName
                + (n.acceptableQuests.Count > 0 ? " offers=" + string.Join(",", n.acceptableQuests) : "")
                + (n.completableQuests.Count > 0 ? " hand-in=" + string.Join(",", n.completableQuests) : ""));
        int shots = UnityEngine.Object.FindObjectsOfType<BulletProjectile>().Length + UnityEngine.Object.FindObjectsOfType<MoveToTargetStop>().Length;
        if (shots > 0) sb.AppendLine("Projectiles " + shots);
        // If Host.Sounds shrank since the last screen, counting restarts at zero. For example,
        // with 5 shown and 2 now present, both are listed.
        if (soundsShown > Host.Sounds.Count) soundsShown = 0;
        if (Host.Sounds.Count > soundsShown)
            sb.AppendLine("Sounds since last screen: " + string.Join(", ", Host.Sounds.GetRange(soundsShown, Host.Sounds.Count - soundsShown)));
        soundsShown = Host.Sounds.Count;
        // The unit count comes from the RewindManager component on the RewindObj object.
        if (RewindManager.RewindObj != null)
            sb.AppendLine("Rewind units=" + RewindManager.RewindObj.GetComponent<RewindManager>().RewUnits.Count + " speed=" + N(RewindManager.RewindSpeed) + (RewindManager.RewindStarted ? " REWINDING" : ""));
        if (RewindManager.RewindObj != null)
            foreach (GameObject u in RewindManager.RewindObj.GetComponent<RewindManager>().RewUnits)
                if (u != null) sb.AppendLine("Unit " + u.name + " " + P(u.transform.position));
        foreach (TextMesh m in UnityEngine.Object.FindObjectsOfType<TextMesh>())
            sb.AppendLine("Text3D " + m.name + ": \"" + m.text + "\"");
    }
}

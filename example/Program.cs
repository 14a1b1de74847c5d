/*
 * Turns text commands, one per line, into input for the scene loop. Boot resets the engine,
 * registers each public static method of Scenes as a scene builder and loads the title, and Main
 * then passes every line to Do. Do splits a line into verb and argument, dispatches it and ends
 * each accepted command with one frame. Pointer verbs find a live object by its name, its text or
 * its sprite's name, then bubble up through its parents until some component handles the event.
 * The Scenes helpers below build objects for the builders and hand out one cached sprite per art
 * name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: registers the scene builders (the methods of <see cref="Scenes"/>),
/// loads First_1 and turns commands, one a line, into pointer events, keys and frames.
/// </summary>
public static class Program
{
    static void Main()
    {
        Boot();
        string line;
        while ((line = Console.ReadLine()) != null) Console.Write(Do(line));
        PlayerPrefs.Save();
    }

    /// <summary>Starts the game at the title, as a fresh start of the program does.</summary>
    public static void Boot()
    {
        // Invariant culture makes the float parsing in Do and the printing of numbers and vectors
        // in ShowOne independent of the machine, so "drag 0.5 2" reads 0.5 even under a
        // comma-decimal locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        // Every public static method becomes a builder named after itself, so the helpers below
        // must stay non-public: CreateDelegate throws for a public one that takes parameters or
        // returns a value.
        foreach (MethodInfo builder in typeof(Scenes).GetMethods(BindingFlags.Public | BindingFlags.Static))
            Engine.Register(builder.Name, (Action)builder.CreateDelegate(typeof(Action)));
        // Load builds and awakens the title at once, and the frame then runs Start, so the title
        // is ready before the first command.
        Engine.Load("First_1");
        Engine.Frame();
    }

    /// <summary>Runs one command, then one frame; returns what it prints.</summary>
    public static string Do(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return "";
        // The verb ends at the first space and the argument is the rest, trimmed: "click  Play1"
        // gives verb "click" and argument "Play1".
        int space = line.IndexOf(' ');
        string verb = space < 0 ? line : line.Substring(0, space);
        string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
        string output = "";
        switch (verb)
        {
            case "click": case "enter": case "exit": case "down": case "up":
                output = Pointer(verb, arg);
                break;
            case "drag":
                string[] d = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (d.Length != 2 || !float.TryParse(d[0], out float dx) || !float.TryParse(d[1], out float dy)) return "usage: drag DX DY\n";
                Drag(dx, dy);
                break;
            case "key":
                // Enum.TryParse without ignoreCase is case-sensitive, so the name must match the
                // KeyCode member exactly; a numeric string also parses, as the key with that
                // value.
                if (!Enum.TryParse(arg, out KeyCode key)) return "unknown key: " + arg + "\n";
                Engine.Key(key);
                break;
            case "wait":
                if (!float.TryParse(arg, out float seconds)) return "usage: wait SECONDS\n";
                // Engine.Run runs the frames for that time, and Do's closing frame adds one more:
                // at 1/60 s a frame, "wait 1" runs 61 frames.
                Engine.Run(seconds);
                break;
            case "show":
                output = arg.Length == 0 ? Show() : ShowOne(arg);
                break;
            case "prefs":
                output = string.Concat(PlayerPrefs.All().Select(p => p.Key + " " + Convert.ToString(p.Value, CultureInfo.InvariantCulture) + "\n"));
                break;
            default:
                return "unknown command: " + verb + "\n";
        }
        // The output was built before this frame, so show and prefs report the state as the
        // command found it.
        Engine.Frame();
        return output;
    }

    /// <summary>The first object, from a target up through its parents, that handles the event gets it.</summary>
    static string Pointer(string verb, string target)
    {
        // Candidates are tried in hierarchy order, each first itself and then each parent in turn,
        // so clicking a button's label text reaches the button above it. The first object with any
        // handler ends the search.
        foreach (GameObject candidate in Engine.LiveObjects().Where(go => Matches(go, target)))
            for (Transform t = candidate.transform; t != null; t = t.parent)
                if (Handle(t.gameObject, verb)) return "";
        return "nothing to " + verb + ": " + target + "\n";
    }

    /// <summary>
    /// A target can be the name, the exact TMP_Text text or the sprite's name; a missing component
    /// gives null, which never equals a target.
    /// </summary>
    static bool Matches(GameObject go, string target) =>
        go.name == target || go.GetComponent<TMP_Text>()?.text == target || SpriteOf(go)?.name == target;

    static bool Handle(GameObject go, string verb)
    {
        var data = new PointerEventData();
        EventTriggerType type = verb switch
        {
            "click" => EventTriggerType.PointerClick,
            "enter" => EventTriggerType.PointerEnter,
            "exit" => EventTriggerType.PointerExit,
            "down" => EventTriggerType.PointerDown,
            _ => EventTriggerType.PointerUp,
        };
        // Calls are gathered before any of them runs, so handlers that add or remove components do
        // not disturb the loop over this object's components; they run in component order.
        var calls = new List<Action>();
        foreach (Component c in go.transform.GetComponents<Component>())
        {
            // interactable is read when the call runs, so an earlier handler can still disable the
            // button; a non-interactable button still counts as a handler and stops the bubbling.
            if (verb == "click" && c is Button button) calls.Add(() => { if (button.interactable) button.onClick.Invoke(); });
            if (verb == "click" && c is IPointerClickHandler click) calls.Add(() => click.OnPointerClick(data));
            if (verb == "enter" && c is IPointerEnterHandler enter) calls.Add(() => enter.OnPointerEnter(data));
            if (verb == "exit" && c is IPointerExitHandler exit) calls.Add(() => exit.OnPointerExit(data));
            if (c is EventTrigger trigger)
                foreach (EventTrigger.Entry entry in trigger.triggers.Where(e => e.eventID == type))
                    calls.Add(() => entry.callback.Invoke(data));
        }
        foreach (Action call in calls)
        {
            try { call(); }
            catch (Exception e) { Debug.LogError(e); }
        }
        return calls.Count > 0;
    }

    /// <summary>Holds mouse button 0, moves the mouse by DX, DY over ten frames, then releases it.</summary>
    static void Drag(float dx, float dy)
    {
        // With dx 100 and dy 0, one frame is held at the start, and the pointer then moves 10, 20
        // and so on up to 100, one step a frame. The release is seen in Do's closing frame, which
        // makes twelve frames in all.
        const int steps = 10;
        Vector3 at = Input.mousePosition;
        Engine.Pointer(true, at);
        Engine.Frame();
        for (int i = 1; i <= steps; i++)
        {
            Engine.Pointer(true, at + new Vector3(dx, dy, 0) * (i / (float)steps));
            Engine.Frame();
        }
        Engine.Pointer(false, Input.mousePosition);
    }

    static Sprite SpriteOf(GameObject go) => go.GetComponent<Image>()?.sprite ?? go.GetComponent<SpriteRenderer>()?.sprite;

    static Color? ColorOf(GameObject go) =>
        go.GetComponent<Graphic>()?.color ?? go.GetComponent<SpriteRenderer>()?.material.color;

    /// <summary>
    /// Channels run from 0 to 1 and become 0 to 255, rounded half to even: alpha 0.5 gives 127.5,
    /// which prints as 128.
    /// </summary>
    static string Rgba(Color c) => $"rgba({Math.Round(c.r * 255)},{Math.Round(c.g * 255)},{Math.Round(c.b * 255)},{Math.Round(c.a * 255)})";

    /// <summary>
    /// Newlines become a backslash and n, so a two-line text such as the timer stays on one output
    /// line.
    /// </summary>
    static string Quote(string text) => "\"" + text.Replace("\n", "\\n") + "\"";

    static int Depth(GameObject go)
    {
        int depth = 0;
        for (Transform t = go.transform.parent; t != null; t = t.parent) depth++;
        return depth;
    }

    static string Show()
    {
        var text = new StringBuilder("scene " + Engine.SceneName + "\n");
        foreach (GameObject go in Engine.LiveObjects())
        {
            Color? color = ColorOf(go);
            if (color == null) continue;
            text.Append(new string(' ', 2 * Depth(go))).Append(go.name);
            string shown = go.GetComponent<TMP_Text>()?.text;
            if (shown != null) text.Append(' ').Append(Quote(shown));
            Sprite sprite = SpriteOf(go);
            if (sprite != null) text.Append(" [").Append(sprite.name).Append(']');
            Color c = color.Value;
            if (c.r != 1 || c.g != 1 || c.b != 1 || c.a != 1) text.Append(' ').Append(Rgba(c));
            text.Append('\n');
        }
        return text.ToString();
    }

    static string ShowOne(string target)
    {
        // Inactive objects are searched too. OrderBy keeps hierarchy order within each group, so a
        // live match wins over an inactive one of the same name. Prefabs are not among AllObjects.
        GameObject go = Engine.AllObjects().OrderBy(o => Engine.IsLive(o) ? 0 : 1).FirstOrDefault(o => Matches(o, target));
        if (go == null) return "no object: " + target + "\n";
        RectTransform rect = go.transform as RectTransform;
        var text = new StringBuilder(go.name + "\n");
        text.Append("  active ").Append(go.activeSelf).Append(" live ").Append(Engine.IsLive(go)).Append('\n');
        text.Append("  position ").Append(go.transform.position).Append('\n');
        text.Append("  anchoredPosition ").Append(rect.anchoredPosition).Append('\n');
        text.Append("  localScale ").Append(go.transform.localScale).Append('\n');
        Color? color = ColorOf(go);
        if (color != null) text.Append("  color ").Append(Rgba(color.Value)).Append('\n');
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        if (group != null) text.Append("  alpha ").Append(group.alpha.ToString("0.###")).Append('\n');
        string shown = go.GetComponent<TMP_Text>()?.text;
        if (shown != null) text.Append("  text ").Append(Quote(shown)).Append('\n');
        Sprite sprite = SpriteOf(go);
        if (sprite != null) text.Append("  sprite [").Append(sprite.name).Append("]\n");
        return text.ToString();
    }
}

/// <summary>
/// The scene builders, one file each under Scenes/: each makes the objects its scene's script reads
/// and sets the script's fields as the Unity inspector would. Below, the small helpers they share.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// The cache is static and never cleared, so a name gives the same Sprite object across scene
    /// loads and Boot calls.
    /// </summary>
    static readonly Dictionary<string, Sprite> art = new Dictionary<string, Sprite>();

    /// <summary>The placeholder art of that name (one sprite a name, as one asset).</summary>
    static Sprite Art(string name)
    {
        if (!art.TryGetValue(name, out Sprite sprite)) art[name] = sprite = new Sprite(name);
        return sprite;
    }

    static GameObject Obj(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

    static Image Img(string name, Transform parent, Sprite sprite = null)
    {
        Image image = Add<Image>(name, parent);
        image.sprite = sprite;
        return image;
    }

    static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        TextMeshProUGUI label = Add<TextMeshProUGUI>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>A button with an Image, wired to its handler as the scene wires it.</summary>
    static Button Btn(string name, Transform parent, UnityAction onClick = null, Sprite sprite = null)
    {
        // The Button goes on the Image's object, so the sprite name finds it for click; with no
        // onClick given, the button has no listener here.
        Button button = Img(name, parent, sprite).gameObject.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>An EventTrigger on a button: pointer down to the first handler, up to the second.</summary>
    static void Hold(Button button, UnityAction down, UnityAction up)
    {
        EventTrigger trigger = button.gameObject.AddComponent<EventTrigger>();
        var downEntry = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
        downEntry.callback.AddListener(data => down());
        var upEntry = new EventTrigger.Entry { eventID = EventTriggerType.PointerUp };
        upEntry.callback.AddListener(data => up());
        trigger.triggers.Add(downEntry);
        trigger.triggers.Add(upEntry);
    }
}

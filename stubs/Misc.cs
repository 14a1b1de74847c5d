// Stand-in for the Unity engine: input, logging, PlayerPrefs, screen, art, sound, canvas groups and
// scene loading, kept plain.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public enum KeyCode { C }

    public static class Input
    {
        static bool held, wasHeld;
        static Vector3 position, lastPosition;
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static Vector3 mousePosition => position;
        /// <summary>
        /// Only button 0 is tracked here, so any other button always reads as not pressed; Unity
        /// reports the other mouse buttons as well.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
        /// <summary>
        /// Gives the raw change in mouse position since the last frame and 0 for any other axis
        /// name, whereas Unity scales mouse axes by the axis settings and throws an
        /// ArgumentException for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) =>
            axisName == "Mouse X" ? position.x - lastPosition.x : axisName == "Mouse Y" ? position.y - lastPosition.y : 0f;
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        internal static void Set(bool isHeld, Vector3 at) { held = isHeld; position = at; }
        internal static void Press(KeyCode key) => pressed.Add(key);
        internal static void NextFrame() { wasHeld = held; lastPosition = position; pressed.Clear(); }
        internal static void Clear() { held = wasHeld = false; position = lastPosition = Vector3.zero; pressed.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    /// <summary>Values live in PlayerPrefs.txt in the working folder: one "key type value" a line.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FileName))
                    foreach (string line in File.ReadAllLines(FileName))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length != 3) continue;
                        if (parts[1] == "int") values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                        else values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                    }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() => Values.Clear();

        public static void Save() => File.WriteAllLines(FileName, Values.OrderBy(p => p.Key, StringComparer.Ordinal)
            .Select(p => p.Key + "\t" + (p.Value is int ? "int" : "float") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));

        /// <summary>Stand-in's own: every key and value, sorted by key.</summary>
        public static IEnumerable<KeyValuePair<string, object>> All() => Values.OrderBy(p => p.Key, StringComparer.Ordinal).ToList();
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public static class Screen
    {
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.Windowed;
    }

    /// <summary>A blank placeholder with a name.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        [NonSerialized] Material own;
        public Material material => own ??= new Material();
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        public bool isPlaying => playing;
        /// <summary>
        /// isPlaying stays true until Stop is called, whereas in Unity it turns false on its own
        /// once the clip finishes.
        /// </summary>
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public class CanvasGroup : Behaviour
    {
        float value = 1f;
        public float alpha { get => value; set => this.value = Mathf.Clamp01(value); }
    }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
    }
}

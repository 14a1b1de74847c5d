// Stand-in for the Unity engine: what the player loop does. Frames (Start, Update, coroutines,
// Destroy, scene load), scenes built by registered builders, prefabs, Instantiate's deep copy and
// the input the example feeds. The members marked "stand-in's own" are not Unity's: the example
// and the tests use them to build scenes and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        double resumeAt;
        Coroutine waitFor;
        int steppedFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready => !done && steppedFrame != Engine.FrameCount
            && (waitFor != null ? waitFor.done : Engine.Now >= resumeAt - 1e-9);

        internal void Step()
        {
            steppedFrame = Engine.FrameCount;
            waitFor = null;
            resumeAt = 0;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(e); stack.Clear(); break; }
                if (!more) { stack.Pop(); continue; }
                switch (top.Current)
                {
                    case IEnumerator nested: stack.Push(nested); continue;
                    case WaitForSeconds wait: resumeAt = Engine.Now + wait.seconds; return;
                    case Coroutine other: waitFor = other; return;
                    default: return;
                }
            }
            done = true;
            owner.coroutines.Remove(this);
        }
    }

    /// <summary>Stand-in's own: the player loop, scenes and input feed.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        internal static bool building;

        public static string SceneName { get; private set; } = "";
        /// <summary>Seconds of frame time run so far.</summary>
        public static double Now { get; private set; }
        public static int FrameCount { get; private set; }

        public static void Register(string scene, Action build) => builders[scene] = build;

        /// <summary>Takes a builder's object out of the scene: it and its children become a prefab.</summary>
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go);
            go.prefab = true;
            return go;
        }

        /// <summary>Root objects in hierarchy order: the loaded scene's, then those kept across loads.</summary>
        public static IEnumerable<GameObject> Roots() => roots.Where(r => !r.kept).Concat(roots.Where(r => r.kept)).ToList();

        /// <summary>Every object of the loaded scenes in hierarchy order, inactive ones too.</summary>
        public static IEnumerable<GameObject> AllObjects() => Roots().SelectMany(Tree);

        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        /// <summary>The active objects of the loaded scenes, in hierarchy order.</summary>
        public static IEnumerable<GameObject> LiveObjects() => AllObjects().Where(IsLive);

        public static bool IsLive(GameObject go)
        {
            if (go is null || go.gone || !go.activeInHierarchy) return false;
            Transform t = go.transform;
            while (t.parent != null) t = t.parent;
            return !t.gameObject.prefab && roots.Contains(t.gameObject);
        }

        /// <summary>Destroys everything, kept objects too, and starts the clock again (tests).</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToList()) Remove(root);
            roots.Clear();
            doomed.Clear();
            pendingScene = null;
            SceneName = "";
            Now = 0;
            Input.Clear();
            Screen.fullScreenMode = FullScreenMode.Windowed;
        }

        /// <summary>Loads a scene at once (the start); at run time SceneManager.LoadScene waits for the frame's end.</summary>
        public static void Load(string scene)
        {
            if (!builders.TryGetValue(scene, out Action build))
            {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            foreach (GameObject root in roots.Where(r => !r.kept).ToList()) Remove(root);
            SceneName = scene;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject root in roots.ToList()) AwakeTree(root);
        }

        internal static void RequestLoad(string scene) => pendingScene = scene;

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            FrameCount++;
            Now += Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && IsLive(b.gameObject) && !Doomed(b.gameObject))
                {
                    b.started = true;
                    object result = Call(b, "Start");
                    if (result is IEnumerator routine) b.StartCoroutine(routine);
                }
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && IsLive(b.gameObject) && !Doomed(b.gameObject)) Call(b, "Update");
            bool stepped = true;
            while (stepped)
            {
                stepped = false;
                foreach (MonoBehaviour b in Behaviours())
                    foreach (Coroutine c in b.coroutines.ToList())
                        if (c.Ready && IsLive(b.gameObject)) { c.Step(); stepped = true; }
            }
            Flush();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                Load(scene);
                Flush();
            }
            Input.NextFrame();
        }

        /// <summary>Carries out the frame's Destroy calls.</summary>
        static void Flush()
        {
            while (doomed.Count > 0)
            {
                Object obj = doomed[0];
                doomed.RemoveAt(0);
                if (obj is GameObject go) Remove(go);
                else if (obj is Component component && !component.IsGone)
                {
                    component.gameObject.components.Remove(component);
                    component.removed = true;
                    if (component is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
                }
            }
        }

        /// <summary>Runs frames for the given seconds of frame time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Feeds mouse button 0 and the pointer's place for the next frame.</summary>
        public static void Pointer(bool held, Vector3 position) => Input.Set(held, position);

        /// <summary>Presses a key for the next frame.</summary>
        public static void Key(KeyCode key) => Input.Press(key);

        static List<MonoBehaviour> Behaviours() => LiveObjects().SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();

        static bool Doomed(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (t.gameObject.doomed) return true;
            return false;
        }

        internal static void Awake(MonoBehaviour b)
        {
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static void AwakeTree(GameObject go)
        {
            if (building || !IsLive(go)) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                if (!b.awoken && !b.IsGone) Awake(b);
            foreach (Transform child in go.transform.children.ToList()) AwakeTree(child.gameObject);
        }

        internal static void StopCoroutines(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>())
            {
                foreach (Coroutine c in b.coroutines) c.done = true;
                b.coroutines.Clear();
            }
            foreach (Transform child in go.transform.children) StopCoroutines(child.gameObject);
        }

        static object Call(MonoBehaviour b, string method)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo info))
            {
                for (Type t = type; info == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, method)] = info;
            }
            if (info == null) return null;
            try { return info.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
        }

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.IsGone) return;
            if (obj is GameObject go) go.doomed = true;
            doomed.Add(obj);
        }

        static void Remove(GameObject go)
        {
            if (go.gone) return;
            foreach (Transform child in go.transform.children.ToList()) Remove(child.gameObject);
            StopCoroutines(go);
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                if (b.awoken) Call(b, "OnDestroy");
            go.gone = true;
            if (go.transform.parent is null) roots.Remove(go);
            else go.transform.parent.children.Remove(go.transform);
        }

        internal static void Keep(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null) Debug.Log("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else go.kept = true;
        }

        internal static T Instantiate<T>(T original, Transform parent, (Vector3 position, Quaternion rotation)? place) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyObjects(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent);
            if (place.HasValue)
            {
                // The position is set as a local position after parenting, unlike Unity, which
                // places the copy at that position in world space; the two agree when the parent
                // is null.
                copy.transform.localPosition = place.Value.position;
                copy.transform.rotation = place.Value.rotation;
            }
            AwakeTree(copy);
            return (T)map[original];
        }

        static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false) { active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                copy.Attach(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyObjects(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        /// <summary>Copies what Unity serializes: every field of the stand-in's own components, and the
        /// public or [SerializeField] fields of scripts; references into the original point at the copy.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = t.Assembly == typeof(Engine).Assembly || f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
                    if (serialized && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array array:
                    var newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(Remap(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Remap(item, map));
                    return newList;
                case Events.UnityEventBase e: return e.Clone();
                case EventSystems.EventTrigger.Entry entry:
                    return new EventSystems.EventTrigger.Entry { eventID = entry.eventID, callback = (EventSystems.EventTrigger.TriggerEvent)entry.callback.Clone() };
                // Other objects, such as instances of serializable classes, are shared by the
                // original and the copy here, unlike Unity, which serializes such fields by value
                // and gives the copy its own instances.
                default: return value;
            }
        }
    }
}

// Stand-in for the Unity engine's runtime: scene loading, the frame loop (Awake, OnEnable, Start,
// Update, Invoke, coroutines, LateUpdate), trigger overlaps, deferred Destroy, and the static
// services Time, Input, Application, Debug and KeyCode. The host registers the scenes and drives
// the frames; nothing here draws or simulates physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Invocation
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal readonly float time;
            internal Invocation(MonoBehaviour owner, string method, float time) { this.owner = owner; this.method = method; this.time = time; }
        }

        public const float DeltaTime = 0.02f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Object> toDestroy = new List<Object>();
        static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static List<(string name, Action build)> scenes = new List<(string, Action)>();
        static bool loading;
        static int pendingLevel = -1;
        internal static int frame;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

        /// <summary>Where Debug.Log lines and the exceptions of scripts are written.</summary>
        public static TextWriter Out = Console.Out;
        /// <summary>The names of the clips started since the host last took them.</summary>
        public static readonly List<string> Sounds = new List<string>();
        public static bool QuitRequested { get; internal set; }
        internal static string LoadedLevelName { get; private set; }
        internal static int LoadedLevel { get; private set; }

        /// <summary>A fresh run: no scene, time zero, and the given scenes in build order.</summary>
        public static void Begin(IEnumerable<(string name, Action build)> buildOrder, string resourcesPath, string playerPrefsPath)
        {
            // What an earlier run left is gone, as when its process ended.
            EndScene();
            scenes = new List<(string, Action)>(buildOrder);
            frame = 0;
            pendingLevel = -1;
            QuitRequested = false;
            Sounds.Clear();
            keysDown.Clear();
            keysUp.Clear();
            AudioListener.volume = 1;
            AudioListener.pause = false;
            RenderSettings.fog = false;
            Resources.Begin(resourcesPath);
            PlayerPrefs.Begin(playerPrefsPath);
        }

        public static IEnumerable<GameObject> SceneObjects { get { return objects.ToArray(); } }

        internal static void LoadLevel(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0) Out.WriteLine("error: Level '" + name + "' couldn't be loaded because it is not in the build order");
            else pendingLevel = index;
        }

        /// <summary>Loads a scene now: every object is built first, then each Awake and OnEnable runs in creation order.</summary>
        public static void Load(int index)
        {
            EndScene();
            LoadedLevel = index;
            LoadedLevelName = scenes[index].name;
            loading = true;
            try { scenes[index].build(); }
            finally { loading = false; }
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy) WakeOwn(go);
        }

        /// <summary>Every object of the scene is gone, with what was pending for it.</summary>
        static void EndScene()
        {
            // A scene ending here sends only OnDestroy, while Unity first sends OnDisable to each
            // enabled behaviour of the objects it unloads.
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy", null);
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects = new List<GameObject>();
            invokes.Clear();
            coroutines.Clear();
            overlaps.Clear();
            toDestroy.Clear();
        }

        /// <summary>One frame: key input, Start, triggers, Update, Invoke, coroutines, LateUpdate, Destroy, scene swap.</summary>
        public static void Frame()
        {
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour b in behaviours)
                if (Runs(b) && !b.started) { b.started = true; Call(b, "Start", null); }
            Physics();
            foreach (MonoBehaviour b in Behaviours())
                if (Runs(b) && b.started) Call(b, "Update", null);
            List<Invocation> due = invokes.FindAll(i => i.time <= Time.time);
            due.Sort((a, b) => a.time.CompareTo(b.time));
            foreach (Invocation i in due)
            {
                if (!invokes.Remove(i) || i.owner.destroyed) continue;
                Call(i.owner, i.method, null);
            }
            foreach (Coroutine c in coroutines.ToArray())
                if (c.resumeAt <= Time.time && coroutines.Remove(c) && c.owner.gameObject.activeInHierarchy && !c.owner.destroyed)
                    Step(c);
            foreach (MonoBehaviour b in Behaviours())
                if (Runs(b) && b.started) Call(b, "LateUpdate", null);
            keysDown.Clear();
            keysUp.Clear();
            DestroyPending();
            frame++;
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                Load(level);
            }
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
            Frame();
            keysUp.Add(key);
            Frame();
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour b) list.Add(b);
            return list;
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

        /// <summary>Awake and OnEnable for the behaviours of an object that has become active, and of its active children.</summary>
        static void Wake(GameObject go)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>()) WakeOwn(t.gameObject);
        }

        static void WakeOwn(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) WakeComponent(c);
        }

        static void WakeComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
                if (b.enabled && !b.destroyed) Call(b, "OnEnable", null);
            }
            else if (c is Behaviour other && other.enabled) other.OnEnabled();
        }

        internal static void Activated(GameObject go) { if (!loading && !go.isPrefab) Wake(go); }

        /// <summary>A component added outside a scene load wakes at once.</summary>
        internal static void Added(Component c)
        {
            if (!loading && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy) WakeComponent(c);
        }

        /// <summary>Takes an object and its children out of the scene, to be instantiated as a prefab.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.isPrefab = true;
                objects.Remove(t.gameObject);
            }
            return go;
        }

        internal static GameObject Instantiate(GameObject original, Vector3? position, Quaternion? rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original.transform, null, map).gameObject;
            copy.name = original.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            // References between the copied parts point to their copies, as in the engine.
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform))
                    for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (f.GetValue(c) is Object value && map.TryGetValue(value, out Object mapped)) f.SetValue(c, mapped);
            if (!loading && copy.activeInHierarchy) Wake(copy);
            return copy;
        }

        static Transform Copy(Transform source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.gameObject.name, source is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = source.gameObject.tag;
            go.SetActive(source.gameObject.activeSelf);
            map[source.gameObject] = go;
            map[source] = go.transform;
            if (source is RectTransform r) ((RectTransform)go.transform).sizeDelta = r.sizeDelta;
            go.transform.localPosition = source.localPosition;
            go.transform.localRotation = source.localRotation;
            go.transform.localScale = source.localScale;
            if (parent != null) { go.transform.parentTransform = parent; parent.children.Add(go.transform); }
            foreach (Component c in source.gameObject.components)
            {
                if (c is Transform) continue;
                // The clone is a shallow copy, so a list or array field is shared with the
                // original, unlike Unity, which gives each instance its own copy of serialized
                // collections. Only fields that hold an Object directly are pointed at the copied
                // parts.
                Component clone = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
                clone.go = go;
                if (clone is MonoBehaviour b) { b.awoken = false; b.started = false; }
                go.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.children) Copy(child, go.transform, map);
            return go.transform;
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void DestroyPending()
        {
            List<Object> list = toDestroy;
            toDestroy = new List<Object>();
            foreach (Object o in list)
            {
                if (o.destroyed) continue;
                if (o is GameObject go)
                {
                    CallOnDestroy(go);
                    foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
                    {
                        t.gameObject.destroyed = true;
                        foreach (Component c in t.gameObject.components) c.destroyed = true;
                        objects.Remove(t.gameObject);
                    }
                    if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                }
                else if (o is Component c)
                {
                    if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy", null);
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
                if (b.awoken) Call(b, "OnDestroy", null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) return;
            }
            catch (Exception e) { Report(e); return; }
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time + DeltaTime / 2;
            coroutines.Add(c);
        }

        /// <summary>
        /// Enter and exit between a trigger and another collider, when at least one of the two has
        /// a Rigidbody; both objects get the message with the other collider.
        /// </summary>
        static void Physics()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject go in objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider col && col.enabled && !col.destroyed) colliders.Add(col);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (!(a.isTrigger || b.isTrigger) || (ra == null && rb == null) || ra == rb) continue;
                    // Overlap is tested on axis-aligned boxes only, unlike Unity's physics, which
                    // tests each collider's real shape.
                    if (a.bounds.Intersects(b.bounds)) now.Add((a, b));
                }
            foreach ((Collider a, Collider b) in now)
                if (!overlaps.Contains((a, b))) { Message(a, "OnTriggerEnter", b); Message(b, "OnTriggerEnter", a); }
            foreach ((Collider a, Collider b) in overlaps)
                if (!now.Contains((a, b)) && colliders.Contains(a) && colliders.Contains(b))
                {
                    Message(a, "OnTriggerExit", b);
                    Message(b, "OnTriggerExit", a);
                }
            overlaps = now;
        }

        static void Message(Collider target, string method, Collider other)
        {
            foreach (Component c in target.gameObject.components.ToArray())
                if (c is MonoBehaviour b && Runs(b)) Call(b, method, other);
        }

        /// <summary>
        /// Calls a script's method by name, private or public; the argument is passed when the method
        /// takes one. An exception is printed and the game goes on.
        /// </summary>
        internal static void Call(MonoBehaviour b, string name, object argument)
        {
            foreach (MethodInfo m in Methods(b.GetType(), name))
            {
                try
                {
                    m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { argument });
                }
                catch (TargetInvocationException e) { Report(e.InnerException); }
                return;
            }
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && list.Count == 0; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) list.Add(m);
            return methods[(type, name)] = list.ToArray();
        }

        public static void Report(Exception e)
        {
            // Only the first line of the stack trace is printed, where Unity's log keeps the whole
            // trace.
            string frame = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            Out.WriteLine("exception: " + e.GetType().Name + ": " + e.Message + " " + frame);
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return Engine.DeltaTime; } }
        /// <summary>
        /// Time moves only when Frame runs, by a fixed 0.02 seconds each frame. It does not follow
        /// the clock as Unity's does, and Unity's frame time varies.
        /// </summary>
        public static float time { get { return Engine.frame * Engine.DeltaTime; } }
    }

    /// <summary>
    /// Only Escape is defined in this stub, while Unity's KeyCode has a value for each key.
    /// </summary>
    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return Engine.keysUp.Contains(key); }
    }

    public static class Application
    {
        public static string loadedLevelName { get { return Engine.LoadedLevelName; } }
        /// <summary>The loaded scene's index in the build order.</summary>
        public static int loadedLevel { get { return Engine.LoadedLevel; } }
        /// <summary>Swaps scenes at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Debug
    {
        /// <summary>
        /// Lines go to Engine.Out with a "log: " prefix and no stack trace, unlike Unity's console
        /// and log file.
        /// </summary>
        public static void Log(object message) { Engine.Out.WriteLine("log: " + message); }
    }
}

// Stand-in for the Unity engine (UnityEngine.dll): objects, components and the messages Unity sends to
// MonoBehaviours. Unity can't be had here; Host.cs runs the frames that Unity's player would run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, DontSave = 52 }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }
        public HideFlags hideFlags;

        // Unity's "fake null": a destroyed object compares equal to null.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool liveA = a, liveB = b;
            return liveA && liveB ? ReferenceEquals(a, b) : liveA == liveB;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0f) => Host.destroyQueue.Add((obj, Time.time + t));

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? (target as Component)?.gameObject).keep = true;
        }

        // A new object with copies of the original's components; references inside it point at the copy.
        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be cloned. A Component throws InvalidCastException here, where
            // Unity clones its GameObject and returns the matching component.
            var source = (GameObject)original;
            // The copy is active even when the source is not, unlike Unity, whose clone keeps the
            // source's active state.
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            var map = new Dictionary<object, object> { [source] = copy, [source.transform] = copy.transform };
            var pairs = source.components.Skip(1).Select(c => (c, n: (Component)Activator.CreateInstance(c.GetType()))).ToList();
            foreach (var (c, n) in pairs) map[c] = n;
            foreach (var (c, n) in pairs)
            {
                foreach (var f in Fields(n.GetType()))
                {
                    var v = f.GetValue(c);
                    // A referenced array, list or class is shared with the original, not copied as
                    // Unity's serializer does. Only references to the source, its transform and
                    // its components are redirected.
                    f.SetValue(n, v != null && map.TryGetValue(v, out var m) ? m : v);
                }
                copy.Attach(n, false);
            }
            if (!Host.loading) Host.AwakeAll(copy);
            return copy;
        }

        // What Unity serializes, and so copies: public fields and [SerializeField] ones.
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        yield return f;
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (var c in go.components.ToArray()) DestroyNow(c);
                Host.objects.Remove(go);
            }
            else if (obj is Component c)
            {
                // Only OnDestroy is sent, while Unity first calls OnDisable on an enabled
                // behaviour of an active object.
                Host.Call(c, "OnDestroy");
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, asset;
        bool active = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            // Of the listed types only RectTransform is used, whereas Unity also adds each of the
            // others as a component.
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeSelf => active;

        public void SetActive(bool value)
        {
            // Neither OnEnable nor OnDisable is sent, as Unity does on activation changes.
            active = value;
            if (value && !Host.loading) Host.AwakeAll(this);
        }

        public T AddComponent<T>() where T : Component => (T)Attach(Activator.CreateInstance<T>());

        internal Component Attach(Component c, bool awake = true)
        {
            c.gameObject = this;
            components.Add(c);
            if (awake && active && !asset && !Host.loading) Host.Call(c, "Awake");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SendMessage(string methodName, object value = null)
        {
            // Any stops at the first component for which Host.Call returns true, while Unity calls
            // the method on every script that has it.
            if (!components.Any(c => Host.Call(c, methodName, value)))
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal bool live => active && !asset && !destroyed;

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.live && o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.live && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awakened, started;

        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        // Stops this behaviour's coroutines that the method of that name started.
        public void StopCoroutine(string methodName)
        {
            foreach (var r in Host.routines.Where(r => r.owner == this && r.body.GetType().Name.StartsWith("<" + methodName + ">")))
                r.done = true;
        }
    }

    public sealed class Coroutine
    {
        internal readonly IEnumerator body;
        internal readonly MonoBehaviour owner;
        internal object wait;
        internal float resumeAt;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator body) { this.owner = owner; this.body = body; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        Quaternion rot = Quaternion.identity;

        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Quaternion rotation
        {
            get => rot;
            set => rot = value.normalizedOrIdentity;
        }

        public Vector3 eulerAngles => rot.eulerAngles;
        public Vector3 forward => rot * new Vector3(0, 0, 1);
        public Vector3 up => rot * Vector3.up;
        public Vector3 right => rot * new Vector3(1, 0, 0);

        // Moves in local space, as Unity's default Space.Self.
        public void Translate(float x, float y, float z) => position += rot * new Vector3(x, y, z);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);

        internal static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Log(text, type);
        }
    }

    public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        // A setting: PERSISTENT_DATA_PATH, else a folder under the system's temp folder.
        public static string persistentDataPath = Directory.CreateDirectory(
            Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "safari-data")).FullName;

        /// <summary>
        /// This is always Android, whatever the machine.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);

        internal static void Log(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // The game's Resources folder, copied beside the program.
        public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        // What the game's Resources folder holds that is built in code (the prefabs): an asset is
        // never in a scene and gets no messages.
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject go)
            {
                go.asset = true;
                Host.objects.Remove(go);
            }
            assets[path] = asset;
        }

        public static Object Load(string path) => assets.TryGetValue(path, out var asset) ? asset : null;

        public static T Load<T>(string path) where T : Object
        {
            if (Load(path) is T asset) return asset;
            if (typeof(T) == typeof(Sprite) && File.Exists(Path.Combine(folder, path + ".png")))
                return (T)(Object)new Sprite { name = Path.GetFileName(path) };
            return null;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Public properties are written too and private [SerializeField] fields are not, unlike
        /// Unity, which writes public and [SerializeField] fields only.
        /// </summary>
        public static string ToJson(object obj) =>
            System.Text.Json.JsonSerializer.Serialize(obj, obj.GetType(), new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
    }
}

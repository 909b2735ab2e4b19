// Stand-in for the part of Unity's player that runs a game: the scenes registered by name, the frame
// loop (a fixed step of 0.02 s of game time) and the input a user gives. The console start drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public const float fixedDeltaTime = 0.02f;
        public static int frameCount { get; internal set; }
        public static float time => frameCount * fixedDeltaTime;
        public static float deltaTime => fixedDeltaTime;
    }

    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<string> sceneNames = new List<string>();
        internal static readonly List<Action> sceneBuilders = new List<Action>();
        internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Action> posted = new List<Action>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal static bool loading;
        internal static string pendingScene;
        internal static Vector3 mousePosition;
        internal static bool fireUp;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static IReadOnlyList<GameObject> Objects => objects;

        // A new run: the SDK stand-ins forget what an earlier run told them, as a new app process would.
        public static event Action runStarted;

        // A scene's build places its objects and sets their inspector values; Awake follows for all.
        public static void AddScene(string name, Action build)
        {
            sceneNames.Add(name);
            sceneBuilders.Add(build);
        }

        // A new run: nothing left of an earlier one, the clock at 0, the first scene loaded.
        public static void Start(string firstScene)
        {
            objects.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            routines.Clear();
            posted.Clear();
            keys.Clear();
            Physics.Reset();
            Time.frameCount = 0;
            SceneManager.active = default;
            RenderSettings.fog = false;
            runStarted?.Invoke();
            SceneManager.Load(firstScene);
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Time.fixedDeltaTime); n > 0; n--) Frame();
        }

        // Something an outside SDK raises on a later frame, as its callbacks reach Unity's main thread.
        public static void Post(Action action) => posted.Add(action);

        // A tap or click released at a screen point, seen by Input in the next frame.
        public static void Click(Vector2 position)
        {
            mousePosition = position;
            fireUp = true;
        }

        public static void Press(KeyCode key, bool down)
        {
            if (down) keys.Add(key); else keys.Remove(key);
        }

        public static void Frame()
        {
            Time.frameCount++;
            var now = posted.ToList();
            posted.Clear();
            now.ForEach(a => a());
            // Coroutines started during this frame's messages wait for the next frame, as in Unity.
            var waiting = routines.ToList();

            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0)
                foreach (var b in fresh)
                {
                    b.started = true;
                    Call(b, "Start");
                }

            Broadcast("FixedUpdate");
            Physics.Step();
            Broadcast("Update");

            foreach (var i in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (i.owner && i.owner.gameObject.live) Call(i.owner, i.method);
            }
            foreach (var r in waiting)
            {
                if (!r.owner || !r.owner.gameObject.live) r.done = true;
                else if (!r.done && (!(r.wait is WaitForSeconds) || Time.time >= r.resumeAt)) Step(r);
                if (r.done) routines.Remove(r);
            }

            Broadcast("LateUpdate");
            fireUp = false;

            foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                Object.DestroyNow(d.obj);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                SceneManager.Load(name);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.live).SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(b => b.enabled && b.awakened).ToList();

        static void Broadcast(string message)
        {
            foreach (var b in Behaviours())
                if (b.started && b.gameObject.live && !b.destroyed) Call(b, message);
        }

        internal static void AwakeAll(GameObject go)
        {
            foreach (var b in go.GetComponents<MonoBehaviour>())
                if (!b.awakened) Call(b, "Awake");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Coroutine(owner, body);
            routines.Add(routine);
            Step(routine);
            return routine;
        }

        static void Step(Coroutine r)
        {
            try
            {
                r.done = !r.body.MoveNext();
            }
            catch (Exception e)
            {
                r.done = true;
                Debug.Write(LogType.Exception, e.GetType().Name + ": " + e.Message);
            }
            r.wait = r.done ? null : r.body.Current;
            if (r.wait is WaitForSeconds w) r.resumeAt = Time.time + w.seconds;
        }

        internal static void Send(GameObject go, string message, object arg)
        {
            foreach (var c in go.components.ToArray()) Call(c, message, arg);
        }

        // Calls a message on one component, as Unity does: any access level, one argument or none.
        // An exception in the script is logged and the frame goes on. False where it has no such method.
        internal static bool Call(Component c, string message, object arg = null)
        {
            if (!(c is MonoBehaviour b)) return false;
            if (message == "Awake") b.awakened = true;
            var key = (c.GetType(), message, arg != null);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = c.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == message && x.GetParameters().Length <= 1)
                        .OrderBy(x => x.GetParameters().Length == (arg == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
                methods[key] = m;
            }
            if (m == null) return false;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.Write(LogType.Exception, e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
            return true;
        }
    }
}

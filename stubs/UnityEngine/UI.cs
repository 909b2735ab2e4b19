// Stand-in for the Unity engine's UI, input, event and scene types. Input is what the host sets.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour { }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();

        // The console has no UI under the pointer.
        public bool IsPointerOverGameObject() => false;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}

namespace UnityEngine
{
    public enum KeyCode { None = 0, UpArrow = 273, DownArrow = 274 }

    public static class Input
    {
        public static Vector3 mousePosition => Host.mousePosition;
        /// <summary>
        /// Only the name "Fire1" is read here, from the host's flag, and any other name gives
        /// false; Unity instead throws for a button that is not set up in the Input Manager.
        /// </summary>
        public static bool GetButtonUp(string buttonName) => buttonName == "Fire1" && Host.fireUp;
        public static bool GetKey(KeyCode key) => Host.keys.Contains(key);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;

        public string name { get; internal set; }
        public int buildIndex => handle - 1;
        /// <summary>
        /// This stub always builds the path under Assets/Scenes from the name, while Unity gives
        /// the scene asset's real path.
        /// </summary>
        public string path => "Assets/Scenes/" + name + ".unity";
        public bool IsValid() => handle > 0;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static Scene active;

        public static int sceneCount => active.IsValid() ? 1 : 0;
        public static Scene GetActiveScene() => active;

        public static Scene GetSceneAt(int index) =>
            index == 0 && active.IsValid() ? active : throw new ArgumentException("Invalid scene index " + index);

        // The scene is swapped at the end of the frame.
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;

        // Everything not kept by DontDestroyOnLoad goes; the scene the host registered is built.
        internal static void Load(string name)
        {
            int index = Host.sceneNames.IndexOf(name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Scene old = active;
            foreach (var go in Host.objects.ToArray())
                if (!go.keep) Object.DestroyNow(go);
            if (old.IsValid()) sceneUnloaded?.Invoke(old);
            active = new Scene { handle = index + 1, name = name };
            Host.loading = true;
            try { Host.sceneBuilders[index](); }
            finally { Host.loading = false; }
            foreach (var go in Host.objects.ToArray())
                if (go.live) Host.AwakeAll(go);
            activeSceneChanged?.Invoke(old, active);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}

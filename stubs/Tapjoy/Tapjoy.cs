// Stand-in for the Tapjoy SDK. There is no Tapjoy service: Tapjoy.IsConnected stays false, and a
// placement's request gets test content. Every event is raised on a later frame, never inside the call
// that causes it, and a request for content that is already there asks for nothing more.
using System;
using UnityEngine;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        /// <summary>
        /// Always false in this stub. In the Tapjoy SDK it reports whether the connection to the
        /// Tapjoy service has been made.
        /// </summary>
        public static bool IsConnected => false;
    }

    public class TJPlacement
    {
        public delegate void OnRequestSuccessHandler(TJPlacement placement);
        public delegate void OnRequestFailureHandler(TJPlacement placement, string error);
        public delegate void OnContentShowHandler(TJPlacement placement);
        public delegate void OnContentDismissHandler(TJPlacement placement);

        public static event OnRequestSuccessHandler OnRequestSuccess;
        public static event OnRequestFailureHandler OnRequestFailure;
        public static event OnContentShowHandler OnContentShow;
        public static event OnContentDismissHandler OnContentDismiss;

        readonly string name;
        bool requested, ready;

        static TJPlacement() => Host.runStarted += () =>
        {
            OnRequestSuccess = null;
            OnRequestFailure = null;
            OnContentShow = null;
            OnContentDismiss = null;
        };

        TJPlacement(string name) { this.name = name; }

        public static TJPlacement CreatePlacement(string placementName) => new TJPlacement(placementName);

        public bool IsContentReady() => ready;

        public void RequestContent()
        {
            if (requested || ready) return;
            requested = true;
            Host.Post(() =>
            {
                requested = false;
                ready = true;
                OnRequestSuccess?.Invoke(this);
            });
        }

        public void ShowContent()
        {
            if (!ready) return;
            ready = false;
            Debug.Log("Tapjoy: " + name + " content shown");
            Host.Post(() =>
            {
                OnContentShow?.Invoke(this);
                Host.Post(() => OnContentDismiss?.Invoke(this));
            });
        }
    }

    public class TapjoyRuntimeCallbacks : MonoBehaviour
    {
        public virtual string GetFyberUserId() => null;
    }
}

namespace TapjoyUnity.Internal
{
    public delegate TResult TapjoyFunc<TResult>();
    public delegate TResult TapjoyFunc<T, TResult>(T arg);

    public static class ApiBindingAndroid
    {
        public static bool installed;

        /// <summary>
        /// Only records the call here. The SDK's Install sets up its Android native bindings.
        /// </summary>
        public static void Install() => installed = true;
    }

    // What the SDK learns from Unity: the scene events it is told of (logged here) and the queries and
    // serializer it is handed.
    public static class UnityDependency
    {
        public static TapjoyFunc<int> sceneCount;
        public static TapjoyFunc<UnityCompat.SceneCompat> GetActiveScene;
        public static TapjoyFunc<int, UnityCompat.SceneCompat> GetSceneAt;
        public static TapjoyFunc<object, string> ToJson;

        public static void OnActiveSceneChanged(UnityCompat.SceneCompat oldScene, UnityCompat.SceneCompat newScene) =>
            Debug.Log("Tapjoy: active scene " + newScene.name);

        public static void OnSceneLoaded(UnityCompat.SceneCompat scene, int mode) => Debug.Log("Tapjoy: scene loaded " + scene.name);

        public static void OnSceneUnloaded(UnityCompat.SceneCompat scene) => Debug.Log("Tapjoy: scene unloaded " + scene.name);
    }
}

namespace TapjoyUnity.Internal.UnityCompat
{
    public class SceneCompat
    {
        public readonly object scene;
        public readonly bool isValid;
        public readonly int buildIndex;
        public readonly string name;
        public readonly string path;

        public SceneCompat(object scene, bool isValid, int buildIndex, string name, string path)
        {
            this.scene = scene;
            this.isValid = isValid;
            this.buildIndex = buildIndex;
            this.name = name;
            this.path = path;
        }
    }
}

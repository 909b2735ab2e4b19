/*
 * Registers scene-change callbacks with Unity's SceneManager and hands scene-query and JSON
 * functions to UnityDependency, doing all of this only once per run. The first Awake of any
 * instance does the work, and later instances find the static flag set and return. Each delegate
 * is built once and kept in a static field, so the same instance is reused. Every Scene passed on
 * is first copied by Wrap into a SceneCompat.
 */
using System;
using UnityEngine;

namespace TapjoyUnity.Internal {
  public sealed class TapjoyUnityInit : MonoBehaviour {
    
    /// <summary>
    /// Static, so it is shared by every instance and survives scene loads; it is set before any
    /// registration begins.
    /// </summary>
    static bool initialized;

    static TapjoyFunc<object, string> _ToJson; // JsonUtility.ToJson(Object obj)

    static UnityEngine.Events.UnityAction<
      UnityEngine.SceneManagement.Scene,
      UnityEngine.SceneManagement.Scene> _OnActiveSceneChanged;
    static UnityEngine.Events.UnityAction<
      UnityEngine.SceneManagement.Scene,
      UnityEngine.SceneManagement.LoadSceneMode> _OnSceneLoaded;
    static UnityEngine.Events.UnityAction<
      UnityEngine.SceneManagement.Scene> _OnSceneUnloaded;

    static TapjoyFunc<
      int> _GetSceneCount;
    static TapjoyFunc<
      UnityCompat.SceneCompat> _GetActiveScene;
    static TapjoyFunc<
      int,
      UnityCompat.SceneCompat> _GetSceneAt;
    
    void Awake() {
      if (!initialized) {
        initialized = true;

        ApiBindingAndroid.Install();

        if (_OnActiveSceneChanged == null) {
          _OnActiveSceneChanged = (oldScene, newScene)
            => UnityDependency.OnActiveSceneChanged(
              Wrap(oldScene),
              Wrap(newScene));
        }
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged
          += _OnActiveSceneChanged;

        if (_OnSceneLoaded == null) {
          _OnSceneLoaded = (scene, mode)
            => UnityDependency.OnSceneLoaded(
              Wrap(scene),
              (int)mode);
        }
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += _OnSceneLoaded;

        if (_OnSceneUnloaded == null) {
          _OnSceneUnloaded = (scene) => UnityDependency.OnSceneUnloaded(Wrap(scene));
        }
        UnityEngine.SceneManagement.SceneManager.sceneUnloaded += _OnSceneUnloaded;

        if (_GetSceneCount == null)
          _GetSceneCount = () => UnityEngine.SceneManagement.SceneManager.sceneCount;
        UnityDependency.sceneCount = _GetSceneCount;

        if (_GetActiveScene == null) {
          _GetActiveScene = () => Wrap(UnityEngine.SceneManagement.SceneManager.GetActiveScene());
        }
        UnityDependency.GetActiveScene = _GetActiveScene;

        if (_GetSceneAt == null) {
          _GetSceneAt = (index) => Wrap(UnityEngine.SceneManagement.SceneManager.GetSceneAt(index));
        }
        UnityDependency.GetSceneAt = _GetSceneAt;

        if (_ToJson == null)
          _ToJson = UnityEngine.JsonUtility.ToJson;
        UnityDependency.ToJson = _ToJson;
      }
    }

    /// <summary>
    /// Copies the boxed scene, its validity, build index, name and path into a new SceneCompat.
    /// </summary>
    static UnityCompat.SceneCompat Wrap(
      UnityEngine.SceneManagement.Scene scene
    ) {
      return new UnityCompat.SceneCompat((object)scene, scene.IsValid(), scene.buildIndex, scene.name, scene.path);
    }
  }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/* We load the game at the background time by time with the corotuine */

public class SceneController : MonoBehaviour {

  public void startGame () { // Load the world level
    // Scene "WORLD" must be in the build settings. A delay of 0 still passes through one coroutine
    // yield.
    StartCoroutine(loadScene("WORLD", 0)); 
  }

  IEnumerator loadScene (string sceneName, float seconds) {
    yield return new WaitForSeconds(seconds);
    SceneManager.LoadScene(sceneName);
  }

}

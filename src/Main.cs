using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Main : MonoBehaviour
{
    public Text text;
    public Button btn_Play;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void btnPlay()
    {
        // Hiding the button keeps it from being pressed again while NewSafari loads.
        btn_Play.gameObject.SetActive(false);
        text.text = "LOADING...";
        SceneManager.LoadScene("NewSafari");
    }
}

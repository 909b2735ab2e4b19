/*
 * Animates a loading label every half second as LOADING followed by zero to three dots, then loads
 * the Main scene once more than three seconds have passed since Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingController : MonoBehaviour
{
    float startTime;
    float refreshTime;
    bool act;
    public Text text;
    int dotCount;

    // Start is called before the first frame update
    void Start()
    {
        startTime = Time.time;
        refreshTime = Time.time;
        act = false;
    }

    // Update is called once per frame
    void Update()
    {
        // act latches once the scene load is requested, so later frames neither reload nor keep
        // animating.
        if (!act)
        {
            if ((Time.time - startTime) * 1000 > 3000)
            {
                act = true;
                SceneManager.LoadScene("Main");
            }

            if (Time.time - refreshTime > 0.5f)
            {
                refreshTime = Time.time;

                //.개수 증가
                text.text = "LOADING";
                for (int i = 0; i < dotCount; i++)
                {
                    text.text = text.text + ".";
                }

                dotCount++;

                // Wrapping here makes the label cycle through 0, 1, 2, 3 dots.
                if (dotCount == 4)
                {
                    dotCount = 0;
                }
            }
        }
    }
}

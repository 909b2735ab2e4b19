using UnityEngine;
using UnityEngine.UI;

public class BtnGameLinkController : MonoBehaviour
{

    LinkInfo linkInfo;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setLinkInfo(LinkInfo link)
    {
        linkInfo = link;
    }

    /// <summary>
    /// The link's url is used as the package id in an Android market link. setLinkInfo must have
    /// been called before any click.
    /// </summary>
    public void OnClicked()
    {
        string url = linkInfo.getUrl();
        Application.OpenURL("market://details?id=" + url);
    }
}

// Stand-in for the web view plug-in's WebViewObject. A web view renders, and no renderer is built
// here: it keeps what it is given, fetches nothing, and logs the page it is asked to open.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public string url { get; private set; }
    public bool visible { get; private set; }
    public int[] margins { get; private set; }
    public string userAgent { get; private set; }
    Action<string> callback;

    public void Init(Action<string> cb = null, string ua = "")
    {
        callback = cb;
        userAgent = ua;
    }

    public void LoadURL(string url)
    {
        this.url = url;
        Debug.Log("WebView: opening " + url);
    }

    public void SetVisibility(bool v) => visible = v;

    public void SetMargins(int left, int top, int right, int bottom) => margins = new[] { left, top, right, bottom };

    void OnDestroy()
    {
        visible = false;
        Debug.Log("WebView: closed");
    }
}

/*
 * Shows a privacy page in an embedded web view above a panel. StartWebView hides the privacy
 * policy object, creates a new WebViewObject that loads the page and logs messages from
 * JavaScript, and shows a close button. closeWebView destroys that object and restores the earlier
 * UI, so it relies on StartWebView having run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Networking;

/** privacy page */

public class WebView : MonoBehaviour {

	private WebViewObject webViewObject;
	public Button btnClose;
	
	public GameObject privacyPolicy;
	public GameObject panel;
	
	// Use this for initialization
	void Start () {
		btnClose.gameObject.SetActive(false);
		
		panel.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void StartWebView () {

		privacyPolicy.SetActive(false);

			panel.SetActive(true);

		string appUrl = "http://app-site.example/privacy.php";

			webViewObject =  (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
			webViewObject.Init((msg) =>
                                   {
				Debug.Log(string.Format("CallFromJS[{0}]", msg));
			},
			ua: "Mozilla/5.0 (iPhone; CPU iPhone OS 7_1_2 like Mac OS X) AppleWebKit/537.51.2 (KHTML, like Gecko) Version/7.0 Mobile/11D257 Safari/9537.53");
			
			webViewObject.LoadURL(appUrl);
			webViewObject.SetVisibility(true);
			webViewObject.SetMargins(100, 100, 100, 100);

			// Screen coordinates start at the bottom-left, so this puts the button 100 pixels in
			// from the top-right corner.
			btnClose.transform.position = new Vector2(Screen.width - 100, Screen.height - 100);
			btnClose.gameObject.SetActive(true);
	}


	public void closeWebView()
	{
		Destroy(webViewObject.gameObject);

		btnClose.gameObject.SetActive(false);
		
		panel.SetActive(false);

		privacyPolicy.gameObject.SetActive(true);
	}
}

/*
 * Fetches web data and saves icon images to persistent storage, one file at a time. Requests
 * started by GET, getPaidUrl or POST run as coroutines and set a flag on success, which callers
 * poll through isDownLoaded or isDownLoadedPaid. downloadIcons queues a list, and Update then
 * starts each image download only after the previous one finishes. Each image is resampled to
 * 215×149 and written as a PNG.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class WebDBHelper : MonoBehaviour {

	public MoreGamesController moreGamesController;
	public string androidUrl;
    public string iOSUrl;
    
    public string androidPaidUrl;
    public string iOSPaidUrl;
    
    private string appName;
    
    /// <summary>
    /// Gates Update so that only one image coroutine runs at a time; it starts true so the first
    /// item can begin.
    /// </summary>
    private bool imageDownLoaded = true;
    
    private List<LinkInfo> downloadList = new List<LinkInfo>();
    private bool downloaded = false;
    private bool downloadedPaid = false;
    
    private bool isDownLoading = false;

    /// <summary>
    /// downloadCnt is the queue length, and downloadedCnt is the index of the next item and the
    /// count of finished ones.
    /// </summary>
    private int downloadCnt = 0;
    private int downloadedCnt = 0;

	// Use this for initialization
	void Awake () {
		appName = moreGamesController.getAppName();
	}
	
	void Start () {
	}

    
	void Update()
	{
		if(isDownLoading)
		{
			if(downloadedCnt < downloadCnt)
			{
				if(imageDownLoaded == true)
				{
					imageDownLoaded = false;
					
					// An entry with an empty icon URL is counted as done in the same frame. For a
					// list of 3 whose second URL is empty, items 0 and 2 are fetched, and once
					// downloadedCnt reaches 3, the next Update clears isDownLoading.
					if(downloadList[downloadedCnt].getIconUrl() != string.Empty)
					{
						StartCoroutine(downloadImageFromUrl(downloadList[downloadedCnt].getIconUrl(), downloadList[downloadedCnt].getName()));
					}
					else
					{
						imageDownLoaded = true;
						downloadedCnt++;
					}
				}
			}
			else
				isDownLoading = false;
		}
	}
	
	
	public WWW GET()
    {   
        string url = androidUrl;
        WWW httpPost = new WWW(url);
		StartCoroutine( WaitForRequest(httpPost, false) );
		
		return httpPost;
    }

    public WWW getPaidUrl() {
        // appName is read in Awake, so this must run after Awake; the name is appended directly to
        // the base URL.
        string url = androidPaidUrl + appName;

        WWW httpPost = new WWW(url);

        Debug.Log(url);
        Debug.Log(androidPaidUrl);
        Debug.Log(appName);

        StartCoroutine( WaitForRequest(httpPost, true) );
		
		return httpPost;
    }

    public WWW POST(string url, Dictionary<string, string> post) {
        WWWForm form = new WWWForm ();
        
		foreach (KeyValuePair<string, string> post_arg in post) {
            form.AddField (post_arg.Key, post_arg.Value);
        }
        
		WWW www = new WWW (url, form);
        StartCoroutine( WaitForRequest(www, false) );
        
		return www;
    }

    private IEnumerator WaitForRequest(WWW www, bool paid )
    {
        // Yielding the WWW suspends until the request completes; on error, neither flag changes.
        yield return www;

        // check for errors
        if (www.error == null) {
            Debug.Log("WWW Ok!: " + www.text);

			if(paid == true)
				downloadedPaid = true;
			else
            	downloaded = true;
        }
    }

    public void downloadIcons(List<LinkInfo> list)
	{
		isDownLoading = true;
		downloadList = list;
		
		downloadCnt = list.Count;
	}

    public IEnumerator downloadImageFromUrl(string url, string fileName) // Download the banner image for app
			{
				WWW www = new WWW(url);
				yield return www;
				
				{
					if(www.error == null)
					{
						Debug.Log("Image Save");

						int width = 215;
						int height = 149;

						Texture2D icon = www.texture;
						Color[] pixels = new Color[width * height];
						for (int i = 0; i < pixels.Length; i++)
						{
							// Samples the source at pixel centres; for i = 216, x = 1 and y = 1,
							// giving u = 1.5/215 and v = 1.5/149.
							pixels[i] = icon.GetPixelBilinear((i % width + 0.5f) / width, (i / width + 0.5f) / height);
						}

						Texture2D image = new Texture2D(width, height, TextureFormat.ARGB32, false);
						image.SetPixels(0,0,width,height, pixels);
					    image.Apply();
					    byte[] bytes = image.EncodeToPNG();
						Destroy(icon);
						Destroy(image);

						Debug.Log(bytes);

						string path = Application.persistentDataPath + "/"+ fileName +".png";

						if(Application.platform != RuntimePlatform.Android)
						{
							path = Application.persistentDataPath + "/" + fileName +".png";
						}
						else
						{
							path = Application.persistentDataPath + "/" + fileName +".png";
						}

						
						// The file is named after the list entry, so two entries with the same
						// name overwrite one file.
						File.WriteAllBytes(path, bytes);
						imageDownLoaded = true;
						
						downloadedCnt++;
						Debug.Log(downloadedCnt.ToString());

 					}
					else
					{
						StopCoroutine("downloadImageFromUrl");

						// A failed download still sets the flag and advances the count, so the
						// queue moves on.
						imageDownLoaded = true;
						
						downloadedCnt++;
					}
				}
			}
		
		public bool isImageDownLoading()
		{
			return isDownLoading;
		}
		
		public void refreshImageDownLoaded()
		{
			imageDownLoaded = false;
		}
		
		public bool isDownLoaded() {
			return downloaded;
		}

        public bool isDownLoadedPaid() {
            return downloadedPaid;
        }
}

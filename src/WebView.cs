/*
 * Shows one web view at a time. WatchWebView creates a WebViewObject, loads the URL and shows it
 * with a top margin of 90, and OnDestroyWatchingWeb destroys it.
 */
using UnityEngine;

public class WebView : MonoBehaviour
{
	public static WebView 		inst;
	WebViewObject 				webViewObject;


	public 	string	URL_glientCenter;

	void Start()
	{
		inst = this;

	}

	public void OnDestroyWatchingWeb()
	{
		if (webViewObject != null){
			Destroy (webViewObject.gameObject);
		}
	}

	public void WatchWebView(string _strURL)
	{

		// While a view exists, new URLs are ignored.
		if (webViewObject == null)
		{
			webViewObject = (new GameObject ("WebViewObject")).AddComponent<WebViewObject> ();
			webViewObject.Init(null, false, string.Empty, null, null, false);
			webViewObject.LoadURL (_strURL);

			webViewObject.SetVisibility (true);
			webViewObject.SetMargins (0,90,0,0);
		}

	}



}

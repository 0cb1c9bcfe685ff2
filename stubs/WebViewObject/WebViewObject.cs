// Stand-in for the unity-webview plugin (service not rebuilt): logs URL, margins and visibility; nothing is drawn.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public delegate void Callback(string message);

    /// <summary>
    /// Never calls cb, err or ld; the plugin reports page loads through ld.
    /// </summary>
    public void Init(Callback cb = null, bool transparent = false, string ua = "", Callback err = null, Callback ld = null, bool enableWKWebView = false)
    {
        Debug.Log("WebViewObject: opened");
    }

    public void LoadURL(string url)
    {
        Debug.Log("WebViewObject: URL " + url);
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        Debug.Log("WebViewObject: margins " + left + "," + top + "," + right + "," + bottom);
    }

    public void SetVisibility(bool visible)
    {
        Debug.Log("WebViewObject: " + (visible ? "visible" : "hidden"));
    }

    void OnDestroy() { Debug.Log("WebViewObject: closed"); }
}

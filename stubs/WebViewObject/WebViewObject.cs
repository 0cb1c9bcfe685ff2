// Stand-in for the unity-webview plugin (service not rebuilt): keeps URL, margins and visibility; nothing is drawn.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public delegate void Callback(string message);

    Callback onMessage, onError, onLoaded;

    public string Url { get; private set; }
    public bool Visible { get; private set; }
    public int MarginLeft { get; private set; }
    public int MarginTop { get; private set; }
    public int MarginRight { get; private set; }
    public int MarginBottom { get; private set; }

    public void Init(Callback cb = null, bool transparent = false, string ua = "", Callback err = null, Callback ld = null, bool enableWKWebView = false)
    {
        onMessage = cb;
        onError = err;
        onLoaded = ld;
        Debug.Log("WebViewObject: opened");
    }

    public void LoadURL(string url)
    {
        Url = url;
        Debug.Log("WebViewObject: URL " + url);
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        MarginLeft = left;
        MarginTop = top;
        MarginRight = right;
        MarginBottom = bottom;
        Debug.Log("WebViewObject: margins " + left + "," + top + "," + right + "," + bottom);
    }

    public void SetVisibility(bool visible)
    {
        Visible = visible;
        Debug.Log("WebViewObject: " + (visible ? "visible" : "hidden"));
    }

    void OnDestroy() { Debug.Log("WebViewObject: closed"); }
}

// Stand-in for the VAMP ad SDK (service not rebuilt): every load succeeds; a show pauses the app, rewards, closes and resumes over the following frames.
using System.Collections;
using UnityEngine;

public static class VAMPUnitySDK
{
    static GameObject target;
    static string placement;
    static bool loading, ready;
    static VAMPFrames runner;

    public static void initVAMP(GameObject obj, string placementId)
    {
        target = obj;
        placement = placementId;
    }

    public static void setTestMode(bool enabled) { Debug.Log("VAMP: test mode " + (enabled ? "on" : "off")); }

    public static bool isReady() { return ready; }

    public static void load()
    {
        if (loading || ready) return;
        loading = true;
        Run(Load());
    }

    public static void show()
    {
        if (!ready) return;
        ready = false;
        Run(Show());
    }

    static IEnumerator Load()
    {
        yield return null;
        Send("VAMPLoadStart", placement);
        yield return null;
        loading = false;
        Send("VAMPLoadResult", "VAMP,true," + placement);
        ready = true;
        Send("VAMPDidReceive", placement);
    }

    static IEnumerator Show()
    {
        yield return null;
        Engine.Broadcast("OnApplicationPause", true);
        for (int i = 0; i < 60; i++) yield return null;
        Send("VAMPDidComplete", placement);
        yield return null;
        Send("VAMPDidClose", placement);
        yield return null;
        Engine.Broadcast("OnApplicationPause", false);
    }

    static void Send(string message, string arg)
    {
        if (target) target.SendMessage(message, arg);
    }

    static void Run(IEnumerator steps)
    {
        if (!runner)
        {
            GameObject go = new GameObject("~VAMP");
            Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<VAMPFrames>();
        }
        runner.StartCoroutine(steps);
    }

    class VAMPFrames : MonoBehaviour { }
}

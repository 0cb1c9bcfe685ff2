// The host's part (Unity is not rebuilt): registers the scenes, starts the stand-in engine on the main scene,
// and reads the player's input, one command a line, from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static void RegisterScenes()
	{
		Engine.RegisterScene("dev_title", LogoScene.Build);
		Engine.RegisterScene("main", MainScene.Build);
		Engine.RegisterScene("BkgndScroller", BkgndScene.Build);
		Engine.RegisterScene("Shop", ShopScene.Build);
		for (int i = 1; i <= gameConfig.stage.FinalStage; i++)
		{
			int n = i;
			Engine.RegisterScene("stage_" + n, () => StageScenes.Build(n));
		}
	}

	public static int Main(string[] args)
	{
		RegisterScenes();
		SceneManager.LoadScene("dev_title");
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			if (!Command(line.Trim())) break;
		}
		Quit();
		return 0;
	}

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>Runs one command; false for quit.</summary>
	public static bool Command(string line)
	{
		string[] w = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		string arg = w.Length > 1 ? w[1].Trim() : "";
		string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (w[0])
			{
				case "wait": Engine.Run(F(arg)); break;
				case "touch": Input.HostTouch(TouchPhase.Began, new Vector2(F(xy[0]), F(xy[1]))); Engine.Step(); break;
				case "move": Input.HostTouch(TouchPhase.Moved, new Vector2(F(xy[0]), F(xy[1]))); Engine.Step(); break;
				case "release": Input.HostTouch(TouchPhase.Ended, Input.touchCount > 0 ? Input.GetTouch(0).position : Vector2.zero); Engine.Step(); break;
				case "click":
					GameObject go = Find(arg);
					if (go == null || !(NGUIInput.Click(go) | UnityEngine.UI.UGUIInput.Click(go))) Console.WriteLine("click: nothing to click at " + arg);
					break;
				case "slide":
					GameObject sl = Find(arg.Substring(0, arg.LastIndexOf(' ')));
					UnityEngine.UI.Slider s = sl == null ? null : sl.GetComponent<UnityEngine.UI.Slider>();
					if (s == null) Console.WriteLine("slide: no slider at " + arg);
					else s.value = F(xy[xy.Length - 1]);
					break;
				case "show": Show(); break;
				case "pause": Engine.Broadcast("OnApplicationPause", true); break;
				case "resume": Engine.Broadcast("OnApplicationPause", false); break;
				case "quit": return false;
				default: Console.WriteLine("unknown command: " + w[0]); break;
			}
		}
		catch (Exception e) { Debug.LogException(e is System.Reflection.TargetInvocationException t ? t.InnerException : e); }
		return true;
	}

	public static void Quit() => Engine.Broadcast("OnApplicationQuit");

	public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name + Nth(t);

	// Copies of one template share a name: the 2nd, 3rd... of a name among its siblings are "name#2", "name#3"...
	static string Nth(Transform t)
	{
		int n = t.parent.Cast<Transform>().TakeWhile(c => c != t).Count(c => c && c.name == t.name);
		return n > 0 ? "#" + (n + 1) : "";
	}

	/// <summary>GameObject.Find by path, where a part "name#n" is the n-th child of that name (as `show` prints it).</summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		int i = Array.FindIndex(parts, p => p.Contains('#'));
		if (i < 1) return GameObject.Find(path);
		GameObject go = GameObject.Find(string.Join("/", parts, 0, i));
		Transform t = go == null ? null : go.transform;
		for (; t != null && i < parts.Length; i++)
		{
			string[] n = parts[i].Split('#');
			t = t.Cast<Transform>().Where(c => c && c.name == n[0]).Skip(n.Length > 1 ? int.Parse(n[1]) - 1 : 0).FirstOrDefault();
		}
		return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
	}

	/// <summary>The renderer's stand-in: what the screen holds, as text.</summary>
	public static void Show()
	{
		HashSet<string> popups = new HashSet<string>();
		PopUpManager pm = UnityEngine.Object.FindObjectOfType<PopUpManager>();
		if (pm != null)
			foreach (var f in typeof(PopUpManager).GetFields().Where(f => f.Name.StartsWith("tem_") && f.FieldType == typeof(GameObject)))
				if (f.GetValue(pm) is GameObject g && g) popups.Add(g.name + "(Clone)");
		Console.WriteLine("--- screen ---");
		foreach (GameObject root in Engine.Roots)
		{
			if (!root.activeSelf) continue;	// an inactive root is not drawn (GetComponentsInChildren looks at the object searched from)
			foreach (Transform t in root.GetComponentsInChildren<Transform>())
				if (popups.Contains(t.name)) Console.WriteLine("[popup] " + PathOf(t));
			foreach (UILabel l in root.GetComponentsInChildren<UILabel>())
				if (l.enabled && !string.IsNullOrEmpty(l.text)) Console.WriteLine(PathOf(l.transform) + ": " + l.text.Replace("\n", "\\n"));
			foreach (UnityEngine.UI.Text l in root.GetComponentsInChildren<UnityEngine.UI.Text>())
				if (l.enabled && !string.IsNullOrEmpty(l.text)) Console.WriteLine(PathOf(l.transform) + ": " + l.text.Replace("\n", "\\n"));
			foreach (UnityEngine.UI.Slider s in root.GetComponentsInChildren<UnityEngine.UI.Slider>())	// bars (e.g. the boss's HP) show their fill
				if (s.enabled) Console.WriteLine(PathOf(s.transform) + ": " + s.value.ToString("0.###", CultureInfo.InvariantCulture));
		}
		Console.WriteLine("--- end ---");
	}
}

// Stand-in for the Unity engine (not rebuilt): scenes built by the host's registered scene code, loaded over the next frames.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;
		internal SceneManagement.Scene.Data data;
		internal SceneManagement.LoadSceneMode mode;
		internal int frames;
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal class Data { public string name; public bool valid = true; }
		internal readonly Data data;
		internal Scene(Data d) { data = d; }
		public string name => data?.name;
		public bool IsValid() => data != null && data.valid;
		public GameObject[] GetRootGameObjects()
		{
			Data d = data;
			if (d == null) throw new System.ArgumentException("The scene is invalid.");
			return Engine.roots.Where(g => !g.destroyed && g.sceneData == d).ToArray();
		}
	}

	public static class SceneManager
	{
		internal static readonly Scene.Data dontDestroy = new Scene.Data { name = "DontDestroyOnLoad" };
		internal static Scene.Data activeData;
		static readonly List<Scene.Data> loaded = new List<Scene.Data>();
		static readonly List<AsyncOperation> queue = new List<AsyncOperation>();
		public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static bool SetActiveScene(Scene s) { if (!s.IsValid()) return false; activeData = s.data; return true; }
		public static Scene GetSceneByName(string name) => new Scene(loaded.LastOrDefault(d => d.name == name) ?? queue.Select(q => q.data).FirstOrDefault(d => d.name == name));

		public static void LoadScene(string name) => Build(new Scene.Data { name = name }, LoadSceneMode.Single);

		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
		{
			if (!Engine.scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return null; }
			AsyncOperation op = new AsyncOperation { data = new Scene.Data { name = name }, mode = mode };
			queue.Add(op);
			return op;
		}

		/// <summary>
		/// Unloads at once and returns an already finished operation, unlike Unity, where unloading
		/// runs over later frames.
		/// </summary>
		public static AsyncOperation UnloadSceneAsync(Scene s)
		{
			if (s.data != null) Unload(s.data);
			return new AsyncOperation { isDone = true, progress = 1 };
		}

		static void Unload(Scene.Data d)
		{
			foreach (GameObject g in new Scene(d).GetRootGameObjects()) Engine.DestroyNow(g);
			d.valid = false;
			loaded.Remove(d);
			if (activeData == d) activeData = loaded.FirstOrDefault();
		}

		/// <summary>Each frame: the first queued load reaches 0.9, then (if activation is allowed) its scene is built.</summary>
		internal static void Process()
		{
			if (queue.Count == 0) return;
			AsyncOperation op = queue[0];
			op.frames++;
			op.progress = 0.9f;
			// Progress jumps straight to 0.9, and the build waits for a second frame and for
			// allowSceneActivation, unlike Unity, whose progress rises as the scene loads.
			if (op.frames < 2 || !op.allowSceneActivation) return;
			queue.RemoveAt(0);
			Build(op.data, op.mode);
			op.progress = 1; op.isDone = true;
		}

		static void Build(Scene.Data d, LoadSceneMode mode)
		{
			if (!Engine.scenes.TryGetValue(d.name, out System.Action build)) { Debug.LogError("Scene '" + d.name + "' couldn't be loaded because it has not been added to the build settings"); return; }
			if (mode == LoadSceneMode.Single) foreach (Scene.Data old in loaded.ToArray()) Unload(old);
			loaded.Add(d);
			if (mode == LoadSceneMode.Single || activeData == null) activeData = d;
			Engine.buildingScene = d;
			try { Engine.Deferred(() => { try { build(); } finally { Engine.buildingScene = null; } }); }
			finally { Engine.buildingScene = null; }
			sceneLoaded?.Invoke(new Scene(d), mode);
		}
	}
}

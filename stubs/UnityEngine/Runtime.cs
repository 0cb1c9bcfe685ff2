// Stand-in for the Unity engine (not rebuilt): Time, Input, Application, Screen, SystemInfo, Debug, Resources, JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, unscaledDeltaTime, realtimeSinceStartup, fixedTime;
		public static float timeScale = 1f, fixedDeltaTime = 0.02f;
		public static int frameCount;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly Queue<KeyValuePair<TouchPhase, Vector2>> pending = new Queue<KeyValuePair<TouchPhase, Vector2>>();
		static readonly List<Touch> touches = new List<Touch>();
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
		// the host's input is one finger on the screen: no key is ever held
		public static bool GetKey(KeyCode key) => false;

		/// <summary>Host: one finger's events, one of them seen per frame (Began, Moved, Ended).</summary>
		public static void HostTouch(TouchPhase phase, Vector2 position) => pending.Enqueue(new KeyValuePair<TouchPhase, Vector2>(phase, position));

		internal static void BeginFrame()
		{
			if (pending.Count > 0)
			{
				KeyValuePair<TouchPhase, Vector2> e = pending.Dequeue();
				if (e.Key == TouchPhase.Began) { touches.Clear(); touches.Add(new Touch { position = e.Value, phase = TouchPhase.Began }); }
				else if (touches.Count > 0)
				{
					Touch t = touches[0]; t.position = e.Value; t.phase = e.Key; touches[0] = t;
				}
			}
			else if (touches.Count > 0)
			{
				Touch t = touches[0]; t.phase = TouchPhase.Stationary; touches[0] = t;
			}
		}
		internal static void EndFrame() { if (touches.Count > 0 && touches[0].phase == TouchPhase.Ended) touches.Clear(); }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }

	public static class Application
	{
		static string Env(string name, string def) { string v = Environment.GetEnvironmentVariable(name); return string.IsNullOrEmpty(v) ? def : v; }
		public static string persistentDataPath => Path.GetFullPath(Env("GAME_DATA_DIR", Path.Combine(Directory.GetCurrentDirectory(), "persistentData")));
		public static string dataPath => AppContext.BaseDirectory;
		public static string temporaryCachePath => Path.GetTempPath();
		/// <summary>
		/// Taken from GAME_LANGUAGE and GAME_PLATFORM (English and Android when unset, Unknown and
		/// LinuxPlayer when unparsable), unlike Unity, which reports the device's actual language
		/// and platform.
		/// </summary>
		public static SystemLanguage systemLanguage => Enum.TryParse(Env("GAME_LANGUAGE", "English"), out SystemLanguage l) ? l : SystemLanguage.Unknown;
		public static RuntimePlatform platform => Enum.TryParse(Env("GAME_PLATFORM", "Android"), out RuntimePlatform p) ? p : RuntimePlatform.LinuxPlayer;
		public static bool isPlaying => true;
		public static int targetFrameRate = -1;
		public static void Quit() { Engine.quitRequested = true; }
	}

	public struct Resolution { public int width, height; }

	public static class Screen
	{
		public static int width => 640;
		public static int height => 1136;
		public static Resolution currentResolution => new Resolution { width = width, height = height };
	}

	public static class SystemInfo
	{
		public static string deviceModel => System.Runtime.InteropServices.RuntimeInformation.OSArchitecture + " PC";
		public static string deviceName => Environment.MachineName;
		public static string deviceUniqueIdentifier => Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName))).ToLowerInvariant();
		public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
		public static string processorType => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();
		public static int processorCount => Environment.ProcessorCount;
		public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
		// no graphics device: Unity's null device
		public static string graphicsDeviceName => "Null Device";
		public static string graphicsDeviceVersion => "NULL 1.0 [1.0]";
		public static int graphicsDeviceID => 0;
		public static int graphicsMemorySize => 0;
		public static int graphicsShaderLevel => 0;
		public static int supportedRenderTargetCount => 0;
		public static bool supportsComputeShaders => false;
		public static bool supportsImageEffects => false;
		public static bool supportsShadows => false;
		public static int supportsStencil => 1;	// Unity: always 1
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
		public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
		public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		/// <summary>
		/// Returns only a TextAsset, from the first file of that name with any extension, unlike
		/// Unity, which loads assets of any type.
		/// </summary>
		public static Object Load(string path)
		{
			// A text file in a Resources folder of the game (e.g. src/Resources/Localization.csv), copied next to the program
			string name = Path.Combine(AppContext.BaseDirectory, "Resources", path), dir = Path.GetDirectoryName(name);
			string file = Directory.Exists(dir) ? Directory.EnumerateFiles(dir, Path.GetFileName(name) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset(File.ReadAllText(file));
		}
		/// <summary>
		/// Looks only at components under Engine.roots, inactive ones included, unlike Unity, which
		/// returns every loaded object of the type, assets and GameObjects too.
		/// </summary>
		public static Object[] FindObjectsOfTypeAll(Type type) =>
			Engine.roots.SelectMany(r => r.GetComponentsInChildren<Component>(true)).Where(o => type.IsInstanceOfType(o)).ToArray();
	}

	public static class JsonUtility
	{
		// Unity's rules: public fields and [SerializeField] fields, no properties
		class FieldsOnly : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type t)
			{
				List<MemberInfo> list = new List<MemberInfo>();
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
					foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsNotSerialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) list.Add(f);
				return list;
			}
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
			{
				JsonProperty p = base.CreateProperty(member, ms);
				p.Readable = p.Writable = true;
				return p;
			}
		}
		/// <summary>
		/// Json.NET with these settings also handles dictionaries and top-level arrays, unlike
		/// Unity's JsonUtility, which skips dictionaries and cannot use an array as the root.
		/// </summary>
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new FieldsOnly(), ObjectCreationHandling = ObjectCreationHandling.Replace, ReferenceLoopHandling = ReferenceLoopHandling.Ignore
		};
		public static string ToJson(object obj) => obj == null ? "" : JsonConvert.SerializeObject(obj, settings);
		public static string ToJson(object obj, bool pretty) => obj == null ? "" : JsonConvert.SerializeObject(obj, pretty ? Formatting.Indented : Formatting.None, settings);
		public static void FromJsonOverwrite(string json, object obj) => JsonConvert.PopulateObject(json, obj, settings);
		public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
	}
}

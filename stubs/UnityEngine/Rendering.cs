// Stand-in for the Unity engine (not rebuilt): no renderer; cameras, renderers, sprites, materials, particles and animators keep their state.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.Live<Camera>()) if (c.isActiveAndEnabled && c.tag == "MainCamera") return c;
				return null;
			}
		}
		float Aspect => (float)Screen.width / Screen.height;
		/// <summary>
		/// Always maps orthographically from the camera position, ignoring rotation and the
		/// orthographic flag, unlike Unity, which uses the full transform and projects in
		/// perspective when orthographic is false.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * Aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / (2 * orthographicSize * Aspect) + 0.5f, (w.y - p.y) / (2 * orthographicSize) + 0.5f, w.z - p.z);
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// Both do nothing, so the texture gets no pixels, unlike Unity, which copies from the
		/// active render target and uploads them.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }
		/// <summary>Local bounds from the rect, pivot and pixels per unit.</summary>
		public Bounds bounds => new Bounds(new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0),
			new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
			new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
		public Color color = Color.white;
		public Material() { }
		/// <summary>
		/// Texture offsets and scales are not copied, unlike in Unity.
		/// </summary>
		public Material(Material source) { name = source.name; color = source.color; foreach (var kv in source.floats) floats[kv.Key] = kv.Value; }
		public void SetFloat(string n, float v) => floats[n] = v;
		public float GetFloat(string n) => floats.TryGetValue(n, out float v) ? v : 0;
		public void SetTextureOffset(string n, Vector2 v) => offsets[n] = v;
		public Vector2 GetTextureOffset(string n) => offsets.TryGetValue(n, out Vector2 v) ? v : Vector2.zero;
		public void SetTextureScale(string n, Vector2 v) => scales[n] = v;
		public Vector2 GetTextureScale(string n) => scales.TryGetValue(n, out Vector2 v) ? v : Vector2.one;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		Material shared;
		public Material sharedMaterial { get => shared ?? (shared = new Material()); set => shared = value; }
		/// <summary>
		/// Gives the shared material itself, unlike Unity, which makes each renderer its own copy
		/// on first access.
		/// </summary>
		public Material material { get => sharedMaterial; set => shared = value; }
		public Material[] materials { get => new[] { sharedMaterial }; set => shared = value.Length > 0 ? value[0] : null; }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public Vector2 size = Vector2.one;
	}

	public struct SortingLayer { }

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string n, bool v) => bools[n] = v;
	}

	public class AudioClip : Object { }

	public class ParticleSystem : Component
	{
		float startDelay;
		public bool isPlaying { get; private set; }
		public MainModule main => new MainModule { ps = this };
		public void Play(bool withChildren = true) { isPlaying = true; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.isPlaying = true; }
		public void Stop(bool withChildren = true) { isPlaying = false; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.isPlaying = false; }

		public struct MainModule
		{
			internal ParticleSystem ps;
			public MinMaxCurve startDelay { get => ps.startDelay; set => ps.startDelay = value.constant; }
		}
		public struct MinMaxCurve
		{
			public float constant;
			public static implicit operator MinMaxCurve(float v) => new MinMaxCurve { constant = v };
		}
	}
}

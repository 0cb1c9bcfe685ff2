// Host scenes written as code (Unity's scene files are not rebuilt): small builders the scene files share.
using UnityEngine;

public static class SceneKit
{
	/// <summary>A new GameObject under parent, placed at the parent's origin.</summary>
	public static GameObject Go(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		if (!active) go.SetActive(false);
		return go;
	}

	/// <summary>A new child of parent carrying component T.</summary>
	public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
	{
		return Go(name, parent, active).AddComponent<T>();
	}

	/// <summary>A blank placeholder sprite of w x h pixels at 100 pixels a unit (the art is not rebuilt).</summary>
	public static Sprite Spr(string name, int w, int h)
	{
		Sprite s = Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 100f);
		s.name = name;
		return s;
	}
}

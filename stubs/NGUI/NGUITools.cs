// Replacement for NGUI (not available): NGUITools (files, children, layers, cameras) and NGUIMath.
using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public static class NGUITools
{
	public static bool Save(string fileName, byte[] bytes)
	{
		string path = Path.Combine(Application.persistentDataPath, fileName);
		try
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, bytes ?? new byte[0]);
			return true;
		}
		catch (Exception e)
		{
			Debug.LogError(e.Message);
			return false;
		}
	}

	public static byte[] Load(string fileName)
	{
		string path = Path.Combine(Application.persistentDataPath, fileName);
		return File.Exists(path) ? File.ReadAllBytes(path) : null;
	}

	public static GameObject AddChild(GameObject parent, int layer)
	{
		GameObject go = new GameObject();
		Attach(parent, go, layer);
		return go;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab, int layer)
	{
		GameObject go = Object.Instantiate(prefab, parent != null ? parent.transform : null);
		Attach(parent, go, layer);
		return go;
	}

	static void Attach(GameObject parent, GameObject go, int layer)
	{
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
			if (layer < 0) layer = parent.layer;
		}
		if (layer >= 0) go.layer = layer;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
	}

	public static void DestroyChildren(Transform t)
	{
		for (int i = t.childCount - 1; i >= 0; i--)
		{
			GameObject child = t.GetChild(i).gameObject;
			child.transform.SetParent(null);
			Object.Destroy(child);
		}
	}

	public static void SetChildLayer(Transform t, int layer)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			child.gameObject.layer = layer;
			SetChildLayer(child, layer);
		}
	}

	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
			if (cam.gameObject.layer == layer) return cam;
		return Camera.main;
	}
}

public static class NGUIMath
{
	public static int RepeatIndex(int val, int max)
	{
		if (max < 1) return 0;
		return ((val % max) + max) % max;
	}
}

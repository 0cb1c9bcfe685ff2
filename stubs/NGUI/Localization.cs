// Replacement for NGUI (not available): Localization (CSV "KEY,English,Korean,..." from Resources "Localization") and UILocalize.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string[]> mDict;
	static string[] mLanguages = new string[0];
	static int mIndex;
	static string mLanguage;
	internal static readonly List<UILocalize> active = new List<UILocalize>();

	public static string language
	{
		get { Load(); return mLanguage ?? (mLanguages.Length > 0 ? mLanguages[0] : "English"); }
		set
		{
			Load();
			mLanguage = value;
			int i = Array.IndexOf(mLanguages, value);
			if (i >= 0) mIndex = i;
			foreach (UILocalize loc in active.ToArray())
				if (loc) loc.OnLocalize();
		}
	}

	internal static string Get(string key)
	{
		Load();
		string[] vals;
		if (key == null || !mDict.TryGetValue(key, out vals)) return key;
		if (mIndex < vals.Length && vals[mIndex] != "") return vals[mIndex];
		return vals[0] != "" ? vals[0] : key;
	}

	static void Load()
	{
		if (mDict != null) return;
		mDict = new Dictionary<string, string[]>();
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset == null) return;
		List<List<string>> rows = ParseCsv(asset.text);
		if (rows.Count == 0) return;
		mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		for (int r = 1; r < rows.Count; r++)
		{
			List<string> row = rows[r];
			if (row.Count < 2 || row[0] == "") continue;
			string[] vals = row.GetRange(1, row.Count - 1).ToArray();
			for (int i = 0; i < vals.Length; i++) vals[i] = vals[i].Replace("\\n", "\n");
			mDict[row[0]] = vals;
		}
	}

	static List<List<string>> ParseCsv(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"') cell.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { row.Add(cell.ToString()); cell.Length = 0; }
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
				row.Add(cell.ToString()); cell.Length = 0;
				rows.Add(row); row = new List<string>();
			}
			else cell.Append(c);
		}
		if (cell.Length > 0 || row.Count > 0) { row.Add(cell.ToString()); rows.Add(row); }
		return rows;
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;
	bool mStarted;

	void OnEnable()
	{
		Localization.active.Add(this);
		if (mStarted) OnLocalize();
	}

	void OnDisable() { Localization.active.Remove(this); }

	void Start()
	{
		mStarted = true;
		OnLocalize();
	}

	public void OnLocalize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label == null) return;
		if (string.IsNullOrEmpty(key)) key = label.text;
		if (!string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
	}
}

/*
 * Builds the save file path under Unity's persistent data folder and routes save and load calls.
 * Load first writes a fresh save when no file exists at that path.
 */
using UnityEngine;
using System.IO;
//---------------------------------------------
public class GameDataSaveLoad
{
	public static string saveFileNameWithPath
	{
		get { return Application.persistentDataPath + "/" + gameGlobal.saveFileName; }
	}

	public static void save()
	{
		saveToJson(gameGlobal.saveFileName);
	}

	public static void load()
	{
		if (!File.Exists(saveFileNameWithPath))
		{
			save();
			return;
		}
		else
			loadFromJson(gameGlobal.saveFileName);

	}

	static private void loadFromJson(string filenameWithoutPath_)
	{
	}

	static private void saveToJson(string filenameWithoutPath_)
	{
	}
}

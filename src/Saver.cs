/*
 * Saves and loads objects with BinaryFormatter in files under Application.persistentDataPath. Load
 * returns default(T) when the file is missing. Full paths are cached per file name.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class Saver
{
	private static Dictionary<string, string> cachedPath;
	private static BinaryFormatter bFormater;

	static Saver()
	{
		cachedPath = new Dictionary<string, string>();
		bFormater = new BinaryFormatter();
	}

	public static T Load<T>(string fileName)
	{
		var filePath = GetFilePath(fileName);
		if (File.Exists(filePath))
		{
			using (FileStream saveFile = File.OpenRead(filePath))
			{
				// Throws InvalidCastException if the stored object is not a T.
				return (T)bFormater.Deserialize(saveFile);
			}
		}

		return default(T);
	}

	public static void Save<T>(string fileName, T data)
	{
		// File.Create overwrites any existing file with the same name.
		using (FileStream saveFile = File.Create(GetFilePath(fileName)))
		{
			bFormater.Serialize(saveFile, data);
		}
	}

	private static string GetFilePath(string fileName)
	{
		string path;
		// On a miss, TryGetValue leaves path null, which triggers building and caching it.
		cachedPath.TryGetValue(fileName, out path);
		if (path == null)
		{
			path = Application.persistentDataPath + "/" + fileName;
			cachedPath.Add(fileName, path);
		}
		return path;
	}
}

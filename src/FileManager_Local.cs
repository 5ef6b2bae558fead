using System.IO;
using UnityEngine;

/// <summary>
/// Reads and writes files in the game's data folder.
/// </summary>
public class FileManager_Local
{
	public FileManager_Local()
	{
	}

	string PathOf(string fileName)
	{
		return Path.Combine(Application.persistentDataPath, fileName);
	}

	// null when there is no such file
	public string Load(string fileName)
	{
		return File.Exists(PathOf(fileName)) ? File.ReadAllText(PathOf(fileName)) : null;
	}

	public void Save(string fileName, string text)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(PathOf(fileName), text);
	}
}

using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

/// <summary>
/// A key/value store kept in a file of the given name in the data folder; changes reach the file
/// only on Save.
/// </summary>
public class FileDataSave
{
	string path;
	Dictionary<string, string> data = new Dictionary<string, string>();

	public FileDataSave(string name)
	{
		path = Path.Combine(Application.persistentDataPath, name);
		if (File.Exists(path))
			data = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
	}

	public bool HasKey(string key)
	{
		return data.ContainsKey(key);
	}

	public string GetString(string key)
	{
		string value;
		return data.TryGetValue(key, out value) ? value : "";
	}

	public void SetString(string key, string value)
	{
		data[key] = value;
	}

	public int GetInt(string key)
	{
		int value;
		return int.TryParse(GetString(key), out value) ? value : 0;
	}

	public void SetInt(string key, int value)
	{
		data[key] = value.ToString();
	}

	public void Save()
	{
		File.WriteAllText(path, JsonSerializer.Serialize(data));
	}
}

using UnityEngine;

/// <summary>
/// One saved int, SaveDataForLevel's sibling: kept in the given file, or in PlayerPrefs when the
/// file is null.
/// </summary>
public class GRSavableInt
{
	FileDataSave fileData;

	public int Value;

	public GRSavableInt(FileDataSave fileDataSave)
	{
		fileData = fileDataSave;
	}

	public void Save(string prefStr)
	{
		if (fileData != null)
			fileData.SetInt(GRHash.GetHash(prefStr), Value);
		else
			PlayerPrefs.SetInt(GRHash.GetHash(prefStr), Value);
	}

	/// <summary>
	/// Returns null when nothing was saved under this name.
	/// </summary>
	public static GRSavableInt Get(FileDataSave fileDataSave, string prefStr)
	{
		string key = GRHash.GetHash(prefStr);
		if (fileDataSave != null ? !fileDataSave.HasKey(key) : !PlayerPrefs.HasKey(key))
			return null;

		GRSavableInt save = new GRSavableInt(fileDataSave);
		save.Value = fileDataSave != null ? fileDataSave.GetInt(key) : PlayerPrefs.GetInt(key);
		return save;
	}
}

using UnityEngine;
using System.Collections;
using System.Text.Json;

public class Level
{
	/// <summary>
	/// The level is an array of pieces as GetSaveData writes them; each is built from its prefab
	/// and handed its values in their string form.
	/// </summary>
	public static void LoadLevelFromJSON(string json, bool startup, int chapter)
	{
		using (JsonDocument level = JsonDocument.Parse(json))
		{
			foreach (JsonElement piece in level.RootElement.EnumerateArray())
			{
				Hashtable h = new Hashtable();
				foreach (JsonProperty p in piece.EnumerateObject())
					h[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();

				LevelSaveable ls = GameManager.LoadObject(h["prefab"].ToString()).GetComponent<LevelSaveable>();
				ls.SetData(h);
				if (startup)
					ls.Startup();
			}
		}
	}
}

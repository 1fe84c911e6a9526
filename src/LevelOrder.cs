/// <summary>
/// The names of each chapter's level files, in play order.
/// </summary>
public class LevelOrder
{
	static string[][] levelNames =
	{
		new string[] { "FirstCut", "Armoured" },
		new string[] { "Bamboo" },
		new string[] { "Wind" },
	};

	public static string GetLevelName(int chapter, int index)
	{
		return levelNames[chapter - 1][index];
	}
}

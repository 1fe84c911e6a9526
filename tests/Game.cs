/*
 * Boots the program for each test into its own numbered data folder, clearing the whole folder
 * tree on the first start of the process, and resets statics that would otherwise leak from the
 * previous test. Do feeds space-split text commands to the program, and the other helpers read the
 * screen, find, count or spawn scene objects and run code inside a frame. Tests run one at a time
 * because all of this state is static.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, in a fresh data folder, and drives it with the example's
/// commands.
/// </summary>
static class Game
{
	/// <summary>
	/// Folder of the current run; a keepData start reuses it, so a restart reads what the previous
	/// run saved.
	/// </summary>
	public static string Data;
	static int runs;

	public static void Start(int width = 640, int height = 960, float dpi = 326f, bool keepData = false)
	{
		string root = Path.Combine(AppContext.BaseDirectory, "data");
		// Only the first start of the process wipes older runs; the counter also names the folders
		// 1, 2, 3 and so on.
		if (runs++ == 0 && Directory.Exists(root))
			Directory.Delete(root, true);
		if (!keepData)
			Data = Directory.CreateDirectory(Path.Combine(root, runs.ToString())).FullName;
		Environment.SetEnvironmentVariable("GAME_DATA", Data);
		GameManager.unlockLevelsCheat = false;
		GameManager.fromInGame = false;
		NinjaManager.swipeActive = false;
		Program.Start(width, height, dpi);
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command.Split(' '));
	}

	public static string Screen { get { return Program.Describe(); } }

	public static T Get<T>(string name) where T : Component { return Host.Find(name).GetComponent<T>(); }

	public static int Count(string name) { return UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Count(t => t.name == name); }

	public static void Level(int chapter, int level)
	{
		Do("tap Play", "tap Chapter" + chapter, "tap Level" + level);
	}

	public static GameObject Spawn(string prefab, float x, float y)
	{
		GameObject g = GameManager.LoadObject(prefab);
		g.transform.position = new Vector3(x, y, 0f);
		return g;
	}

	/// <summary>
	/// Carrier for InFrame: on its first Update it runs the action and then destroys its own node,
	/// so the action runs once.
	/// </summary>
	class Once : MonoBehaviour
	{
		public System.Action action;

		void Update()
		{
			action();
			Destroy(gameObject);
		}
	}

	// Runs the action from a script's Update, as the game's own calls run.
	public static void InFrame(System.Action action)
	{
		Scenes.Node("Once").AddComponent<Once>().action = action;
		Host.Frame();
	}

	public static GameObject Wall(float x, float y, float width, float height, int layer = 0)
	{
		GameObject wall = Scenes.Node("Wall", null, x, y);
		wall.layer = layer;
		Scenes.Box(wall, width, height);
		return wall;
	}
}

using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: the host's part of the Unity player. Arguments: screen width, height and dpi. Then one
/// command a line on standard input; the screen is printed after each.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? int.Parse(args[0]) : 640, args.Length > 1 ? int.Parse(args[1]) : 960,
			args.Length > 2 ? float.Parse(args[2], CultureInfo.InvariantCulture) : 326f);
		Console.WriteLine(Describe());

		string line;
		while (!Host.HasQuit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			Console.WriteLine("> " + line);
			Run(words);
			Console.WriteLine(Describe());
		}
		if (!Host.HasQuit)
			Run(new[] { "quit" });
	}

	// The Unity player starts the first scene; the startup interstitial comes a second later.
	public static void Start(int width, int height, float dpi)
	{
		Host.Reset(width, height, dpi);
		Scenes.Register();
		Application.LoadLevel("First");
		Host.Frame();
		Host.Wait(1.5f);
	}

	public static string Describe()
	{
		return Host.Describe(typeof(MenuPanel), typeof(LevelSaveable));
	}

	public static void Run(params string[] words)
	{
		Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
		switch (words[0])
		{
			case "tap":
				GameObject target = Host.Find(words[1]);
				if (target == null || target.GetComponent<AutoSpriteControlBase>() == null)
					Console.WriteLine("no button " + words[1]);
				else
					target.GetComponent<AutoSpriteControlBase>().Tap();
				// A player's next move comes a moment later.
				Host.Wait(0.2f);
				break;
			case "swipe":
				Host.Swipe(new Vector2(number(1), number(2)), new Vector2(number(3), number(4)));
				break;
			case "key":
				Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				break;
			case "wait":
				Host.Wait(number(1));
				break;
			case "pause":
			case "resume":
				Host.Pause(words[0] == "pause");
				break;
			case "quit":
				Application.Quit();
				Host.Frame();
				break;
			default:
				Console.WriteLine("commands: tap NAME, swipe X1 Y1 X2 Y2, key Escape, wait SECONDS, pause, resume, quit");
				break;
		}
	}
}

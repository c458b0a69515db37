// The start: plays the engine's part, from the first scene on, with input read from standard input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	/// Commands, one a line: "click X Y" (screen pixels, origin bottom-left), "key NAME" (a KeyCode),
	/// "touch X Y SECONDS" and "hold NAME SECONDS" (a touch or key held while the game runs), "wait SECONDS",
	/// "show" (what the last GUI pass drew, and in a level the ship). Application.Quit or the end of input ends it.
	public static void Main(string[] args)
	{
		string dataPath = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "data");
		Scenes.Start(dataPath, name => Console.WriteLine("scene: " + name));

		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				continue;
			}
			switch (words[0])
			{
			case "click":
				// The touch lasts one frame; the next frame lets it go.
				EngineHost.Click(Number(words[1]), Number(words[2]));
				EngineHost.Step();
				EngineHost.Step();
				break;
			case "key":
				EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				EngineHost.Step();
				break;
			case "touch":
				EngineHost.SetTouches(new Vector2(Number(words[1]), Number(words[2])));
				EngineHost.Run(Number(words[3]));
				EngineHost.SetTouches();
				break;
			case "hold":
				KeyCode held = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
				EngineHost.HoldKey(held, true);
				EngineHost.Run(Number(words[2]));
				EngineHost.HoldKey(held, false);
				break;
			case "wait":
				EngineHost.Run(Number(words[1]));
				break;
			case "show":
				foreach (string item in EngineHost.GuiRecord)
				{
					Console.WriteLine("  " + item);
				}
				GameObject ship = GameObject.Find("Ship");
				if (ship != null)
				{
					Console.WriteLine("  Ship " + ship.transform.position + ", shield " + (GameObject.Find("EnergyShield").renderer.enabled ? "up" : "down"));
				}
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
			}
		}
		if (EngineHost.QuitRequested)
		{
			Console.WriteLine("quit");
		}
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}
}

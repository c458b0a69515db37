/*
 * Tests the start-up flow and main menu by stepping the engine host frame by frame. Each test
 * boots the program or opens a fresh engine at one scene through Play, clicks pixel positions,
 * then checks the current scene and the saved keys. OpenMainMenu supplies a prepared save,
 * ClickWhenShown waits out the fade-in before clicking, and EnterCode turns a cheat code into
 * corner taps. One test instead runs Program.Main with scripted console input and reads what it
 * prints.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void DownloadObbWaitsForStorageThenLoadsCopyright()
	{
		Play.Boot();
		string expansionFolder = GooglePlayDownloader.ExpansionFilePath;
		// With the expansion path cleared, DownloadObb reports missing storage and stays put;
		// putting the saved value back lets it go on to _Copyright.
		GooglePlayDownloader.ExpansionFilePath = null;
		EngineHost.Run(3f);
		Assert.Equal("DownloadObb", EngineHost.CurrentScene);
		Assert.Contains(EngineHost.GuiRecord, item => item.EndsWith("External storage is not available!"));

		GooglePlayDownloader.ExpansionFilePath = expansionFolder;
		Assert.True(Play.Until("_Copyright", 5f));
	}

	[Fact]
	public void CopyrightCountsTheLaunchAndLoadsTitle()
	{
		string dataPath = Play.NewDataFolder();
		Play.Open("_Copyright", dataPath);
		Assert.Equal(0, PlayerPrefs.GetInt("LC", 0));

		Assert.True(Play.Until("Title", 10f));
		Assert.Equal(1, PlayerPrefs.GetInt("LC", 0));
		Assert.True(File.Exists(Path.Combine(dataPath, "D1")));
	}

	[Fact]
	public void TitleGoesOnToDifficultySelectionTheFirstTimeAndToMainMenuAfter()
	{
		string dataPath = Play.Boot();
		Assert.True(Play.Until("Title"));
		Play.Click(640, 360);
		Assert.True(Play.Until("DifficultySelection", 3f));
		// The button at x 490 stores difficulty 0, as the theory below shows.
		ClickWhenShown(490, 300);
		Assert.True(Play.Until("MainMenu", 3f));

		// The same folder now holds IDC, so this second start skips difficulty selection.
		Play.Boot(dataPath);
		Assert.True(Play.Until("Title"));
		Play.Click(640, 360);
		Assert.True(Play.Until("MainMenu", 3f));
	}

	[Theory]
	[InlineData(490, 0)]
	[InlineData(790, 1)]
	public void DifficultySelectionStoresTheChosenDifficulty(float buttonX, int difficulty)
	{
		Play.Open("DifficultySelection");
		// A click below the two buttons must change nothing: the scene stays and IDC is not
		// written.
		ClickWhenShown(640, 100);
		EngineHost.Run(1.5f);
		Assert.Equal("DifficultySelection", EngineHost.CurrentScene);
		Assert.False(PlayerPrefs.HasKey("IDC"));

		Play.Click(buttonX, 300);
		Assert.True(Play.Until("MainMenu", 3f));
		Assert.Equal(difficulty, PlayerPrefs.GetInt("DLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("IDC"));
	}

	[Theory]
	[InlineData(640, 360, "Missions")]
	[InlineData(460, 465, "Artifacts")]
	[InlineData(460, 255, "Credits")]
	[InlineData(280, 150, "Help")]
	[InlineData(280, 570, "Jukebox")]
	[InlineData(820, 255, "ChronicleSelection")]
	[InlineData(820, 465, "Debriefing")]
	[InlineData(1000, 570, "Options")]
	[InlineData(1000, 150, "Games")]
	public void MainMenuOpensEachDestination(float x, float y, string scene)
	{
		OpenMainMenu();
		ClickWhenShown(x, y);
		Assert.True(Play.Until(scene, 3f));
		// MMCL is 1 whichever destination was chosen.
		Assert.Equal(1, PlayerPrefs.GetInt("MMCL"));
	}

	[Fact]
	public void MainMenuQuitsOnEscape()
	{
		OpenMainMenu();
		// A click at this spot neither changes the scene nor quits; only Escape quits.
		ClickWhenShown(640, 150);
		EngineHost.Run(1.5f);
		Assert.Equal("MainMenu", EngineHost.CurrentScene);
		Assert.False(EngineHost.QuitRequested);

		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Run(1.5f);
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void MainMenuResetCodeClearsTheSavedDataAndGoesToTitle()
	{
		OpenMainMenu();
		EnterCode(Cheat.cheatReset);
		Assert.True(Play.Until("Title", 5f));
		Assert.False(PlayerPrefs.HasKey("IDC"));
		Assert.False(PlayerPrefs.HasKey("DLevel1HLS"));
	}

	/// God mode and the developer HUD are kept in the data saved when the menu is left.
	[Theory]
	[InlineData("god mode", "CGM", "CH")]
	[InlineData("HUD", "CH", "CGM")]
	public void MainMenuCheatCodeSetsItsFlagOnly(string code, string setKey, string otherKey)
	{
		OpenMainMenu();
		EnterCode(code == "HUD" ? Cheat.cheatHUD : Cheat.cheatGodMode);
		// The flags are checked after Escape, since leaving the menu is what saves them.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Run(1.5f);
		Assert.True(EngineHost.QuitRequested);
		Assert.Equal(1, PlayerPrefs.GetInt(setKey));
		Assert.Equal(0, PlayerPrefs.GetInt(otherKey));
	}

	[Fact]
	public void TheStartFliesTheShipWithAHeldTouchAndRaisesTheShieldWithAHeldKey()
	{
		// Easy, then Missions, the first training's briefing and its start; right on the stick, then Space.
		string input = "wait 7\nclick 640 360\nwait 2\nclick 490 300\nwait 3\nclick 640 360\nwait 3\nclick 490 75\nwait 3\n" +
			"click 490 60\nwait 8\nshow\ntouch 290 150 2\nshow\nhold Space 1\nshow\n";
		StringWriter output = new StringWriter();
		TextReader keyboard = Console.In;
		TextWriter screen = Console.Out;
		Console.SetIn(new StringReader(input));
		Console.SetOut(output);
		try
		{
			// Program.Main reads its commands from Console.In and prints to Console.Out; the
			// finally block puts the real console back so later tests are unaffected.
			Program.Main(new[] { Play.NewDataFolder() });
		}
		finally
		{
			Console.SetIn(keyboard);
			Console.SetOut(screen);
		}

		Assert.Contains("scene: Missions\nscene: Briefing\nscene: LoadLevel\nscene: Level1\n", output.ToString());
		string[] lines = output.ToString().Split('\n');
		string[] ship = Array.FindAll(lines, line => line.StartsWith("  Ship "));
		Assert.StartsWith("  Ship (0.0, ", ship[0]);
		// Index 8 is just past "  Ship (", so the three characters are the start of the x
		// coordinate. For example "  Ship (4.2, ..." gives 4.2, and a value above 3 means the held
		// touch moved the ship right.
		Assert.True(float.Parse(ship[1].Substring(8, 3)) > 3f, ship[1]);
		Assert.EndsWith("shield down", ship[1]);
		Assert.EndsWith("shield up", ship[2]);
	}

	/// The main menu of a player who chose Normal and solved the training levels, so that no button is dimmed.
	static void OpenMainMenu()
	{
		// DLevel1HLS set to the training level count marks every training level solved.
		Play.Open("MainMenu", Play.Saved("IDC", 1, "DLevel", 1, "DLevel1HLS", Defines.numTrainingLevel));
	}

	/// A click once the screen has faded in.
	static void ClickWhenShown(float x, float y)
	{
		// 0.6 seconds covers the fade-in.
		EngineHost.Run(0.6f);
		Play.Click(x, y);
	}

	static void EnterCode(Cheat.ePos[] code)
	{
		EngineHost.Run(0.6f);
		foreach (Cheat.ePos corner in code)
		{
			switch (corner)
			{
			// Each corner tap lands 35 pixels in from both edges of the 1280 by 720 screen.
			case Cheat.ePos.kTopLeft: Play.Click(35, 685); break;
			case Cheat.ePos.kTopRight: Play.Click(1245, 685); break;
			case Cheat.ePos.kBottomLeft: Play.Click(35, 35); break;
			case Cheat.ePos.kBottomRight: Play.Click(1245, 35); break;
			}
		}
	}
}

/*
 * Drives each menu and after-level scene through Play.Open, which takes an optional data folder,
 * then clicks at screen pixels and checks which scene loads next and what the screen saved to
 * PlayerPrefs. OpenShown waits out the fade-in before the first click, and Shows searches the GUI
 * record for drawn text. Play.Saved builds saved state from alternating keys and values.
 * Play.NewDataFolder gives a folder that two scenes in one test share, so a later scene reads what
 * an earlier one saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// The menu screens besides the start and the main menu, and the screens after a level: each through its scene
/// set-up, with clicks at the pixels where its buttons are drawn (origin bottom-left).
public class MenuScreenTests
{
	/// Opens the scene and waits until it has faded in and takes clicks.
	static void OpenShown(string scene, string dataPath = null)
	{
		Play.Open(scene, dataPath);
		// 0.6 s covers the fade-in; clicks before it are not taken.
		EngineHost.Run(0.6f);
	}

	static bool Shows(string text)
	{
		// A substring match on any recorded GUI item, so a label drawn with other text still
		// counts.
		return EngineHost.GuiRecord.Any(item => item.Contains(text));
	}

	// Options, OptionsSound, OptionsControl, OptionsGraphics, OptionsDifficulty

	[Theory]
	[InlineData(422, 360, "OptionsGraphics")]
	[InlineData(857, 360, "OptionsSound")]
	[InlineData(640, 487, "OptionsControl")]
	[InlineData(640, 233, "OptionsDifficulty")]
	[InlineData(640, 60, "MainMenu")]
	public void OptionsButtonLoadsItsScreenAndCountsTheVisit(float x, float y, string scene)
	{
		// Each row clicks one button; whichever it is, the key OCL ends at 1 after the screen is
		// left once.
		OpenShown("Options");
		Play.Click(x, y);

		Assert.True(Play.Until(scene, 3f));
		Assert.Equal(1, PlayerPrefs.GetInt("OCL"));
	}

	[Fact]
	public void OptionsIgnoresAClickOnTheCornerOfARoundButton()
	{
		OpenShown("Options");
		// Inside the square of the Video button, outside its round hit region.
		Play.Click(302, 240);
		EngineHost.Run(1.5f);

		Assert.Equal("Options", EngineHost.CurrentScene);
	}

	[Fact]
	public void OptionsSoundSlidersSetTheVolumesSavedOnBack()
	{
		OpenShown("OptionsSound");
		// Each slider starts at x 565 and spans 375 px: 565 + 75 = 640 gives 0.2, 565 + 225 = 790
		// gives 0.6, and 565 itself gives 0; the rows at y 518, 375 and 232 are master, music and
		// effects.
		Play.Click(565 + 375 * 0.2f, 518);
		Play.Click(565 + 375 * 0.6f, 375);
		Play.Click(565, 232);
		// The master volume reaches AudioListener.volume at once, before anything is saved.
		Assert.Equal(0.2f, AudioListener.volume, 2);

		Play.Click(640, 75);
		Assert.True(Play.Until("Options", 3f));
		Assert.Equal(0.2f, PlayerPrefs.GetFloat("VMaster"), 2);
		Assert.Equal(0.6f, PlayerPrefs.GetFloat("VMusic"), 2);
		Assert.Equal(0f, PlayerPrefs.GetFloat("VEffect"), 2);
	}

	[Fact]
	public void OptionsControlCheckboxesAndScaleAreSavedOnBack()
	{
		OpenShown("OptionsControl");
		// The four clicks toggle the checkboxes in two columns (x 580 and 940); the one at x 520
		// sets the scale to 0.5.
		Play.Click(580, 510);
		Play.Click(580, 360);
		Play.Click(940, 510);
		Play.Click(940, 360);
		Play.Click(520, 217);

		Play.Click(640, 90);
		Assert.True(Play.Until("Options", 3f));
		Assert.Equal(0, PlayerPrefs.GetInt("CNavHelper"));
		Assert.Equal(1, PlayerPrefs.GetInt("CLeftHanded"));
		Assert.Equal(0, PlayerPrefs.GetInt("CRumble"));
		Assert.Equal(0, PlayerPrefs.GetInt("CController"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("CScale"), 2);
	}

	[Fact]
	public void OptionsGraphicsBloomAndBrightnessAreSavedAndReadByTheGameCamera()
	{
		// The level opened later uses the same folder, so it sees the saved graphics settings.
		string dataPath = Play.NewDataFolder();
		OpenShown("OptionsGraphics", dataPath);
		Play.Click(730, 450);
		// 0.75 of the brightness slider, starting at x 520 and 375 px long, is x 801.25, which
		// saves 2.0.
		Play.Click(520 + 375 * 0.75f, 277);

		Play.Click(640, 90);
		Assert.True(Play.Until("Options", 3f));
		Assert.Equal(1, PlayerPrefs.GetInt("GPostBloom"));
		Assert.Equal(2.0f, PlayerPrefs.GetFloat("GPostBright"), 2);
		Assert.Equal(1, PlayerPrefs.GetInt("OGCL"));

		// Passing no callback opens the level as is; one step is enough for the camera to have its
		// bloom component.
		Play.OpenLevel(1, null, dataPath);
		EngineHost.Step();
		Assert.NotNull(Play.Find<FastBloom>("ShipCamera"));
	}

	[Fact]
	public void OptionsDifficultyKeepsTheChosenDifficultyAcrossAStart()
	{
		string dataPath = Play.NewDataFolder();
		OpenShown("OptionsDifficulty", dataPath);
		Play.Click(340, 330);
		Assert.True(Play.Until("Options", 3f));
		Assert.Equal(1, PlayerPrefs.GetInt("ODCL"));

		// The Finished scene opened on the same folder reports the easy difficulty chosen at x
		// 340.
		OpenShown("Finished", dataPath);
		Assert.True(Shows("on easy difficulty"));
	}

	[Fact]
	public void OptionsDifficultyRefusesHardUntilNormalIsCompleted()
	{
		// With DLevel1HLS at numLevel - 2 the hard button at x 940 is refused; at numLevel - 1 it
		// is taken and DLevel holds kHard.
		OpenShown("OptionsDifficulty", Play.Saved("DLevel1HLS", Defines.numLevel - 2));
		Play.Click(940, 330);
		EngineHost.Run(1.5f);
		Assert.Equal("OptionsDifficulty", EngineHost.CurrentScene);

		OpenShown("OptionsDifficulty", Play.Saved("DLevel1HLS", Defines.numLevel - 1));
		Play.Click(940, 330);
		Assert.True(Play.Until("Options", 3f));
		Assert.Equal((int)GlobalData.eDifficulty.kHard, PlayerPrefs.GetInt("DLevel"));
	}

	// Help, HelpController

	[Fact]
	public void HelpAndHelpControllerLeadToEachOtherAndToTheMenu()
	{
		OpenShown("Help");
		Play.Click(490, 60);
		Assert.True(Play.Until("HelpController", 3f));
		Assert.Equal(1, PlayerPrefs.GetInt("HHCL"));

		// Each newly opened scene needs its fade-in before it takes a click.
		EngineHost.Run(0.6f);
		Play.Click(490, 60);
		Assert.True(Play.Until("Help", 3f));
		Assert.Equal(1, PlayerPrefs.GetInt("HCCL"));

		EngineHost.Run(0.6f);
		Play.Click(790, 60);
		Assert.True(Play.Until("MainMenu", 3f));
		// HHCL counts each time Help is left: once to HelpController and once to the menu.
		Assert.Equal(2, PlayerPrefs.GetInt("HHCL"));
	}

	// ChronicleSelection, Chronicles

	[Fact]
	public void ChronicleSelectionOpensAnUnlockedChronicleOnly()
	{
		// Level 12 solved: the first Narul archive page is found, the elder archive not yet.
		OpenShown("ChronicleSelection", Play.Saved("DLevel1HLS", 11));
		// The button at x 940 leads to a locked chronicle, so the scene stays put.
		Play.Click(940, 276);
		EngineHost.Run(1.5f);
		Assert.Equal("ChronicleSelection", EngineHost.CurrentScene);

		Play.Click(340, 276);
		Assert.True(Play.Until("Chronicles", 3f));
		Assert.Equal((int)Defines.eChronicles.kNarulApo, PlayerPrefs.GetInt("CS"));
		Assert.Equal(1, PlayerPrefs.GetInt("CSCL"));
	}

	[Fact]
	public void ChroniclesPagesThroughTheFoundPagesAndSavesThemViewed()
	{
		// Level 17 solved: two archive pages are found, and the archive has one page more.
		OpenShown("Chronicles", Play.Saved("DLevel1HLS", 16, "CS", (int)Defines.eChronicles.kNarulApo));
		// Opening the page saves the viewed count as 3 before any click.
		Assert.Equal(3, PlayerPrefs.GetInt("DLevel1NAPV"));
		Assert.True(Shows("We are the Narul, and these are the last words of our cities."));

		// x 1090 turns to the next page and x 190 to the previous one; two next clicks move from
		// page 1 to page 3.
		Play.Click(1090, 360);
		Play.Click(1090, 360);
		Assert.True(Shows("Our machines keep the caves alive."));
		// The fourth page is not found yet.
		Play.Click(1090, 360);
		Assert.True(Shows("Our machines keep the caves alive."));
		// Back from page 3 to page 2.
		Play.Click(190, 360);
		Assert.True(Shows("The fire came from above and the seas boiled."));

		Play.Click(640, 60);
		Assert.True(Play.Until("ChronicleSelection", 3f));
		Assert.Equal(1, PlayerPrefs.GetInt("CCL"));
	}

	// Missions, Briefing, LoadLevel

	[Fact]
	public void MissionsPagesThroughTheUnlockedMissionsAndOpensTheBriefing()
	{
		// Level 6 solved: up to mission 7 is open; the last played was level 6.
		OpenShown("Missions", Play.Saved("DLevel1HLS", 5, "LID", 5));
		// The screen opens on the mission for LID 5, and paging forward past it is refused.
		Assert.True(Shows("3 \"Three Colours\""));
		// Mission 8 is locked.
		Play.Click(1090, 360);
		Assert.True(Shows("3 \"Three Colours\""));
		Play.Click(190, 360);
		Assert.True(Shows("2 \"Deep Veins\""));

		// LID stays at 5 when the briefing opens.
		Play.Click(490, 75);
		Assert.True(Play.Until("Briefing", 3f));
		Assert.Equal(5, PlayerPrefs.GetInt("LID"));
	}

	[Fact]
	public void BriefingShowsTheMissionAndStartsLoadingIt()
	{
		OpenShown("Briefing", Play.Saved("LID", 5));
		Assert.True(Shows("The scanners show rich veins further down. Gather 2,500 units of koronite."));

		Play.Click(490, 60);
		Assert.True(Play.Until("LoadLevel", 3f));
		Assert.Equal(1, PlayerPrefs.GetInt("BCL"));
	}

	[Fact]
	public void LoadLevelShowsAHintAndLoadsTheLevel()
	{
		// Opened without the fade-in wait; one step is enough for the hint to be drawn.
		Play.Open("LoadLevel", Play.Saved("LID", 5, "HID", 0));
		EngineHost.Step();
		// The hint comes from Defines.hintAssignment at row 5, the LID.
		Assert.True(Shows("Hint  " + Defines.hint[Defines.hintAssignment[5, 1]]));

		// LID 5 loads the scene Level6, so scene numbers are one above LID; HID moves from 0 to 1.
		Assert.True(Play.Until("Level6", 2f));
		Assert.Equal(1, PlayerPrefs.GetInt("HID"));
	}

	// Jukebox, Artifacts, Games, Credits

	[Fact]
	public void JukeboxPlaysAnUnlockedTrackAndSavesItAndTheLoopMode()
	{
		// Level 2 solved: two tracks are open.
		OpenShown("Jukebox", Play.Saved("DLevel1HLS", 1));
		// Opening saves JBPV as 2, the count of open tracks.
		Assert.Equal(2, PlayerPrefs.GetInt("JBPV"));
		Play.Click(940, 375);
		// The third track is locked.
		Play.Click(940, 375);
		Assert.True(Shows("Track 2 \"" + Defines.jukeboxTrackNames[1] + "\""));
		EngineHost.Run(1f);
		// The clicks at x 550 and x 730, 1.5 s apart, leave LJBP at 1 and the loop mode at kOff
		// once the screen is left.
		Play.Click(550, 375);
		EngineHost.Run(1.5f);
		Play.Click(730, 375);

		Play.Click(640, 75);
		Assert.True(Play.Until("MainMenu", 3f));
		Assert.Equal(1, PlayerPrefs.GetInt("LJBP"));
		Assert.Equal((int)JukeboxHUD.eLoopMode.kOff, PlayerPrefs.GetInt("JBLM"));
	}

	[Fact]
	public void ArtifactsInstallsACompleteArtifactOnly()
	{
		// Both fragments of the first artifact, none of the second.
		OpenShown("Artifacts", Play.Saved("DLevel1A00", 1, "DLevel1A01", 1));
		// x 490 installs the shown artifact, which is complete, and sets DLevel1KI to 1.
		Play.Click(490, 75);
		Assert.Equal(1, PlayerPrefs.GetInt("DLevel1KI"));

		Play.Click(1090, 360);
		Play.Click(490, 75);
		// The second artifact has no fragments, so the same button leaves DLevel1RI at 0.
		Assert.Equal(0, PlayerPrefs.GetInt("DLevel1RI"));

		Play.Click(790, 75);
		Assert.True(Play.Until("MainMenu", 3f));
		Assert.Equal(1, PlayerPrefs.GetInt("ACL"));
	}

	[Fact]
	public void GamesOpensItsWebPageAndGoesBackToTheMenu()
	{
		// The static URL is cleared so that the check reflects this click alone.
		EtceteraAndroid.LastWebViewUrl = null;
		OpenShown("Games");
		Play.Click(490, 52);
		Assert.Equal("http://games.example/play", EtceteraAndroid.LastWebViewUrl);

		// The scene returns to the menu without a further click.
		Assert.True(Play.Until("MainMenu", 3f));
		Assert.Equal(1, PlayerPrefs.GetInt("GCL"));
	}

	[Theory]
	[InlineData("MainMenu")]
	[InlineData("Credits")]
	[InlineData("GameOver")]
	[InlineData("Debriefing")]
	public void MenuCameraScriptTakesOverRenderingFromTheEngine(string scene)
	{
		// The triton log shows the highest level solved.
		Play.Open(scene, Play.Saved("DLevel1HLS", 0));
		// After two steps the scene's script has disabled the camera and has it render into a
		// texture.
		Play.Steps(2);

		Camera camera = Play.Find<Camera>("Camera");
		Assert.False(camera.enabled);
		Assert.NotNull(camera.targetTexture);
	}

	[Fact]
	public void CreditsGoBackToTheMenuOnATouchAndCountTheVisit()
	{
		OpenShown("Credits");
		// A touch anywhere counts.
		Play.Click(100, 100);

		Assert.True(Play.Until("MainMenu", 3f));
		Assert.Equal(1, PlayerPrefs.GetInt("CRCL"));
	}

	// After a level: Event, Finished, Score, GameOver, Debriefing

	[Theory]
	[InlineData(12, "Score")]
	[InlineData(15, "Finished")]
	public void EventShowsTheUnlockThenStatisticsAndGoesOn(int unlock, string scene)
	{
		// Event 12: a jukebox track unlocked; event 15: normal mode completed.
		OpenShown("Event", Play.Saved("E" + unlock, 1));
		// The unlock image is drawn first, and the statistics follow after 3 s.
		Assert.True(Shows("aTexEvents"));
		EngineHost.Run(3f);
		Assert.True(Shows("EASY MODE PROGRESS"));
		Play.Click(1090, 360);
		Assert.True(Shows("EASY BRONZE TROPHIES"));

		Play.Click(640, 60);
		Assert.True(Play.Until(scene, 3f));
		// Leaving saves STATDID as 1, the statistics page shown, and keeps the event flag at 1.
		Assert.Equal(1, PlayerPrefs.GetInt("STATDID"));
		Assert.Equal(1, PlayerPrefs.GetInt("E" + unlock));
	}

	[Fact]
	public void EventUrnsPageDrawsItsCaptionOnce()
	{
		// The statistics open on the urns page.
		OpenShown("Event", Play.Saved("STATDID", 23));
		EngineHost.Run(3f);
		// Assert.Single requires the caption to be drawn exactly once.
		Assert.Single(EngineHost.GuiRecord, item => item.Contains("TOTAL ANCIENT URNS DESTROYED"));
	}

	[Fact]
	public void EventCountsTrophiesWithTheDifficultysScoreFactor()
	{
		// Normal: trainings 1 to 3 solved at 2,000; only training 1 reaches bronze (700 x 2).
		OpenShown("Event", Play.Saved("DLevel1HLS", 2, "DLevel1L0H", 2000, "DLevel1L1H", 2000, "DLevel1L2H", 2000, "STATDID", 1));
		EngineHost.Run(3f);
		// Three counts against 25 each, with only the middle one at 1.
		Assert.True(Shows("0 / 25 1 / 25 0 / 25"));
	}

	[Fact]
	public void FinishedGoesOnToTheScore()
	{
		// With no saved data the screen reports normal difficulty.
		OpenShown("Finished");
		Assert.True(Shows("on normal difficulty"));

		Play.Click(640, 60);
		Assert.True(Play.Until("Score", 3f));
	}

	[Theory]
	[InlineData(5, "Debriefing")]
	[InlineData(2, "Missions")]
	public void ScoreTalliesTheLevelSavesTheHighscoreAndGoesOn(int level, string scene)
	{
		// 30 koronite, and all the damage the level allows.
		int factor = Defines.difficultyScoreFactor[(int)GlobalData.eDifficulty.kNormal];
		int maxDamage = new LevelData().mLevelArray[level].maxDamage;
		OpenShown("Score", Play.Saved("LID", level, "K", 30, "DT", maxDamage));
		// A touch held speeds the tally up.
		EngineHost.SetTouches(new Vector2(10, 10));
		EngineHost.Run(3f);
		EngineHost.SetTouches();
		EngineHost.Step();

		Play.Click(640, 60);
		Assert.True(Play.Until(scene, 3f));
		// The saved highscore equals the koronite part alone, 30 × Defines.scoreKoronite × factor,
		// so with DT at maxDamage nothing else adds to it; level 5 goes on to Debriefing and level
		// 2 to Missions.
		Assert.Equal(30 * Defines.scoreKoronite * factor, PlayerPrefs.GetInt("DLevel1L" + level + "OH"));
	}

	[Theory]
	[InlineData(490, "LoadLevel")]
	[InlineData(790, "MainMenu")]
	public void GameOverRetriesOrGoesToTheMenu(float x, string scene)
	{
		// This scene waits 1.1 s before it takes the click.
		Play.Open("GameOver");
		EngineHost.Run(1.1f);
		Play.Click(x, 60);

		Assert.True(Play.Until(scene, 3f));
	}

	[Fact]
	public void DebriefingPagesThroughTheTritonLogAndGoesToMissions()
	{
		// After mission 2 (level 6), with level 6 the highest solved.
		OpenShown("Debriefing", Play.Saved("DLevel1HLS", 5, "LID", 5, "PS", (int)Defines.eScenes.kScore));
		Assert.True(Shows("Mission 2 \"Deep Veins\"  The veins were as rich as promised."));
		Play.Click(190, 360);
		Assert.True(Shows("Mission 1 \"Into the Dark\"  A fine start."));
		// The training levels have no log.
		Play.Click(190, 360);
		// Paging back past mission 1 is refused, because the training levels have no log.
		Assert.True(Shows("Mission 1 \"Into the Dark\""));

		Play.Click(490, 60);
		Assert.True(Play.Until("Missions", 3f));
		// The button at x 490 leads to Missions and sets TLCL to 1.
		Assert.Equal(1, PlayerPrefs.GetInt("TLCL"));
	}
}

/*
 * Whole-scene tests that open a scene or level through Play, step frames with EngineHost and then
 * check ship controls, time scale, audio, the recorded GUI lines, scene changes and PlayerPrefs.
 * Each test opens its own scene first, and most wait cWarmUpFrames before giving input, since the
 * controls stay off until then. Input comes from simulated touches, held or pressed keys and
 * clicks at screen coordinates, and scene changes are awaited with Play.Until and a time limit.
 */
using System;
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// Frames from a level's load until GameControl's warm-up has switched the controls on.
	const int cWarmUpFrames = 80;

	[Fact]
	public void LoadLevelStartsTheSavedLevelWithItsAudioPoolAndAfterTheWarmUpItsObjectives()
	{
		// A saved "LID" of 4 is expected to load the scene "Level5".
		Play.Open("LoadLevel", Play.Saved("LID", 4));
		Assert.True(Play.Until("Level5", 3f));

		// An ID of zero or above means the engine clip was found in the pool.
		Assert.True(Play.Find<LAudioPool>("AudioControl").GetClipID(Defines.gameSFXPath + "sfx_engine") >= 0);
		ShipControl ship = Play.Find<ShipControl>("GameControl");
		TextMesh region = Play.Find<TextMesh>("ObjectiveText1");
		TextMesh koronite = Play.Find<TextMesh>("ObjectiveText2");

		// Checking at frame 60 and again at frame 80 places the switch-on after frame 60 and no
		// later than cWarmUpFrames.
		Play.Steps(60);
		Assert.False(ship.GetNavigationControlState());
		Play.Steps(cWarmUpFrames - 60);
		Assert.True(ship.GetNavigationControlState());
		// Level 5: explore one region, gather 1.500 units of koronite.
		Assert.Equal("1", region.text);
		// The objective text groups thousands with a period, so 1500 shows as "1.500".
		Assert.Equal("1.500", koronite.text);
	}

	[Fact]
	public void StickFliesTheShipAndTheCameraFollowsATouchBesideItDoesNothing()
	{
		Play.OpenLevel(1);
		Play.Steps(cWarmUpFrames);
		ShipControl ship = Play.Find<ShipControl>("GameControl");
		Transform camera = GameObject.Find("ShipCamera").transform;
		Vector3 start = ship.GetShipPosition();
		float cameraStart = camera.position.x;

		// A touch at (640, 500) lies off the stick, so the ship's x must not change at all over 15
		// frames. The touch at (290, 150) below pushes the stick right.
		EngineHost.SetTouches(new Vector2(640, 500));
		Play.Steps(15);
		Assert.Equal(start.x, ship.GetShipPosition().x);

		EngineHost.SetTouches(new Vector2(290, 150));
		Play.Steps(30);
		Vector3 end = ship.GetShipPosition();
		Assert.True(end.x > start.x + 1f, "ship x " + start.x + " -> " + end.x);
		Assert.True(camera.position.x > cameraStart + 0.5f, "camera x " + cameraStart + " -> " + camera.position.x);
		// Not a genuine build: the ship sinks.
		Assert.True(end.y < start.y);

		// Touches are cleared first so that only the Space key acts; the shield is down in the
		// step the key is held and back up in the step after release.
		EngineHost.SetTouches();
		EngineHost.HoldKey(KeyCode.Space, true);
		EngineHost.Step();
		Assert.True(ShieldDown(ship));
		EngineHost.HoldKey(KeyCode.Space, false);
		EngineHost.Step();
		Assert.False(ShieldDown(ship));
	}

	[Fact]
	public void TheWarmUpVoiceReachesTheAudioSourceWithItsClip()
	{
		Play.OpenLevel(1);
		VoiceControl voice = Play.Find<VoiceControl>("AudioControl");
		// The loop waits up to 150 frames for the voice; the assert after it fails if that limit
		// was reached.
		for (int i = 0; i < 150 && voice.GetClipName() != "kSystemsOnline"; i++)
		{
			EngineHost.Step();
		}

		AudioSource source = GameObject.Find("VoiceAudioSource").audio;
		Assert.Equal("kSystemsOnline", voice.GetClipName());
		Assert.NotNull(source.clip);
		Assert.True(source.isPlaying);
	}

	[Fact]
	public void PauseFreezesTheLevelAndResumeGoesOnButtonsWaitForTheFullPause()
	{
		Play.OpenLevel(1);
		Play.Steps(cWarmUpFrames);
		ShipControl ship = Play.Find<ShipControl>("GameControl");

		EngineHost.PressKey(KeyCode.P);
		Play.Steps(5);
		// Quit while the pause screen still fades in.
		Play.Click(925, 60);
		Play.Steps(10);
		Assert.Equal("Level1", EngineHost.CurrentScene);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(ship.GetNavigationControlState());

		// The resume button acts within the click itself, since the asserts follow with no frame
		// stepped.
		Play.Click(355, 60);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(ship.GetNavigationControlState());
	}

	[Fact]
	public void ShieldOrDroneKeyHeldIntoThePauseLeavesBothButtonsWorkingAfterResume()
	{
		Play.OpenLevel(1);
		Play.Steps(cWarmUpFrames);
		ShipControl ship = Play.Find<ShipControl>("GameControl");

		// Each key blocks the other button while held; let go during the pause.
		foreach (KeyCode key in new[] { KeyCode.Space, KeyCode.T })
		{
			// The key goes down one frame before the pause and is let go while paused; after
			// resume, neither button may still be blocked.
			EngineHost.HoldKey(key, true);
			EngineHost.Step();
			EngineHost.PressKey(KeyCode.P);
			Play.Steps(20);
			Assert.Equal(0f, Time.timeScale);
			EngineHost.HoldKey(key, false);
			EngineHost.PressKey(KeyCode.P);
			Play.Steps(15);
			Assert.Equal(1f, Time.timeScale);
			Assert.True(ship.GetShieldControlState());
			Assert.True(ship.GetTDroneControlState());
		}
	}

	[Fact]
	public void DeveloperHudShowsVoicesAndAmbientSoundsLoadedBeforeTotal()
	{
		// The developer display as the main menu's corner code leaves it saved.
		Play.OpenLevel(1, null, Play.Saved("CH", 1));
		Play.Steps(5);
		int loaded, total, envLoaded, envTotal;
		Play.Find<VoiceControl>("AudioControl").GetInfo(out loaded, out total);
		Play.Find<EnvSoundControl>("AudioControl").GetInfo(out envLoaded, out envTotal);
		Assert.Contains(EngineHost.GuiRecord, line => line.Contains(" Voice: " + loaded + "/" + total + " ("));
		Assert.Contains(EngineHost.GuiRecord, line => line.Contains(" ENV: " + envLoaded + "/" + envTotal + " ("));
	}

	[Theory]
	[InlineData(640f, "LoadLevel")]
	[InlineData(925f, "MainMenu")]
	public void PauseButtonLeavesTheLevel(float buttonX, string scene)
	{
		Play.OpenLevel(1);
		Play.Steps(cWarmUpFrames);
		// The pause button in the top right corner.
		Play.Click(1270, 710);
		// Fifteen frames let the pause screen finish fading in, so the button clicked next is
		// taken.
		Play.Steps(15);
		Play.Click(buttonX, 60);
		Assert.True(Play.Until(scene, 1f));
	}

	[Fact]
	public void EnergyBelowZeroDestroysTheShipAndSavesALostLevel()
	{
		Play.OpenLevel(1);
		Play.Steps(cWarmUpFrames);
		GameObject body = GameObject.Find("Spacecraft");
		// With the energy pushed below zero, the ship body must be off within two frames and the
		// GameOver scene must follow within four seconds.
		Play.Find<ShipControl>("GameControl").ChangeEnergy(-200f);
		Play.Steps(2);
		Assert.False(body.activeSelf);

		Assert.True(Play.Until("GameOver", 4f));
		Assert.Equal(0, PlayerPrefs.GetInt("LS", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("DLevel1L0ML"));
		Assert.Equal(0, PlayerPrefs.GetInt("DLevel1L0MW"));
	}

	[Fact]
	public void ExitWithTheGoalsUnmetKeepsTheLevelAndWithThemMetSavesAWonLevel()
	{
		Play.OpenLevel(5, level => WarpGate(level.transform, Vector3.zero));
		// The gate runs up for 3 s; the ship waits in it with nothing gathered.
		Play.Steps(150);
		Assert.Equal("Level5", EngineHost.CurrentScene);
		Assert.Contains(EngineHost.GuiRecord, line => line.EndsWith("Primary objective not achieved"));

		GameControl gameControl = Play.Find<GameControl>("GameControl");
		// One region and 1500 koronite meet both level 5 objectives, so the gate now moves on to
		// the "Event" scene.
		gameControl.RegionExplored();
		gameControl.AddKoronite(1500, Vector3.zero);
		Assert.True(Play.Until("Event", 8f));
		Assert.Equal(1, PlayerPrefs.GetInt("LS", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("DLevel1L4MW"));
		Assert.Equal(4, PlayerPrefs.GetInt("DLevel1HLS"));
	}

	/// The exit: a gate with its three rings and its warp effect.
	static void WarpGate(Transform parent, Vector3 position)
	{
		// Each ring and the effect gets a renderer with its own material, and all of them sit
		// under the gate before WarpGate is added.
		GameObject gate = new GameObject("WarpGate");
		gate.transform.parent = parent;
		gate.transform.position = position;
		foreach (string name in new[] { "WarpRingA", "WarpRingB", "WarpRingC", "WarpEffect" })
		{
			GameObject part = new GameObject(name);
			part.transform.parent = gate.transform;
			part.AddComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
		}
		gate.AddComponent<WarpGate>();
	}

	static bool ShieldDown(ShipControl ship)
	{
		int drones;
		float droneCooldown;
		ShipControl.eTDroneButtonMode droneMode;
		bool stickDown;
		bool shieldDown;
		// ControlInfo fills all five values, and only shieldDown is returned.
		ship.ControlInfo(out drones, out droneCooldown, out droneMode, out stickDown, out shieldDown);
		return shieldDown;
	}
}

using UnityEngine;
using Xunit;

public class ControllerTests
{
	[Fact]
	public void PadMovesTheDifficultySelectionAndItsAButtonChoosesEasy()
	{
		Play.Boot();
		EngineHost.SetJoystickNames("Sony PLAYSTATION(R)3 Controller");
		Assert.True(Shown("Title"));

		Press(KeyCode.Joystick1Button0);
		Assert.True(Shown("DifficultySelection"));
		// The d-pad's x axis: left moves the selection from Normal to Easy.
		EngineHost.SetAxis("StickAxis5", -1f);
		EngineHost.Step();
		EngineHost.SetAxis("StickAxis5", 0f);
		Press(KeyCode.Joystick1Button0);
		Assert.True(Shown("MainMenu"));

		Assert.Equal((int)GlobalData.eDifficulty.kEasy, PlayerPrefs.GetInt("DLevel", -1));
	}

	[Fact]
	public void MogaControllerChoosesOptionsAndItsBButtonGoesBack()
	{
		Play.Boot();
		Moga_ControllerManager moga = Play.Find<Moga_ControllerManager>("Controller");
		moga.connected = true;
		Assert.True(Shown("Title"));
		Press(moga.p1ButtonA);
		Assert.True(Shown("DifficultySelection"));
		Press(moga.p1ButtonA);
		Assert.True(Shown("MainMenu"));

		// Missions is selected; right twice passes the triton log to the options.
		Press(moga.p1ButtonDPadRight);
		Press(moga.p1ButtonDPadRight);
		Press(moga.p1ButtonA);
		Assert.True(Shown("Options"));
		Press(moga.p1ButtonB);
		Assert.True(Shown("MainMenu"));
	}

	/// Steps until the scene named is loaded and its screen has faded in.
	static bool Shown(string scene)
	{
		bool loaded = Play.Until(scene);
		EngineHost.Run(1f);
		return loaded;
	}

	/// A button down for one frame, then a frame with it up.
	static void Press(KeyCode key)
	{
		EngineHost.PressKey(key);
		EngineHost.Step();
		EngineHost.Step();
	}
}

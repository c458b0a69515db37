using UnityEngine;
using Xunit;

public class SaveDataTests
{
	[Fact]
	public void SecondStartReadsTheLaunchCountTheFirstSaved()
	{
		string folder = Play.Boot();
		Assert.True(Play.Until("Title"));

		// GlobalData of the second start reads 1 back and the copyright screen counts this launch on top.
		Play.Boot(folder);
		Assert.True(Play.Until("Title"));
		Assert.Equal(2, PlayerPrefs.GetInt("LC", 0));
	}

	[Fact]
	public void ResetCheatOnTheMainMenuClearsTheSaveData()
	{
		string folder = Play.Boot();
		Assert.True(Play.Until("Title"));

		Play.Open("MainMenu", folder);
		// Corner taps top left, bottom right twice, bottom left twice, top right.
		foreach (Vector2 corner in new[] { new Vector2(35, 685), new Vector2(1245, 35), new Vector2(1245, 35), new Vector2(35, 35), new Vector2(35, 35), new Vector2(1245, 685) })
		{
			Play.Click(corner.x, corner.y);
		}
		Assert.True(Play.Until("Title"));

		Play.Boot(folder);
		Assert.True(Play.Until("Title"));
		Assert.Equal(1, PlayerPrefs.GetInt("LC", 0));
	}
}

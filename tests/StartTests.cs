using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void CopyrightCountsTheLaunchAndLoadsTitle()
	{
		Play.Open("_Copyright");
		Assert.Equal(0, PlayerPrefs.GetInt("LC", 0));

		Assert.True(Play.Until("Title", 10f));
		Assert.Equal(1, PlayerPrefs.GetInt("LC", 0));
	}
}

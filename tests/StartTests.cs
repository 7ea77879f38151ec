using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
	[Fact]
	public void SplashShowsEachScreenSizedToTheScreenThenTheLauncher()
	{
		using (Run run = new Run("Boot"))
		{
			Assert.Contains("drawn SplashStudio_1080 at (0, 690) size 1080x540", run.Screen);
			Assert.Contains("Background: #1A4C99FF", run.Screen);
			run.Do("wait 2.1");
			Assert.Contains("drawn SplashCharity_1080", run.Screen);
			Assert.Contains("Background: #FFFFFFFF", run.Screen);
			run.Do("click Tap");
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}
	}

	[Fact]
	public void SplashOnAScreenOfNoListedSizeUsesTheFourthSuffix()
	{
		using (Run run = new Run("Boot", width: 800, height: 600))
			Assert.Contains("drawn SplashStudio_640", run.Screen);
	}
}

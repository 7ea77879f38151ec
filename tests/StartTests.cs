/*
 * Covers the boot splash, the launcher and the debug menu. Each Run starts on a named scene,
 * optionally at a given screen size, and Application.loadedLevelName shows which scene a click
 * loaded. The debug test shares one folder so that a second run can read the values the first one
 * saved.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void SplashShowsEachScreenSizedToTheScreenThenTheLauncher()
	{
		using (Run run = new Run("Boot"))
		{
			// On the default 1080-wide screen, the splash image with the 1080 suffix is drawn
			// 1080x540.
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
		// An 800x600 screen matches no listed size, so the _640 image is used.
		using (Run run = new Run("Boot", width: 800, height: 600))
			Assert.Contains("drawn SplashStudio_640", run.Screen);
	}

	[Theory]
	[InlineData("Game", "Game")]
	[InlineData("Debug", "Debug")]
	[InlineData("VungleTest", "VungleCombo")]
	public void LauncherLoadsEachScene(string button, string scene)
	{
		using (Run run = new Run("MainMenu"))
		{
			run.Do("click " + button);
			Assert.Equal(scene, Application.loadedLevelName);
		}
	}

	[Fact]
	public void DebugMenuSavesItsValuesForTheGameAndRevertsToDefaults()
	{
		string folder = Run.NewFolder();
		using (Run run = new Run("Debug", folder))
		{
			Assert.Contains("OpponentRadius: 0.3", run.Screen);
			// Revert puts StartingTime back to its default of 30. The saved 45 then sets the game
			// clock to 0:45, and the give buttons store 70 power shots and 10 retakes.
			run.Do("type StartingTime 45", "click Revert");
			Assert.Contains("StartingTime: 30", run.Screen);
			run.Do("type StartingTime 45", "type PowerShotsAllowed 7", "toggle FollowCamera", "click GivePowerShots", "click GiveRetakes", "click SaveAndExit");
			Assert.Equal("Game", Application.loadedLevelName);
			Assert.Equal(70, PlayerData.GetPowerShots());
			Assert.Equal(10, PlayerData.GetRetakeShots());
			run.Do("click Play");
			Assert.Contains("Timer: 0:45", run.Screen);
		}
		using (Run run = new Run("Debug", folder))
		{
			Assert.Contains("PowerShotsAllowed: 7", run.Screen);
			Assert.Contains("FollowCamera: on", run.Screen);
		}
	}

	[Fact]
	public void AnalyticsAndTheStringTableLiveOncePerRun()
	{
		using (Run run = new Run("Boot"))
		{
			// Tapping through the splash twice and opening Debug still starts only one analytics
			// session and leaves one string table and one analytics object among the roots.
			run.Do("click Tap", "click Tap", "click Debug");
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(run.Printed, "onStartSession"));
			Assert.Single(Engine.Roots, go => go.name == "LookupTable");
			Assert.Single(Engine.Roots, go => go.name == "FlurryManager");
		}
	}
}

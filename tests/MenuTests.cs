/*
 * Drives the menus through a Run harness: each Run launches a scene, optionally with a save folder
 * and a before hook that seeds PlayerPrefs, then takes text commands through Do and exposes the
 * rendered Screen text and the Printed log. Do returns the text printed by its own commands, so a
 * test can tie a log line to one click. Runs that share a folder carry saved preferences from one
 * launch to the next, which is how launch counting, toggles and hidden links are checked. The
 * using blocks dispose each Run before the next one starts.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Each row pairs a menu button with a marker that only its screen shows. Both the Back button
	/// and the device back command must return to the main menu, which is recognised by its [Play]
	/// button.
	/// </summary>
	[Theory]
	[InlineData("Options", "[Credits]", "click Back")]
	[InlineData("Options", "[Credits]", "back")]
	[InlineData("Donations", "DonationsText", "click Back")]
	[InlineData("Donations", "DonationsText", "back")]
	[InlineData("GetRetakes", "[WatchVideo]", "click Back")]
	[InlineData("GetRetakes", "[WatchVideo]", "back")]
	[InlineData("GoldenBall", "[Restore]", "click Back")]
	[InlineData("GoldenBall", "[Restore]", "back")]
	public void MenuScreensOpenAndGoBack(string button, string shown, string back)
	{
		using (Run run = new Run())
		{
			run.Do("click " + button);
			Assert.Contains(shown, run.Screen);
			// The main menu must be gone here, so the later [Play] check proves a real return
			// rather than a screen that never changed.
			Assert.DoesNotContain("[Play]", run.Screen);
			run.Do(back);
			Assert.Contains("[Play]", run.Screen);
		}
	}

	[Theory]
	[InlineData("click Back")]
	[InlineData("back")]
	public void CreditsGoBackToOptions(string back)
	{
		using (Run run = new Run())
		{
			// Credits opens from inside Options, so going back lands on Options, where the
			// [Credits] button shows, and not on the main menu.
			run.Do("click Options", "click Credits");
			Assert.Contains("CreditsText", run.Screen);
			run.Do(back);
			Assert.Contains("[Credits]", run.Screen);
		}
	}

	[Fact]
	public void TheRatePromptShowsEveryFifthLaunchUntilAnswered()
	{
		string folder = Run.NewFolder();
		// Launches 1 to 4 show no prompt and the fifth does. RateLater only postpones it, so the
		// tenth launch prompts again. Answering Yes there keeps launches 11 to 15 clear, including
		// the fifteenth, which would otherwise be a prompting launch.
		for (int launch = 1; launch <= 4; launch++)
			using (Run run = new Run("Game", folder)) Assert.DoesNotContain("[RateYes]", run.Screen);
		using (Run run = new Run("Game", folder))
		{
			Assert.Contains("[RateYes]", run.Screen);
			Assert.DoesNotContain("[Play]", run.Screen);
			run.Do("click RateLater");
			Assert.Contains("[Play]", run.Screen);
		}
		// These launches only need to advance the saved launch count, so their bodies are empty.
		for (int launch = 6; launch <= 9; launch++) using (new Run("Game", folder)) { }
		using (Run run = new Run("Game", folder))
		{
			Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=", run.Do("click RateYes"));
			Assert.Contains("Rate App Yes", run.Printed);
		}
		for (int launch = 11; launch <= 15; launch++)
			using (Run run = new Run("Game", folder)) Assert.DoesNotContain("[RateYes]", run.Screen);
	}

	[Fact]
	public void RateNoStopsThePrompts()
	{
		string folder = Run.NewFolder();
		// Seeding LAUNCHED to 4 makes this run the fifth launch, which shows the prompt. Seeding 9
		// for the next run makes it the tenth, and no prompt appears there after RateNo.
		using (Run run = new Run("Game", folder, before: () => PlayerPrefs.SetInt("LAUNCHED", 4))) run.Do("click RateNo");
		using (Run run = new Run("Game", folder, before: () => PlayerPrefs.SetInt("LAUNCHED", 9)))
			Assert.DoesNotContain("[RateYes]", run.Screen);
	}

	[Fact]
	public void SocialLinksOpenHideLogAndGiveABonusPowerShot()
	{
		string folder = Run.NewFolder();
		using (Run run = new Run("Game", folder))
		{
			// The log line records the click location and the power shot count before the bonus.
			// Each of the three links raises that count by one, from 3 to 6, and hides itself. The
			// header disappears once every link is hidden, and a later run on the same folder
			// still hides them.
			string printed = run.Do("click Web");
			Assert.Contains("Open URL: https://example.org/", printed);
			Assert.Contains("Goto TELRENIA Website {Game Count=0, Location=Main Menu, Prior Power Shot Count=3}", printed);
			Assert.DoesNotContain("[Web]", run.Screen);
			run.Do("click Options", "click Facebook", "click Twitter");
			Assert.Contains("Location=Settings", run.Printed);
			Assert.DoesNotContain("SocialHeader", run.Screen);
			run.Do("click Back", "click Play");
			Assert.Contains("PowerShotsLeft: 6", run.Screen);
		}
		using (Run run = new Run("Game", folder))
		{
			Assert.DoesNotContain("SocialHeader", run.Screen);
			Assert.DoesNotContain("[Twitter]", run.Screen);
		}
	}

	[Fact]
	public void TextsFollowTheSystemLanguageWithEnglishForOthers()
	{
		CultureInfo before = CultureInfo.CurrentUICulture;
		try
		{
			// es-ES shows translated text. ru-RU has no translation, so English is used, and a
			// missing key returns the literal BAD KEY.
			CultureInfo.CurrentUICulture = new CultureInfo("es-ES");
			using (Run run = new Run()) Assert.Contains("Play: JUGAR", run.Screen);
			CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
			using (Run run = new Run())
			{
				Assert.Contains("Play: PLAY", run.Screen);
				Assert.Equal("BAD KEY", LookupTable.GetLookupValue("NO_SUCH_KEY"));
			}
		}
		finally { CultureInfo.CurrentUICulture = before; }
	}

	[Fact]
	public void MusicAndEffectsPlayUntilTheirTogglesAreOffAlsoOnALaterRun()
	{
		string folder = Run.NewFolder();
		using (Run run = new Run("Game", folder))
		{
			Assert.Contains("Audio: play menu music", run.Printed);
			Assert.Contains("Audio: play game music", run.Do("click Play"));
			run.Do("click Pause", "click Quit", "click GetRetakes");
			// Opening the rewarded video stops the menu music.
			Assert.Contains("Audio: stop menu music", run.Do("click WatchVideo"));
			run.Do("click Back", "click Options");
			Assert.Contains("Audio: stop menu music", run.Do("toggle Music"));
			// With both toggles off, no further audio lines are printed. In the second run,
			// neither launch nor Play prints any, which shows that the toggles were saved.
			Assert.DoesNotContain("Audio", run.Do("toggle Effects", "click Back", "click Play"));
		}
		using (Run run = new Run("Game", folder))
		{
			Assert.DoesNotContain("Audio", run.Printed + run.Do("click Play"));
			run.Do("click Pause", "click Quit", "click Options", "toggle Music");
			Assert.Contains("Music: on", run.Screen);
			Assert.Contains("Audio: play menu music", run.Printed);
		}
	}

	[Fact]
	public void BallsDonatedUpdateAtGameOverAndAtQuit()
	{
		using (Run run = new Run(before: () => PlayerPrefs.SetInt("TOTAL", 7)))
		{
			Assert.Contains("BallsDonatedCount: 7", run.Screen);
			// Setting a sentinel value lets the NotEqual check below prove that quitting wrote a
			// new donation time, even though the count stays at 7.
			PlayerPrefs.SetString("BallsTime", "none");
			run.Do("click Play", "click Pause", "click Quit");
			Assert.Contains("BallsDonatedCount: 7", run.Screen);
			Assert.NotEqual("none", PlayerData.GetBallsDonatedTime());
			run.Do("click Play");
			PlayTests.ClearPitch(run);
			// This passes straight to the teammate, waits 1.3 s for the ball to arrive, then
			// shoots with the goalie aside. The 40 s wait lets the clock end the game, and the
			// count then shows 8.
			PlayTests.KickWhen(run, () => Mathf.Abs(PlayTests.Aim(run)) < 2);
			run.Do("wait 1.3");
			PlayTests.KickWhen(run, () => PlayTests.GoalieAside(run));
			run.Do("wait 40");
			Assert.Contains("BallsDonatedCount: 8", run.Screen);
		}
	}

	[Fact]
	public void TheTickerScrollsFromTheRightEdgeAndPausesAtBothEnds()
	{
		using (Run run = new Run())
		{
			Transform text = run.Find<Transform>("TickerText");
			run.Do("wait 2.9");
			// At 2.9 s the text still holds its starting x of 1080. About 7 s later it is partway
			// across, between 0 and -400. Near 17 s it reaches its end and stays there for another
			// 2.5 s, and one second later it is back at 1080.
			Assert.Equal(1080, text.position.x);
			run.Do("wait 7");
			float middle = text.position.x;
			Assert.True(middle < 0 && middle > -400);
			run.Do("wait 7.2");
			float end = text.position.x;
			run.Do("wait 2.5");
			Assert.Equal(end, text.position.x);
			run.Do("wait 1");
			Assert.Equal(1080, text.position.x);
		}
	}

	[Fact]
	public void TheTapPromptAlternatesItsTwoColours()
	{
		using (Run run = new Run())
		{
			run.Do("click Play");
			Text prompt = run.Find<Text>("TapToPass");
			Color first = prompt.color;
			run.Do("wait 0.2");
			// The colour differs after 0.2 s and matches the first colour again after 0.4 s.
			Assert.NotEqual(first, prompt.color);
			run.Do("wait 0.2");
			Assert.Equal(first, prompt.color);
		}
	}
}

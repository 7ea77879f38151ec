/*
 * Exercises purchases and analytics through IAP's static calls. ListProducts fills the catalogue,
 * SetPaid decides whether a purchase succeeds, and RememberPurchase records an owned product for
 * restore. These calls go in before hooks, so products exist when the scene starts. Tests assert
 * on screen text, printed analytics lines and PlayerData counts.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StoreTests
{
	static void Listed()
	{
		IAP.ListProducts(new IAPProduct { productId = "retakes_25", price = "$0.99" }, new IAPProduct { productId = "golden_ball", price = "$1.99" });
	}

	[Fact]
	public void WithNoStoreDataTheOffersShowOfflineAndCannotBeBought()
	{
		using (Run run = new Run())
		{
			// With no products listed, the store shows offline and both buy buttons are disabled,
			// so the click only reports that the button is off.
			run.Do("click GetRetakes");
			Assert.Contains("Offline: The store is offline", run.Screen);
			Assert.Contains("BuyRetakes is off", run.Do("click BuyRetakes"));
			run.Do("click Back", "click GoldenBall");
			Assert.Contains("[BuyGoldenBall] off", run.Screen);
		}
	}

	[Fact]
	public void AnUnpaidPurchaseGivesNothingAndAPaidOneGives25Retakes()
	{
		using (Run run = new Run(before: Listed))
		{
			run.Do("click GetRetakes");
			Assert.Contains("Price: $0.99", run.Screen);
			Assert.DoesNotContain("Offline", run.Screen);
			// An unpaid purchase logs a cancel with reason unpaid and leaves the default 5
			// retakes. A paid one adds 25, giving 30.
			Assert.Contains("IAP Retakes Cancelled {Game Count=0, Reason=unpaid, Location=Main Menu", run.Do("click BuyRetakes"));
			Assert.Equal(5, PlayerData.GetRetakeShots());
			IAP.SetPaid(true);
			Assert.Contains("IAP Retakes Bought Via Money", run.Do("click BuyRetakes"));
			Assert.Equal(30, PlayerData.GetRetakeShots());
			Assert.Equal(6, PlayerData.GetRetakesIAPTimes());
		}
	}

	[Fact]
	public void APaidPurchaseInGameReturnsToTheRetakePrompt()
	{
		using (Run run = PlayTests.Intercepted(() => { Listed(); IAP.SetPaid(true); PlayerPrefs.SetInt("RSHOTS", 0); }))
		{
			// Buying from the empty retake prompt gives 25 retakes, returns to the prompt with its
			// countdown back at 3, and restores normal time.
			run.Do("click Reshoot", "click BuyRetakes");
			Assert.Equal(25, PlayerData.GetRetakeShots());
			Assert.Contains("[Reshoot]", run.Screen);
			Assert.Contains("ReshootTimer: 3", run.Screen);
			Assert.Equal(1, Time.timeScale);
		}
	}

	[Fact]
	public void AVideoInGameOrOnTheMenuGivesOneRetake()
	{
		using (Run run = PlayTests.Intercepted(() => PlayerPrefs.SetInt("RSHOTS", 0)))
		{
			// A video gives one retake during a game (0 to 1) and one more from the menu store (1
			// to 2).
			run.Do("click Reshoot", "click WatchVideo");
			Assert.Contains("RetakesLeft: 1", run.Screen);
			Assert.Contains("[Reshoot]", run.Screen);
			run.Do("click No", "click Menu", "click GetRetakes", "click WatchVideo", "click Back");
			Assert.Contains("RetakesLeft: 2", run.Screen);
			Assert.Equal(7, PlayerData.GetRetakesAdTimes());
		}
	}

	[Fact]
	public void AGoldenBallBoughtOrRestoredTurnsTheBallGoldenAndGives20PowerShots()
	{
		using (Run run = new Run(before: () => { Listed(); IAP.SetPaid(true); }))
		{
			run.Do("click GoldenBall");
			Assert.Contains("Price: $1.99", run.Screen);
			// Buying the golden ball makes the ball golden and adds 20 to the default 3 power
			// shots, giving 23. In the second run, a remembered purchase is restored at launch and
			// logged as a restore.
			run.Do("click BuyGoldenBall", "click Play");
			Assert.Contains("Ball (0.00, -3.00) GoldenBall", run.Screen);
			Assert.Contains("PowerShotsLeft: 23", run.Screen);
		}
		using (Run run = new Run(before: () => { Listed(); IAP.RememberPurchase("golden_ball"); }))
		{
			Assert.Contains("IAP Gold Ball Bought {Game Count=0, Location=Google Restore}", run.Printed);
			Assert.Contains("GoldenBall", run.Screen);
		}
	}

	[Fact]
	public void AnalyticsSessionsFollowTheAppAndThePlayGameEventSpansAGame()
	{
		using (Run run = new Run())
		{
			// A session starts once at launch, ends on suspend, starts again on resume and ends on
			// quit. The Play Game event starts at Play with 5 retakes and 3 power shots and ends
			// when the 30 s clock runs out within the 31 s wait.
			Assert.Single(Regex.Matches(run.Printed, "onStartSession"));
			Assert.Contains("onEndSession", run.Do("suspend"));
			Assert.Contains("onStartSession", run.Do("resume"));
			Assert.Contains("logTimedEvent Play Game {Retakes Start=5, Power Shots Start=3}", run.Do("click Play"));
			Assert.Contains("endTimedEvent Play Game", run.Do("wait 31"));
			Assert.Contains("onEndSession", run.Do("quit"));
		}
	}
}

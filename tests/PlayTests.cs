/*
 * Plays matches through the Run harness, using helpers that read the scene. Aim reads the aim
 * indicator's z rotation, Clock parses the Timer text, and At reads a world position. KickWhen
 * polls a condition between short waits and then taps. ClearPitch and Block set up the passing
 * lane, and Intercepted builds the retake prompt state that StoreTests reuses. Assertions check
 * screen text, printed analytics lines, saved PlayerData values and Time.timeScale.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	internal static float Aim(Run run) { return run.Find<AimCycler>("Aim").transform.localEulerAngles.z; }

	/// <summary>
	/// Prefixing "0:" turns the timer text "0:30" into "0:0:30", which TimeSpan reads as hours,
	/// minutes and seconds, giving 30.
	/// </summary>
	static int Clock(Run run) { return (int)TimeSpan.Parse("0:" + run.Find<UnityEngine.UI.Text>("Timer").text).TotalSeconds; }

	static Vector3 At(Run run, string name) { return run.Find<Transform>(name).position; }

	/// <summary>Waits frame by frame until ready, then taps.</summary>
	internal static void KickWhen(Run run, Func<bool> ready, string button = "Tap")
	{
		// The loop is capped at 600 waits of 0.034 s, about 20.4 s of game time, after which it
		// taps even if the condition never held.
		for (int i = 0; i < 600 && !ready(); i++) run.Do("wait 0.034");
		run.Do("click " + button);
	}

	/// <summary>Takes every opponent but the goalie off the pitch, for a clear pass.</summary>
	internal static void ClearPitch(Run run)
	{
		foreach (GameObject o in run.Find<PlayerManager>("Players").opponents) o.SetActive(false);
	}

	/// <summary>
	/// True when the goalie is more than 0.6 units from the centre and the aim is under 2, so a
	/// straight shot can pass beside him.
	/// </summary>
	internal static bool GoalieAside(Run run) { return Mathf.Abs(At(run, "Goalie").x) > 0.6f && Mathf.Abs(Aim(run)) < 2; }

	[Fact]
	public void PlayKickReceiveScoreThenTheClockEndsTheGame()
	{
		string folder = Run.NewFolder();
		using (Run run = new Run("Game", folder))
		{
			run.Do("click Play");
			Assert.Contains("Score: 0", run.Screen);
			Assert.Contains("Timer: 0:30", run.Screen);
			Assert.Contains("PowerShotsLeft: 3", run.Screen);
			float before = Aim(run);
			run.Do("wait 0.5");
			Assert.NotEqual(before, Aim(run));

			ClearPitch(run);
			KickWhen(run, () => Mathf.Abs(Aim(run)) < 2);
			run.Do("wait 0.3");
			// After 0.3 s the ball has risen above its kick spot. After one more second it sits on
			// MateCentre, which becomes the current kicker.
			Assert.True(At(run, "Ball").y > -2.5f);
			run.Do("wait 1");
			Assert.Equal(At(run, "MateCentre"), At(run, "Ball"));
			Assert.True(run.Find<GameModeType>("GameController").IsCurrentKicker(run.Find<Transform>("MateCentre").gameObject));

			KickWhen(run, () => GoalieAside(run));
			int clock = Clock(run);
			run.Do("wait 0.7");
			Assert.Contains("Score: 1", run.Screen);
			// Although 0.7 s passes, the timer rises by more than 3 seconds, so the goal adds
			// time.
			Assert.True(Clock(run) > clock + 3);
			Assert.NotNull(run.Find<Transform>("Confetti"));
			Assert.Equal(new Vector3(0, -3, 0), At(run, "Ball"));
			// The goal resets the ball to (0, -3, 0) and brings three opponents back, even though
			// ClearPitch had hidden them all.
			Assert.Equal(3, run.Find<PlayerManager>("Players").opponents.Count(o => o.activeSelf));
			run.Do("wait 1");
			Assert.Equal(new Vector3(0, -1.8f, -10), At(run, "Main Camera"));
			Assert.Null(run.Find<Transform>("Confetti"));

			run.Do("wait 40");
			Assert.Contains("[PlayAgain]", run.Screen);
			Assert.Contains("Flurry: endTimedEvent Play Game {Score=1, Time Remaining=0", run.Printed);
		}
		// A fresh Run on the same folder reads back the stats saved by the finished game.
		using (Run run = new Run("Game", folder))
		{
			Assert.Equal(1, PlayerData.GetHighScore());
			Assert.Equal(1, PlayerData.GetTotalGoals());
			Assert.Equal(1, PlayerData.GetTotalGames());
		}
	}

	/// <summary>Stands an opponent still on the pitch.</summary>
	static BadDude Block(Run run, string name, float x, float y)
	{
		// First throws if no opponent has that name. The opponent is activated even if ClearPitch
		// hid it, and its movement is stopped.
		BadDude opponent = run.Find<PlayerManager>("Players").opponents.First(o => o.name == name).GetComponent<BadDude>();
		opponent.gameObject.SetActive(true);
		opponent.isMoving = false;
		opponent.transform.position = new Vector3(x, y, 0);
		return opponent;
	}

	/// <summary>
	/// Opponent1 stands at (0, -1.5), on the straight line ahead of the ball at (0, -3), so a
	/// straight kick is intercepted. After one second the retake prompt is showing. The caller owns
	/// the returned Run and must dispose it.
	/// </summary>
	internal static Run Intercepted(Action before = null)
	{
		Run run = new Run(before: before);
		run.Do("click Play");
		ClearPitch(run);
		Block(run, "Opponent1", 0, -1.5f);
		KickWhen(run, () => Mathf.Abs(Aim(run)) < 2);
		run.Do("wait 1");
		return run;
	}

	[Fact]
	public void AnInterceptionOffersARetakeThatRewindsToTheLastKicker()
	{
		using (Run run = Intercepted())
		{
			Assert.Contains("[Reshoot]", run.Screen);
			Assert.Contains("RetakesLeft: 5", run.Screen);
			Assert.Contains("Retake Button Show {Score=0, Time Remaining=29, Game Count=0, Retakes Used=0, End Event=Opponent Intercept}", run.Printed);
			Assert.Matches("ReshootTimer: 3\\n\\s*RadialTimer: #FFFFFFFF fill 0\\.7", run.Screen);
			run.Do("click Reshoot");
			// Reshooting spends one retake, from 5 to 4. It puts the ball back on its kick spot
			// and resets the timer to 0:30.
			Assert.Equal(4, PlayerData.GetRetakeShots());
			Assert.Equal(new Vector3(0, -3, 0), At(run, "Ball"));
			Assert.Contains("Timer: 0:30", run.Screen);
			Assert.DoesNotContain("[Reshoot]", run.Screen);
		}
	}

	[Theory]
	[InlineData("click No")]
	[InlineData("wait 3.1")]
	public void NoOrTheCountdownEndsTheGame(string command)
	{
		using (Run run = Intercepted())
		{
			run.Do(command);
			Assert.Contains("[PlayAgain]", run.Screen);
			Assert.Equal(1, PlayerData.GetTotalGames());
		}
	}

	[Fact]
	public void ADeadBallOffersARetake()
	{
		using (Run run = new Run())
		{
			run.Do("click Play");
			ClearPitch(run);
			// An aim above 59 sends the ball wide, and within 11 s the dead ball is reported and
			// the retake is offered.
			KickWhen(run, () => Aim(run) > 59);
			run.Do("wait 11");
			Assert.Contains("End Event=Dead Ball", run.Printed);
			Assert.Contains("[Reshoot]", run.Screen);
		}
	}

	[Fact]
	public void WithNoRetakesLeftTheStoreOpensWithTimeFrozen()
	{
		// With RSHOTS at 0, Reshoot opens the store. Time.timeScale is 0 while the store is open,
		// so the 5 s wait does not run down the countdown, which still reads 3 after Cancel.
		using (Run run = Intercepted(() => PlayerPrefs.SetInt("RSHOTS", 0)))
		{
			run.Do("click Reshoot", "wait 5");
			Assert.Contains("[BuyRetakes]", run.Screen);
			Assert.Equal(0, Time.timeScale);
			run.Do("click Cancel");
			Assert.Contains("[Reshoot]", run.Screen);
			Assert.Contains("ReshootTimer: 3", run.Screen);
			Assert.Equal(1, Time.timeScale);
		}
	}

	[Fact]
	public void PowerShotsKnockOpponentsAwayAndTheButtonLeavesAtZero()
	{
		using (Run run = new Run(before: () => Globals.SetPowerShotsAllowed(1)))
		{
			run.Do("click Play");
			ClearPitch(run);
			BadDude opponent = Block(run, "Opponent1", 0, -1.5f);
			opponent.isMoving = true;
			// The power shot fires as the moving opponent crosses the aim line, within 0.2 of
			// centre. It leaves the count at 0, stops the opponent and pushes it up past -1.4 with
			// no interception. AddPowerShot turns the button back on, so no " off" follows its
			// name.
			KickWhen(run, () => Mathf.Abs(Aim(run)) < 2 && Mathf.Abs(At(run, "Opponent1").x) < 0.2f, "PowerShot");
			Assert.Contains("[PowerShot] off", run.Screen);
			Assert.Contains("PowerShotsLeft: 0", run.Screen);
			run.Do("wait 0.5");
			Assert.False(opponent.isMoving);
			Assert.True(At(run, "Opponent1").y > -1.4f);
			Assert.DoesNotContain("[Reshoot]", run.Screen);
			run.Find<TapToShoot>("GameController").AddPowerShot();
			Assert.Contains("[PowerShot]\n", run.Screen);
		}
	}

	/// <summary>
	/// Lists the active root objects that carry a BonusItem.
	/// </summary>
	static GameObject[] Items(Run run) { return Engine.Roots.Where(go => go.activeSelf && go.GetComponent<BonusItem>() != null).ToArray(); }

	[Theory]
	[InlineData(100, "Timer: 0:35", "PowerShotsLeft: 3")]
	[InlineData(0, "Timer: 0:30", "PowerShotsLeft: 4")]
	public void ABonusItemBetweenTeammatesIsPickedUpByTheBall(float timeWeight, string timer, string powerShots)
	{
		// A spawn chance of 100 forces an item. Time weight 100 gives a time item, which adds 5 s
		// (0:30 to 0:35), and weight 0 gives a power shot item (3 to 4).
		using (Run run = new Run(before: () => { Globals.SetChanceOfPowerup(100); Globals.SetTimeItemWeight(timeWeight); }))
		{
			run.Do("click Play");
			GameObject item = Assert.Single(Items(run));
			Assert.True(Mathf.Abs(item.transform.position.x) >= 0.55f);
			ClearPitch(run);
			PowerupManager powerups = run.Find<PowerupManager>("Powerups");
			powerups.MaybeSpawnAnItem();
			// The second spawn adds another item. The first is moved onto the pass line so the
			// ball collects it, which leaves one item shown.
			item.transform.position = new Vector3(0, -2, 0);
			KickWhen(run, () => Mathf.Abs(Aim(run)) < 2);
			run.Do("wait 0.2");
			Assert.Single(Items(run));
			Assert.Contains(timer, run.Screen);
			Assert.Contains(powerShots, run.Screen);
			// The next spawn takes a hidden item, not the one still shown.
			powerups.MaybeSpawnAnItem();
			Assert.Equal(2, Items(run).Length);
		}
	}

	[Fact]
	public void NoItemSpawnsAtAChanceOfZero()
	{
		using (Run run = new Run(before: () => Globals.SetChanceOfPowerup(0)))
		{
			// Twenty spawn attempts at chance 0 leave no item active.
			for (int i = 0; i < 20; i++) run.Find<PowerupManager>("Powerups").MaybeSpawnAnItem();
			Assert.Empty(Items(run));
		}
	}

	[Fact]
	public void AnOpponentJoinsOnTheFirstGoalThenEveryOpponentAfterGoals()
	{
		using (Run run = new Run(before: () => Globals.SetOpponentAfterGoals(2)))
		{
			run.Do("click Play");
			TapToShoot game = run.Find<TapToShoot>("GameController");
			GameObject[] opponents = run.Find<PlayerManager>("Players").opponents;
			int[] active = new int[4];
			for (int goal = 0; goal < 4; goal++)
			{
				// GoalScored is not public, so it is called by reflection. With the setting at 2,
				// the counts after goals one to four are 3, 3, 4, 4.
				typeof(TapToShoot).GetMethod("GoalScored", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(game, null);
				active[goal] = opponents.Count(o => o.activeSelf);
			}
			Assert.Equal(new[] { 3, 3, 4, 4 }, active);
		}
	}

	[Theory]
	[InlineData(2.3f, "3")]
	[InlineData(2f, "2")]
	public void TheRetakeCountdownRoundsUp(float seconds, string shown)
	{
		using (Run run = new Run())
		{
			MenuManager menus = run.Find<MenuManager>("MenuManager");
			menus.SetReshootTimer(seconds, 3);
			Assert.Equal(shown, menus.reshootTimer.text);
		}
	}

	[Fact]
	public void PauseResumeRestartAndQuitToMenu()
	{
		using (Run run = new Run())
		{
			run.Do("click Play", "click Pause");
			Assert.Contains("[Resume]", run.Screen);
			// Pause stops time. After resuming, 2 s take the timer to 0:28. Restart resets it to
			// 0:30, and quitting to the menu restores timeScale 1; each of these logs its end
			// event.
			Assert.Equal(0, Time.timeScale);
			run.Do("click Resume", "wait 2");
			Assert.Contains("Timer: 0:28", run.Screen);
			run.Do("click Pause", "click Restart");
			Assert.Contains("Timer: 0:30", run.Screen);
			Assert.Contains("End Event=Restart", run.Printed);
			run.Do("click Pause", "click Quit");
			Assert.Contains("[Play]", run.Screen);
			Assert.Contains("End Event=Quit", run.Printed);
			Assert.Equal(1, Time.timeScale);
		}
	}

	[Fact]
	public void SuspendingPausesActivePlayAndBackFollowsTheScreen()
	{
		using (Run run = new Run())
		{
			// Suspending on the menu does not pause, but suspending during play does. Back toggles
			// between pause and play, returns from Options to the main menu, and quits from the
			// main menu.
			run.Do("suspend", "resume");
			Assert.DoesNotContain("[Resume]", run.Screen);
			run.Do("click Play", "suspend", "resume");
			Assert.Contains("[Resume]", run.Screen);
			run.Do("back");
			Assert.DoesNotContain("[Resume]", run.Screen);
			run.Do("back");
			Assert.Contains("[Resume]", run.Screen);
			run.Do("click Quit", "click Options", "back");
			Assert.Contains("[Play]", run.Screen);
			Assert.Contains("the game quit", run.Do("back"));
		}
	}

	[Fact]
	public void TheFollowCameraTracksTheBallWithinItsClamp()
	{
		using (Run run = new Run(before: () => Globals.SetFollowCamera(true)))
		{
			run.Do("click Play");
			ClearPitch(run);
			KickWhen(run, () => Aim(run) > 59);
			run.Do("wait 0.5");
			Vector3 ball = At(run, "Ball");
			// The camera follows at x = max(ball x, -1.56), y = ball y + 1.2 and z = -10. The wide
			// kick carries the ball far enough left that after 1.5 s more the camera is held at
			// -1.56.
			Assert.Equal(new Vector3(Mathf.Max(ball.x, -1.56f), ball.y + 1.2f, -10), At(run, "Main Camera"));
			run.Do("wait 1.5");
			Assert.Equal(-1.56f, At(run, "Main Camera").x);
		}
	}
}

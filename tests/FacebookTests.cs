using System.IO;
using UnityEngine;
using Xunit;

public class FacebookTests
{
	[Fact]
	public void LoginFromGameOverLogoutFromOptionsAndTheScoreIsPosted()
	{
		string folder = Run.NewFolder();
		using (Run run = new Run("Game", folder))
		{
			run.Do("click Options");
			Assert.Contains("[FacebookLogout] off", run.Screen);
			run.Do("click Back", "click Play", "wait 31");
			Assert.Contains("[FBLogin]", run.Screen);
			Assert.DoesNotContain("FriendsLeaderboard", run.Screen);
			run.Do("click FBLogin");
			Assert.True(FB.IsLoggedIn);
			Assert.Contains("FriendsLeaderboard", run.Screen);
			Assert.DoesNotContain("[FBLogin]", run.Screen);
		}
		using (Run run = new Run("Game", folder))
		{
			run.Do("click Play");
			// Sets the private score field on the GameController's TapToShoot to 4 by reflection,
			// before the 31-second wait, so that fb.json must then hold that 4 under id 100001.
			typeof(TapToShoot).GetField("_score", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(run.Find<TapToShoot>("GameController"), 4);
			run.Do("wait 31");
			Assert.Contains("\"scores\":{\"100001\":4}", File.ReadAllText(Path.Combine(folder, "fb.json")));
			run.Do("click Menu", "click Options");
			Assert.Contains("[FacebookLogout]\n", run.Screen);
			Assert.Contains("Facebook Logout", run.Do("click FacebookLogout"));
			Assert.False(FB.IsLoggedIn);
			Assert.Contains("[FacebookLogout] off", run.Screen);
		}
	}

	static void LogIn(string folder, string user)
	{
		using (Run run = new Run("Game", folder, user)) run.Do("click Options", "click FacebookLogin");
	}

	[Fact]
	public void AChallengeIsPlayedByTheFriendAndItsResultGoesBack()
	{
		string folder = Run.NewFolder();
		LogIn(folder, "Bea Stone");
		using (Run al = new Run("Game", folder, "Al Green"))
		{
			al.Do("click Options", "click FacebookLogin", "click Back", "click Play", "wait 31", "click ChallengeFriend");
		}
		using (Run bea = new Run("Game", folder, "Bea Stone"))
		{
			bea.Do("click Challenges");
			Assert.Contains("ChallengerName: Al Green\n        ChallengerGoals: 0", bea.Screen);
			bea.Do("click PlayChallenge", "wait 31");
			Assert.Contains("ChallengerName: Al Green", bea.Screen);
			Assert.Contains("Tie: Tie", bea.Screen);
			Assert.Contains("TheirPicture: #FFFFFFFF picture 100002", bea.Screen);
			bea.Do("click Continue", "click Challenges");
			Assert.DoesNotContain("PlayChallenge", bea.Screen);
		}
		using (Run al = new Run("Game", folder, "Al Green"))
		{
			al.Do("click Challenges");
			Assert.Contains("ResultName: B. Stone\n        MyGoals: 0\n        TheirGoals: 0", al.Screen);
			al.Do("click Dismiss");
			Assert.DoesNotContain("ResultName", al.Screen);
		}
		// A fresh run checks that the dismissal was stored, not just taken off the screen.
		using (Run al = new Run("Game", folder, "Al Green"))
		{
			al.Do("click Challenges");
			Assert.DoesNotContain("ResultName", al.Screen);
		}
	}

	[Theory]
	[InlineData(3, 1, "Victory")]
	[InlineData(1, 3, "Defeat")]
	[InlineData(2, 2, "Tie")]
	public void ChallengeResultsShowTheOutcome(int mine, int theirs, string outcome)
	{
		using (Run run = new Run())
		{
			MenuManager menus = run.Find<MenuManager>("MenuManager");
			menus.ShowChallengeResults(true, mine, theirs, "Al Green", "100002");
			Assert.Contains(outcome + ": " + outcome, run.Screen);
			// Exactly one outcome label must appear, so showing a wrong label next to the right
			// one also fails.
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(run.Screen, "(Victory|Defeat|Tie):"));
		}
	}
}

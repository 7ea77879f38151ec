/*
 * Drives which panels of the game UI are visible by switching GameObjects on and off for the
 * game-over, reshoot, welcome, pause, store, options and challenge screens. Most Show methods take
 * a bool and trade a panel against the welcome menu: opening the panel hides the welcome menu, and
 * closing it brings the welcome menu back. Store purchase buttons are made usable only when their
 * IAP button has data, and ad buttons only when an advert is ready; other buttons are turned off
 * through DisableButton. Retake counters are refreshed from PlayerData when the screens that show
 * them open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class MenuManager : MonoBehaviour {

	public GameObject menuGameOver;
	public Text scores;
	public Text totalGoals;

	public GameObject tapToShoot;
	public Hud hud;

	public GameObject fullScreenButton;
	public GameObject hudObject;

	public GameObject friendsLeaderboard;
	public GameObject globalLeaderboard;
	public GameObject facebookLogin;

	public GameObject menuReshoot;
	public Text reshootTimer;

	public Button vungleButtonInGame;
	public Button vungleButtonOnMenu;

	public GameObject welcomeMenu;
	public ButtonWithCounter[] retakeShotButtons;
	public Image radialTimer;

	public GameObject pauseMenu;
	public GameObject pauseButton;

	public GameObject getReshots;
	public GameObject getGoldenBall;
	public GameObject options;
	public GameObject outOfReshots;
	public GameObject donationInfo;
	public GameObject credits;

	public Button facebookButton;

	public AnimatedButtonController powerShotButton;
	public GameObject redownloadButton;

	public IAPButton goldBallMenuButton;
	public IAPButton retakesMenuButton;
	public IAPButton retakesInGameButton;

	public GameObject rateThis;

	public GameObject challenges;
	public GameObject challengeResults;
	/// <summary>
	/// Cached in Start from challengeResults, so ShowChallengeResults must not run before Start.
	/// </summary>
	private MenuChallengeResults menuChallengeResults;
	public GameObject challengeFriendButton;

	void Start(){
		menuChallengeResults = challengeResults.GetComponent<MenuChallengeResults>();
	}

	/// <summary>
	/// Hides the in-play controls and shows the game-over panel. A player logged in to Facebook
	/// gets the friends leaderboard; anyone else gets the login panel in its place.
	/// </summary>
	public void ShowGameOver(int score){
	
		pauseButton.SetActive(false);

		UpdateRetakeShotButtons();

		tapToShoot.SetActive(false);
		hud.powerButton.gameObject.SetActive(false);
		fullScreenButton.SetActive(false);

		menuGameOver.SetActive(true);

		if(FB.IsLoggedIn){
			EnsureLeaderboardsActive();
		}
		else{
			friendsLeaderboard.SetActive(false);
			facebookLogin.SetActive(true);
		}

	}

	public void HideGameOver(){
		menuGameOver.SetActive(false);
		hud.powerButton.gameObject.SetActive(true);
		fullScreenButton.SetActive(true);
	}

	public void ShowHud(){
		hudObject.SetActive(true);
		pauseButton.SetActive(true);
	}

	public void ShowTapToPass(bool state){
		tapToShoot.SetActive(state);
	}

	/// <summary>
	/// didReshoot is applied after state, so when both are true the pause button ends up visible
	/// even though state just hid it.
	/// </summary>
	public void ShowReshoot(bool state, bool didReshoot){

		UpdateRetakeShotButtons();

		menuReshoot.SetActive(state);

		if(state){
			pauseButton.SetActive(false);
			tapToShoot.SetActive(false);
		}
		if(didReshoot) {

			pauseButton.SetActive(true);
			
		}

	}

	/// <summary>
	/// Shows the whole seconds left, rounded up, and fills the radial timer by the share that
	/// remains; maxVal must be nonzero. For example, val 2.3 gives Seconds 2 with 300 ms left, so
	/// the label reads 3, and with maxVal 5 the fill is 0.46; val 2.0 reads 2. Only the seconds
	/// component of the TimeSpan is used, so val must stay under 60.
	/// </summary>
	public void SetReshootTimer(float val, float maxVal){

		TimeSpan time = TimeSpan.FromSeconds(val);
		string str = string.Empty;
 
 		if(time.Milliseconds > 0)
 		{
 		    str = string.Format("{0:D1}", time.Seconds + 1);
 		}
 		else{
			str = string.Format("{0:D1}", time.Seconds);
 		}

		reshootTimer.text = str;

		radialTimer.fillAmount = val / maxVal;

	}

	/// <summary>
	/// Always hides the pause controls, the challenge panels and the tap prompt. Showing the
	/// welcome menu also hides the HUD, while hiding it also closes the golden ball and reshot
	/// store panels.
	/// </summary>
	public void ShowWelcome(bool state){

		pauseButton.SetActive(false);
		pauseMenu.SetActive(false);
		tapToShoot.SetActive(false);
		UpdateRetakeShotButtons();
		welcomeMenu.SetActive(state);
		challenges.SetActive(false);
		challengeResults.SetActive(false);

		if(state){
			hudObject.SetActive(false);
			hud.powerButton.gameObject.SetActive(false);
		}
		else{
			// turned off welcome menu
			getGoldenBall.SetActive(false);
			getReshots.SetActive(false);
		}

	}

	/// <summary>
	/// Every counter shows the same stored retake count, read fresh through PlayerData.
	/// </summary>
	public void UpdateRetakeShotButtons(){
		foreach (ButtonWithCounter item in retakeShotButtons) {
			item.SetCounterLabel(PlayerData.GetRetakeShots());
		}
	}

	public void EnsureLeaderboardsActive(){
		facebookLogin.SetActive(false);
		friendsLeaderboard.SetActive(true);
	}
		
	public void ShowPauseMenu(bool state){
		pauseMenu.SetActive(state);
		pauseButton.SetActive(!state);
		hudObject.SetActive(!state);
		hud.powerButton.gameObject.SetActive(!state);
	}

	/// <summary>
	/// Handles the four cases of state and inGame. In game it toggles the out-of-reshots overlay;
	/// on the menu it swaps the welcome menu for the reshot store. When a panel opens, the ad
	/// button stays usable only if an advert is ready, and the purchase button only if its IAP data
	/// is loaded. Closing the menu store also refreshes the retake counters.
	/// </summary>
	public void ShowGetReshots(bool state, bool inGame){
		
		if(state && inGame){

			if(Vungle.isAdvertAvailable()){
				vungleButtonInGame.enabled = true;
			}
			else{
				DisableButton(vungleButtonInGame);
			}

			outOfReshots.SetActive(true);

			if(!retakesInGameButton.hasData){
				DisableButton(retakesInGameButton.buyButton);
				retakesInGameButton.DisableIAP();
			}
			else{
				retakesInGameButton.buyButton.enabled = true;
				retakesInGameButton.EnableIAP();
			}

		}
		else if(!state && inGame){
			outOfReshots.SetActive(false);
		}
		else if(state && !inGame){

			if(Vungle.isAdvertAvailable()){
				vungleButtonOnMenu.enabled = true;
			}
			else{
				DisableButton(vungleButtonOnMenu);
			}

			hud.powerButton.gameObject.SetActive(false);
			welcomeMenu.SetActive(false);
			getReshots.SetActive(true);

			if(!retakesMenuButton.hasData){
				DisableButton(retakesMenuButton.buyButton);
				retakesMenuButton.DisableIAP();
			}
			else{
				retakesMenuButton.buyButton.enabled = true;
				retakesMenuButton.EnableIAP();
			}

		}
		else if (!state && !inGame){
			hud.powerButton.gameObject.SetActive(false);
			welcomeMenu.SetActive(true);
			getReshots.SetActive(false);
			UpdateRetakeShotButtons();

		}

	}

	/// <summary>
	/// Follows the same pattern as the menu branch of ShowGetReshots, for the golden ball purchase;
	/// the power button stays hidden in both cases.
	/// </summary>
	public void ShowGetGoldenBall(bool state){

		if(state){
				hud.powerButton.gameObject.SetActive(false);
				welcomeMenu.SetActive(false);
				getGoldenBall.SetActive(true);

				if(!goldBallMenuButton.hasData){
					DisableButton(goldBallMenuButton.buyButton);
					goldBallMenuButton.DisableIAP();
				}
				else{
					goldBallMenuButton.buyButton.enabled = true;
					goldBallMenuButton.EnableIAP();
				}
		}
		else{
			hud.powerButton.gameObject.SetActive(false);
			welcomeMenu.SetActive(true);
			getGoldenBall.SetActive(false);
		}

	}

	/// <summary>
	/// The Facebook button in options is usable only while logged in; ShowCredits repeats this
	/// check when returning here.
	/// </summary>
	public void ShowOptions(bool state){
		if(state){
			if(FB.IsLoggedIn){
				facebookButton.enabled = true;
			}
			else{
				DisableButton(facebookButton);
			}



			welcomeMenu.SetActive(false);
			options.SetActive(true);
		}
		else{
			welcomeMenu.SetActive(true);
			options.SetActive(false);
		}
	}

	public void ShowDonations(bool state){
		if(state){
			welcomeMenu.SetActive(false);
			donationInfo.SetActive(true);
		}
		else{
			welcomeMenu.SetActive(true);
			donationInfo.SetActive(false);
		}
	}

	public void ShowCredits(bool state){
		if(state){
			options.SetActive(false);
			credits.SetActive(true);
		}
		else{
			credits.SetActive(false);
			options.SetActive(true);
			if(FB.IsLoggedIn){
				facebookButton.enabled = true;
			}
			else{
				DisableButton(facebookButton);
			}
		}
	}

	/// <summary>
	/// Turns the button off. The coroutine then switches it back on at once and off again about
	/// 0.01 seconds later, so the button ends disabled after one short delay.
	/// </summary>
	public void DisableButton(Button b){
		b.enabled = false;
		StartCoroutine(ButtonDisableHack(b));
	}

	public IEnumerator ButtonDisableHack(Button b){
		b.enabled = true;
		yield return new WaitForSeconds(0.01f);
		b.enabled = false;
	}

	public void DisableFBButton(){
		DisableButton(facebookButton);
	}

	public void InGameHidePowerShot(){
		powerShotButton.GoAway();
	}

	public void InGameShowPowerShot(){
		powerShotButton.BringItOnBack();
	}

	public void EnsurePowerShotButton(){
		powerShotButton.BeHere();
	}

	public void ShowRateThisApp(bool state){
		if(state){
			welcomeMenu.SetActive(false);
			rateThis.SetActive(true);
		}
		else{
			welcomeMenu.SetActive(true);
			rateThis.SetActive(false);
		}
	}

	public void ShowChallenges(bool state){
		if(state){
			welcomeMenu.SetActive(false);
			challenges.SetActive(true);
		}
		else{
			challenges.SetActive(false);
			welcomeMenu.SetActive(true);
		}
	}

	/// <summary>
	/// Hides the in-play controls whatever state is, and fills in the results only when showing
	/// them, passing the logged-in user's Facebook id as the local player.
	/// </summary>
	public void ShowChallengeResults(bool state, int myscore, int theirscore, string theirname, string theirfbid){
		pauseButton.SetActive(false);
		tapToShoot.SetActive(false);
		hud.powerButton.gameObject.SetActive(false);
		fullScreenButton.SetActive(false);
		challengeResults.SetActive(state);

		if(state){
			menuChallengeResults.SetResults(myscore, theirscore, theirname, FB.UserId, theirfbid);
		}
	}
}

/*
 * Runs one tap-to-kick game session as a state machine: the state field decides what Update does
 * each frame, counting down the game clock while the player can aim, watching a kicked ball for a
 * goal or for it coming to rest, then offering a timed retake or ending the game. IGotIt and
 * Intercepted are called from outside when a player or opponent reaches the ball, and either hand
 * the kick to a new kicker or end it. A separate menuState field records which screen is open, so
 * that CheckBackButton can map the Escape key to the matching close, pause or resume action. Each
 * way a game ends logs an analytics event built from score, time left, retakes and power shots,
 * and GoToGameOver also saves the player's totals.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

///
/// A class which manages the flow of the game, including starting and ending.
/// Also handles touch events.
/// 
public class TapToShoot : GameModeType {
	
	/// <summary>
	/// Camera limits shared by FocusCamera and the follow camera in Update: x is held within -1.56
	/// to 1.56, while y is capped only from above.
	/// </summary>
	private const float CAM_CLAMP_X = 1.56f;
	private const float CAM_CLAMP_Y = 3.37f;

	public float CamMoveTime = 0.25f;

	/// <summary>
	/// Copied into _confettiTimer by GoalScored and counted down in Update, which hides the
	/// confetti object again when it runs out.
	/// </summary>
	public float confettiTime = 0.5f;

	/// <summary>
	/// Stays non-negative through the EnemyKnockbackForce setter and OnValidate; Intercepted
	/// multiplies it by a unit direction during a power shot.
	/// </summary>
	[SerializeField]
	private float _enemyKnockbackForce;
	//Enemy Knockback force when the power shot collides with them

	public GameObject Ball; //the ball
	public AimCycler Aimer; //the code which moves the ball aiming laser
	public GameObject StartingKicker; //the player starting in the middle of the screen

	public GameObject mainCamera; //the main camera
	public Vector3 CameraOffset; //the camera offset to do a slight zoom in
	public Vector3 WelcomeOffset; //the camera offset for the welcome screen

	public MenuManager Menus; //the code which controls the menus
	public Hud GameHud; //and the code which controls the in game hud

	public GameObject PowerupButton;


	public PlayerManager Players; //the dude-managing script
	public PowerupManager Powerups;
	
	public BallsDonated donated; //the widget to show how many balls have been donated
	
	public BasicMusic bMusic; //background music
	public BasicSFX bSfx; //sound fx
	public IAPInterface iap; //in-app purchases
	public FacebookInterface fb; //facebook functionality
	
	public GameObject confetti; //confetti party thingie that activates on goal

	/// <summary>
	/// Goal test in Update: y must exceed 4.56 and x must lie strictly between -0.8 and 0.8, so a
	/// ball at (0.5, 4.6) scores and one at (0.9, 4.6) does not.
	/// </summary>
	private const float GOAL_Y = 4.56f; //point at which a ball counts as a goal on the vertical axis
	private const float GOAL_X = 0.8f; //distance at which a ball counts as a goal from x=0 (on either side)

	/// <summary>
	/// Loaded into _reshootTime whenever the retake prompt opens or reopens, and counted down in
	/// Update's RESHOOT_OPTION branch.
	/// </summary>
	private const float RESHOOT_TIME = 3f; //the seconds the player has before automatically dying

	/// <summary>
	/// Added to the stored retake count by BuyReshotsSuccess for each completed purchase.
	/// </summary>
	private const int RETAKES_BULK = 25; //number of retakes received on purchase

	/// <summary>
	/// Set on every kick and power shot; DoReshootNow restores it together with
	/// previousReceiveTime, so a retake replays from the last kicker with the clock as it stood
	/// when the ball was received.
	/// </summary>
	private GameObject previousKicker; //the last kicker, for use in resetting the ball
	private float previousReceiveTime; //the time remaining on previous reception

	private GameObject CurrentKicker; //the current kicker
	private Animator BallAnimator; //the ball animator
	private BallController BallControl; //various ball controls

	private int _score; //the score
	private float _timeRemaining; //the time remaining from the initial start time

	/// <summary>
	/// Grace period that starts when the ball's body goes to sleep; while it runs, a player can
	/// still pick the ball up through IGotIt.
	/// </summary>
	private float _dyingBallTime; //the accumulating time of the dead ball timer
	private float _reshootTime; //the timer for reshooting

	private int _powershotsAllowed; //the remaining powershots
	
	private float _confettiTimer; //keeps track of party time

	/// <summary>
	/// Limits the slow-ball camera refocus to once per kick; it is cleared when the ball is
	/// received, on a retake, and at the start of a game.
	/// </summary>
	private bool deathFocus; //if dying ball caused focus

	/// <summary>
	/// Reset to 0 at each kick, so the slow-ball test in Update cannot fire on the first frame
	/// after the ball is struck.
	/// </summary>
	private float previousVelocityMagnitude; //detects dead ball
	
	/// <summary>
	/// Raised live by RefreshHudScore as soon as the score passes it, so the HUD shows the new best
	/// score during play.
	/// </summary>
	private int _highScore; //cached high score
	
	private int _retakesUsed; //how many retakes used this game
	/// <summary>
	/// Read from stored data at game start and used only in the analytics event that StartNewGame
	/// opens.
	/// </summary>
	private int _retakesStart; //how many retakes at the game start
	private int _powerShotsUsed; //how many powershots used this game (including retakes on powershots)

	//
	//keeping track of where the game stands

	private GameState state;

	/// <summary>
	/// Gameplay phases that Update switches on; button handlers and the IGotIt and Intercepted
	/// callbacks check this value before they act.
	/// </summary>
	enum GameState {

		WELCOME = 0,

		CAN_KICK,
		KICK_PROCESSING,
		POWER_PROCESSING,
		DYING_BALL,
		RESHOOT_OPTION,
		WATCHING_VIDEO,

		GAME_OVER_PRE,
		GAME_OVER_NO_FB,
		GAME_OVER_FB,

		RATE_THIS_APP

	}

	//an enum to track back-button presses on android
	private AndroidMenuState menuState;
	
	/// <summary>
	/// Tracks the visible screen separately from GameState, because several screens (settings,
	/// credits, purchase pages) open while the game state stays the same.
	/// </summary>
	private enum AndroidMenuState {
		WELCOME = 0,
		
		SETTINGS,
		CREDITS,
		DONATIONS,
		GOLD_BALL_INFO,
		RETAKES_INFO,
		
		PLAYING,
		PAUSED,
		RETAKES_IN_GAME,
		
		WAITING_FOR_RETAKE,

		GAME_OVER,

		RATE_THIS_APP
	}
	

	//don't allow negative enemy knockback forces -- use it as a "force" as it's currently not smoothed by time
	public float EnemyKnockbackForce {
		// The setter clamps negative values to 0, so setting -3 stores 0 and setting 2 stores 2.
		get {
			return _enemyKnockbackForce;
		}
		set {
			if (value < 0) {
				value = 0;
			}
			_enemyKnockbackForce = value;
		}
	}
	
	/// <summary>
	/// Unity calls this in the editor when a serialized value changes; passing the field through
	/// the setter applies the same non-negative clamp to values typed into the inspector.
	/// </summary>
	private void OnValidate() {
		EnemyKnockbackForce = _enemyKnockbackForce;
	}
	
	private void Awake() {
		// Set in Awake, so the camera size is fixed before Start moves the camera to the welcome
		// view.
		mainCamera.camera.orthographicSize = 2.4f; //default orthographic screen size
	}
	
	private void Start() {
		//setup background music
		bMusic.PlayMenuMusic();
		
		//we are at the welcome screen!
		state = GameState.WELCOME;

		//
		//gather all of the things we will commonly require
		//
		ballRigidBody = Ball.GetComponent<Rigidbody2D>();
		// These cached components are used by ResetBall, StopBall and every kick, so they must be
		// fetched before any game is started.
		BallAnimator = Ball.GetComponent<Animator>();
		BallControl = Ball.GetComponent<BallController>();
		Players.ClearAllOpponents();
		CurrentKicker = StartingKicker;
		//point guy at back
		SoccerDude cur = CurrentKicker.gameObject.GetComponent<SoccerDude>();
		// The starting kicker faces back at the beginning of a game; StartNewGame repeats this,
		// and FullScreenButton chooses the back kick only for this kicker.
		cur.mover.animator.DoFaceBack();
		//laser off
		Aimer.Show(false);
		//randomize crowd
		Players.RandomizeAll();
		//send crowd to power up manager
		Powerups.players = Players;
		//clear items
		Powerups.ClearAllItems();
		//disable confetti
		confetti.SetActive(false);
		//setup menu
		ShowWelcomeScreen();
		FocusCamera(WelcomeOffset);


		//
		//update local cached data
		//
		_highScore = PlayerData.GetHighScore();

		//
		//android menu to welcome
		//
		
		menuState = AndroidMenuState.WELCOME;

		// When the stored check allows it, the rating prompt is shown over the welcome screen and
		// both state fields switch to RATE_THIS_APP.
		if (PlayerData.ShowRateApp()) {
			ShowRateApp();
		}

	}
	
	/// <summary>
	/// Set by BeginResponse before a game starts; ShowGameOver reports the result against it and
	/// then clears it, so only the next game to end is treated as the challenge reply.
	/// </summary>
	private ChallengeData challengeInfo;
	

	/// <summary>
	/// Only the cached high score changes here; the saved value is written in GoToGameOver.
	/// </summary>
	private void RefreshHudScore() {
		GameHud.score.text = _score.ToString();
		if(_score > _highScore) _highScore = _score;
		GameHud.highScore.text = _highScore.ToString();
	}

	/// <summary>
	/// Rounds partial seconds up so the display reaches zero only when the clock does: 12.3 s shows
	/// 0:13, exactly 12.0 s shows 0:12, and 65.5 s shows 1:06.
	/// </summary>
	private void RefreshHudTimer() {
		var t = System.TimeSpan.FromSeconds(_timeRemaining);
		string str = string.Empty;

		if (t.Milliseconds > 0) {
			str = string.Format("{0:D1}:{1:D2}", t.Minutes, t.Seconds+1);
		} else {
			str = string.Format("{0:D1}:{1:D2}", t.Minutes, t.Seconds);
		}

		GameHud.timer.text = str;
		
	}

	/// <summary>
	/// Called after every change to _powershotsAllowed so the power button's counter matches the
	/// value TakePowerShot checks.
	/// </summary>
	private void RefreshHudButtons() {
		GameHud.powerButton.SetCounterLabel(_powershotsAllowed);
	}

	private void StopBall() {
		//
		//need to fire actual stop first, as stopper responsible for 
		//establishing the ball spinning hierarchy
		//
		
		BallAnimator.SetTrigger("StopBall");
		
		BallControl.Stop();
	}

	/// <summary>
	/// Adds CameraOffset to the target, clamps x on both sides and y only from above, and then
	/// tweens the camera there; for example, a target of (2, 1, 0) with zero offset tweens to
	/// (1.56, 1, 0).
	/// </summary>
	private void FocusCamera(Vector3 focus) {
		Vector3 newPosition = focus + CameraOffset;
		
		
		if (newPosition.x < -CAM_CLAMP_X) {
			newPosition.x = -CAM_CLAMP_X;
		}
		else if (newPosition.x > CAM_CLAMP_X) {
			newPosition.x = CAM_CLAMP_X;
		}
		
		if (newPosition.y > CAM_CLAMP_Y) {
			newPosition.y = CAM_CLAMP_Y;
		}

		// The tween runs in the background; FullScreenButton and TakePowerShot stop it at each
		// kick so it does not fight the follow camera.
		iTween.MoveTo(mainCamera.gameObject, iTween.Hash("position", newPosition));
	}

	/// <summary>
	/// Zeroes the velocity, places the ball on CurrentKicker and stops its animation, so callers
	/// must assign CurrentKicker first; the camera refocuses only when it is not already at the
	/// kicker plus offset.
	/// </summary>
	private void ResetBall() {

		ballRigidBody.velocity = Vector2.zero;
		Ball.transform.position = CurrentKicker.transform.position;
		StopBall();
		
		if (mainCamera.transform.position != CurrentKicker.transform.position + CameraOffset) {
			FocusCamera(CurrentKicker.transform.position);
		}
	}

	/// <summary>
	/// Set by the two purchase buttons so BuyReshotsSuccess knows whether to reopen the in-game
	/// retake prompt or only update the menu.
	/// </summary>
	private bool _reshotsFromInGame;

	/// <summary>
	/// Shows the retake prompt and stops the ball and aimer; if canReshoot is false it passes both
	/// arguments straight on to GoToGameOver.
	/// </summary>
	private void GoToReshootOption(bool clearTimer, float timeToWait) {
		if (canReshoot) {
			
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("Score", _score.ToString());
			
			var t = System.TimeSpan.FromSeconds(_timeRemaining);
			// Whole seconds left, built from minutes and seconds; the fraction and any hours are
			// dropped, so 75.9 s is logged as 75.
			int sTime = (t.Minutes * 60) + t.Seconds;
			parameters.Add("Time Remaining", sTime.ToString());
			parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
			parameters.Add("Retakes Used", _retakesUsed.ToString());
			
			// _endEvent is set by the caller just before this call, so the logged end reason
			// matches the event that stopped play.
			switch (_endEvent) {
				
			case EndEvent.DEAD_BALL:
				parameters.Add("End Event", "Dead Ball");
				break;
				
			case EndEvent.OPPONENT_INTERCEPT:
				parameters.Add("End Event", "Opponent Intercept");
				break;

			case EndEvent.OUT_OF_TIME:
				parameters.Add("End Event", "Out Of Time");
				break;
			}
				
			
			FlurryManager.LogEventWithParameters("Retake Button Show", parameters);	
			
			//play "dead" sound
			bSfx.PlayWhistle();
			
			//
			//actually do the GUI
			//
			Menus.ShowReshoot(true, false);
			// Leaving the kick states stops the game clock in Update; only the retake countdown
			// runs from here.
			state = GameState.RESHOOT_OPTION;

			//time available to reshoot
			_reshootTime = RESHOOT_TIME;

			//stop the balls
			ballRigidBody.velocity = Vector2.zero;
			Aimer.Show(false);
			StopBall();

			menuState = AndroidMenuState.WAITING_FOR_RETAKE;

		} else {
			GoToGameOver(clearTimer, timeToWait);
		}
	}

	private bool canReshoot = true;

	/// <summary>
	/// Ends the game: stops play, saves score totals, closes the "Play Game" timed event, posts the
	/// score and shows the result screen after timeToWait seconds. clearTimer zeroes the clock
	/// after the current value has been read.
	/// </summary>
	private void GoToGameOver(bool clearTimer, float timeToWait) {
		//
		//done with the game, play dyin' sound and get game over
		//
		bSfx.PlayTripleWhistle();		
		Menus.ShowReshoot(false, false);
		
		ballRigidBody.velocity = Vector2.zero;
		
		// Saved before the clock is cleared, so the analytics event logs the time that was left
		// when play stopped rather than 0.
		float finalTime = _timeRemaining;
		
		if (clearTimer) {
			_timeRemaining = 0;
		}
		
		
		Aimer.Show(false);
		StopBall();
		
		// GAME_OVER_PRE makes Update idle until ShowGameOver sets the next state once the delay
		// has passed.
		state = GameState.GAME_OVER_PRE;
		

		//
		//save local high score
		//
		PlayerData.SetHighScore(_score);

		PlayerData.AddToTotalGoals(_score);
		PlayerData.IncrementTotalGames();

		//
		//send donate stuff to the server
		//
		donated.UpdateBallsDonated();

		//
		//send stuff to flurry
		//
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Score", _score.ToString());
		
		var t = System.TimeSpan.FromSeconds(finalTime);
		int sTime = (t.Minutes * 60) + t.Seconds;
		parameters.Add("Time Remaining", sTime.ToString());
		parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
		parameters.Add("Retakes Used", _retakesUsed.ToString());
		parameters.Add("Power Shots Used", _powerShotsUsed.ToString());
		parameters.Add("Power Shots Remaining", _powershotsAllowed.ToString());
		
		switch (_endEvent) {
			
		case EndEvent.DEAD_BALL:
			parameters.Add("End Event", "Dead Ball");
			break;
			
		case EndEvent.OPPONENT_INTERCEPT:
			parameters.Add("End Event", "Opponent Intercept");
			break;
			
		case EndEvent.OUT_OF_TIME:
			parameters.Add("End Event", "Out Of Time");
			break;
		}
		
		FlurryManager.EndTimedEventWithParameters("Play Game", parameters);

		
		//
		//post to facebook
		//
		FacebookInterface.CallFBAPIScore(_score);
		
		//
		//show up GUI after delay
		//
		StartCoroutine(ShowGameOver(timeToWait));
		
		// Music switches to the menu track at once, even while the result screen is still waiting
		// on its delay.
		bMusic.PlayMenuMusic();
		
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so with timeScale at 0 the result screen would not appear
	/// until time resumes.
	/// </summary>
	private IEnumerator ShowGameOver(float timeToWait) {
		//
		//show up GUI after delay
		//
		yield return new WaitForSeconds(timeToWait);
		
		menuState = AndroidMenuState.GAME_OVER;
			
		state = GameState.GAME_OVER_NO_FB;
		// After a challenge game, the results screen compares this score with the challenger's
		// goals, sends the result, and deletes the request that started it.
		if (challengeInfo != null) {
			Menus.ShowChallengeResults(true,_score, challengeInfo.goals, challengeInfo.facebookname.text, challengeInfo.senderFbId);
			
			fb.SendResults(_score, challengeInfo.goals, challengeInfo.senderFbId);
			fb.DeleteAppRequest(challengeInfo.requestID);
			
			challengeInfo = null;
		} else {
			Menus.ShowGameOver(_score);
		}
	}

	/// <summary>
	/// Resets the board for the next kick from the starting kicker: adds the per-goal time bonus,
	/// speeds up the aimer, reshuffles players, and may add an opponent or spawn a powerup.
	/// </summary>
	private void GoalScored() {
		
		//
		//play sound, then set things back up for next kick
		//
		bSfx.PlayGoal();
		
		Players.RandomizeAll();
		
		_timeRemaining += Globals.GetTimePerGoal();
		Aimer.IncreaseExtraSpeed(Globals.GetAimSpeedUp());
		Aimer.Show(true);
		state = GameState.CAN_KICK;
		CurrentKicker = StartingKicker;
		// Saved so that a later retake in this run restores the clock as it stood just after the
		// goal bonus.
		previousReceiveTime = _timeRemaining;
		BallControl.ClearPower();
		
		BallControl.Stop();
		ResetBall();
		
		// Checked before the increment, so with a divisor of 3 the goals taken at scores 0, 3 and
		// 6 each add an opponent; the divisor must not be zero, or the modulus throws.
		if ((_score % Globals.GetOpponentAfterGoals()) == 0) {
			Players.AddOpponent();
		}
		
		_score++;
		RefreshHudScore();
		
		Powerups.MaybeSpawnAnItem();
		
		Menus.ShowTapToPass(false);
		
		_confettiTimer = confettiTime;
		
		confetti.SetActive(true);
	}


	//
	// tick timers
	//

	private void Update() {
		// The back button is handled before the state logic, so a pause it triggers sets timeScale
		// to 0 before this frame's timers run.
		CheckBackButton();

		// Counted in scaled time, so the confetti stays up while the game is paused.
		if (_confettiTimer > 0) {
			_confettiTimer -= Time.deltaTime;
			if (_confettiTimer <= 0) {
				_confettiTimer = 0;
				confetti.SetActive(false);
			}
		}

		// While the player aims, the clock runs down; running out here goes straight to game over
		// with no retake offer.
		if (state == GameState.CAN_KICK) {
			//
			//we can kick so the game timer is alive
			//
			
			_timeRemaining -= Time.deltaTime;


			if (_timeRemaining < 0) {
				_endEvent = EndEvent.OUT_OF_TIME;
				GoToGameOver(true, 0f);
			}

			RefreshHudTimer();
		}
		else if (state == GameState.KICK_PROCESSING || state == GameState.POWER_PROCESSING) {
			//
			//we have kicked and are processing the number of goals.
			//

			bool isAGoal = false;

			// The goal test runs first; after GoalScored has moved state to CAN_KICK, the
			// dead-ball and clock checks below still run once in this same frame.
			if (Ball.transform.position.y > GOAL_Y
			    && Ball.transform.position.x > -GOAL_X
			    && Ball.transform.position.x < GOAL_X) {
				//
				//we have scored! yay! break out of the normal stuff and get on it!
				//
				GoalScored();
				isAGoal = true;
			}
			else {

				// The follow camera snaps to the ball each frame with the same clamps as
				// FocusCamera, not through a tween.
				if (Globals.GetFollowCamera()) {
					//
					//follow the ball for all movement
					//
					mainCamera.transform.position = Ball.transform.position + CameraOffset;
					if (mainCamera.transform.position.x < -CAM_CLAMP_X) {
						Vector3 pos = mainCamera.transform.position;
						pos.x = -CAM_CLAMP_X;
						mainCamera.transform.position = pos;
					}
					else if (mainCamera.transform.position.x > CAM_CLAMP_X) {
						Vector3 pos = mainCamera.transform.position;
						pos.x = CAM_CLAMP_X;
						mainCamera.transform.position = pos;
					}
					
					if (mainCamera.transform.position.y > CAM_CLAMP_Y) {
						Vector3 pos = mainCamera.transform.position;
						pos.y = CAM_CLAMP_Y;
						mainCamera.transform.position = pos;
					}
				}
			}

			if (!isAGoal) {
				
				//check for dead ball -- velocity decreased compared to last check, and is really slow and deathFocus isn't on
				var velMag = ballRigidBody.velocity.magnitude;		
				// Refocuses once when the ball is slowing and under 0.05 units per second, before
				// the physics engine puts it to sleep.
				if (velMag < previousVelocityMagnitude
				    && velMag < 0.05f
				    && !deathFocus) {
					deathFocus = true;
					FocusCamera(Ball.transform.position);
				}
				
				// Stored every frame of a kick, so the next frame compares against the latest
				// speed.
				previousVelocityMagnitude = ballRigidBody.velocity.magnitude;
			}
				
			//check for dead ball
			if (ballRigidBody.IsSleeping()) {
				StopBall();
				state = GameState.DYING_BALL;
				_dyingBallTime = Globals.GetDeadBallTime();
			}
			else {
				//if not enough time, we're done
				_timeRemaining -= Time.deltaTime;
				if (_timeRemaining < 0) {
					_endEvent = EndEvent.OUT_OF_TIME;
					GoToGameOver(true, 0f);
				}
			}
			
			
			//
			//update the time left display
			//
			RefreshHudTimer();
		}
		else if (state == GameState.DYING_BALL) {
			// Both the grace timer and the game clock run here; the game clock hitting zero first
			// ends the game with no retake.
			_dyingBallTime -= Time.deltaTime;
			
			if (_dyingBallTime < 0) {
				//
				//we are dead, so we get a re-shoot option
				//
				_endEvent = EndEvent.DEAD_BALL;
				// Only a ball that comes to rest without being picked up leads to the retake
				// offer, with no delay.
				GoToReshootOption(false, 0f);
			}

			else {

				//need to keep decrementing timer here
				_timeRemaining -= Time.deltaTime;
				if (_timeRemaining < 0) {
					_endEvent = EndEvent.OUT_OF_TIME;
					GoToGameOver(true, 0f);
					
				}
			}
				
			RefreshHudTimer();
		}
		else if (state == GameState.RESHOOT_OPTION) {
			//
			//countdown to reshoot
			//
			
			_reshootTime -= Time.deltaTime;

			Menus.SetReshootTimer(_reshootTime, RESHOOT_TIME);
			
			// Letting the countdown run out is treated like declining the retake.
			if (_reshootTime < 0) {
				GoToGameOver(true, 0f);
			}
		}
	}

	//
	//external functions which we respond to
	//

	public override bool IsCurrentKicker(GameObject me) {
		// Compares object identity with the current kicker, which changes on each catch, goal,
		// retake and new game.
		if (me == CurrentKicker) {
			return true;
		} else {
			return false;
		}
	}

	public override void IGotIt(GameObject me)
	{
		// Catches count only while a kick is in flight or dying; contacts during aiming or on
		// menus are ignored.
		if (state == GameState.KICK_PROCESSING
			|| state == GameState.POWER_PROCESSING
			|| state == GameState.DYING_BALL) {
			
			//
			//normal -- end of kick
			//
			deathFocus = false;
			CurrentKicker = me;
			// The clock value at the moment of catching is what a later retake restores.
			previousReceiveTime = _timeRemaining;

			SoccerDude cur = CurrentKicker.gameObject.GetComponent<SoccerDude>();
			cur.isMoving = false;
			cur.mover.animator.DoHold();

			
			ResetBall();
			Aimer.Show(true);
			state = GameState.CAN_KICK;
		}

	}

	public override void Intercepted(GameObject me)
	{
		// During a normal kick or a dying ball, any opponent contact ends the kick and leads to
		// the retake offer; for a non-goalie, the ball is also placed on that opponent.
		if (state == GameState.KICK_PROCESSING
		    || state == GameState.DYING_BALL) {
			
			//
			// they stopped us, so end the game
			//
			
			BadDude bd = me.GetComponent<BadDude>();
			
			
			if (!bd.IsGoalie()) {
				bd.isMoving = false;
				bd.mover.animator.DoHold();
				Ball.transform.position = me.transform.position;
				ballRigidBody.velocity = Vector2.zero;
				
			}

			_endEvent = EndEvent.OPPONENT_INTERCEPT;
			// The 0.66 s delay is used only when control falls through to GoToGameOver; the retake
			// prompt itself opens at once.
			GoToReshootOption (false, 0.66f);
			bSfx.PlayBoo();
			
		}
		else if (state == GameState.POWER_PROCESSING) {
			//
			// apply knockback
			//
			
			BadDude bd = me.GetComponent<BadDude>();
			
			// Clearing isMoving means each opponent takes knockback only once per contact while it
			// stays stopped.
			if (bd.isMoving) {
				bd.isMoving = false;
				
				if (bd.IsGoalie()) {
					bd.mover.animator.DoHitGoalie();
				} else {
					bd.mover.animator.DoHit();
				}
				// The push points from the ball to the opponent; for example, a ball at (0, 0) and
				// an opponent at (3, 4) gives the direction (0.6, 0.8).
				Vector2 v = new Vector2(me.transform.position.x - Ball.transform.position.x,
				                           me.transform.position.y - Ball.transform.position.y);
				v.Normalize();
				
				Rigidbody2D rb = me.GetComponent<Rigidbody2D>();
				rb.AddForce(EnemyKnockbackForce * v);
				
			}
		}
	}

	//
	//external functions which we respond to
	//

	public void FullScreenButton() {
		
		//
		//do not allow "tap to kick" when paused
		//
		if (Time.timeScale <= 0) return;


		// A normal kick is allowed only while aiming; any other state ignores the tap.
		if (state == GameState.CAN_KICK) {
			//
			//hit and go set state!
			//

			SoccerDude cur = CurrentKicker.gameObject.GetComponent<SoccerDude>();

			// The starting kicker faces back, so it uses a different kick animation from a player
			// who has just received a pass.
			if (CurrentKicker == StartingKicker) {
				cur.mover.animator.DoBackKick();
			} else {
				cur.mover.animator.DoSideKick();
			}

			previousVelocityMagnitude = 0f;

			// Force is the base kick force times the aimer's direction; TakePowerShot uses the
			// same steps with the power force.
			ballRigidBody.AddForce(Globals.GetBaseKickForce() * Aimer.GetAimDirection());
			
			Aimer.Show(false);
			
			
			// Stopping any running camera tween lets the follow camera in Update take over without
			// a tween pulling against it.
			iTween.Stop(mainCamera.gameObject);
			state = GameState.KICK_PROCESSING;
			BallAnimator.SetTrigger("StartBall");
			BallControl.StartNormalShot();
			
			previousKicker = CurrentKicker;
			
			bSfx.PlayKick();
		}
	}
	
	//
	//buttons
	//

	public void ShowWelcomeScreen() {
		// Hides every overlay that could still be open, then shows the welcome panel; it is reused
		// by the return-to-menu paths.
		Menus.ShowDonations(false);
		Menus.ShowOptions(false);
		Menus.ShowGetReshots(false, false);
		Menus.ShowGetGoldenBall(false);
		Menus.HideGameOver();
		Menus.ShowReshoot(false, false);
		Menus.ShowWelcome(true);
	}

	/// <summary>
	/// Closes the running timed event with a "Restart" end reason before StartNewGame opens a new
	/// one, so each game logs one start and one end.
	/// </summary>
	public void RestartGameFromPause () {
		
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Score", _score.ToString());
		
		var t = System.TimeSpan.FromSeconds(_timeRemaining);
		int sTime = (t.Minutes * 60) + t.Seconds;
		parameters.Add("Time Remaining", sTime.ToString());
		parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
		parameters.Add("Retakes Used", _retakesUsed.ToString());
		parameters.Add("Power Shots Used", _powerShotsUsed.ToString());
		parameters.Add("Power Shots Remaining", _powershotsAllowed.ToString());
		parameters.Add("End Event", "Restart");

		FlurryManager.EndTimedEventWithParameters("Play Game", parameters);

		StartNewGame();
	}

	/// <summary>
	/// Resets every per-game value and shows the HUD; it is also called by RestartGameFromPause and
	/// BeginResponse.
	/// </summary>
	public void StartNewGame() {
		// Resets the time scale, because a restart can come from the pause menu, where it was set
		// to 0.
		Time.timeScale = 1;
		
		bSfx.PlaySelect();
		bMusic.PlayGameMusic();

		deathFocus = false;

		_timeRemaining = Globals.GetStartTime();

		_score = 0;
		
		// The base allowance plus stored bonus shots; for example, 3 + 2 gives 5 shots this game.
		_powershotsAllowed = Globals.GetPowerShotsAllowed() + PlayerData.GetBonusPowerShots();
		RefreshHudButtons();
		
		RefreshHudScore();
		
		//disable everything on menu, enable the HUD
		Menus.ShowWelcome(false);
		Menus.HideGameOver();
		Menus.ShowReshoot(false, false);
		Menus.ShowHud();

		Aimer.ResetExtraSpeed();
		Aimer.Show(true);

		state = GameState.CAN_KICK;
		
		
		// CurrentKicker must be set before ResetBall, which moves the ball to it.
		CurrentKicker = StartingKicker;
		previousReceiveTime = _timeRemaining;
		BallControl.ClearPower();
		
		ResetBall();
		
		Players.RandomizeAll();
		Players.ClearAllOpponents();
		
		SoccerDude cur = CurrentKicker.gameObject.GetComponent<SoccerDude>();
		cur.mover.animator.DoFaceBack();
		
		Powerups.ClearAllItems();
		Powerups.MaybeSpawnAnItem();

		Menus.ShowTapToPass(true);
		
		Menus.EnsurePowerShotButton();
		
		//new game!
		_retakesUsed = 0;
		_retakesStart = PlayerData.GetRetakeShots();
		_powerShotsUsed = 0;

		_endEvent = EndEvent.NONE;
		
		//
		//log the event
		//
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Retakes Start", _retakesStart.ToString());
		parameters.Add("Power Shots Start", _powershotsAllowed.ToString());
		// Opens the timed event that GoToGameOver, RestartGameFromPause and QuitGameToMenu close.
		FlurryManager.LogTimedEventWithParameters("Play Game", parameters);
		
		menuState = AndroidMenuState.PLAYING;
	}

	public void TakePowerShot() {
		// Needs aiming state and at least one shot left; the count is decremented before the kick,
		// so the last shot leaves 0 and hides the button.
		if (state == GameState.CAN_KICK && _powershotsAllowed > 0) {
			SoccerDude cur = CurrentKicker.gameObject.GetComponent<SoccerDude>();

			if (CurrentKicker == StartingKicker) {
				cur.mover.animator.DoBackKick();
			} else {
				cur.mover.animator.DoSideKick();
			}

			_powershotsAllowed--;
			_powerShotsUsed++;

			RefreshHudButtons();

			previousVelocityMagnitude = 0f;
			
			ballRigidBody.AddForce(Globals.GetBasePowerForce() * Aimer.GetAimDirection());

			Aimer.Show(false);

			iTween.Stop(mainCamera.gameObject);
			// POWER_PROCESSING makes Intercepted knock opponents back instead of ending the kick.
			state = GameState.POWER_PROCESSING;
			BallAnimator.SetTrigger("StartHighPower");
			BallControl.StartPowerShot();

			previousKicker = CurrentKicker;

			bSfx.PlayPowerKick();
			
			if (_powershotsAllowed <= 0) {
				Menus.InGameHidePowerShot();
			}
		}
	}

	/// <summary>
	/// Flat 5-second bonus with no upper limit; the HUD picks it up on the next timer refresh in
	/// Update.
	/// </summary>
	public void AddTime() {
		bSfx.PlayPickup();
		_timeRemaining += 5f;
	}


	public void AddPowerShot() {
		// The button reappears only when the count rises from 0, matching the point at which
		// TakePowerShot hid it.
		if (_powershotsAllowed <= 0) {
			Menus.InGameShowPowerShot();
		}
		
		bSfx.PlayPickup();
		_powershotsAllowed += 1;
		RefreshHudButtons();
	}

	public void LoadDebug() {
		Application.LoadLevel("Debug");
	}

	public void DontReshoot() {
		bSfx.PlaySelect();
		GoToGameOver(true, 0f);
	}

	/// <summary>
	/// Spends a stored retake if one is available; otherwise it opens the retake purchase screen
	/// and pauses play.
	/// </summary>
	public void Reshoot() {
		if (PlayerData.GetRetakeShots() > 0) {
			PlayerData.UseRetakeShot();
			DoReshootNow();
		} else {
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
			parameters.Add("Location", "Retake Event");
			parameters.Add("Retakes Count", PlayerData.GetRetakeShots().ToString());
			parameters.Add("Ad Bought Count", PlayerData.GetRetakesAdTimes().ToString());
			parameters.Add("IAP Bought Count", PlayerData.GetRetakesIAPTimes().ToString());
			if (Vungle.isAdvertAvailable()) {
				parameters.Add("Ad Available", "True");
			} else {
				parameters.Add("Ad Available", "False");
			}
			FlurryManager.LogEventWithParameters("IAP Retakes Visit", parameters);
			
			bSfx.PlaySelect();
			
			Menus.ShowReshoot(false, false);
			Menus.ShowGetReshots(true, true);

			// timeScale 0 freezes the retake countdown; CancelInGameReshoots, VideoWatched and
			// BuyReshotsSuccess restore it to 1.
			Time.timeScale = 0f;
			
			menuState = AndroidMenuState.RETAKES_IN_GAME;
		}
	}

	/// <summary>
	/// Replays the last kick: the clock and kicker return to their values at the last catch, and
	/// the game goes back to aiming.
	/// </summary>
	private void DoReshootNow () {

		_retakesUsed++;

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Score", _score.ToString());
		
		var t = System.TimeSpan.FromSeconds(_timeRemaining);
		int sTime = (t.Minutes * 60) + t.Seconds;
		parameters.Add("Time Remaining", sTime.ToString());
		parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
		parameters.Add("Retakes Used", _retakesUsed.ToString());
		
		switch (_endEvent) {
			
		case EndEvent.DEAD_BALL:
			parameters.Add("End Event", "Dead Ball");
			break;
			
		case EndEvent.OPPONENT_INTERCEPT:
			parameters.Add("End Event", "Opponent Intercept");
			break;
			
		case EndEvent.OUT_OF_TIME:
			parameters.Add("End Event", "Out Of Time");
			break;
		}

		FlurryManager.LogEventWithParameters("Retake Button Use", parameters);

		deathFocus = false;
		bSfx.PlaySelect();
		Menus.ShowReshoot(false, true);
		// For example, if the ball was received at 20 s and the kick died at 14 s, the clock
		// returns to 20.
		_timeRemaining = previousReceiveTime;
		CurrentKicker = previousKicker;
		ResetBall();
		
		Players.EnsureOpponentsAreMoving();
		
		Aimer.Show(true);

		state = GameState.CAN_KICK;
		menuState = AndroidMenuState.PLAYING;
	}

	/// <summary>
	/// WATCHING_VIDEO stops the retake countdown in Update until VideoWatched returns to
	/// RESHOOT_OPTION.
	/// </summary>
	public void WatchVideoForReshoot() {
		bSfx.PlaySelect();
		
		bMusic.StopMusic();
		
		state = GameState.WATCHING_VIDEO;
		VungleInterface.DisplayIncentivizedAd(VideoWatched);
	}
	
	/// <summary>
	/// Waits one real second using realtimeSinceStartup, so it finishes even while timeScale is 0.
	/// </summary>
	public IEnumerator WaitThenCallVideoWatched() {
		float start = Time.realtimeSinceStartup;
		
		while (Time.realtimeSinceStartup < start + 1.0f) {
			yield return null;
		}
		
		VideoWatched(true);
	}

	/// <summary>
	/// Returns to the retake prompt with a full countdown whether or not the ad finished; only a
	/// finished ad grants one retake.
	/// </summary>
	public void VideoWatched(bool toTheEnd) {
		if (toTheEnd) {
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
			parameters.Add("Location", "Retake Event");
			parameters.Add("Provider", "Vungle");
			parameters.Add("Retakes Count", PlayerData.GetRetakeShots().ToString());
			parameters.Add("Ad Bought Count", PlayerData.GetRetakesAdTimes().ToString());
			parameters.Add("IAP Bought Count", PlayerData.GetRetakesIAPTimes().ToString());
			FlurryManager.LogEventWithParameters("IAP Retakes Bought Via Ad", parameters);
		} else {
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
			parameters.Add("Location", "Retake Event");
			parameters.Add("Provider", "Vungle");
			parameters.Add("Retakes Count", PlayerData.GetRetakeShots().ToString());
			parameters.Add("Ad Bought Count", PlayerData.GetRetakesAdTimes().ToString());
			parameters.Add("IAP Bought Count", PlayerData.GetRetakesIAPTimes().ToString());
			FlurryManager.LogEventWithParameters("IAP Retakes Interrupted Ad", parameters);
		}
		
		bMusic.PlayGameMusic();
		
		state = GameState.RESHOOT_OPTION;
		_reshootTime = RESHOOT_TIME;
		
		if (toTheEnd) {
			PlayerData.AddRetakeShots(1);
			PlayerData.IncrementRetakesAd();
		}
		
		Menus.ShowReshoot(true, false);
		Menus.ShowGetReshots(false, true);
		// Undoes the pause that Reshoot set before the ad was offered.
		Time.timeScale = 1;
	}

	public void PauseGame() {
		
		// Returns early when already paused, so a second pause request logs nothing and leaves the
		// menu as it is.
		if (Time.timeScale == 0) return;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
		FlurryManager.LogEventWithParameters("Pause Game", parameters);
		
		
		bSfx.PlaySelect();
		
		Menus.ShowPauseMenu(true);
		
		Time.timeScale = 0f;
		
		menuState = AndroidMenuState.PAUSED;
	}
	
	/// <summary>
	/// Auto-pauses only during active play states, so menus and the retake prompt are left as they
	/// are.
	/// </summary>
	private void OnApplicationPause () {
		if (state == GameState.DYING_BALL 
		    || state == GameState.CAN_KICK
		    || state == GameState.KICK_PROCESSING
		    || state == GameState.POWER_PROCESSING) {
			
			PauseGame();
		}
	}
	
	public void ResumeGame() {
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
		FlurryManager.LogEventWithParameters("Resume Game", parameters);
		
		bSfx.PlaySelect();
		
		Time.timeScale = 1f;
		
		Menus.ShowPauseMenu(false);
		
		menuState = AndroidMenuState.PLAYING;
	}

	/// <summary>
	/// Ends the timed event with a "Quit" reason, stops the ball, and returns to the welcome screen
	/// in both state fields.
	/// </summary>
	public void QuitGameToMenu() {
		
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
		FlurryManager.LogEventWithParameters("Quit Game From Pause", parameters);
		
		
		parameters = new Dictionary<string, string>();
		parameters.Add("Score", _score.ToString());
		
		var t = System.TimeSpan.FromSeconds(_timeRemaining);
		int sTime = (t.Minutes * 60) + t.Seconds;
		parameters.Add("Time Remaining", sTime.ToString());
		parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
		parameters.Add("Retakes Used", _retakesUsed.ToString());
		parameters.Add("Power Shots Used", _powerShotsUsed.ToString());
		parameters.Add("Power Shots Remaining", _powershotsAllowed.ToString());
		parameters.Add("End Event", "Quit");
		
		FlurryManager.EndTimedEventWithParameters("Play Game", parameters);


		donated.UpdateBallsDonated();

		bSfx.PlayWhistle();
		
		Menus.ShowReshoot(false, false);
		
		ballRigidBody.velocity = Vector2.zero;
		
		// The clock is cleared after it has been logged above.
		_timeRemaining = 0;
		
		
		Aimer.Show(false);
		StopBall();
		
		bMusic.PlayMenuMusic();

		Menus.ShowPauseMenu(false);
		
		Time.timeScale = 1f;
		
		state = GameState.WELCOME;
		ShowWelcomeScreen();
		
		menuState = AndroidMenuState.WELCOME;
		
	}

	public void ShowBuyReshotsOnMenu() {
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
		parameters.Add("Location", "Main Menu");
		parameters.Add("Retakes Count", PlayerData.GetRetakeShots().ToString());
		parameters.Add("Ad Bought Count", PlayerData.GetRetakesAdTimes().ToString());
		parameters.Add("IAP Bought Count", PlayerData.GetRetakesIAPTimes().ToString());
		if (Vungle.isAdvertAvailable()) {
			parameters.Add("Ad Available", "True");
		} else {
			parameters.Add("Ad Available", "False");
		}
		FlurryManager.LogEventWithParameters("IAP Retakes Visit", parameters);
		
		bSfx.PlaySelect();
		
		Menus.ShowGetReshots(true, false);
		
		menuState = AndroidMenuState.RETAKES_INFO;
	}

	/// <summary>
	/// Marks the purchase as coming from the menu, so success only refreshes the menu buttons.
	/// </summary>
	public void BuyReshotsOnMenu() {
		_reshotsFromInGame = false;
		bSfx.PlaySelect();
		
		iap.PurchaseRetakes("Main Menu");
	}

	public void CancelReshotsOnMenu() {
		bSfx.PlaySelect();

		Menus.ShowGetReshots(false, false);
		
		menuState = AndroidMenuState.WELCOME;
	}

	/// <summary>
	/// Unlike the in-game version, the game state stays the same, since no countdown is running on
	/// the menu.
	/// </summary>
	public void WatchVideoForReshotsOnMenu() {
		bSfx.PlaySelect();
		
		bMusic.StopMusic();
		VungleInterface.DisplayIncentivizedAd(VideoWatchedFromMenu);
	}
	
	/// <summary>
	/// Uses scaled time, unlike WaitThenCallVideoWatched, so it stalls while timeScale is 0.
	/// </summary>
	public IEnumerator WaitThenCallVideoWatchedMenu() {
		yield return new WaitForSeconds(1f);
		
		VideoWatchedFromMenu(true);
	}

	public void VideoWatchedFromMenu(bool toTheEnd) {
		
		if (toTheEnd) {
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
			parameters.Add("Location", "Main Menu");
			parameters.Add("Provider", "Vungle");
			parameters.Add("Retakes Count", PlayerData.GetRetakeShots().ToString());
			parameters.Add("Ad Bought Count", PlayerData.GetRetakesAdTimes().ToString());
			parameters.Add("IAP Bought Count", PlayerData.GetRetakesIAPTimes().ToString());
			FlurryManager.LogEventWithParameters("IAP Retakes Bought Via Ad", parameters);
		} else {
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
			parameters.Add("Location", "Main Menu");
			parameters.Add("Provider", "Vungle");
			parameters.Add("Retakes Count", PlayerData.GetRetakeShots().ToString());
			parameters.Add("Ad Bought Count", PlayerData.GetRetakesAdTimes().ToString());
			parameters.Add("IAP Bought Count", PlayerData.GetRetakesIAPTimes().ToString());
			FlurryManager.LogEventWithParameters("IAP Retakes Interrupted Ad", parameters);
		}
		
		bMusic.PlayMenuMusic();

		// Only a finished ad grants the retake and refreshes the menu buttons that show the count.
		if (toTheEnd) {
			PlayerData.AddRetakeShots(1);
			PlayerData.IncrementRetakesAd();
			
			Menus.UpdateRetakeShotButtons();
		}
	}

	public void ShowBuyGoldenBall () {

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
		parameters.Add("Location", "Main Menu");
		FlurryManager.LogEventWithParameters("IAP Gold Ball Visit", parameters);
		
		bSfx.PlaySelect();
		
		Menus.ShowGetGoldenBall(true);
		
		menuState = AndroidMenuState.GOLD_BALL_INFO;
	}

	public void CancelGoldenBallOnMenu () {
		bSfx.PlaySelect();
		
		Menus.ShowGetGoldenBall(false);
		
		menuState = AndroidMenuState.WELCOME;
	}

	public void ShowOptions () {
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
		
		FlurryManager.LogEventWithParameters("Show Settings", parameters);
		
		
		bSfx.PlaySelect();
		Menus.ShowOptions(true);
		
		menuState = AndroidMenuState.SETTINGS;
	}

	public void HideOptions() {
		bSfx.PlaySelect();
		Menus.ShowOptions(false);
		
		menuState = AndroidMenuState.WELCOME;
	}

	/// <summary>
	/// Setting state to RATE_THIS_APP leaves Update idle until one of the three answers returns it
	/// to WELCOME.
	/// </summary>
	public void ShowRateApp () {
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
		
		FlurryManager.LogEventWithParameters("Rate App Shown", parameters);

		Menus.ShowRateThisApp(true);
		state = GameState.RATE_THIS_APP;

		menuState = AndroidMenuState.RATE_THIS_APP;
	}

	/// <summary>
	/// Records the choice so the prompt is not shown again, then opens the store page for the game.
	/// </summary>
	public void RateYes () {
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
		
		FlurryManager.LogEventWithParameters("Rate App Yes", parameters);

		PlayerData.SetRatedOrCancelledRating();
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.zenmera.winningkick");
		bSfx.PlaySelect();
		Menus.ShowRateThisApp(false);
		state = GameState.WELCOME;
		
		menuState = AndroidMenuState.WELCOME;
	}

	public void RateNo () {
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
		
		FlurryManager.LogEventWithParameters("Rate App No", parameters);

		PlayerData.SetRatedOrCancelledRating();
		bSfx.PlaySelect();
		Menus.ShowRateThisApp(false);
		state = GameState.WELCOME;
		
		menuState = AndroidMenuState.WELCOME;
	}

	/// <summary>
	/// Records nothing, so the prompt can appear again on a later start.
	/// </summary>
	public void RateLater () {
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
		
		FlurryManager.LogEventWithParameters("Rate App Later", parameters);

		bSfx.PlaySelect();
		Menus.ShowRateThisApp(false);
		state = GameState.WELCOME;
		
		menuState = AndroidMenuState.WELCOME;
	}

	/// <summary>
	/// Returns from the in-game purchase screen to the retake prompt with a fresh countdown and
	/// unpauses time.
	/// </summary>
	public void CancelInGameReshoots() {
		bSfx.PlaySelect();
		
		//back to reshoot menu and resume the game
		
		_reshootTime = RESHOOT_TIME;
		Menus.ShowReshoot(true, false);
		Menus.ShowGetReshots(false, true);
		Time.timeScale = 1;
		
		menuState = AndroidMenuState.WAITING_FOR_RETAKE;
	}

	/// <summary>
	/// Always adds the retakes; the retake prompt is restored and time unpaused only when the
	/// purchase began in game.
	/// </summary>
	public void BuyReshotsSuccess() {
		PlayerData.IncrementRetakesIAP();
		
		PlayerData.AddRetakeShots(RETAKES_BULK);
		
		if (_reshotsFromInGame) {
			_reshootTime = RESHOOT_TIME;
			Menus.ShowReshoot(true, false);
			Menus.ShowGetReshots(false, true);
			Time.timeScale = 1;
		}
		
		Menus.UpdateRetakeShotButtons();
	}

	/// <summary>
	/// Sets _reshotsFromInGame before the purchase starts, so BuyReshotsSuccess can read it when
	/// the purchase completes.
	/// </summary>
	public void BuyInGameReshoots() {
		_reshotsFromInGame = true;
		bSfx.PlaySelect();
		
		iap.PurchaseRetakes("Retake Event");
		
		menuState = AndroidMenuState.RETAKES_IN_GAME;
	}

	public void FindOutAboutDonations() {
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
		
		FlurryManager.LogEventWithParameters("Show TELRENIA Info", parameters);

		
		bSfx.PlaySelect();
		
		// Shows the donations panel and hides the other menus; back returns through HideDonations
		// to the welcome screen.
		Menus.ShowDonations(true);
		
		Menus.ShowOptions(false);
		
		Menus.HideGameOver();
		Menus.ShowReshoot(false, false);
		Menus.ShowWelcome(true);
		Menus.ShowWelcome(false);
		
		menuState = AndroidMenuState.DONATIONS;
		
	}

	public void HideDonations () {
		bSfx.PlaySelect();
		ShowWelcomeScreen();
		
		menuState = AndroidMenuState.WELCOME;
	}

	public void BuyGoldBall () {
		bSfx.PlaySelect();
		iap.PurchaseGoldBall("Main Menu");
	}

	/// <summary>
	/// Applies the gold ball to the ball's controller and calls SetKind only when the stored data
	/// says it was not already bought.
	/// </summary>
	public void BuyGoldBallSuccess(bool giveBonus) {
		BallController bc = Ball.GetComponent<BallController>();
		bc.UpgradeToGoldenBall();
		
		if (!PlayerData.BoughtGoldenBall()) {
			PlayerData.SetKind();
		}

		Menus.ShowOptions(false);

		Menus.ShowGetGoldenBall(false);
		
		menuState = AndroidMenuState.WELCOME;
	}

	public void ShowCredits() {
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
		
		FlurryManager.LogEventWithParameters("Show Credits", parameters);
		
		
		bSfx.PlaySelect();
		Menus.ShowCredits(true);
		
		menuState = AndroidMenuState.CREDITS;
	}
	
	/// <summary>
	/// Credits open from the settings screen, so closing them returns menuState to SETTINGS, not
	/// WELCOME.
	/// </summary>
	public void HideCredits() {
		bSfx.PlaySelect();
		Menus.ShowCredits(false);
		
		menuState = AndroidMenuState.SETTINGS;
	}

	public void SelectAndWelcome() {
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
		
		FlurryManager.LogEventWithParameters("Show Main Menu From Game Over", parameters);
		

		bSfx.PlaySelect();
		ShowWelcomeScreen();
		
		menuState = AndroidMenuState.WELCOME;
	}

	public void SelectAndFBLogin() {

		// The login call is made only when no user is signed in already.
		if (!FB.IsLoggedIn) {
			bSfx.PlaySelect();
			fb.CallFBLogin();
		}
		
	}
	
	public void SelectAndFBLogout() {
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Game Count", PlayerData.GetTotalGames().ToString());
		
		FlurryManager.LogEventWithParameters("Facebook Logout", parameters);
		
		
		bSfx.PlaySelect();
		fb.CallFBLogout();
		Menus.DisableFBButton();
	}

	//
	//android back button checker
	//
	public void CheckBackButton() {
		
		// Maps Escape to the close action for the current menuState; on the welcome screen it
		// quits the application.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			//command back
			
			switch (menuState) {
			case AndroidMenuState.WELCOME:
				Application.Quit();
				break;
				
			case AndroidMenuState.SETTINGS:
				HideOptions();
				break;
				
			case AndroidMenuState.CREDITS:
				HideCredits();
				break;
				
			case AndroidMenuState.DONATIONS:
				HideDonations();
				break;
				
			case AndroidMenuState.GOLD_BALL_INFO:
				CancelGoldenBallOnMenu();
				break;
				
			case AndroidMenuState.RETAKES_INFO:
				CancelReshotsOnMenu();
				break;
				
			// Backing out of the in-game purchase screen works like pressing its cancel button:
			// the retake prompt returns and time resumes.
			case AndroidMenuState.RETAKES_IN_GAME:
				CancelInGameReshoots();
				break;
				
			case AndroidMenuState.PLAYING:
				PauseGame();
				break;
				
			case AndroidMenuState.PAUSED:
				ResumeGame();
				break;
				
			case AndroidMenuState.GAME_OVER:
				SelectAndWelcome();
				break;
				
			case AndroidMenuState.RATE_THIS_APP:
				RateLater();
				break;
			}
		}
	}
	
	public void RestorePurchases() {
		
		bSfx.PlaySelect();
		
		iap.RedownloadTransactions();
		
	}
	
	public void ChallengeAFriend() {
		
		bSfx.PlaySelect();
		fb.StartChallenge(_score);
	}
	

	public void ShowAllChallenges() {
		bSfx.PlaySelect();
		
		Menus.ShowChallenges(true);
		
	}
	
	public void CancelChallenges() {
		bSfx.PlaySelect();
		
		Menus.ShowChallenges(false);
		
	}
	
	public void BeginResponse(ChallengeData cd) {
		bSfx.PlaySelect();
		
		// Stored before StartNewGame so that the end of this game is reported as the challenge
		// result.
		challengeInfo = cd;
		
		StartNewGame();
		
	}
	
	public void DismissResults(ResultsData rd) {
		bSfx.PlaySelect();

		fb.DeleteResults(rd.requestID);
	}

	/// <summary>
	/// Set just before each retake or game-over call and reset to NONE by StartNewGame; the
	/// analytics switches read it to name the end reason.
	/// </summary>
	private EndEvent _endEvent;

	private enum EndEvent {

		NONE = 0,
		OPPONENT_INTERCEPT,
		DEAD_BALL,
		OUT_OF_TIME

	}
	
	/// <summary>
	/// Cached in Start and used for all velocity and force changes to the ball.
	/// </summary>
	private Rigidbody2D ballRigidBody;
}

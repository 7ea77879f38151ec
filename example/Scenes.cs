// The scenes, built in code since the engine's scene files are not here: objects, names, positions,
// inspector values and wiring, as the editor would hold them; no game logic.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each builder creates a scene's objects from nothing when the engine loads that scene by name,
/// fills the fields the game's components read, and binds buttons to their methods. Object names
/// matter: Host.Find and Host.Screen go by them, so renaming an object changes the command that
/// reaches it.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Must run before Engine.LoadLevel, as Host.Start does. The keys are the scene names a load
	/// asks for. VungleCombo is built by Common alone, so it holds only the two shared objects.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Boot", Boot);
		Engine.RegisterScene("MainMenu", MainMenuScene);
		Engine.RegisterScene("Debug", Debug);
		Engine.RegisterScene("Game", Game);
		Engine.RegisterScene("VungleCombo", Common);
	}

	/// <summary>
	/// Parenting comes before zeroing localPosition, so the object sits on its parent's origin, or
	/// on the world origin for a root. Passing active false makes the object inactive in hierarchy,
	/// so Host neither finds nor shows it or its children.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		go.transform.localPosition = Vector3.zero;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Adds a RectTransform for canvas elements. Every label, button, toggle and panel is made
	/// through here.
	/// </summary>
	static GameObject Ui(string name, Transform parent, bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		go.AddComponent<RectTransform>();
		return go;
	}

	/// <summary>
	/// With a lookup key, the label also carries a uGUIStringTableSwap holding that key. Callers
	/// then pass empty text, so Screen shows the label as empty until something fills it.
	/// </summary>
	static Text Label(string name, Transform parent, string text, string lookupKey = null)
	{
		Text label = Ui(name, parent).AddComponent<Text>();
		label.text = text;
		if (lookupKey != null) label.gameObject.AddComponent<uGUIStringTableSwap>().LookupString = lookupKey;
		return label;
	}

	/// <summary>
	/// One listener is added per button. With a key, a Text and the swap component sit on the
	/// button's own object. Screen then prints two lines for it, the [name] line and a name: text
	/// line, and type NAME can write its caption.
	/// </summary>
	static Button Btn(string name, Transform parent, UnityAction onClick, string lookupKey = null)
	{
		GameObject go = Ui(name, parent);
		Button button = go.AddComponent<Button>();
		button.onClick.AddListener(onClick);
		if (lookupKey != null)
		{
			go.AddComponent<Text>();
			go.AddComponent<uGUIStringTableSwap>().LookupString = lookupKey;
		}
		return button;
	}

	/// <summary>
	/// No listener is added here. The options screen adds SetMusicOn and SetSFXOn to its two
	/// toggles itself.
	/// </summary>
	static Toggle Tog(string name, Transform parent)
	{
		return Ui(name, parent).AddComponent<Toggle>();
	}

	/// <summary>
	/// A sprite holding only a name, which is all Screen prints for it after a position or a
	/// colour.
	/// </summary>
	static Sprite Art(string name)
	{
		return new Sprite { name = name };
	}

	/// <summary>FlurryManager and LookupTable sit in every scene, as prefabs do.</summary>
	static void Common()
	{
		Obj("FlurryManager").AddComponent<FlurryManager>().androidProductionId = "FLURRY_ANDROID_KEY";
		LookupTable table = Obj("LookupTable").AddComponent<LookupTable>();
		// Both platform fields get the same asset, loaded from Resources under StringTable. The
		// explicit cast throws if that asset is not a TextAsset.
		table.lookupDataAndroid = table.lookupDataIos = (TextAsset)Resources.Load("StringTable", typeof(TextAsset));
	}

	static void Boot()
	{
		// Each builder calls Common before making anything else, so the shared objects exist in
		// every scene.
		Common();
		Transform canvas = Ui("Canvas", null).transform;
		Image background = Ui("Background", canvas).AddComponent<Image>();
		BootSequence boot = Obj("BootSequence").AddComponent<BootSequence>();
		// The arrays come in matching counts: four sizes with four suffixes, and two resource
		// names with two background colours.
		boot.resourceNames = new[] { "SplashStudio", "SplashCharity" };
		boot.textureSizes = new[] { new Vector2(1080, 1920), new Vector2(720, 1280), new Vector2(1440, 2560), new Vector2(640, 1136) };
		boot.textureSuffixes = new[] { "_1080", "_720", "_1440", "_640" };
		boot.backgroundColors = new[] { new Color(0.1f, 0.3f, 0.6f), Color.white };
		boot.backgroundImage = background;
		boot.levelLoadName = "MainMenu";
		// The only button in this scene, pressed with click Tap.
		Btn("Tap", canvas, boot.TappyTapTap);
	}

	static void MainMenuScene()
	{
		Common();
		// The MainMenu object is made before the canvas buttons because each button binds one of
		// its methods.
		MainMenu menu = Obj("MainMenu").AddComponent<MainMenu>();
		Transform canvas = Ui("Canvas", null).transform;
		Btn("Game", canvas, menu.LoadWaitAndShoot);
		Btn("Debug", canvas, menu.LoadDebug);
		Btn("VungleTest", canvas, menu.LoadVungleTest);
	}

	/// <summary>
	/// The field's Text sits on the same object and becomes its FieldValue. So type StartingTime
	/// 3.5 finds that Text by the field's own name and writes the string straight into it. IntField
	/// works the same way.
	/// </summary>
	static FloatEntryField FloatField(string name, Transform parent)
	{
		GameObject go = Ui(name, parent);
		FloatEntryField field = go.AddComponent<FloatEntryField>();
		field.FieldValue = go.AddComponent<Text>();
		return field;
	}

	static IntEntryField IntField(string name, Transform parent)
	{
		GameObject go = Ui(name, parent);
		IntEntryField field = go.AddComponent<IntEntryField>();
		field.FieldValue = go.AddComponent<Text>();
		return field;
	}

	/// <summary>
	/// Each DebugMenu field gets an object named after it, except CameraToggle, whose toggle is
	/// named FollowCamera. The four buttons bind DebugMenu's methods.
	/// </summary>
	static void Debug()
	{
		Common();
		Transform canvas = Ui("Canvas", null).transform;
		DebugMenu menu = Obj("DebugMenu").AddComponent<DebugMenu>();
		menu.StartingTime = FloatField("StartingTime", canvas);
		menu.TimePerGoal = FloatField("TimePerGoal", canvas);
		menu.AimBaseSpeed = FloatField("AimBaseSpeed", canvas);
		menu.AimHalfAngle = FloatField("AimHalfAngle", canvas);
		menu.AimSpeedUp = FloatField("AimSpeedUp", canvas);
		menu.MaxBonusItems = IntField("MaxBonusItems", canvas);
		menu.PowerupChance = FloatField("PowerupChance", canvas);
		menu.TimeChance = FloatField("TimeChance", canvas);
		menu.OpponentAfterGoals = IntField("OpponentAfterGoals", canvas);
		menu.BaseKickForce = IntField("BaseKickForce", canvas);
		menu.BasePowerForce = IntField("BasePowerForce", canvas);
		menu.TeammateRadius = FloatField("TeammateRadius", canvas);
		menu.OpponentRadius = FloatField("OpponentRadius", canvas);
		menu.DeadBallTime = FloatField("DeadBallTime", canvas);
		menu.PowerShotsAllowed = IntField("PowerShotsAllowed", canvas);
		menu.CameraToggle = Tog("FollowCamera", canvas);
		Btn("Revert", canvas, menu.RevertValues);
		Btn("SaveAndExit", canvas, menu.SaveAndExit);
		Btn("GivePowerShots", canvas, menu.GivePowershots);
		Btn("GiveRetakes", canvas, menu.GiveRetakeshots);
	}

	/// <summary>
	/// Builds one player under the pitch at world position (x, y). The position is set after Obj
	/// zeroed the local one, and with the pitch at the origin the two agree. The CircleCollider2D
	/// is added before TDude because BadDude's Awake looks it up to set the opponent radius. game
	/// is assigned only after the TDude component exists.
	/// </summary>
	static GameObject Player<TMove, TDude>(string name, Transform parent, float x, float y, GameModeType game)
		where TMove : Move, new() where TDude : SoccerDude, new()
	{
		GameObject go = Obj(name, parent);
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Animator>();
		go.AddComponent<SoccerAnimation>();
		go.AddComponent<CircleCollider2D>();
		go.AddComponent<Rigidbody2D>().drag = 3;
		go.AddComponent<TMove>();
		go.AddComponent<TDude>().game = game;
		return go;
	}

	/// <summary>
	/// Makes a root object with a sprite of its own name and a collider radius of 0.25, then passes
	/// it to Engine.MakePrefab. isExtraTime tells the two bonus kinds apart, and PowerupManager
	/// keeps the returned objects.
	/// </summary>
	static GameObject Bonus(string name, bool isExtraTime)
	{
		GameObject go = Obj(name);
		go.AddComponent<SpriteRenderer>().sprite = Art(name);
		go.AddComponent<CircleCollider2D>().radius = 0.25f;
		go.AddComponent<BonusItem>().isExtraTime = isExtraTime;
		Engine.MakePrefab(go);
		return go;
	}

	/// <summary>
	/// Makes an IAPButton with four children: Header showing the offer's name, an empty Price, an
	/// Offline label, and the buy button, named by buy and bound to onBuy.
	/// </summary>
	static IAPButton Offer(string name, Transform parent, string buy, UnityAction onBuy)
	{
		IAPButton offer = Ui(name, parent).AddComponent<IAPButton>();
		offer.headerLine = Label("Header", offer.transform, name);
		offer.priceLine = Label("Price", offer.transform, "");
		offer.offline = Label("Offline", offer.transform, "The store is offline");
		offer.buyButton = Btn(buy, offer.transform, onBuy);
		return offer;
	}

	/// <summary>
	/// Makes the Defeat, Tie and Victory labels in that order. The first two come back through the
	/// out parameters.
	/// </summary>
	static GameObject Outcome(Transform parent, out GameObject defeat, out GameObject tie)
	{
		defeat = Label("Defeat", parent, "Defeat").gameObject;
		tie = Label("Tie", parent, "Tie").gameObject;
		return Label("Victory", parent, "Victory").gameObject;
	}

	/// <summary>
	/// The social object is a child of parent, but its header label is made beside it under parent,
	/// not under the social object.
	/// </summary>
	static SocialManager Social(string name, Transform parent)
	{
		SocialManager social = Obj(name, parent).AddComponent<SocialManager>();
		social.webURL = "https://example.org/";
		social.facebookURL = "https://facebook.example.org/";
		social.twitterURL = "https://twitter.example.org/";
		social.headerInfo = Label("SocialHeader", parent, "Visit us for a bonus power shot each").gameObject;
		return social;
	}

	static void Game()
	{
		Common();
		// The camera sits at z -10. Screen prints only its x and y.
		GameObject camera = Obj("Main Camera");
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);

		// TapToShoot is the hub: most later objects are handed to its fields, and most buttons
		// below bind its methods.
		TapToShoot game = Obj("GameController").AddComponent<TapToShoot>();
		game.EnemyKnockbackForce = 400f;
		game.mainCamera = camera;
		game.CameraOffset = new Vector3(0, 1.2f, -10);
		game.WelcomeOffset = new Vector3(0, 0.5f, 0);

		// The pitch: the goal line is at y = 4.56, the posts at x = -0.8 and 0.8.
		Transform pitch = Obj("Pitch").transform;
		PlayerManager players = Obj("Players").AddComponent<PlayerManager>();
		game.Players = players;
		players.teammateStartingSprite = new[] { Art("Blue"), Art("Sky") };
		players.opponentStartingSprite = new[] { Art("Red"), Art("Orange") };
		players.teammateAnimationSets = new[] { new RuntimeAnimatorController { name = "BlueSet" }, new RuntimeAnimatorController { name = "SkySet" } };
		players.opponentAnimationSets = new[] { new RuntimeAnimatorController { name = "RedSet" }, new RuntimeAnimatorController { name = "OrangeSet" } };
		// The kicker starts at (0, -3), the same spot as the ball made below, and is also assigned
		// as StartingKicker.
		GameObject kicker = Player<MoveNowhere, SoccerDude>("Kicker", pitch, 0, -3, game);
		GameObject mateLeft = Player<MoveInEllipse, SoccerDude>("MateLeft", pitch, -1.2f, -0.8f, game);
		GameObject mateRight = Player<MoveInEllipse, SoccerDude>("MateRight", pitch, 1.2f, -0.8f, game);
		// The chained assignments give both side teammates the same ellipse, 0.4 across by 0.3
		// high.
		mateLeft.GetComponent<MoveInEllipse>().ellipseX = mateRight.GetComponent<MoveInEllipse>().ellipseX = 0.4f;
		mateLeft.GetComponent<MoveInEllipse>().ellipseY = mateRight.GetComponent<MoveInEllipse>().ellipseY = 0.3f;
		GameObject mateCentre = Player<MoveNowhere, SoccerDude>("MateCentre", pitch, 0, 1.3f, game);
		GameObject mateWing = Player<MoveSideToSide, SoccerDude>("MateWing", pitch, -1.3f, 2.8f, game);
		mateWing.GetComponent<MoveSideToSide>().xOffset = 0.8f;
		players.teammates = new[] { kicker, mateLeft, mateRight, mateCentre, mateWing };
		game.StartingKicker = kicker;
		players.opponents = new[] {
			Player<MoveSideToSide, BadDude>("Opponent1", pitch, -1.0f, -1.6f, game),
			Player<MoveSideToSide, BadDude>("Opponent2", pitch, 1.0f, -1.6f, game),
			Player<MoveInEllipse, BadDude>("Opponent3", pitch, -1.5f, 0.2f, game),
			Player<MoveInEllipse, BadDude>("Opponent4", pitch, 1.5f, 0.2f, game),
			Player<MoveSideToSide, BadDude>("Opponent5", pitch, -0.7f, 2.6f, game),
			Player<MoveSideToSide, BadDude>("Opponent6", pitch, 0.7f, 3.4f, game) };
		// Each opponent has exactly one mover from its Player call. The ellipse movers get
		// ellipseX 0.4 and keep their default ellipseY; the rest move side to side with xOffset
		// 0.8. The else branch relies on every non-ellipse opponent having MoveSideToSide, which
		// holds for all six.
		foreach (GameObject opponent in players.opponents)
		{
			MoveInEllipse ellipse = opponent.GetComponent<MoveInEllipse>();
			if (ellipse != null) ellipse.ellipseX = 0.4f;
			else opponent.GetComponent<MoveSideToSide>().xOffset = 0.8f;
		}
		// The goalie is kept out of the opponents array, flagged isGoalie, and moves with xOffset
		// 1.4 in front of the goal line.
		players.goalie = Player<MoveSideToSide, BadDude>("Goalie", pitch, 0, 4.25f, game);
		players.goalie.GetComponent<MoveSideToSide>().xOffset = 1.4f;
		players.goalie.GetComponent<BadDude>().isGoalie = true;
		players.startingOpponents = 2;

		GameObject ball = Obj("Ball");
		ball.transform.position = new Vector3(0, -3, 0);
		ball.AddComponent<SpriteRenderer>().sprite = Art("Ball");
		ball.AddComponent<Rigidbody2D>().drag = 0.6f;
		ball.AddComponent<CircleCollider2D>().radius = 0.1f;
		ball.AddComponent<Animator>();
		BallController ballControl = ball.AddComponent<BallController>();
		// Both trails start inactive as children of the ball, so they move with it. BallController
		// turns them on per shot, and Stop turns both off.
		ballControl.normalTrail = Obj("Trail", ball.transform, false);
		ballControl.normalTrail.AddComponent<SpriteRenderer>();
		ballControl.powerTrail = Obj("PowerTrail", ball.transform, false);
		ballControl.powerTrail.AddComponent<SpriteRenderer>();
		ballControl.goldenBall = Art("GoldenBall");
		game.Ball = ball;
		// The laser is a child of the ball, so it follows the ball. AimCycler turns its local z
		// angle, which Screen prints as aim N degrees.
		GameObject aim = Obj("Aim", ball.transform);
		aim.AddComponent<SpriteRenderer>().sprite = Art("Laser");
		game.Aimer = aim.AddComponent<AimCycler>();
		// The confetti sits at y 4.6, just past the goal line at 4.56.
		game.confetti = Obj("Confetti");
		game.confetti.transform.position = new Vector3(0, 4.6f, 0);
		game.confetti.AddComponent<SpriteRenderer>();

		PowerupManager powerups = Obj("Powerups").AddComponent<PowerupManager>();
		powerups.extraTime = Bonus("ExtraTime", true);
		powerups.extraPowerShot = Bonus("ExtraPowerShot", false);
		game.Powerups = powerups;

		AudioSource musicSource = Obj("Music").AddComponent<AudioSource>();
		// Music and effects each get their own AudioSource object. BasicMusic and BasicSFX are
		// added beside the source they play through.
		game.bMusic = musicSource.gameObject.AddComponent<BasicMusic>();
		game.bMusic.source = musicSource;
		game.bMusic.menuMusic = new AudioClip { name = "menu music" };
		game.bMusic.gameMusic = new AudioClip { name = "game music" };
		AudioSource sfxSource = Obj("Sound").AddComponent<AudioSource>();
		BasicSFX sfx = game.bSfx = sfxSource.gameObject.AddComponent<BasicSFX>();
		sfx.source = sfxSource;
		sfx.whistle = new AudioClip { name = "whistle" };
		sfx.tripleWhistle = new AudioClip { name = "triple whistle" };
		sfx.goal = new AudioClip { name = "goal" };
		sfx.kick = new AudioClip { name = "kick" };
		sfx.powerKick = new AudioClip { name = "power kick" };
		sfx.pickup = new AudioClip { name = "pickup" };
		sfx.select = new AudioClip { name = "select" };
		sfx.boo = new AudioClip { name = "boo" };

		// The UI.
		Transform canvas = Ui("Canvas", null).transform;
		MenuManager menus = Obj("MenuManager").AddComponent<MenuManager>();
		game.Menus = menus;
		// The full-screen button is the only Tap in this scene, so click Tap reaches it.
		menus.fullScreenButton = Btn("Tap", canvas, game.FullScreenButton).gameObject;
		menus.tapToShoot = Label("TapToPass", canvas, "", "TAP_TO_PASS").gameObject;
		TextColorCycler cycler = menus.tapToShoot.AddComponent<TextColorCycler>();
		cycler.color1 = new Color32(255, 255, 255, 255);
		cycler.color2 = new Color32(255, 220, 0, 255);

		Transform hudPanel = Ui("Hud", canvas).transform;
		menus.hudObject = hudPanel.gameObject;
		// One Hud is shared by TapToShoot and MenuManager through the chained assignment.
		Hud hud = game.GameHud = menus.hud = hudPanel.gameObject.AddComponent<Hud>();
		hud.score = Label("Score", hudPanel, "0");
		hud.highScore = Label("HighScore", hudPanel, "0");
		hud.timer = Label("Timer", hudPanel, "0:00");
		// The power-shot object carries the Button, an Animator, a ButtonWithCounter and an
		// AnimatedButtonController. The Animator must be there because GoAway, BringItOnBack and
		// BeHere set triggers on it. GoAway also disables the Button, after which Host answers
		// click PowerShot with PowerShot is off.
		Button power = Btn("PowerShot", hudPanel, game.TakePowerShot);
		power.gameObject.AddComponent<Animator>();
		hud.powerButton = power.gameObject.AddComponent<ButtonWithCounter>();
		hud.powerButton.counter = Label("PowerShotsLeft", power.transform, "0");
		menus.powerShotButton = power.gameObject.AddComponent<AnimatedButtonController>();
		game.PowerupButton = power.gameObject;
		menus.pauseButton = Btn("Pause", canvas, game.PauseGame).gameObject;

		// count is set before the first frame runs. That frame is when BallsDonated.Start reads
		// count and writes the current time to PlayerData.
		BallsDonated donated = game.donated = Ui("BallsDonated", canvas).AddComponent<BallsDonated>();
		donated.count = Label("BallsDonatedCount", donated.transform, "0");

		Transform welcome = Ui("Welcome", canvas).transform;
		menus.welcomeMenu = welcome.gameObject;
		Label("Title", welcome, "", "TITLE");
		Btn("Play", welcome, game.StartNewGame, "PLAY");
		Btn("Options", welcome, game.ShowOptions, "OPTIONS");
		// The welcome GetRetakes button and the in-game Reshoot button each hold a RetakesLeft
		// counter. Both counters go into menus.retakeShotButtons further down.
		Button getRetakes = Btn("GetRetakes", welcome, game.ShowBuyReshotsOnMenu, "GET_RETAKES");
		ButtonWithCounter retakesOnMenu = getRetakes.gameObject.AddComponent<ButtonWithCounter>();
		retakesOnMenu.counter = Label("RetakesLeft", getRetakes.transform, "0");
		Btn("GoldenBall", welcome, game.ShowBuyGoldenBall, "GOLDEN_BALL");
		Btn("Donations", welcome, game.FindOutAboutDonations, "DONATIONS");
		Btn("Challenges", welcome, game.ShowAllChallenges, "CHALLENGES");
		Btn("Debug", welcome, game.LoadDebug);
		SocialManager socialMenu = Social("SocialMenu", welcome);
		socialMenu.webButton = Btn("Web", welcome, socialMenu.WebMenu).gameObject;
		socialMenu.facebookButton = Btn("Facebook", welcome, socialMenu.FacebookMenu).gameObject;
		socialMenu.twitterButton = Btn("Twitter", welcome, socialMenu.TwitterMenu).gameObject;
		GameObject ticker = Ui("Ticker", welcome);
		TickerText tickerText = ticker.AddComponent<TickerText>();
		tickerText.movingText = Label("TickerText", ticker.transform, "Every goal you score gives a ball to a child who needs one.").gameObject;
		tickerText.movingText.transform.position = new Vector3(540, 1700, 0);

		Transform pause = Ui("Paused", canvas).transform;
		menus.pauseMenu = pause.gameObject;
		Label("PausedTitle", pause, "", "PAUSED");
		Btn("Resume", pause, game.ResumeGame);
		Btn("Restart", pause, game.RestartGameFromPause);
		Btn("Quit", pause, game.QuitGameToMenu);

		Transform reshoot = Ui("RetakePrompt", canvas).transform;
		menus.menuReshoot = reshoot.gameObject;
		Label("RetakeTitle", reshoot, "", "RETAKE");
		Button reshootButton = Btn("Reshoot", reshoot, game.Reshoot);
		ButtonWithCounter retakesInGame = reshootButton.gameObject.AddComponent<ButtonWithCounter>();
		retakesInGame.counter = Label("RetakesLeft", reshootButton.transform, "0");
		// The menu counter comes first and the in-game counter second.
		menus.retakeShotButtons = new[] { retakesOnMenu, retakesInGame };
		Btn("No", reshoot, game.DontReshoot);
		menus.reshootTimer = Label("ReshootTimer", reshoot, "3");
		menus.radialTimer = Ui("RadialTimer", reshoot).AddComponent<Image>();

		// OutOfRetakes is built inactive. Its WatchVideo, RetakesOffer and BuyRetakes share names
		// with the next screen's. Host.Find takes the first active match in build order, so click
		// BuyRetakes reaches the GetRetakesScreen offer while this panel is hidden, and this
		// panel's offer once it is shown.
		Transform outOf = Ui("OutOfRetakes", canvas, false).transform;
		menus.outOfReshots = outOf.gameObject;
		menus.vungleButtonInGame = Btn("WatchVideo", outOf, game.WatchVideoForReshoot);
		menus.retakesInGameButton = Offer("RetakesOffer", outOf, "BuyRetakes", game.BuyInGameReshoots);
		Btn("Cancel", outOf, game.CancelInGameReshoots);

		// Like most panels here, this one is left active. Only OutOfRetakes, CreditsScreen,
		// RateScreen and ChallengeResults start hidden.
		Transform getReshots = Ui("GetRetakesScreen", canvas).transform;
		menus.getReshots = getReshots.gameObject;
		menus.vungleButtonOnMenu = Btn("WatchVideo", getReshots, game.WatchVideoForReshotsOnMenu);
		menus.retakesMenuButton = Offer("RetakesOffer", getReshots, "BuyRetakes", game.BuyReshotsOnMenu);
		Btn("Back", getReshots, game.CancelReshotsOnMenu);

		Transform golden = Ui("GoldenBallScreen", canvas).transform;
		menus.getGoldenBall = golden.gameObject;
		menus.goldBallMenuButton = Offer("GoldenBallOffer", golden, "BuyGoldenBall", game.BuyGoldBall);
		menus.redownloadButton = Btn("Restore", golden, game.RestorePurchases).gameObject;
		Btn("Back", golden, game.CancelGoldenBallOnMenu);

		Transform options = Ui("OptionsScreen", canvas).transform;
		menus.options = options.gameObject;
		// The toggle is stored on BasicMusic and wired to SetMusicOn. BasicMusic.Start then sets
		// isOn from the saved state, so the toggle must be assigned before the first frame. The
		// effects toggle below follows the same pattern with BasicSFX.
		Toggle music = game.bMusic.musicToggle = Tog("Music", options);
		music.onValueChanged.AddListener(game.bMusic.SetMusicOn);
		Toggle effects = sfx.sfxToggle = Tog("Effects", options);
		effects.onValueChanged.AddListener(sfx.SetSFXOn);
		// Only the logout button is stored on MenuManager. FacebookLogin is bound to its method
		// but kept nowhere.
		menus.facebookButton = Btn("FacebookLogout", options, game.SelectAndFBLogout);
		Btn("FacebookLogin", options, game.SelectAndFBLogin);
		Btn("Credits", options, game.ShowCredits, "CREDITS");
		Btn("Back", options, game.HideOptions);
		SocialManager socialSettings = Social("SocialSettings", options);
		socialSettings.webButton = Btn("Web", options, socialSettings.WebSettings).gameObject;
		socialSettings.facebookButton = Btn("Facebook", options, socialSettings.FacebookSettings).gameObject;
		socialSettings.twitterButton = Btn("Twitter", options, socialSettings.TwitterSettings).gameObject;

		Transform credits = Ui("CreditsScreen", canvas, false).transform;
		menus.credits = credits.gameObject;
		Label("CreditsText", credits, "Made by the game's team");
		Btn("Back", credits, game.HideCredits);

		Transform donations = Ui("DonationsScreen", canvas).transform;
		menus.donationInfo = donations.gameObject;
		Label("DonationsText", donations, "Every goal scored gives a ball to a child.");
		Btn("Back", donations, game.HideDonations);

		Transform rate = Ui("RateScreen", canvas, false).transform;
		menus.rateThis = rate.gameObject;
		Label("RateTitle", rate, "", "RATE_THIS_APP");
		Btn("RateYes", rate, game.RateYes);
		Btn("RateNo", rate, game.RateNo);
		Btn("RateLater", rate, game.RateLater);

		Transform gameOver = Ui("GameOver", canvas).transform;
		menus.menuGameOver = gameOver.gameObject;
		Label("GameOverTitle", gameOver, "", "GAME_OVER");
		Btn("Menu", gameOver, game.SelectAndWelcome);
		Btn("PlayAgain", gameOver, game.StartNewGame);
		menus.challengeFriendButton = Btn("ChallengeFriend", gameOver, game.ChallengeAFriend).gameObject;
		// A container panel whose only child is the FBLogin button, so hiding the panel hides the
		// button.
		menus.facebookLogin = Ui("FacebookLoginPrompt", gameOver).gameObject;
		Btn("FBLogin", menus.facebookLogin.transform, game.SelectAndFBLogin);
		menus.friendsLeaderboard = Label("FriendsLeaderboard", gameOver, "Friends' scores").gameObject;
		menus.globalLeaderboard = Label("GlobalLeaderboard", gameOver, "Everyone's scores").gameObject;

		Transform challenges = Ui("ChallengesScreen", canvas).transform;
		menus.challenges = challenges.gameObject;
		Transform challengeList = Ui("ChallengeList", challenges).transform;
		Btn("Back", challenges, game.CancelChallenges);

		// The challenge row is built as a root outside the canvas and passed to Engine.MakePrefab.
		// FacebookInterface later gets it as challengeRowPrefab, together with the ChallengeList
		// transform.
		GameObject challengeRow = Ui("ChallengeRow", null);
		ChallengeData challengeData = challengeRow.AddComponent<ChallengeData>();
		challengeData.facebookname = Label("ChallengerName", challengeRow.transform, "");
		challengeData.goalCount = Label("ChallengerGoals", challengeRow.transform, "");
		challengeData.facebookImage = Ui("ChallengerPicture", challengeRow.transform).AddComponent<Image>();
		Btn("PlayChallenge", challengeRow.transform, challengeData.AcceptChallenge);
		Engine.MakePrefab(challengeRow);

		GameObject resultRow = Ui("ResultRow", null);
		ResultsData resultsData = resultRow.AddComponent<ResultsData>();
		resultsData.facebookname = Label("ResultName", resultRow.transform, "");
		resultsData.myGoalCount = Label("MyGoals", resultRow.transform, "");
		resultsData.theirGoalCount = Label("TheirGoals", resultRow.transform, "");
		resultsData.message = Label("ResultMessage", resultRow.transform, "");
		// Outcome writes the defeat and tie labels straight into the ResultsData fields through
		// its out parameters.
		resultsData.victoryLabel = Outcome(resultRow.transform, out resultsData.defeatLabel, out resultsData.tieLabel);
		resultsData.facebookImage = Ui("ResultPicture", resultRow.transform).AddComponent<Image>();
		Btn("Dismiss", resultRow.transform, resultsData.DismissResults);
		Engine.MakePrefab(resultRow);

		// Hidden at build. MenuChallengeResults has its own outcome labels, made the same way as a
		// result row's.
		Transform results = Ui("ChallengeResults", canvas, false).transform;
		menus.challengeResults = results.gameObject;
		MenuChallengeResults challengeResults = results.gameObject.AddComponent<MenuChallengeResults>();
		challengeResults.myGoalCount = Label("MyScore", results, "");
		challengeResults.theirGoalCount = Label("TheirScore", results, "");
		challengeResults.theirName = Label("ChallengerName", results, "");
		challengeResults.victoryLabel = Outcome(results, out challengeResults.defeatLabel, out challengeResults.tieLabel);
		challengeResults.myImage = Ui("MyPicture", results).AddComponent<Image>();
		challengeResults.theirImage = Ui("TheirPicture", results).AddComponent<Image>();
		Btn("Continue", results, game.SelectAndWelcome);

		// The services.
		IAPInterface iap = game.iap = Obj("IAP").AddComponent<IAPInterface>();
		iap.RetakesReactId = "retakes_25_react";
		iap.RetakesTelreniaId = "retakes_25";
		iap.GoldBallReactId = "golden_ball_react";
		iap.GoldBallTelreniaId = "golden_ball";
		// The menu retakes offer comes first and the in-game one second. The golden-ball offer is
		// the only entry in its array.
		iap.retakeButtons = new[] { menus.retakesMenuButton, menus.retakesInGameButton };
		iap.goldBallButtons = new[] { menus.goldBallMenuButton };
		// IAPInterface and, below, FacebookInterface both point back to TapToShoot. The
		// VungleInterface object gets no fields at all.
		iap.tapToShoot = game;
		Obj("Vungle").AddComponent<VungleInterface>();
		FacebookInterface fb = game.fb = Obj("Facebook").AddComponent<FacebookInterface>();
		fb.menus = menus;
		fb.tapToShoot = game;
		fb.challengeList = challengeList;
		fb.challengeRowPrefab = challengeRow;
		fb.resultsRowPrefab = resultRow;
	}
}

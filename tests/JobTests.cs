/*
 * Plays the game end to end through the Play helper, which takes typed commands (clicks, key
 * presses and releases, slider moves, toggles, waits and frame steps) and, in some tests, a setup
 * action given ahead of them. Each test then checks the lines the stubs print to Play.Output, the
 * text of the shown canvases from Play.Screen, and the game state read from the PoolManager
 * object. A test that needs a second run builds another Play, so state is looked up through the
 * State property rather than kept.
 */
using System.Linq;
using Pool;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the game, played through the start on typed commands.
/// </summary>
public class JobTests
{
	/// <summary>
	/// Shared break shot: a pause, Space held for 100 frames and released, then a long wait for the
	/// result. Tests append it after pressing Start; the snooker test drops the leading wait with
	/// Skip(1) because its cue ball is already placed.
	/// </summary>
	static readonly string[] Break = { "wait 1", "key Space down", "frames 100", "key Space up", "wait 12" };

	/// <summary>
	/// Looked up anew on every read, so each check sees the PoolManager and game state of the
	/// current run, even after a later Play or level load.
	/// </summary>
	static Rules.GameState State => GameObject.Find("PoolManager").GetComponent<PoolManager>().GetGameState();

	[Fact]
	public void StartShowsTheMenuWithABannerOrTheBundleOffer()
	{
		// Both runs hide the banner in setup, yet the first still shows it at lower right once the
		// menu opens. With gamesCompleted set to 10, the start opens the bundle offer instead of
		// the menu and prints no banner.
		Play play = new Play(AdMobManager.HideBannerAd, "wait 2");
		Assert.Contains("[ad] banner BANNER shown at LowerRight", play.Output);
		Assert.Contains("== CanvasMainMenu ==", play.Screen());

		play = new Play(() => { AdMobManager.HideBannerAd(); GameManager.gamesCompleted = 10; }, "wait 2");
		Assert.Contains("== CanvasPremiumBundle ==", play.Screen());
		Assert.DoesNotContain("[ad] banner", play.Output);
		Assert.False(play.Console.Execute("quit"));
	}

	[Fact]
	public void MenuPagesGoForwardAndBackAndExitAsks()
	{
		Play play = new Play("wait 2", "click ButtonPlay", "click ButtonTournament");
		Assert.Contains("== CanvasGameSetup ==", play.Screen());
		// Two backs lead from the game setup to the main menu; the audio page then shows the music
		// slider at its starting 0.2.
		play.Do("click ButtonBack", "click ButtonBack", "click ButtonSettings", "click ButtonAudio");
		Assert.Contains("[SliderMusic] Music: 0.2", play.Screen());
		play.Do("click ButtonBack", "click ButtonBack", "click ButtonExit");
		Assert.Contains("== CanvasExit ==", play.Screen());
		// No closes only the exit dialog; a second exit confirmed with Yes shows an interstitial
		// and quits.
		play.Do("click ButtonNo");
		Assert.DoesNotContain("CanvasExit", play.Screen());
		play.Do("click ButtonExit", "click ButtonYes");
		Assert.Contains("[ad] interstitial shown", play.Output);
		Assert.Contains("[quit]", play.Output);
	}

	[Fact]
	public void GameSetupOffersTheModesTypesAndStoresDecorations()
	{
		Play play = new Play("click ButtonPlay", "click ButtonPractice");
		string screen = play.Screen();
		Assert.Contains("[ToggleTrickShots] Trick Shots: on", screen);
		Assert.DoesNotContain("Toggle8BallPool", screen);
		Assert.DoesNotContain("SliderDifficulty", screen);
		// 12 lies above the table colour range 0..9, so the slider clamps it to 9, as the next
		// screen shows; the decal colour 3 is in range and is the value read back from
		// PlayerPrefs.
		play.Do("slide SliderTableColor 12", "slide SliderDecalColor 3", "click ButtonBack", "click ButtonTournament");
		Assert.Contains("[SliderTableColor] Table colour: 9 (0..9)", play.Screen());
		Assert.Contains("[SliderDifficulty] Difficulty: 2 (0..2)", play.Screen());
		// The path is set to itself, as MenuTests.ReloadStorage does, before the stored decal
		// colour is read back.
		PlayerPrefs.FilePath = PlayerPrefs.FilePath;
		Assert.Equal(3, PlayerPrefs.GetInt("KeyDecalColor"));
		// Snooker from the tournament setup loads the night level and gives the PoolManager a
		// snooker game state after two frames.
		play.Do("toggle ToggleSnooker", "click ButtonStart", "frames 2");
		Assert.Equal("LevelNight", Application.loadedLevelName);
		Assert.IsType<Rules.GameStateSnooker>(State);
	}

	[Fact]
	public void EightBallComputerTakesItsTurn()
	{
		// Against the computer, Space is held for only 10 frames, against 100 in Break; the run
		// prints a foul on the break and hands the turn to the AI.
		Play play = new Play("click ButtonPlay", "click ButtonTournament", "click ButtonStart", "wait 1",
			"key Space down", "frames 10", "key Space up", "wait 6");
		Assert.Contains("Foul on the break", play.Output);
		Assert.Contains("AI", play.Screen());
		Assert.False(State.isPlayer1());
		// Waits until the computer has played: the turn is back with player 1 or the game has left
		// the break turn type.
		play.WaitUntil(() => State.isPlayer1() || State.getTurnType() != Rules.TurnType.TT_BREAK);
		// Split gives one piece more than there are matches, so the cue-ball sound was printed
		// exactly twice over the whole run.
		Assert.Equal(2, play.Output.Split("[sound] CueBall").Length - 1);
	}

	[Fact]
	public void ComputerAimJustBelowMinusNinetyDegreesIsReached()
	{
		Play play = new Play("click ButtonPlay", "click ButtonPassAndPlay", "click ButtonStart", "wait 1");
		CueController cue = GameObject.Find("Cue").GetComponent<CueController>();
		ShotParams sp = GameObject.Find("PoolManager").GetComponent<PoolManager>().GetShotParams();
		// Hands the cue to the AI and starts its yaw, pitch and power at the current shot, so only
		// the yaw has to travel to the target.
		cue.controllable = false;
		cue.aiEnabled = true;
		cue.aiYaw = (float)sp.phi;
		cue.aiPitch = (float)sp.theta;
		cue.aiPower = (float)sp.v;
		// Adjust is called once per frame while it reports more to do, and frames grows only then;
		// staying under 300 means the aim of -90.2 degrees was reached in time.
		int frames = 0;
		while (cue.Adjust(new ShotParams(0, 0, sp.theta, -90.2, sp.v)) && frames++ < 300) play.Do("frames 1");
		Assert.True(frames < 300);
	}

	[Fact]
	public void NineBallPassAndPlayBreaks()
	{
		// Nine-ball pass and play with the shared break; afterwards the screen names P2 and ball
		// ONE, and the turn is either the nine-ball first shot or ball in hand.
		Play play = new Play(new[] { "click ButtonPlay", "click ButtonPassAndPlay", "toggle Toggle9BallPool", "click ButtonStart" }.Concat(Break).ToArray());
		Assert.Contains("P2", play.Screen());
		Assert.Contains(State.getTurnType(), new[] { Rules.TurnType.TT_NINEBALL_FIRST_SHOT, Rules.TurnType.TT_BALL_IN_HAND });
		Assert.Contains("Balls: ONE", play.Screen());
	}

	[Fact]
	public void SnookerStartsFromTheDWithRedsOn()
	{
		Play play = new Play("click ButtonPlay", "click ButtonPassAndPlay", "toggle ToggleSnooker", "click ButtonStart", "wait 1");
		Assert.Contains("Target: Any red", play.Screen());
		Assert.Contains("[ButtonPlaceBall] Place ball", play.Screen());
		// Held on against the edge of the D, the cue ball slides round it up to the green and stops short of it
		play.Do("key B down", "key B up", "key LeftArrow down", "frames 120", "key LeftArrow up", "key B down", "key B up");
		// No other ball may overlap the placed cue ball, even within a margin of 1E-11.
		Point cue = State.tableState().getBall(Ball.Type.CUE).getPos();
		Assert.DoesNotContain(State.tableState().getBalls(), b => b.getID() != Ball.Type.CUE && b.overlaps(cue, 1E-11));
		play.Do(Break.Skip(1).ToArray());
		Rules.GameStateSnooker snooker = (Rules.GameStateSnooker)State;
		// Passes when either player has scored or the turn is no longer with player 1.
		Assert.True(snooker.score1 > 0 || snooker.score2 > 0 || !snooker.isPlayer1());
	}

	[Fact]
	public void PocketedCueBallAnimatesUntilItsSplineEnds()
	{
		Play play = new Play("click ButtonPlay", "click ButtonPassAndPlay", "click ButtonStart", "wait 1");
		// Child 0 of the eight-ball set is used as the cue ball; activating it as pocketed at SW
		// starts its animation, which must be over one wait later.
		BallController cueBall = GameObject.Find("Balls8Ball").transform.GetChild(0).GetComponent<BallController>();
		cueBall.Activate(Vector3.zero, Vector3.zero, Ball.State.POCKETED_SW, true);
		Assert.True(cueBall.IsAnimating());
		play.Do("wait 1");
		Assert.False(cueBall.IsAnimating());
	}

	[Fact]
	public void TrickShotIsSolvedForThreeStarsAndUnlocksTheNext()
	{
		Play play = new Play("click ButtonPlay", "click ButtonPractice", "click ButtonStart");
		// Carriage returns are stripped so the check across the line break holds with either line
		// ending; the second level starts locked.
		Assert.Contains("[ButtonLevel2]\n  locked", play.Screen().Replace("\r", ""));
		play.Do("click ButtonStart", "wait 1", "key RightArrow down", "frames 600", "key RightArrow up",
			"key Space down", "frames 30", "key Space up", "wait 5");
		string screen = play.Screen();
		Assert.Contains("LEVEL COMPLETED", screen);
		Assert.Contains("Stars: * * *", screen);
		Assert.Equal(new[] { 3, 0 }, GameManager.unlockedTrickShots);
		// Next moves to the following trick shot, which the screen shows with four shots left.
		play.Do("click ButtonNext", "wait 1");
		Assert.Contains("Shots left: 4", play.Screen());
		// A new run set up with SetTrickShot(2) is played through as well, and there the Next
		// button shows as disabled.
		play = new Play(() => StorageManager.SetTrickShot(2), "click ButtonPlay", "click ButtonPractice", "click ButtonStart", "click ButtonStart",
			"wait 1", "key LeftArrow down", "frames 2181", "key LeftArrow up", "key Space down", "frames 30", "key Space up", "wait 6");
		Assert.Contains("[ButtonNext] Next (disabled)", play.Screen());
	}

	[Fact]
	public void ChallengesOpenTheShopUntilOwned()
	{
		Play play = new Play("click ButtonPlay", "click ButtonPractice", "toggle ToggleChallenges");
		// Without the challenges product, Start reads UNLOCK and opens the shop instead of a game.
		Assert.Contains("[ButtonStart] UNLOCK", play.Screen());
		play.Do("click ButtonStart");
		Assert.Contains("== CanvasShop ==", play.Screen());
	}

	[Fact]
	public void FreeShotsCountThePottedBalls()
	{
		Play play = new Play(new[] { "click ButtonPlay", "click ButtonPractice", "toggle ToggleFreeShots", "click ButtonStart" }.Concat(Break).ToArray());
		// Counts the pocketed balls other than the cue ball from the table state; the screen must
		// show that number out of 15.
		int potted = State.tableState().getBalls().Count(b => b.getID() != Ball.Type.CUE && b.isPocketed());
		Assert.True(potted > 0);
		Assert.Contains(potted + " / 15", play.Screen());
	}

	[Fact]
	public void SpeedPotCreditsBonusAndIsLostWhenTheClockRunsOut()
	{
		Play play = new Play(new[] { "click ButtonPlay", "click ButtonPractice", "toggle ToggleSpeedPot", "click ButtonStart" }.Concat(Break).ToArray());
		// Potting during the break credits extra seconds as a notification; the wait of 130 then
		// lets the clock run out.
		Assert.Matches(@"\[notification\] \+\d+ seconds", play.Output);
		play.Do("wait 130");
		Assert.Contains("[notification] You lost", play.Output);
		Assert.Contains("GAME OVER", play.Screen());
	}

	[Fact]
	public void ShootingControlsPlaceSpinStandUpAndHelp()
	{
		Play play = new Play("click ButtonPlay", "click ButtonPassAndPlay", "click ButtonStart", "wait 1");
		Assert.Contains("== CanvasTouch ==", play.Screen());
		float x = GameObject.Find("Balls8Ball").transform.GetChild(0).position.x;
		// B, a short RightArrow hold and B again move the cue ball; after this keyboard input the
		// key-and-mouse canvas is shown instead of the touch one.
		play.Do("key B down", "key B up", "key RightArrow down", "frames 10", "key RightArrow up", "key B down", "key B up");
		Assert.Contains("== CanvasKeyAndMouse ==", play.Screen());
		Assert.NotEqual(x, GameObject.Find("Balls8Ball").transform.GetChild(0).position.x);
		// Holding C with UpArrow sets spin, which the aim text shows as a b value starting with a
		// nonzero digit.
		play.Do("key C down", "key UpArrow down", "frames 5", "key UpArrow up", "key C up");
		Assert.Matches(@"b=[1-9]", GameConsole.AimText());
		// Each M press switches the offer between getting back down and standing up.
		play.Do("key M down", "key M up");
		Assert.Contains("Get back", play.Screen());
		play.Do("key M down", "key M up");
		Assert.Contains("Stand up", play.Screen());
	}

	[Fact]
	public void AimingAidDrawsThePathUnlessSwitchedOff()
	{
		Play play = new Play("click ButtonPlay", "click ButtonPassAndPlay", "click ButtonStart", "wait 1");
		// With the aid on, the aim text gives the object-ball track; a second run that switches
		// the aiming system off in the game settings shows the cue-ball track as hidden.
		Assert.Contains("TrackObjectBall: (0.558, 0.559)", GameConsole.AimText());
		play = new Play("click ButtonSettings", "click ButtonGame", "toggle ToggleAimingSystem", "click ButtonBack", "click ButtonBack",
			"click ButtonPlay", "click ButtonPassAndPlay", "click ButtonStart", "wait 1");
		Assert.Contains("TrackCueBall: hidden", GameConsole.AimText());
	}

	[Fact]
	public void PauseResumesAndTheFifthGameAsksForARating()
	{
		// Starting with four games done, finishing this level makes the fifth, which opens the
		// rating dialog.
		Play play = new Play(() => GameManager.gamesCompleted = 4, "click ButtonPlay", "click ButtonPractice", "click ButtonStart",
			"click ButtonStart", "wait 1", "key P down", "key P up");
		Assert.Contains("PAUSED", play.Screen());
		// P toggles pause, so two more presses end paused again.
		play.Do("key P down", "key P up", "key P down", "key P up");
		Assert.Contains("PAUSED", play.Screen());
		play.Do("click ButtonResume", "key RightArrow down", "frames 600", "key RightArrow up",
			"key Space down", "frames 30", "key Space up", "wait 5");
		Assert.Contains("== CanvasRateAndReview ==", play.Screen());
		// Never still sets the game as rated, and the level result is shown afterwards.
		play.Do("click ButtonNever");
		Assert.True(GameManager.rated);
		Assert.Contains("LEVEL COMPLETED", play.Screen());
	}

	[Fact]
	public void LinksOpenAndRatingIsRemembered()
	{
		Play play = new Play("click ButtonFacebook", "click ButtonTwitter", "click ButtonGooglePlus", "click ButtonYoutube",
			"click ButtonShare", "click ButtonRate", "click ButtonAbout", "click ButtonFeedback", "click ButtonMoreGames");
		// Of the nine clicks, seven open a URL, one of them a mailto link; share prints to the
		// share sheet instead, and rating sets GameManager.rated.
		Assert.Equal(7, play.Output.Split("[url] ").Length - 1);
		Assert.Contains("[url] mailto:", play.Output);
		Assert.Contains("[share] ", play.Output);
		Assert.Contains("[analytics] MenuStats:Click:Youtube", play.Output);
		Assert.True(GameManager.rated);
	}
}

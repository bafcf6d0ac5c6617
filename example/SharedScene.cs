/*
 * Builds the in-game scene that loads on top of a table. GameController comes first because its
 * click sound starts every button's listener list. The camera rig nests Pivot under the rig and
 * both the camera and the cue under the pivot, so the cue follows the pivot with the camera. It
 * then adds a six-point stand-up path, a controls canvas with touch areas and cue indicators, and
 * a notification canvas that starts hidden. The HUD, input, pause and rating canvases are built
 * inactive under NavigationManager, and one set of ball sprites is shared by every HUD.
 */
using Pool.AI;
using Pool.Animation;
using Pool.Cameras;
using Pool.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The "LevelShared" scene that every table loads on top: the camera rig (FreeLookCam, CueProtector,
/// TableOverviewCam, OrbitCam) with the pivot, the camera and the cue (CueController, AIAgent), the
/// stand-up orbit, the in-game canvases, notifications, the cue indicators and the touch areas.
/// </summary>
static class SharedScene
{
	public static void Build()
	{
		GameController gameController = Obj("GameController").AddComponent<GameController>();
		UnityAction click = gameController.PlayClickSFX;

		// Camera rig: Rig -> Pivot -> Camera, and the cue beside the camera under the pivot
		GameObject rig = Obj("CameraRig");
		// The pivot sits 0.05 up; the camera sits 0.42 behind it on the local z axis.
		Transform pivot = Obj("Pivot", rig.transform, new Vector3(0f, 0.05f, 0f)).transform;
		GameObject camera = Obj("Main Camera", pivot, new Vector3(0f, 0f, -0.42f));
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();
		GameObject cue = Obj("Cue", pivot);
		// The tip sits 0.7 along the shaft. The same transform is handed to both CueProtector and
		// CueController.
		Transform tip = Obj("Tip", Obj("Shaft", cue.transform).transform, new Vector3(0f, 0f, 0.7f)).transform;
		Obj("CueModel", cue.transform).AddComponent<Animator>();

		// The Inspector's turn smoothing: 0 turns the view straight to the aim
		Inspector(rig.AddComponent<FreeLookCam>(), "m_TurnSmoothing", 0f);
		CueProtector cueProtector = rig.AddComponent<CueProtector>();
		cueProtector.tipTransform = tip;
		// Of the camera components on the rig, TableOverviewCam and OrbitCam start disabled while
		// SplineController stays enabled.
		rig.AddComponent<TableOverviewCam>().enabled = false;
		rig.AddComponent<SplineController>();
		rig.AddComponent<OrbitCam>().enabled = false;

		Transform standUp = Obj("StandUpSpline").transform;
		// Six points, 60 degrees apart, on an ellipse at height 1.2 centred on (0.558, 1.118). i =
		// 0 gives (0.558, 1.2, -0.782), i = 1 gives about (1.944, 1.2, 0.168) and i = 3 gives
		// (0.558, 1.2, 3.018).
		for (int i = 0; i < 6; i++)
		{
			float angle = i * Mathf.PI / 3f;
			Obj("Point" + i, standUp, new Vector3(0.558f + 1.6f * (float)System.Math.Sin(angle), 1.2f, 1.118f - 1.9f * (float)System.Math.Cos(angle)));
		}

		// Touch areas and cue indicators stay on screen whatever the control help shows
		Transform controls = Rect("CanvasControls", null).transform;
		CueController cueController = cue.AddComponent<CueController>();
		cueController.tipTransform = tip;
		// Linear curves from (0, 0) to (1, 1) map each input to the same output.
		cueController.curveVelocity = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		cueController.curvePitch = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		cueController.curveYaw = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		// Anchors are fractions of the canvas. The camera area spans x 0.1..0.85 at full height,
		// the ball area sits at lower right (x 0.85..0.98, y 0.05..0.28), and the cue area is a
		// left strip (x 0..0.1, y 0.1..0.9).
		cueController.touchAreaCam = Touch(controls, "TouchAreaCam", 0.1f, 0f, 0.85f, 1f);
		cueController.touchAreaBall = Touch(controls, "TouchAreaBall", 0.85f, 0.05f, 0.98f, 0.28f);
		cueController.touchAreaCue = Touch(controls, "TouchAreaCue", 0f, 0.1f, 0.1f, 0.9f);
		// The AI agent is on the cue but starts disabled.
		cue.AddComponent<AIAgent>().enabled = false;
		// The power indicator is given a size of 40 by 200.
		Rect("PowerIndicator", controls).gameObject.AddComponent<CuePowerIndicator>().GetComponent<RectTransform>().sizeDelta = new Vector2(40f, 200f);
		Rect("OffsetIndicator", controls).gameObject.AddComponent<CueOffsetIndicator>();

		GameObject notification = Rect("CanvasNotification", null).gameObject;
		// Starting at alpha 0, the notification counts as hidden for the console until the game
		// raises it.
		notification.AddComponent<NotificationUI>().GetComponent<CanvasGroup>().alpha = 0f;
		// The Text child the console finds with GetComponentInChildren.
		Label(notification.transform, "Text");

		GameObject navigation = Obj("NavigationManager");
		navigation.AddComponent<NavigationManager>();
		navigation.AddComponent<LocalizationRoot>();
		Transform nav = navigation.transform;
		// 22 sprites, one per Ball.Type value 0..21, each named after its value.
		Sprite[] ballSprites = Many(22, i => Sprite(((Pool.Ball.Type)i).ToString()));

		GameTypeUI8BallPool hud8 = Canvas<GameTypeUI8BallPool>(GameTypeUI8BallPool.ID, nav);
		hud8.ballSprites = ballSprites;
		hud8.player1Text = Label(hud8.transform, "Player1", "P1");
		// Eight ball images for each player on the 8-ball HUD, against nine shared ones on the
		// 9-ball HUD.
		hud8.player1Balls = Images(Rect("Player1Balls", hud8.transform), "Ball", 8);
		hud8.scoreText = Label(hud8.transform, "Score");
		hud8.player2Text = Label(hud8.transform, "Player2");
		hud8.player2Balls = Images(Rect("Player2Balls", hud8.transform), "Ball", 8);

		GameTypeUI9BallPool hud9 = Canvas<GameTypeUI9BallPool>(GameTypeUI9BallPool.ID, nav);
		hud9.ballSprites = ballSprites;
		hud9.player1Text = Label(hud9.transform, "Player1", "P1");
		hud9.player2Text = Label(hud9.transform, "Player2");
		hud9.ballImages = Images(Rect("Balls", hud9.transform), "Ball", 9);

		GameTypeUISnooker hudSnooker = Canvas<GameTypeUISnooker>(GameTypeUISnooker.ID, nav);
		hudSnooker.ballSprites = ballSprites;
		hudSnooker.player1Text = Label(hudSnooker.transform, "Player1", "P1");
		hudSnooker.score1Text = Label(hudSnooker.transform, "Score1");
		hudSnooker.player2Text = Label(hudSnooker.transform, "Player2");
		hudSnooker.score2Text = Label(hudSnooker.transform, "Score2");
		hudSnooker.targetText = Label(hudSnooker.transform, "Target");

		GameTypeUITrickShots hudTrickShots = Canvas<GameTypeUITrickShots>(GameTypeUITrickShots.ID, nav);
		hudTrickShots.ballSprites = ballSprites;
		hudTrickShots.ballImages = Images(Rect("Balls", hudTrickShots.transform), "Ball", 9);
		hudTrickShots.shotsText = Label(hudTrickShots.transform, "Shots");

		GameTypeUIFreeShots hudFreeShots = Canvas<GameTypeUIFreeShots>(GameTypeUIFreeShots.ID, nav);
		hudFreeShots.ballSprites = ballSprites;
		hudFreeShots.ballText = Label(hudFreeShots.transform, "Balls");

		GameTypeUISpeedPot hudSpeedPot = Canvas<GameTypeUISpeedPot>(GameTypeUISpeedPot.ID, nav);
		hudSpeedPot.ballSprites = ballSprites;
		hudSpeedPot.ballText = Label(hudSpeedPot.transform, "Balls");
		hudSpeedPot.timeText = Label(hudSpeedPot.transform, "Time");

		InputMethodUITouch touch = Canvas<InputMethodUITouch>(InputMethodUITouch.ID, nav);
		Button(touch.transform, "ButtonPause", "GamePause", click, touch.PauseResume);
		touch.buttonStand = Button(touch.transform, "ButtonStandUp", "GameStandUp", click, touch.StandUp);
		touch.buttonPlaceBall = Button(touch.transform, "ButtonPlaceBall", "GamePlaceBall", click, touch.PlaceBall);

		InputMethodUIKeyAndMouse keys = Canvas<InputMethodUIKeyAndMouse>(InputMethodUIKeyAndMouse.ID, nav);
		keys.panelToggleHelp = Hint(keys.transform, "PanelToggleHelp", "H", "GameToggleHelp");
		keys.panelAimCue = Hint(keys.transform, "PanelAimCue", "Arrows / Right mouse", "GameAimCue");
		keys.panelCueOffset = Hint(keys.transform, "PanelCueOffset", "C + Arrows / Right mouse", "GameCueOffset");
		keys.panelAddSpin = Hint(keys.transform, "PanelAddSpin", "C", "GameAddSpin");
		// Hints with no label key get a plain "Text" label; it is looked up by name and stored so
		// the page can fill it.
		keys.panelTakeShot = Hint(keys.transform, "PanelTakeShot", "Space / Left mouse", null);
		keys.textTakeShot = keys.panelTakeShot.transform.Find("Text").GetComponent<Text>();
		keys.panelMoveBall = Hint(keys.transform, "PanelMoveBall", "B", null);
		keys.textMoveBall = keys.panelMoveBall.transform.Find("Text").GetComponent<Text>();
		keys.panelStandUp = Hint(keys.transform, "PanelStandUp", "M", null);
		keys.textStandUp = keys.panelStandUp.transform.Find("Text").GetComponent<Text>();

		PauseWinUI pauseWin = Canvas<PauseWinUI>(PauseWinUI.ID, nav);
		pauseWin.title = Label(pauseWin.transform, "Title");
		pauseWin.stars = Images(Rect("Stars", pauseWin.transform), "Star", 3);
		pauseWin.buttonResume = Button(pauseWin.transform, "ButtonResume", "GameResume", click, pauseWin.Resume);
		Button(pauseWin.transform, "ButtonRestart", "GameRestart", click, pauseWin.Restart);
		Button(pauseWin.transform, "ButtonMenu", "GameMenu", click, pauseWin.Menu);
		// Of the pause page's buttons, only Resume and Next are stored on it.
		pauseWin.buttonNext = Button(pauseWin.transform, "ButtonNext", "GameNext", click, pauseWin.Next);

		RateAndReviewUI rate = Canvas<RateAndReviewUI>(RateAndReviewUI.ID, nav);
		Localized(rate.transform, "Question", "GameRateQuestion");
		Button(rate.transform, "ButtonRate", "GameRate", click, rate.Rate);
		Button(rate.transform, "ButtonLater", "GameLater", click, rate.Later);
		Button(rate.transform, "ButtonNever", "GameNever", click, rate.Never);
	}

	/// Sets a private serialized field, as the engine's Inspector does.
	static void Inspector(object component, string field, object value)
	{
		// Looks only for a non-public instance field declared on the component's own type.
		component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(component, value);
	}

	static TouchArea Touch(Transform parent, string name, float minX, float minY, float maxX, float maxY)
	{
		// The four values become the anchor corners of the area, as fractions of the parent.
		return Anchored(Rect(name, parent), minX, minY, maxX, maxY).gameObject.AddComponent<TouchArea>();
	}

	/// One line of the key-and-mouse help: the key and what it does.
	static GameObject Hint(Transform parent, string name, string key, string labelKey)
	{
		RectTransform panel = Rect(name, parent);
		Label(panel, "Key", key);
		// Each hint row has a "Key" label with the fixed key text and a "Text" label that is
		// localized when a key is given and left empty otherwise.
		if (labelKey != null) Localized(panel, "Text", labelKey);
		else Label(panel, "Text");
		return panel.gameObject;
	}
}

/*
 * Runs one pool or snooker match in Unity. Awake copies the inspector table, cue and ball settings
 * into static physics constants. The Start coroutine activates the ball set for the chosen game
 * type, loads the shared level, finds the UI, cue and AI objects, and builds the matching rules
 * state. A shot passes through CalculateShot, which has the rules simulate it, then StartReplay,
 * which stores it, then ReplayShot, which steps it each frame and turns its events into sounds and
 * pocket animations, and finally StopShot, which hands the events back to the rules and prepares
 * the next turn. While the stored shot is set, no new shot is accepted, and placement, stand-up
 * and the speed-pot clock stay frozen.
 */
using UnityEngine;
using Pool;
using PoolAI = Pool.AI;
using Event = Pool.Event;

/// <summary>
/// This is the main class of the game.
/// It manages the game state, it handles the user input and it updates the UI.
/// </summary>
public class PoolManager : MonoBehaviour {
    /// <summary>
    /// Key bindings are read in Update. keyTogglePause works alongside the fixed Escape and F10
    /// keys, while keyPlaceBall and keyStandUp are ignored during the second player's turn in
    /// HotSeat mode.
    /// </summary>
    [Header("Key config")]
    public KeyCode keyTakeShot = KeyCode.Space;
    public KeyCode keyAddSpin = KeyCode.C;
    public KeyCode keyStandUp = KeyCode.M;
    public KeyCode keyPlaceBall = KeyCode.B;
    public KeyCode keyToggleHelp = KeyCode.H;
    public KeyCode keyTogglePause = KeyCode.P;

    [Header("Game objects")]
    public GameObject[] balls8Ball;
    public GameObject[] balls9Ball;
    public GameObject[] ballsFreeShots;
    public GameObject[] ballsSpeedPot;
    public GameObject[] ballsSnooker;
    /// <summary>
    /// Filled by Start from the selected set. Index 0 is the cue ball: it supplies the Animator,
    /// gets its rotation zeroed on placement turns, and is skipped by the random starting
    /// orientation.
    /// </summary>
    public Transform[] balls;
    /// <summary>
    /// Pocket transforms, returned in fixed groups by the GetCornerPockets, GetNorthPockets and
    /// GetSouthPockets methods below.
    /// </summary>
    public Transform pocketSW;
    public Transform pocketW;
    public Transform pocketNW;
    public Transform pocketNE;
    public Transform pocketE;
    public Transform pocketSE;
    public Transform table;

    [Header("Visual config")]
    public float tableHeightOffset;
    public float tableRotation;

    [Header("Audio config")]   
	public AudioClip[] sfxCueBallWeak;
    public AudioClip[] sfxCueBallNormal;
    public AudioClip[] sfxCueBallHard;
    public AudioClip[] sfxBallBallWeak;
    public AudioClip[] sfxBallBallNormal;
    public AudioClip[] sfxBallBallHard;
    public AudioClip[] sfxBallTable;
    public AudioClip[] sfxPocket;

    [Header("Table config")]
    [Tooltip("The length of the table's playable area[m]")]
    public double tableLength = Table.TABLE_LENGTH;
    [Tooltip("The width of the table's playable area [m]")]
    public double tableWidth = Table.TABLE_WIDTH;
    [Tooltip("The width of the corner pockets [m]")]
    public double cornerPocketWidth = Table.CORNER_POCKET_WIDTH;
    [Tooltip("The width of the side pockets [m]")]
    public double sidePocketWidth = Table.SIDE_POCKET_WIDTH;
    [Tooltip("The height of the rail [m]")]
    public double railHeight = Table.RAIL_HEIGHT;

    [Header("Cue config")]
    [Tooltip("The length of the cue [m]")]
    public double cueLength = Table.CUE_LENGTH;
    [Tooltip("The maximum velocity of the cue stick before impact [m/s]")]
    public double maxVelocity = TableState.MAX_VELOCITY;
    [Tooltip("The min elevation of the cue stick [deg]")]
    public double minTheta = TableState.MIN_THETA;
    [Tooltip("The max elevation of the cue stick [deg]")]
    public double maxTheta = TableState.MAX_THETA;

    [Header("Ball config")]    
    [Tooltip("The mass of the ball [g]")]
    public double ballMass = Ball.BALL_MASS;
    [Tooltip("The radius of the ball")]
    public double ballRadius = Ball.BALL_RADIUS;

    private NavigationManager navigationManager;
    private NotificationUI notificationUI;
    private AimingSystem aimingSystem;
    private CueController cueController;
    private PoolAI.AIAgent aiAgent;
    private Animator cueBallAnimator;
    /// <summary>
    /// Euler angles of every ball, saved just before each shot is simulated so ResetBalls can
    /// restore them after a re-rack. It stays null until the first CalculateShot.
    /// </summary>
    private System.Collections.Generic.List<Vector3> ballRotations;
    private Rules.GameMode gameMode;
    private Rules.GameType gameType;
    /// <summary>
    /// Rules object for the current game type. It owns the physics table state that
    /// UpdateActiveBalls mirrors, and it reports turn types and whose turn it is.
    /// </summary>
    private Rules.GameState gameState;
    /// <summary>
    /// Input for the rules: the cue-ball position, the shot parameters, and the decision passed to
    /// beforeNextShot.
    /// </summary>
    private Rules.GameShot gameShot;
    /// <summary>
    /// The shot being replayed. Non-null means a replay is running, and CanShootBall, placement,
    /// stand-up and the speed-pot clock all check it.
    /// </summary>
    private Shot shot;
    private Rules.ShotResult shotResult;
    private MatchState matchState;
    private InputMethod inputMethod;
    /// <summary>
    /// Set when the aiming preview reports invalid cue parameters. It stays true until
    /// ShotParamAdjusted clears it.
    /// </summary>
    private bool adjustShootParams;
    /// <summary>
    /// Makes the solids-or-stripes announcement happen once per match.
    /// </summary>
    private bool colorAnnounced;
    private bool useAimingSystem;

    /// <summary>
    /// Unity runs Awake before any Start, so the statics are set before Start builds the rules
    /// state below.
    /// </summary>
    void Awake() {
        aimingSystem = (AimingSystem)GetComponentInChildren<AimingSystem>();

        // Initialize static values
        Table.TABLE_LENGTH = tableLength;
        Table.TABLE_WIDTH = tableWidth;
        Table.CORNER_POCKET_WIDTH = cornerPocketWidth;
        Table.SIDE_POCKET_WIDTH = sidePocketWidth;
        Table.RAIL_HEIGHT = railHeight;
        Table.CUE_LENGTH = cueLength;
        TableState.MAX_VELOCITY = maxVelocity; 
        TableState.MIN_THETA = minTheta; 
        TableState.MAX_THETA = maxTheta;
        Ball.BALL_MASS = ballMass;
        Ball.BALL_RADIUS = ballRadius;
    }

    /// <summary>
    /// Start is a coroutine. matchState stays Loading, which keeps Update idle, until the additive
    /// load has finished and every reference below is wired.
    /// </summary>
    System.Collections.IEnumerator Start() {
        matchState = MatchState.Loading;
        
        // Set some global values
        Application.targetFrameRate = 60; // This is a performance-intensive application, so set the max frame rate to the minimum acceptable
        Input.multiTouchEnabled = false; // We don't need multi touch, it adds some delay to the input events
		Input.simulateMouseWithTouches = false; // This can sometimes cause issues if the mouse is used
		Time.timeScale = 1f;

        // Get game config
        useAimingSystem = GameManager.useAimingSystem;
        gameMode = GameManager.gameMode;
        gameType = GameManager.gameType;

        // Create balls
        GameObject[] selectedBalls = null;
        switch (gameType) {
            case Rules.GameType.GT_EIGHTBALL: selectedBalls = balls8Ball; break;
            case Rules.GameType.GT_NINEBALL: selectedBalls = balls9Ball; break;
            case Rules.GameType.GT_SNOOKER: selectedBalls = ballsSnooker; break;
            case Rules.GameType.GT_TRICKSHOTS: selectedBalls = balls9Ball; break;
            case Rules.GameType.GT_FREESHOTS: selectedBalls = ballsFreeShots; break;
            case Rules.GameType.GT_SPEEDPOT: selectedBalls = ballsSpeedPot; break;
        }
        // Only the selected set is activated and initialized; the other sets keep whatever active
        // state the scene gives them.
        balls = new Transform[selectedBalls.Length];
        for(int i=0, n=selectedBalls.Length; i<n; i++) {
            GameObject ballObject = selectedBalls[i];
            ballObject.SetActive(true);
            BallController ballController = ballObject.GetComponent<BallController>();
            ballController.Initialize(this);
            balls[i] = ballObject.transform;
        }

        // Wait for level to load
        yield return Application.LoadLevelAdditiveAsync("LevelShared");
        AudioListener audioListener = GetComponent<AudioListener>();
        Destroy(audioListener);
        navigationManager = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
        notificationUI = GameObject.Find("CanvasNotification").GetComponent<NotificationUI>();
        GameObject cueObject = GameObject.Find("Cue");
        cueController = cueObject.GetComponent<CueController>();
        aiAgent = cueObject.GetComponent<PoolAI.AIAgent>();
        // The cue ball's Animator receives the Up and Down triggers when ball placement starts and
        // ends.
        cueBallAnimator = balls[0].GetComponent<Animator>();
        if(useAimingSystem)
            aimingSystem.Initialize();

        // Setup game
        switch (gameType) {
            // The rules state must exist before ShowControlUI below, which asks it whose turn it
            // is, and before the cue-ball position is read for gameShot. Trick shots also take
            // their layout from GameManager.trickShotData.
            case Rules.GameType.GT_EIGHTBALL: gameState = new Rules.GameStateEightBall(false, 0.0, 0.0); break;
            case Rules.GameType.GT_NINEBALL: gameState = new Rules.GameStateNineBall(0.0, 0.0); break;
            case Rules.GameType.GT_SNOOKER: gameState = new Rules.GameStateSnooker(0.0, 0.0); break;
            case Rules.GameType.GT_TRICKSHOTS: gameState = new Rules.GameStateTrickShots(GameManager.trickShotData, 0.0, 0.0); break;
            case Rules.GameType.GT_FREESHOTS: gameState = new Rules.GameStateFreeShots(0.0, 0.0); break;
            case Rules.GameType.GT_SPEEDPOT: gameState = new Rules.GameStateSpeedPot(0.0, 0.0); break;
        }
        ShowGameTypeUI();

        // Activate AI
        if(gameMode == Rules.GameMode.HotSeat) {
            // Only HotSeat mode initializes the AI agent. ManageAI then switches it on whenever it
            // is not player 1's turn.
            aiAgent.Initialize(this, (PoolAI.AIDifficulty)GameManager.computerDifficulty);
        }

        // Start with touch controls and show controls UI
        inputMethod = InputMethod.Touch;
        ShowControlUI();

        // Random orientation for ball rotation
        for (int i = 1; i < balls.Length; i++) {
            // The loop starts at 1, so the cue ball at index 0 keeps its orientation.
            Transform ball = balls[i];
            ball.transform.eulerAngles = new Vector3(Random.value * 360.0f, Random.value * 360.0f, Random.value * 360.0f);
        }

        // Initialize shot
        Point cueBallPos = gameState.tableState().getBall(Ball.Type.CUE).getPos();
        // gameShot starts at the rules' cue-ball position with no called ball or pocket;
        // PlaceCueBall keeps cue_x and cue_y in step afterwards.
        gameShot = new Rules.GameShot();
        gameShot.cue_x = cueBallPos.x;
        gameShot.cue_y = cueBallPos.y;
        gameShot.ball = Ball.Type.UNKNOWN_ID;
        gameShot.pocket = Table.Pocket.UNKNOWN_POCKET;

        // Start the game
        matchState = MatchState.Playing;

        // Show interstitial Ad
        if(GameManager.gamesCompleted > 0 && GameManager.gamesCompleted % 3 == 0) {
            // The ad is preloaded when the completed-game count is a positive multiple of three,
            // such as 3, 6 or 9. Win checks the same condition before showing it.
            AdMobManager.LoadInterstitialAd();
        }
    }

    void Update() {
        // Won, Loading and Paused freeze all per-frame work, the pause keys included. Within this
        // class, a paused match resumes only through a direct call to the public
        // ControlStatePauseResume.
        if(matchState == MatchState.Won || matchState == MatchState.Loading || matchState == MatchState.Paused) {
            return;
        }

        // The first key or mouse press swaps the touch controls for the key-and-mouse help.
        if (inputMethod == InputMethod.Touch && Input.anyKeyDown && !IsShotReplaying()) {
            // The switch waits while a shot replays, so a key pressed mid-shot does not close the
            // current dialog.
            inputMethod = InputMethod.KeyAndMouse;
            navigationManager.CloseCurrentDialog();
            ShowControlUI();
        }

        // Handle user input
        if (Input.GetKeyDown(keyTogglePause) || 
            Input.GetKeyDown(KeyCode.Escape) || 
            Input.GetKeyDown(KeyCode.F10)) 
        {
            ControlStatePauseResume();
        }

        // True during the second player's turn in HotSeat mode, which ManageAI hands to the AI
        // agent; the human cannot place the ball or stand up for it then.
        bool blockInputKeys = gameMode == Rules.GameMode.HotSeat && !gameState.isPlayer1();

        if (Input.GetKeyDown(keyPlaceBall) && !blockInputKeys) {
            ControlStatePlaceBall();
        }
        if (Input.GetKeyDown(keyStandUp) && !blockInputKeys) {
            ControlStateStandUp();
        }
        
        // Order matters: the AI is toggled before this frame's preview, and ReplayShot advances
        // the physics before UpdateActiveBalls copies positions into the transforms.
        ManageAI();
        ManageAimingSystem();
        ReplayShot(Time.deltaTime);
        UpdateActiveBalls();
        AnnounceColor();
        UpdateSpeedPotTime();
    }

    /// <summary>
    /// The parameters are stored in gameShot, which both the per-frame aiming preview and
    /// CalculateShot read.
    /// </summary>
    public void SetShotParams(ShotParams sp) {
        gameShot.shotParams = sp;
    }

    public ShotParams GetShotParams() {
        return gameShot.shotParams;
    }

    /// <summary>
    /// Moves the cue ball by ballOffset, turned by angleDeg through Point.Rotate with its cosine
    /// and sine, then added to the current position. The move is checked against the legal area for
    /// the game and turn, clamped for snooker, and rejected if it overlaps another ball.
    /// </summary>
    public void PlaceCueBall(Point ballOffset, float angleDeg) {
        // Try to calculate a feasible ball position based on offset and angle
        TableState tableState = gameState.tableState();
        Table table = tableState.getTable();
        Ball cueBall = tableState.getBall(Ball.Type.CUE);
        Point initialBallPos = cueBall.getPos();

        double lAngle = Utils.ToRadians(angleDeg);

        ballOffset = ballOffset.Rotate(System.Math.Cos(lAngle), System.Math.Sin(lAngle));
        Point newBallPos = initialBallPos + ballOffset;

        // Check if the position is on the table's surface
        double epsilon = 2.0 * Ball.BALL_RADIUS; // Allow a bit of error to avoid body overlap
        // The legal box keeps the ball centre two radii from each cushion. Along y, the lower
        // bound depends on the game and the turn type.
        double minTableX = epsilon;
        double maxTableX = table.getWidth() - epsilon;
        double minTableY;
        double maxTableY = table.getLength() - epsilon;

        Rules.TurnType currentTurnType = GetTurnType();
        Rules.GameType currentGameType = GetGameType();

        // Snooker has special rules
        if(currentGameType == Rules.GameType.GT_SNOOKER) {
            // Free positioning anywhere behind the D
            minTableY = table.getLength() - 0.7366;
        }
        else if(currentTurnType == Rules.TurnType.TT_BREAK || currentTurnType == Rules.TurnType.TT_BEHIND_LINE) {
            // Reposition after a foul
            minTableY = table.getHeadString();
        }
        else {
            // On other turns, the whole bed inside the same margin is allowed.
            minTableY = epsilon;
        }

        // The bounds are strict, so a centre exactly on a limit counts as outside.
        bool xOK = newBallPos.x > minTableX && newBallPos.x < maxTableX;
        bool yOK = newBallPos.y > minTableY && newBallPos.y < maxTableY;
        
        // The move is dropped only when both axes fail. If just one fails, the ball still slides
        // along the other, which lets a drag glide along an edge.
        if (!xOK && !yOK) {
            return;
        }

        // The ball is pulled back to within 0.3 of the D centre in the same direction; a point 0.5
        // to the side ends 0.3 to the side. This runs before the per-axis fallback, which still
        // uses xOK and yOK from the unclamped point.
        if(currentGameType == Rules.GameType.GT_SNOOKER) {
            // Clamp the position if it's too far away from the D center
            Vector3 center = new Vector3((float)table.getWidth() / 2.0f, 0.0f, (float)table.getLength() - 0.7366f);
            Vector3 ballPos = new Vector3((float)newBallPos.x, 0.0f, (float)newBallPos.y);
            Vector3 ray = Vector3.ClampMagnitude(ballPos - center, 0.3f);
            ballPos = center + ray;
            newBallPos.x = ballPos.x;
            newBallPos.y = ballPos.z;
        }
        // Each failing axis keeps its old coordinate. With the cue ball at (0.5, 1.8) and a target
        // of (0.6, 9.0) whose y is past maxTableY, the result is (0.6, 1.8).
        newBallPos = new Point(xOK ? newBallPos.x : initialBallPos.x, yOK ? newBallPos.y : initialBallPos.y);

        // Check if a ball is overlapping, at the position after the snooker clamp and the per-axis
        // fallback
        foreach (Ball ball in tableState.getBalls())
        {
            // An overlap with any other ball cancels the whole move, leaving the cue ball and
            // gameShot unchanged.
            if (ball != cueBall && ball.overlaps(newBallPos, 1E-11)) {
                return;
            }
        }

        // Move the ball
        cueBall.setPos(newBallPos);
        // gameShot takes the position read back from the ball, not newBallPos itself.
        Point pos = cueBall.getPos();
        gameShot.cue_x = pos.x;
        gameShot.cue_y = pos.y;

        // Check if the line of the shot is good
        if(useAimingSystem)
            aimingSystem.CueBallPosChanged();
    }

    /// <summary>
    /// The four corner pockets in SW, NW, NE, SE order; a new array is built on each call.
    /// </summary>
    public Transform[] GetCornerPockets() {
        return new Transform[] { pocketSW, pocketNW, pocketNE, pocketSE };
    }

    public Transform[] GetNorthPockets() {
        return new Transform[] { pocketNW, pocketNE };
    }

    public Transform[] GetSouthPockets() {
        return new Transform[] { pocketSW, pocketSE };
    }

    /// <summary>
    /// Outside a replay, the preview is traced every frame on gameState.tempState() rather than the
    /// live table state, using the current shot parameters.
    /// </summary>
    void ManageAimingSystem() {
        if(IsShotReplaying() || !useAimingSystem) {
            return;
        }

        TableState tempTableState = gameState.tempState();
        try {
            aimingSystem.CalculateTrack(tempTableState, gameShot.shotParams);
        }
        catch (BadShotException bse) {
            // Reduce the speed of the cue stick
            if (bse.getType() == BadShotException.BadShotType.INVALID_CUE_PARAMS)
                adjustShootParams = true;
        }
    }

    /// <summary>
    /// Only one shot can exist at a time. The field is set by StartReplay and cleared by StopShot
    /// once the rules have the shot.
    /// </summary>
    public bool CanShootBall() {
        return (shot == null);
    }

    /// <summary>
    /// Has the rules simulate gameShot and returns the resulting Shot without starting it; the
    /// caller must pass it to StartReplay, which sets the lock. Null is returned while a shot
    /// replays, when the rules report SR_SHOT_IMPOSSIBLE, or when any exception is thrown.
    /// </summary>
    public Shot CalculateShot() {
        if (!CanShootBall()) {
            return null;
        }

        // Save ball rotations
        ballRotations = new System.Collections.Generic.List<Vector3>(balls.Length);
        foreach (Transform ball in balls) {
            ballRotations.Add(ball.eulerAngles);
        }

        // Start to calculate the shot
        try {
            // This local Shot shadows the gameShot field: the field is the input, and executeShot
            // fills the local through ref.
            Shot gameShot = null;
            // shotResult is stored in the field even when the shot turns out impossible.
            shotResult = gameState.executeShot(this.gameShot, ref gameShot);
            if (shotResult == Rules.ShotResult.SR_SHOT_IMPOSSIBLE) {
                return null;
            }

            // The preview is hidden and the dialog closed only when simulation succeeded.
            if(useAimingSystem)
                aimingSystem.Hide();

            navigationManager.CloseCurrentDialog();

            return gameShot;
        }
        catch (System.Exception) {
            return null; 
        }
    }

    /// <summary>
    /// Together with ShotParamAdjusted, this forms a request flag: it reads true until that method
    /// is called.
    /// </summary>
    public bool NeedShotParamAdjustment() {
        return adjustShootParams;
    }

    public void ShotParamAdjusted() {
        adjustShootParams = false;
    }

    /// <summary>
    /// From the next Update on, ReplayShot steps this shot, and every shot-gated method waits until
    /// StopShot clears it.
    /// </summary>
    public void StartReplay(Shot shot) {
        this.shot = shot;
    }

    public bool IsShotReplaying() {
        return (shot != null);
    }

    /// <summary>
    /// Advances the stored shot one frame on the live table state, reacts to the events that frame
    /// produced, and finishes the shot once its replay is complete. The step passed to replay is
    /// Time.deltaTime.
    /// </summary>
    void ReplayShot(double dt) {
        if (!IsShotReplaying()) {
            return;
        }

        try {
            TableState tableSnapshot = gameState.tableState();
            System.Collections.Generic.List<Event> eventsInFrame = shot.replay(tableSnapshot, Time.deltaTime);
            HandleReplayEvents(eventsInFrame);
            // StopShot runs in the same frame as the last replay step, after that step's events
            // were handled.
            if (shot.isReplayed())
            {
                StopShot();
            }
        }
        catch (System.Exception) {
            // A shot that fails is dropped, so it is not retried every frame and the next one can
            // be taken.
            shot = null;
        }
    }

    /// <summary>
    /// Ends a shot: the rules score its events, the resulting turn type picks the table and UI
    /// follow-up, and beforeNextShot receives the chosen decision. With manageGameState false, as
    /// when the speed-pot clock runs out, both rule calls are skipped and only the follow-up runs.
    /// </summary>
    void StopShot(bool manageGameState = true) {
        if (manageGameState) {
            // GetTurnType below is read after processShot, so it sees the rules state after this
            // shot.
            gameState.processShot(shot.getEventList(), gameShot);
        }
        // Clearing the shot re-enables CanShootBall and stops ReplayShot. It comes before the
        // placement below, which does nothing while a shot replays.
        shot = null;

        // Stays DEC_NO_DECISION unless the re-rack or push-out cases below change it.
        Rules.Decision nextDecision = Rules.Decision.DEC_NO_DECISION;
        // This is the cue ball's transform; ball-in-hand, behind-line and break turns zero its
        // rotation.
        Transform cueBallTransform = balls[0];
        Rules.TurnType nextShotTurnType = GetTurnType();

        switch (nextShotTurnType) {
            case Rules.TurnType.TT_NORMAL: {
                // Normal turns run only per-game bookkeeping: the speed-pot bonus message or
                // respotting snooker colours.
                if(gameType == Rules.GameType.GT_SPEEDPOT) {
                    UpdateBonusTime();
                }
                else if(gameType == Rules.GameType.GT_SNOOKER) {
                    RespotSnookerBalls();
                }
                break;
            }
            case Rules.TurnType.TT_BALL_IN_HAND: {
                // RepositionBall drops the cue ball on a random free spot and toggles placement
                // mode. In 9-ball, SpotBall then restores the nine's view, which covers only its
                // animation and active state.
                cueBallTransform.eulerAngles = Vector3.zero;
                RepositionBall();
                
                if(gameType == Rules.GameType.GT_NINEBALL) {
                    notificationUI.ShowNotification(LocalizationManager.instance.Get("GameBallInHand", TextFormatting.Normal));
                    SpotBall(Ball.Type.NINE);
                }
                else if(gameType == Rules.GameType.GT_SPEEDPOT) {
                    UpdateBonusTime();
                }
                else {
                    notificationUI.ShowNotification(LocalizationManager.instance.Get("GameBallInHand", TextFormatting.Normal));
                }

                break;
            }
            // For this turn type, RepositionBall puts the cue ball on the snooker cue spot, or on
            // the centre of the head string in other games.
            case Rules.TurnType.TT_BEHIND_LINE: {
                cueBallTransform.eulerAngles = Vector3.zero;
                RepositionBall();

                if(gameType == Rules.GameType.GT_SNOOKER) {
                    RespotSnookerBalls();
                    notificationUI.ShowNotification(LocalizationManager.instance.Get("GameIllegalShot", TextFormatting.Normal));
                }
                else {
                    notificationUI.ShowNotification(LocalizationManager.instance.Get("GameIllegalBreak", TextFormatting.Normal));
                }

                break;
            }
            case Rules.TurnType.TT_BREAK: {
                cueBallTransform.eulerAngles = Vector3.zero;
                break;
            }
            // The Win coroutine sets matchState to Won at once, so Update stops; the message
            // chosen below names the outcome. In HotSeat mode, player 2 is labelled as the
            // computer.
            case Rules.TurnType.TT_WIN: {
                StartCoroutine(Win());

                if (gameMode == Rules.GameMode.Practice) {
                    if(gameType == Rules.GameType.GT_SPEEDPOT) {
                        // Practice speed pot reports a loss if the clock ran out and a win
                        // otherwise. Trick shots report the limit as exceeded when shots ran out
                        // with balls left.
                        Rules.GameStateSpeedPot gameSpeedPot = gameState as Rules.GameStateSpeedPot;
                        notificationUI.ShowNotification(gameSpeedPot.isLost() ? 
                            LocalizationManager.instance.Get("GameLost", TextFormatting.Normal) : 
                            LocalizationManager.instance.Get("GameWon", TextFormatting.Normal));
                    }
                    else if(gameType == Rules.GameType.GT_TRICKSHOTS) {
                        Rules.GameStateTrickShots gameTrickShots = gameState as Rules.GameStateTrickShots;
                        bool lost = gameTrickShots.outOfShots() && !gameTrickShots.allPocketed();
                        notificationUI.ShowNotification(lost ? 
                            LocalizationManager.instance.Get("GameLimitExceeded", TextFormatting.Normal) : 
                            LocalizationManager.instance.Get("GameWon", TextFormatting.Normal));
                    }
                    else {
                        notificationUI.ShowNotification(LocalizationManager.instance.Get("GameWon", TextFormatting.Normal));
                    }                    
                }
                else if(gameType == Rules.GameType.GT_SNOOKER) {
                    Rules.GameStateSnooker gameSnooker = gameState as Rules.GameStateSnooker;

                    // The snooker winner is decided by score, and equal scores are shown as a
                    // draw.
                    if(gameSnooker.score1 > gameSnooker.score2) {
                        notificationUI.ShowNotification(string.Format("{0}: {1}", LocalizationManager.instance.Get("GameWinner", TextFormatting.Normal), LocalizationManager.instance.Get("GamePlayer", TextFormatting.Normal) + " 1"));
                    }
                    else if(gameSnooker.score2 > gameSnooker.score1) {
                        notificationUI.ShowNotification(string.Format("{0}: {1}", LocalizationManager.instance.Get("GameWinner", TextFormatting.Normal), gameMode == Rules.GameMode.HotSeat ? LocalizationManager.instance.Get("GameComputer", TextFormatting.Normal) : LocalizationManager.instance.Get("GamePlayer", TextFormatting.Normal) + " 2"));
                    }
                    else {
                        notificationUI.ShowNotification(LocalizationManager.instance.Get("GameDraw", TextFormatting.Normal));
                    }
                    
                }
                else {
                    // Other games name whichever side isPlayer1 reports after the final shot.
                    notificationUI.ShowNotification(string.Format("{0}: {1}", LocalizationManager.instance.Get("GameWinner", TextFormatting.Normal), 
                        gameState.isPlayer1() ? LocalizationManager.instance.Get("GamePlayer", TextFormatting.Normal) + " 1" : gameMode == Rules.GameMode.HotSeat ? LocalizationManager.instance.Get("GameComputer", TextFormatting.Normal) : LocalizationManager.instance.Get("GamePlayer", TextFormatting.Normal) + " 2"));
                }

                break;
            }
            // Both 8-ball break outcomes re-rack. The decision becomes DEC_RERACK,
            // ControlStatePlaceBall toggles placement, and ResetBalls revives every ball object
            // with the orientations saved in CalculateShot.
            case Rules.TurnType.TT_EIGHTBALL_FOUL_ON_BREAK:
            case Rules.TurnType.TT_EIGHTBALL_8BALL_POCKETED_ON_BREAK: {
                nextDecision = Rules.Decision.DEC_RERACK;
                ControlStatePlaceBall();
                ResetBalls();
                notificationUI.ShowNotification(nextShotTurnType == Rules.TurnType.TT_EIGHTBALL_FOUL_ON_BREAK ? 
                    LocalizationManager.instance.Get("GameFoul", TextFormatting.Normal) : 
                    LocalizationManager.instance.Get("GamePocketed", TextFormatting.Normal));

                break;
            }
            case Rules.TurnType.TT_NINEBALL_FIRST_SHOT: {
                nextDecision = Rules.Decision.DEC_NO_DECISION;
                break;
            }
            // A push out passes DEC_KEEP_SHOOTING to beforeNextShot.
            case Rules.TurnType.TT_NINEBALL_PUSH_OUT: {
                nextDecision = Rules.Decision.DEC_KEEP_SHOOTING;
                SpotBall(Ball.Type.NINE); // a nine potted on the push out stands on its spot again
                break;
            }
        }

        // beforeNextShot sets up the next turn, and its result overwrites shotResult.
        if (manageGameState) {
            gameShot.decision = nextDecision;
            shotResult = gameState.beforeNextShot(gameShot);
        }

        if(useAimingSystem)
            aimingSystem.Show();

        balls[0].rotation = Quaternion.identity; // Remove the strange offset value of the rotation

        // After a win, no cue preparation or control dialog is shown; the Win coroutine opens its
        // own dialog.
        if (nextShotTurnType != Rules.TurnType.TT_WIN)
        {
            cueController.PrepareNextShot();
            ShowControlUI();
        }
    }

    /// <summary>
    /// Cue strikes and ball and rail collisions make sounds, pocket events start the drop
    /// animation, and all other event types are ignored.
    /// </summary>
    void HandleReplayEvents(System.Collections.Generic.List<Event> eventsInFrame) {
        foreach (Event e in eventsInFrame) {
            switch (e.getType()) {
                case Event.Type.NO_EVENT: {
                    break;
                }
                case Event.Type.STATE_CHANGE: {
                    break;
                }
                case Event.Type.BALL_COLLISION: {
                    HandleCollisionEvent(e);
                    break;
                }
                case Event.Type.RAIL_COLLISION: {
                    HandleCollisionEvent(e);
                    break;
                }
                case Event.Type.POCKETED: {
                    HandlePocketedEvent(e as PocketedEvent);
                    break;
                }
                case Event.Type.CUE_STRIKE: {
                    HandleCollisionEvent(e);
                    break;
                }
                case Event.Type.MISCUE: {
                    break;
                }
                case Event.Type.UNKNOWN_EVENT: {
                    break;
                }
            }
        }
    }

    public enum CollisionType {
        CueWithBall,
        BallWithBall,
        BallWithTable
    }

    public enum CollisionStrength {
        Weak,
        Normal,
        Hard
    }

    /// <summary>
    /// Sorts an event into cue, ball or rail contact, and into one of three strengths based on the
    /// faster of its two balls. With MAX_VELOCITY at 6 m/s, speeds below 1.9998 are Weak, speeds
    /// above 3.9996 are Hard, and 3.0 is Normal.
    /// </summary>
    private void HandleCollisionEvent(Event e) {
        // Get the type of collision
        CollisionType collType;
        if (e.getType() == Event.Type.CUE_STRIKE) {
            collType = CollisionType.CueWithBall;
        }
        else if (e.getType() == Event.Type.BALL_COLLISION) {
            collType = CollisionType.BallWithBall;
        }
        else {
            // Any other event counts as a table contact; HandleReplayEvents sends only
            // RAIL_COLLISION this way.
            collType = CollisionType.BallWithTable;
        }

        // Get the strength of the collision
        CollisionStrength collStrength;
        
        double velocity = System.Math.Max(e.getBall1Data().getVelocity().Mag(), e.getBall2Data().getVelocity().Mag());
        if (velocity < TableState.MAX_VELOCITY * 0.3333) {
            collStrength = CollisionStrength.Weak;
        }
        else if (velocity > TableState.MAX_VELOCITY * 0.6666) {
            collStrength = CollisionStrength.Hard;
        }
        else
        {
            collStrength = CollisionStrength.Normal;
        }

        // Play SFX
        Transform ball = balls[(int)e.getBall1()];
        BallController ballController = ball.GetComponent<BallController>();
        if (collType == CollisionType.CueWithBall) {
            if(collStrength == CollisionStrength.Weak) {
                ballController.PlaySfx(sfxCueBallWeak[Random.Range(0, sfxCueBallWeak.Length)], 1.0f);
            }
            else if(collStrength == CollisionStrength.Normal) {
                ballController.PlaySfx(sfxCueBallNormal[Random.Range(0, sfxCueBallNormal.Length)], 1.0f);
            }
            else {
                ballController.PlaySfx(sfxCueBallHard[Random.Range(0, sfxCueBallHard.Length)], 1.0f);
            }
        }
        else if (collType == CollisionType.BallWithBall) {
            if(collStrength == CollisionStrength.Weak) {
                ballController.PlaySfx(sfxBallBallWeak[Random.Range(0, sfxBallBallWeak.Length)], 1.0f);
            }
            else if(collStrength == CollisionStrength.Normal) {
                ballController.PlaySfx(sfxBallBallNormal[Random.Range(0, sfxBallBallNormal.Length)], 1.0f);
            }
            else {
                ballController.PlaySfx(sfxBallBallHard[Random.Range(0, sfxBallBallHard.Length)], 1.0f);
            }
        }
        else {
            // Collision with table
            if(collStrength == CollisionStrength.Weak) {
                // Rail hits share one clip pool and scale the volume by strength: 0.3333, 0.6666
                // or 1.0. Cue and ball hits always use 1.0.
                ballController.PlaySfx(sfxBallTable[Random.Range(0, sfxBallTable.Length)], 0.3333f);
            }
            else if(collStrength == CollisionStrength.Normal) {
                ballController.PlaySfx(sfxBallTable[Random.Range(0, sfxBallTable.Length)], 0.6666f);
            }
            else {
                ballController.PlaySfx(sfxBallTable[Random.Range(0, sfxBallTable.Length)], 1.0f);
            }            
        }
    }

    /// <summary>
    /// Hands a pocketed ball's last velocity and spin to its controller to animate the drop. A ball
    /// already animating is left alone, so a repeated pocket event does not restart it. The y and z
    /// components are swapped to match the (x, 0, y) position mapping, and the spin is negated as
    /// in UpdateActiveBalls.
    /// </summary>
    void HandlePocketedEvent(PocketedEvent e) {
        Transform ball = balls[(int)e.getBall1()];
        BallController ballController = ball.GetComponent<BallController>();
        if (ballController.IsAnimating())   {
            return;
        }

        Vector velocity = e.getLastVelocity();
        Vector spin = e.getLastSpin();

        // Ball has pocketed, start animation
        ballController.Activate(new Vector3((float)velocity.x, (float)velocity.z, (float)velocity.y),
                                new Vector3(-(float)spin.x, -(float)spin.z, -(float)spin.y),
                                e.getBall1Data().getState(),
                                e.getBall1Data().getID() == Ball.Type.CUE);
    }    

    /// <summary>
    /// Copies the rules' table state onto the ball transforms every frame. In-play balls take
    /// position (x, 0, y) and turn by their spin in world space. Balls with no data are hidden, and
    /// balls that exist but are not in play are left to their controller.
    /// </summary>
    void UpdateActiveBalls() {
		TableState tableSnapshot = gameState.tableState ();
        
        for (int i = 0; i < balls.Length; i++) {
            // This (Ball.Type)i cast is why balls must follow Ball.Type order.
            Ball ballData = tableSnapshot.getBall((Ball.Type)i);
            Transform ball = balls[i];
            if (ballData != null && ballData.isInPlay()) {
                Vector spin = ballData.getSpin();
                Point pos = ballData.getPos();
					ball.position = new Vector3((float)pos.x, 0.0f, (float)pos.y);
				ball.Rotate(new Vector3(-(float)spin.x, -(float)spin.z, -(float)spin.y), Space.World);
            }
            else if(ballData == null && ball.gameObject.activeSelf) {
                ball.gameObject.SetActive(false);
            }
        }
        
    }

    /// <summary>
    /// Toggles between aiming and ball placement, raising or lowering the cue ball through its
    /// Animator. Any state other than Normal, StandUp included, returns to Normal. Nothing happens
    /// during a replay or when the rules need no positioning.
    /// </summary>
    public void ControlStatePlaceBall() {
        if(IsShotReplaying() || !gameState.positionRequired()) {
            return;
        }

        CueController.ControlState cueControlState = cueController.GetControlState();
        if (cueControlState == CueController.ControlState.Normal) {
            // Move the ball
            cueController.SetControlState(CueController.ControlState.PlaceBall);
            cueBallAnimator.SetTrigger("Up");
        }
        else {
            // Return to normal control
            cueController.SetControlState(CueController.ControlState.Normal);
            cueBallAnimator.SetTrigger("Down");
        }
    }

    /// <summary>
    /// Going up pulls the cue, stands and hides the preview. Leaving any non-Normal state,
    /// PlaceBall included, pushes the cue, goes back and shows the preview.
    /// </summary>
    public void ControlStateStandUp() {
        if (IsShotReplaying()) {
            return;
        }

        CueController.ControlState cueControlState = cueController.GetControlState();
        if (cueControlState == CueController.ControlState.Normal) {
            cueController.SetControlState(CueController.ControlState.StandUp);
            cueController.Pull();
            cueController.StandUp();
            if(useAimingSystem)
                aimingSystem.Hide();
        }
        else {
            cueController.SetControlState(CueController.ControlState.Normal);
            cueController.Push();
            cueController.GetBack();
            if(useAimingSystem)
                aimingSystem.Show();
        }
    }

    /// <summary>
    /// Only Playing and Paused respond; Loading and Won ignore the call.
    /// </summary>
    public void ControlStatePauseResume() {
        if (matchState == MatchState.Playing) {
            Pause();
        }
        else if(matchState == MatchState.Paused) {
            Resume();
        }
    }
    
    /// <summary>
    /// Plays through the caller's AudioSource and does nothing when the SFX volume is zero or less.
    /// Collision mode plays a table clip at power times the volume, for example 0.5 × 0.8 = 0.4;
    /// otherwise a pocket clip plays at the plain volume.
    /// </summary>
    public void PlayPocketSFX(AudioSource audioSource, bool collision = false, float power = 1.0f) {
        float sfxVolume = SoundManager.GetVolumeSFX();
        if(sfxVolume <= 0.0f) {
            return;
        }

        if(collision) {
            audioSource.PlayOneShot(sfxBallTable[Random.Range(0, sfxBallTable.Length)], power * sfxVolume);
        }
        else {
            audioSource.PlayOneShot(sfxPocket[Random.Range(0, sfxPocket.Length)], sfxVolume);
        }
    }

    public Rules.TurnType GetTurnType() {
        return gameState.getTurnType();
    }

    /// <summary>
    /// Puts the cue ball back in the physics state according to the turn type, then toggles
    /// placement mode.
    /// </summary>
    public void RepositionBall() {
        Rules.TurnType t = GetTurnType();
        TableState tableState = gameState.tableState();
        Table table = tableState.getTable();
        Point p = new Point();
        // Ball in hand draws uniform random points inside the two-radius margin and retries until
        // a point overlaps no other ball.
        if (t == Rules.TurnType.TT_BALL_IN_HAND) {
            Ball ball = tableState.getBall(Ball.Type.CUE);
            double epsilon = 2.0 * Ball.BALL_RADIUS; // Allow a bit of error to avoid body overlap
            bool overlap = false;

            do { // Generate new positions until a non-overlap one is found
                p = new Point(Random.Range((float)epsilon, (float)(table.getWidth() - epsilon)), Random.Range((float)epsilon, (float)(table.getLength() - epsilon)));
                foreach (Ball b in tableState.getBalls()) {
                    // overlap is rewritten for each ball, so the break keeps a true result;
                    // without it, a later clear ball would hide an earlier overlap.
                    overlap = b != ball && b.overlaps(p, 1E-11);
                    if(overlap)                        
                        break;
                }
            }
            while(overlap);
        }
        else if(gameType == Rules.GameType.GT_SNOOKER) {
            Rules.GameStateSnooker gameSnooker = gameState as Rules.GameStateSnooker;
            p = gameSnooker.spotPositions[Ball.Type.CUE];
        }
        else {
            // Other games use the middle of the head string.
            p = new Point(table.getWidth() / 2.0, table.getHeadString());
        }
        // spotBall changes only the physics state; the transform follows on the next
        // UpdateActiveBalls.
        gameState.tableState().spotBall(Ball.Type.CUE, p, 0.00005);
        ControlStatePlaceBall();
    }

    /// <summary>
    /// Restores only a ball's view by stopping any running pocket animation and reactivating its
    /// GameObject. The physics position is set elsewhere; for snooker colours, RespotSnookerBalls
    /// does it.
    /// </summary>
    void SpotBall(Ball.Type ballType) {
        GameObject goBall = balls[(int)ballType].gameObject;
        BallController ballController = goBall.GetComponent<BallController>();
        if(ballController.IsAnimating()) {
            ballController.Deactivate();
        }
        
        if(!goBall.activeSelf) {
            goBall.SetActive(true);
        }
    }

    /// <summary>
    /// The clock advances only between shots, so replay time is not counted. When the rules report
    /// a loss, the turn is forced to TT_WIN and StopShot(false) ends the match without scoring a
    /// shot.
    /// </summary>
    void UpdateSpeedPotTime() {
        if(gameType != Rules.GameType.GT_SPEEDPOT || IsShotReplaying()) {
            return;
        }

        Rules.GameStateSpeedPot gameSpeedPot = gameState as Rules.GameStateSpeedPot;
        gameSpeedPot.update(Time.deltaTime);
        if(gameSpeedPot.isLost()) {
            gameSpeedPot.setTurnType(Rules.TurnType.TT_WIN);
            StopShot(false);
        }
    }

    /// <summary>
    /// Shows the time change since the last message, then resets the count so each change appears
    /// once. Two balls with a timeBonus of 5 read +10; a count of -1 reads -5, because only
    /// positive counts get the plus sign.
    /// </summary>
    void UpdateBonusTime() {
        Rules.GameStateSpeedPot gameSpeedPot = gameState as Rules.GameStateSpeedPot;
        if(gameSpeedPot.pocketedBalls != 0) {
            notificationUI.ShowNotification(string.Format("{0}{1} {2}", gameSpeedPot.pocketedBalls > 0 ? "+" : string.Empty, gameSpeedPot.pocketedBalls * gameSpeedPot.timeBonus, LocalizationManager.instance.Get("GameSeconds", TextFormatting.Normal)));
            gameSpeedPot.pocketedBalls = 0;
        }
    }

    /// <summary>
    /// While reds remain, pocketed colours from YELLOW to BLACK go back to their spots. The loop
    /// relies on those Ball.Type values being consecutive, and it does nothing once no reds are in
    /// play.
    /// </summary>
    void RespotSnookerBalls() {
        Rules.GameStateSnooker gameSnooker = gameState as Rules.GameStateSnooker;
        if(!gameSnooker.hasRedsInPlay) {
            return;
        }

        TableState tableSnapshot = gameSnooker.tableState();
        for(int i=(int)Ball.Type.YELLOW; i<=(int)Ball.Type.BLACK; i++) {
            Ball.Type ballType = (Ball.Type)i;
            Ball ball = tableSnapshot.getBall(ballType);
            if(ball.isPocketed()) {
                Point spot = gameSnooker.spotPositions[ballType];
                // If spotBall throws, the ball is set stationary on its spot and fixOverlap
                // resolves any clash.
                try {
                    tableSnapshot.spotBall(ballType, spot, 0.00005);
                }
                catch(System.Exception) {
                    tableSnapshot.setBall(ballType, Ball.State.STATIONARY, spot);
                    tableSnapshot.fixOverlap();
                }
                SpotBall(ballType);
            }
        }
    }

    /// <summary>
    /// Used on re-rack: stops every pocket animation, reactivates all ball objects, and restores by
    /// index the orientations saved by CalculateShot.
    /// </summary>
    void ResetBalls() {
        for (int i = 0; i < balls.Length; i++) {
            GameObject b = balls[i].gameObject;
            BallController ballController = b.GetComponent<BallController>();
            ballController.Deactivate();
            if (!b.gameObject.activeSelf) {
                b.gameObject.SetActive(true);
            }
            b.transform.eulerAngles = ballRotations[i];
        }
    }

    public Rules.GameState GetGameState() {
        return gameState;
    }

    public Rules.GameType GetGameType() {
        return gameType;
    }

    public Rules.GameMode GetGameMode() {
        return gameMode;
    }

    public MatchState GetMatchState() {
        return matchState;
    }

    /// <summary>
    /// Freezes the match at once and waits one second of scaled time. It then shows the ad if due,
    /// stores the completed-game count plus one, stands the player up, and opens either the rating
    /// dialog or the win dialog.
    /// </summary>
    private System.Collections.IEnumerator Win() {
        matchState = MatchState.Won;

        yield return new WaitForSeconds(1);

        // Show interstitial ad
        if(GameManager.gamesCompleted > 0 && GameManager.gamesCompleted % 3 == 0) {
            AdMobManager.ShowInterstitialAd();
        }

        // Save analytics
        StorageManager.SetGamesCompleted(GameManager.gamesCompleted + 1);
        StorageManager.Save();
        
        // Show win screen
        cueController.Won();
        // ControlStateStandUp toggles, so the resulting view depends on the cue state at this
        // moment.
        ControlStateStandUp();
        navigationManager.GoBack();
        navigationManager.CloseCurrentDialog();
        // The rating dialog appears when the completed-game count is a positive multiple of five,
        // such as 5 or 10, until the player has rated. Otherwise PauseWinUI opens with false,
        // whereas Pause passes true.
        if(!GameManager.rated && GameManager.gamesCompleted > 0 && GameManager.gamesCompleted % 5 == 0) {
            navigationManager.ShowDialog(RateAndReviewUI.ID);
        }
        else {
            navigationManager.ShowDialog(PauseWinUI.ID, false);
        }
    }

    /// <summary>
    /// Replaces the current screens with PauseWinUI and sets timeScale to 0, which stops
    /// deltaTime-driven motion and scaled waits.
    /// </summary>
    void Pause() {
        navigationManager.GoBack();
        navigationManager.CloseCurrentDialog();
        navigationManager.ShowDialog(PauseWinUI.ID, true);
        matchState = MatchState.Paused;
        Time.timeScale = 0.0f;
    }

    /// <summary>
    /// Restores timeScale first, then rebuilds the game-type and control screens that Pause closed.
    /// </summary>
    void Resume() {
        Time.timeScale = 1.0f;
        navigationManager.CloseCurrentDialog();
        ShowGameTypeUI();
        ShowControlUI();
        matchState = MatchState.Playing;
    }

    /// <summary>
    /// Maps each game type to its screen; this is called at start and on resume.
    /// </summary>
    void ShowGameTypeUI() {
        switch(gameType) {
            case Rules.GameType.GT_EIGHTBALL: navigationManager.Navigate(GameTypeUI8BallPool.ID); break;
            case Rules.GameType.GT_NINEBALL: navigationManager.Navigate(GameTypeUI9BallPool.ID); break;
            case Rules.GameType.GT_SNOOKER: navigationManager.Navigate(GameTypeUISnooker.ID); break;
            case Rules.GameType.GT_TRICKSHOTS: navigationManager.Navigate(GameTypeUITrickShots.ID); break;
            case Rules.GameType.GT_FREESHOTS: navigationManager.Navigate(GameTypeUIFreeShots.ID); break;
            case Rules.GameType.GT_SPEEDPOT: navigationManager.Navigate(GameTypeUISpeedPot.ID); break;
        }
    }

    /// <summary>
    /// The second ShowDialog argument says whether the AI side is to play in HotSeat mode.
    /// </summary>
    void ShowControlUI() {
        bool blockInputKeys = gameMode == Rules.GameMode.HotSeat && !gameState.isPlayer1();

        switch(inputMethod) {
            case InputMethod.Touch: navigationManager.ShowDialog(InputMethodUITouch.ID, blockInputKeys); break;
            case InputMethod.KeyAndMouse: navigationManager.ShowDialog(InputMethodUIKeyAndMouse.ID, blockInputKeys); break;
        }
    }

    /// <summary>
    /// Checked every frame, so the agent is active exactly while it is not player 1's turn,
    /// starting and stopping as turns change.
    /// </summary>
    void ManageAI() {
        if (gameMode != Rules.GameMode.HotSeat) {
            return;
        }

        if (!gameState.isPlayer1() && !aiAgent.IsActive()) {
            aiAgent.Activate();
        }
        else if (gameState.isPlayer1() && aiAgent.IsActive()) {
            aiAgent.Deactivate();
        }
    }

    /// <summary>
    /// Once the rules report the table is no longer open and no shot replays, names the side whose
    /// turn it is and whether it plays solids or stripes. colorAnnounced then stops repeats for the
    /// rest of the match.
    /// </summary>
    void AnnounceColor() {
        if (colorAnnounced || gameState.isOpenTable() || IsShotReplaying()) {
            return;
        }

        notificationUI.ShowNotification(string.Format("{0}: {1}", gameState.isPlayer1() ?
                    LocalizationManager.instance.Get("GamePlayer", TextFormatting.Normal) + " 1" : gameMode == Rules.GameMode.HotSeat ? LocalizationManager.instance.Get("GameComputer", TextFormatting.Normal) : LocalizationManager.instance.Get("GamePlayer", TextFormatting.Normal) + " 2", gameState.playingSolids() ? LocalizationManager.instance.Get("GameSolids", TextFormatting.Normal) : LocalizationManager.instance.Get("GameStripes", TextFormatting.Normal)));
        colorAnnounced = true;
    }
}

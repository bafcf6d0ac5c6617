/*
 * Draws the keyboard and mouse help overlay. Each frame it reads the cue's control state and the
 * game state, relabels the stand-up, move-ball and take-shot hints, and shifts the stand-up and
 * spin panels left when the cue ball must be placed. Each hint panel is shown only in the states
 * it belongs to. The help key toggles every hint, and an aiTurn flag passed on navigation hides
 * them. Awake finds its references by object name, so objects named PoolManager and Cue must
 * exist.
 */
using Pool;
using UnityEngine;
using UnityEngine.UI;

public class InputMethodUIKeyAndMouse : NavigationElement
{
    public static readonly string ID = "CanvasKeyAndMouse";

    public GameObject panelCueOffset;
    public GameObject panelToggleHelp;
    public GameObject panelAddSpin;
    public GameObject panelStandUp;
    public GameObject panelMoveBall;
    public GameObject panelTakeShot;
    public GameObject panelAimCue;
    public Text textStandUp;
    public Text textMoveBall;
    public Text textTakeShot;

    private bool showHelp = true;
    private PoolManager poolManager;
    private RectTransform rectStandUp;
    private RectTransform rectAddSpin;
    private CueController cueController;
    private bool aiTurn;

    public override void OnNavigatedTo(params object[] args)
    {
        base.OnNavigatedTo(args);
        // Only a call with exactly one argument, a bool, updates aiTurn; any other call keeps the
        // previous value.
        if (args != null && args.Length == 1)
        {
            aiTurn = (bool)args[0];
        }
    }

    private void Awake()
    {
        poolManager = GameObject.Find("PoolManager").GetComponent<PoolManager>();
        cueController = GameObject.Find("Cue").GetComponent<CueController>();
        rectStandUp = panelStandUp.GetComponent<RectTransform>();
        rectAddSpin = panelAddSpin.GetComponent<RectTransform>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(poolManager.keyToggleHelp))
        {
            showHelp = !showHelp;
        }
        CueController.ControlState cueControlState =
            cueController.GetControlState();
        Rules.GameState gameState = poolManager.GetGameState();
        switch (cueControlState)
        {
            case CueController.ControlState.Normal:
                textStandUp.text = LocalizationManager.instance.Get(
                    "GameStandUp", TextFormatting.Normal);
                textMoveBall.text = LocalizationManager.instance.Get(
                    "GameMoveBall", TextFormatting.Normal);
                textTakeShot.text = LocalizationManager.instance.Get(
                    "GameTakeShot", TextFormatting.Normal);
                // When ball placement is required the move-ball hint needs a slot, so stand-up and
                // spin shift 160 units further left: to -560 and -720 instead of -400 and -560.
                if (gameState.positionRequired())
                {
                    rectStandUp.anchoredPosition = new Vector2(-560.0f, rectStandUp.anchoredPosition.y);
                    rectAddSpin.anchoredPosition = new Vector2(-720.0f, rectAddSpin.anchoredPosition.y);
                }
                else
                {
                    rectStandUp.anchoredPosition = new Vector2(-400.0f, rectStandUp.anchoredPosition.y);
                    rectAddSpin.anchoredPosition = new Vector2(-560.0f, rectAddSpin.anchoredPosition.y);
                }
                break;
            // In placement mode the labels shift by one: the move-ball panel reads place ball and
            // the take-shot panel reads move ball. Positions stay as they were last set.
            case CueController.ControlState.PlaceBall:
                textMoveBall.text = LocalizationManager.instance.Get(
                    "GamePlaceBall", TextFormatting.Normal);
                textTakeShot.text = LocalizationManager.instance.Get(
                    "GameMoveBall", TextFormatting.Normal);
                break;
            // Standing up relabels the stand-up hint as get back and moves it to -80. In this
            // state only it and the toggle-help panel are shown.
            case CueController.ControlState.StandUp:
                textStandUp.text = LocalizationManager.instance.Get(
                    "GameGetBack", TextFormatting.Normal);
                rectStandUp.anchoredPosition = new Vector2(-80.0f, rectStandUp.anchoredPosition.y);
                break;
            // Other control states keep the labels and positions set in an earlier frame.
            default:
                break;
        }
        // Every panel needs showHelp and no AI turn. Cue offset and spin show only in Normal;
        // take-shot and aim show in Normal or PlaceBall. Move-ball also needs positionRequired,
        // and stand-up shows in Normal or StandUp.
        panelCueOffset.SetActive(showHelp && !aiTurn &&
            cueControlState == CueController.ControlState.Normal);
        panelToggleHelp.SetActive(showHelp && !aiTurn);
        panelAddSpin.SetActive(showHelp && !aiTurn &&
            cueControlState == CueController.ControlState.Normal);
        panelTakeShot.SetActive(showHelp && !aiTurn &&
            (cueControlState == CueController.ControlState.Normal ||
             cueControlState == CueController.ControlState.PlaceBall));
        panelAimCue.SetActive(showHelp && !aiTurn &&
            (cueControlState == CueController.ControlState.Normal ||
             cueControlState == CueController.ControlState.PlaceBall));
        panelMoveBall.SetActive(gameState.positionRequired() && !aiTurn && showHelp &&
            (cueControlState == CueController.ControlState.Normal ||
             cueControlState == CueController.ControlState.PlaceBall));
        panelStandUp.SetActive(!aiTurn && showHelp &&
            (cueControlState == CueController.ControlState.Normal ||
             cueControlState == CueController.ControlState.StandUp));
    }
}

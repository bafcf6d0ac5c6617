/*
 * Runs the touch controls overlay. Each frame it enables the place-ball and stand buttons only
 * while no shot replay runs and it is not the computer's turn. The button handlers pass straight
 * on to the pool manager's control-state methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputMethodUITouch : NavigationElement
{
    public static readonly string ID = "CanvasTouch";

    public Button buttonPlaceBall;
    public Button buttonStand;

    private PoolManager poolManager;
    private CueController cueController;
    private bool aiTurn;

    public override void OnNavigatedTo(params object[] args)
    {
        base.OnNavigatedTo(args);
        // Only a call with exactly one argument, a bool, updates aiTurn; otherwise the earlier
        // value remains.
        if (args != null && args.Length == 1)
        {
            aiTurn = (bool)args[0];
        }
    }

    private void Awake()
    {
        poolManager = GameObject.Find("PoolManager").GetComponent<PoolManager>();
        cueController = GameObject.Find("Cue").GetComponent<CueController>();
    }

    private void Update()
    {
        CueController.ControlState cueControlState =
            cueController.GetControlState();
        bool shotReplaying = poolManager.IsShotReplaying();
        // Place ball also needs the game state to require positioning and the cue to be in Normal
        // or PlaceBall; stand needs Normal or StandUp.
        buttonPlaceBall.interactable = !shotReplaying && poolManager.GetGameState().
            positionRequired() && !aiTurn && (cueControlState == CueController.ControlState.Normal
            || cueControlState == CueController.ControlState.PlaceBall);
        buttonStand.interactable = !shotReplaying && !aiTurn &&
            (cueControlState == CueController.ControlState.Normal ||
            cueControlState == CueController.ControlState.StandUp);
    }

    public void PauseResume()
    {
        poolManager.ControlStatePauseResume();
    }

    public void StandUp()
    {
        poolManager.ControlStateStandUp();
    }

    public void PlaceBall()
    {
        poolManager.ControlStatePlaceBall();
    }
}

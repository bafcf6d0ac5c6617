/*
 * Draws the snooker HUD each frame: it highlights the shooting player, prints both scores and
 * names the next target from the snooker game state. While reds remain, the target is any red or
 * any coloured ball depending on isRed; after that it is the lowest-valued ball type still in
 * play.
 */
using Pool;
using UnityEngine;
using UnityEngine.UI;

public class GameTypeUISnooker : GameTypeUIBase
{
    public static readonly string ID = "CanvasSnooker";

    public Text player1Text;
    public Text player2Text;
    public Text score1Text;
    public Text score2Text;
    public Text targetText;

    void Start()
    {
        player2Text.text = poolManager.GetGameMode() == Rules.GameMode.PassAndPlay ?
            "P2" : "AI";
    }

    void Update()
    {
        // Requires the pool manager's state to be a GameStateSnooker; for any other type the
        // as-cast yields null.
        Rules.GameStateSnooker state = poolManager.GetGameState() as Rules.GameStateSnooker;
        player1Text.color = state.isPlayer1() ? Color.white : Color.gray;
        player2Text.color = state.isPlayer1() ? Color.gray : Color.white;
        score1Text.text = state.score1.ToString();
        score2Text.text = state.score2.ToString();
        if (state.hasRedsInPlay)
        {
            if (state.isRed)
            {
                targetText.text = string.Format("{0}: {1}",
                    LocalizationManager.instance.Get("GameTarget", TextFormatting.Normal),
                    LocalizationManager.instance.Get("GameAnyRed", TextFormatting.Normal));
            }
            else
            {
                targetText.text = string.Format("{0}: {1}",
                    LocalizationManager.instance.Get("GameTarget", TextFormatting.Normal),
                    LocalizationManager.instance.Get("GameAnyColored", TextFormatting.Normal));
            }
        }
        else
        {
            // UNKNOWN_ID is the starting upper bound, so only balls in play with a type value
            // above 0 and below it can qualify, and the lowest such value wins.
            Ball.Type firstColored = Ball.Type.UNKNOWN_ID;
            foreach (Ball ball in state.tableState().getBalls())
            {
                Ball.Type ballID = ball.getID();
                if (ball.isInPlay() && (int)ballID > 0 && ballID < firstColored)
                {
                    firstColored = ballID;
                }
            }
            // If no ball qualifies, the target is "-". Otherwise the localization key is "Game"
            // plus the enum name, followed by the localized word for ball.
            string ballText = firstColored == Ball.Type.UNKNOWN_ID ? "-" :
                LocalizationManager.instance.Get("Game" + firstColored.ToString(), TextFormatting.Normal)
                + " " + LocalizationManager.instance.Get("GameBall", TextFormatting.Normal);
            targetText.text = string.Format("{0}: {1}",
                LocalizationManager.instance.Get("GameTarget", TextFormatting.Normal), ballText
            );
        }
    }
}

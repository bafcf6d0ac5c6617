/*
 * Draws the trick-shot HUD each frame. It sorts the table's balls by type and fills the ball
 * images in that order, skipping type 0 and fading balls no longer in play. Unused images are
 * hidden, and shots left is shown as the shot limit minus the shot count.
 */
using Pool;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameTypeUITrickShots : GameTypeUIBase
{
    public static readonly string ID = "CanvasTrickShots";

    public Image[] ballImages;
    public Text shotsText;

    void Update()
    {
        Rules.GameStateTrickShots state = poolManager.GetGameState() as Rules.GameStateTrickShots;
        // Sorting by type gives each ball the same image slot every frame, whatever order the
        // table returns them in.
        var temp = from b in state.tableState().getBalls()
                   orderby b.getID() select b;
        var sorted = temp.ToList<Ball>();
        int ballIndex = 0;
        for (int i = 0; i < sorted.Count; ++i)
        {
            Ball ball = sorted[i];
            if ((int)ball.getID() == 0)
            {
                continue;
            }
            Image image = ballImages[ballIndex++];
            image.color = ball.isInPlay() ? Color.white : new Color(1f, 1f, 1f, 0.125f);
            image.sprite = ballSprites[(int)ball.getID()];
        }
        // Images past the last ball in the level are deactivated.
        for (; ballIndex < ballImages.Length; ++ballIndex)
        {
            ballImages[ballIndex].gameObject.SetActive(false);
        }
        shotsText.text = string.Format("{0}: {1}",
            LocalizationManager.instance.Get("GameShotsLeft", TextFormatting.Normal),
            state.getShotLimit() - state.getShotCount()
        );
    }
}

/*
 * Draws the eight-ball HUD each frame. It highlights the shooting player and, once the table is no
 * longer open, fills each row with one ball group. Balls still on the table are packed from the
 * front and pocketed balls from the back, faded. It also shows a count per group as the score.
 */
using Pool;
using UnityEngine;
using UnityEngine.UI;

public class GameTypeUI8BallPool : GameTypeUIBase
{
    public static readonly string ID = "Canvas8BallPool";

    public Image[] player1Balls;
    public Image[] player2Balls;
    public Text player1Text;
    public Text player2Text;
    public Text scoreText;

    void Start()
    {
        player2Text.text = poolManager.GetGameMode() == Rules.GameMode.PassAndPlay ?
            "P2" : "AI";
    }

    void Update()
    {
        Rules.GameState state = poolManager.GetGameState();
        player1Text.color = state.isPlayer1() ? Color.white : Color.gray;
        player2Text.color = state.isPlayer1() ? Color.gray : Color.white;
        if (state.isOpenTable())
        {
            return;
        }
        // Chooses which row gets balls 1..7: the player1 row when isPlayer1 and playingSolids
        // agree, otherwise the player2 row; balls 9..15 go to the other row.
        bool islowBalls = state.isPlayer1() ?
            state.playingSolids() : !state.playingSolids();
        bool hasBlackBall = ballObjects[8].activeSelf;
        int iSet1 = 0;
        int iSet0 = 2;
        // Balls still on the table fill slots from 0 upward. Pocketed balls fill backward from the
        // second-last slot, because the last slot is kept for the 8 ball. On a 9-image row with
        // balls 1 and 2 pocketed, balls 3..7 take slots 0..4, ball 1 takes slot 7 and ball 2 takes
        // slot 6.
        for (int i = 1; i <= 7; ++i)
        {
            bool isActive = ballObjects[i].activeSelf;
            SetSprite(islowBalls, isActive, isActive ? iSet1++ :
                player1Balls.Length - iSet0++, i);
        }
        // When no ball of this group is left on the table, the 8 ball is drawn in the row's last
        // slot.
        if (iSet1 == 0 && hasBlackBall)
        {
            SetSprite(islowBalls, hasBlackBall,
                player1Balls.Length - 1, 8);
        }
        // iSet0 started at 2, so iSet0 - 2 is the number of this group's balls that are inactive.
        int numBalls1Remain = iSet0 - 2;
        iSet1 = 0;
        iSet0 = 2;
        for (int i = 9; i <= 15; ++i)
        {
            bool isActive = ballObjects[i].activeSelf;
            SetSprite(!islowBalls, isActive, isActive ? iSet1++ :
                player2Balls.Length - iSet0++, i);
        }
        if (iSet1 == 0 && hasBlackBall)
        {
            SetSprite(!islowBalls, hasBlackBall,
                player2Balls.Length - 1, 8);
        }
        int numBalls0Remain = iSet0 - 2;
        // A pocketed 8 ball adds one to the count chosen by playingSolids and is drawn faded in
        // the last slot of the row chosen by isPlayer1.
        if (!hasBlackBall)
        {
            if (state.playingSolids())
            {
                ++numBalls1Remain;
            }
            else
            {
                ++numBalls0Remain;
            }
            SetSprite(state.isPlayer1(), hasBlackBall, player1Balls.Length - 1, 8);
        }
        // The count for balls 1..7 is printed first when islowBalls is true; otherwise the count
        // for 9..15 comes first.
        scoreText.text = string.Format("{0}-{1}", islowBalls ?
            numBalls1Remain : numBalls0Remain, islowBalls ?
            numBalls0Remain : numBalls1Remain);
    }

    /// <summary>
    /// Picks the row, fades a disabled image to 1/8 alpha and sets the sprite for the ball id.
    /// </summary>
    private void SetSprite(bool player1, bool enable, int imageID, int spriteID)
    {
        Image[] imageArray = player1 ? player1Balls : player2Balls;
        Image image = imageArray[imageID];
        image.color = enable ? Color.white : new Color(1f, 1f, 1f, 0.125f);
        image.sprite = ballSprites[spriteID];
    }
}

/*
 * Draws the nine-ball HUD each frame. It highlights the shooting player and lays balls 1..9 along
 * a single row, packing balls on the table from slot 0 and pocketed balls, faded, from the last
 * slot backward.
 */
using Pool;
using UnityEngine;
using UnityEngine.UI;

public class GameTypeUI9BallPool : GameTypeUIBase
{
    public static readonly string ID = "Canvas9BallPool";

    public Image[] ballImages;
    public Text player1Text;
    public Text player2Text;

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
        int iSet0 = 0;
        int iSet1 = 1;
        // On a 9-image row with balls 1 and 2 pocketed, balls 3..9 take slots 0..6, ball 1 takes
        // slot 8 and ball 2 takes slot 7.
        for (int i = 1; i <= 9; ++i)
        {
            bool isActive = ballObjects[i].activeSelf;
            SetSprite(isActive, isActive ? iSet0++ :
                ballImages.Length - iSet1++, i);
        }
    }

    private void SetSprite(bool enable, int imageID, int spriteID)
    {
        Image image = ballImages[imageID];
        image.color = enable ? Color.white : new Color(1f, 1f, 1f, 0.125f);
        image.sprite = ballSprites[spriteID];
    }
}

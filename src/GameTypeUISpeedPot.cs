/*
 * Draws the speed-pot HUD each frame: how many of balls 1..15 are inactive, out of 15, and the
 * speed-pot state's time as minutes and seconds.
 */
using Pool;
using UnityEngine;
using UnityEngine.UI;

public class GameTypeUISpeedPot : GameTypeUIBase
{
    public static readonly string ID = "CanvasSpeedPot";

    public Text ballText;
    public Text timeText;

    void Update()
    {
        int ballsPocketed = 0;
        for (int i = 1; i <= 15; ++i)
        {
            if (!ballObjects[i].activeSelf)
            {
                ballsPocketed++;
            }
        }
        ballText.text = string.Format("{0} / 15", ballsPocketed.ToString());
        Rules.GameStateSpeedPot state = poolManager.GetGameState() as Rules.GameStateSpeedPot;
        // For a time of 125.7: minutes = floor(2.095) = 2 and seconds = 125 % 60 = 5, shown as
        // "02:05".
        int minutes = Mathf.FloorToInt(state.time / 60.0f);
        int seconds = Mathf.FloorToInt(state.time) % 60;
        timeText.text = string.Format("{0}:{1}", minutes.ToString("D2"), seconds.ToString("D2"));
    }
}

/*
 * Each frame counts how many of balls 1..15 have inactive objects and shows that count out of 15;
 * index 0 is skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTypeUIFreeShots : GameTypeUIBase
{
    public static readonly string ID = "CanvasFreeShots";

    public Text ballText;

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
    }
}

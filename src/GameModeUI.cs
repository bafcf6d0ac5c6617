/*
 * Each handler stores a GameMode in GameManager before navigating to the setup screen, which reads
 * it on arrival.
 */
using Pool.Rules;
using UnityEngine;

public class GameModeUI : ScalableUI
{
    public static readonly string ID = "CanvasGameMode";

    public void Tournament()
    {
        // Tournament maps to HotSeat, the only mode in which setup shows the difficulty panel.
        GameManager.gameMode = GameMode.HotSeat;
        navigationManager.Navigate(GameSetupUI.ID);
    }

    public void PassAndPlay()
    {
        GameManager.gameMode = GameMode.PassAndPlay;
        navigationManager.Navigate(GameSetupUI.ID);
    }

    public void Practice()
    {
        GameManager.gameMode = GameMode.Practice;
        navigationManager.Navigate(GameSetupUI.ID);
    }
}

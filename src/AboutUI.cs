/*
 * Fills in the about screen: Start shows the game version and reveals the rate button, and each
 * click handler passes on to a GameManager call.
 */
using UnityEngine;
using UnityEngine.UI;

public class AboutUI : ScalableUI
{
    public static readonly string ID = "CanvasAbout";

    public Text version;
    public GameObject buttonRate;

    void Start()
    {
        version.text = string.Format("v{0}", GameManager.gameVersion);
        buttonRate.SetActive(true);
    }

    public void OnRateClick()
    {
        GameManager.LinkToApp();
    }

    public void OnFeedback()
    {
        GameManager.SendFeedback();
    }

    public void OnMoreGames()
    {
        GameManager.LinkToPublisher();
    }
}

/*
 * Exit confirmation: arriving shows an interstitial ad, Yes quits the application and No navigates
 * back.
 */
using UnityEngine;

public class ExitUI : ScalableUI
{
    public static readonly string ID = "CanvasExit";

    public override void OnNavigatedTo(params object[] args)
    {
        base.OnNavigatedTo(args);
        AdMobManager.ShowInterstitialAd();
    }

    public void Yes()
    {
        Application.Quit();
    }

    public void No()
    {
        GoBack();
    }
}

using UnityEngine;

/// <summary>
/// Common UI element for main menu in the game.
/// </summary>
public class MainMenuUI : ScalableUI
{
	#region Constants

	/// <summary>
	/// Unique ID.
	/// </summary>
	public static readonly string ID = "CanvasMainMenu";

	#endregion // Constants

	#region Fields

	/// <summary>
	/// Button to rate the game.
	/// </summary>
	public GameObject buttonRate;

	/// <summary>
	/// Button to share on Facebook and Twitter.
	/// </summary>
	public GameObject buttonShare;

	#endregion // Fields

	#region Public methods

	/// <summary>
	/// Both buttons are always shown when the menu starts, whatever their scene state.
	/// </summary>
	void Start()
	{
		buttonRate.SetActive(true);
		buttonShare.SetActive(true);
	}

	/// <summary>
	/// Navigates to the level mode and game type selection.
	/// </summary>
	public void Play()
	{
		navigationManager.Navigate(GameModeUI.ID);
	}

	/// <summary>
	/// Navigates to the shop.
	/// </summary>
	public void Shop()
	{
		navigationManager.Navigate(ShopUI.ID);
	}

	/// <summary>
	/// Navigates to the settings.
	/// </summary>
	public void Settings()
	{
		navigationManager.Navigate(SettingsUI.ID);
	}

	/// <summary>
	/// Navigates to the about.
	/// </summary>
	public void About()
	{
		navigationManager.Navigate(AboutUI.ID);
	}

	/// <summary>
	/// Shows exit dialog.
	/// </summary>
	public void Exit()
	{
		navigationManager.ShowDialog(ExitUI.ID);
	}

	/// <summary>
	/// These handlers only forward to GameManager so they can be bound to buttons in the inspector.
	/// </summary>
	public void Facebook()
	{
		GameManager.OpenFacebook();
      
	}
    public void Twitter()
    {
		GameManager.OpenTwitter();
    }

	public void GooglePlus()
	{
		GameManager.OpenGooglePlus();
	}

	public void Youtube()
    {
		GameManager.OpenYoutube();
	}

    /// <summary>
    /// Perform rate action.
    /// </summary>
    public void Rate()
	{
		GameManager.LinkToApp();
	}

	/// <summary>
	/// Perform share action.
	/// </summary>
	public void Share()
	{
		GameManager.Share();
	}

	#endregion // Public methods
}

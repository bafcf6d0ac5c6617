using UnityEngine;

/// <summary>
/// Common UI element for settings.
/// </summary>
public class SettingsUI : ScalableUI
{
	#region Constants

	/// <summary>
	/// Unique ID.
	/// </summary>
	public static readonly string ID = "CanvasSettings";

	#endregion // Constants

	#region Public methods

	/// <summary>
	/// Navigves to game settings.
	/// </summary>
	public void Game()
	{
		// Each settings page is a separate navigation target identified by its ID.
		navigationManager.Navigate(SettingsGameUI.ID);
	}

	/// <summary>
	/// Navigates to video settings.
	/// </summary>
	public void Video()
	{
		navigationManager.Navigate(SettingsVideoUI.ID);
	}

	/// <summary>
	/// Navigates to audio settings.
	/// </summary>
	public void Audio()
	{
		navigationManager.Navigate(SettingsAudioUI.ID);
	}

	#endregion // Settings methods
}

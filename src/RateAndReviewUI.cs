using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Common UI element to make players rate the game or comment on it.
/// </summary>
public class RateAndReviewUI : ScalableUI
{
	#region Constants

	/// <summary>
	/// Unique ID.
	/// </summary>
	public static readonly string ID = "CanvasRateAndReview";

	#endregion // Constants

	#region MonoBehaviour callbacks

	/// <summary>
	/// Escape acts like Later: the dialog closes without setting the rated flag.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Later();
		}
	}

	#endregion // MonoBehaviour callbacks

	#region Public methods

	/// <summary>
	/// Never show this UI again.
	/// </summary>
	public void Never()
	{
		// Persists the rated flag so the dialog is not offered again.
		StorageManager.SetRated(true);
		StorageManager.Save();
		Close();
	}

	/// <summary>
	/// Show the pause dialog.
	/// </summary>
	public void Later()
	{
		Close();
	}

	/// <summary>
	/// Show the app store and close this UI.
	/// </summary>
	public void Rate()
	{
		GameManager.LinkToApp();
		Close();
	}

	#endregion // Public methods

	#region Private methods

	/// <summary>
	/// Close as a dialog and show the pause dialog.
	/// </summary>
	void Close()
	{
		navigationManager.CloseCurrentDialog();
		// Always returns to the pause dialog with false, meaning the result state rather than
		// pause.
		navigationManager.ShowDialog(PauseWinUI.ID, false);
	}

	#endregion // Private methods
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Common UI element for toggle settings.
/// </summary>
public class SettingsGameUI : ScalableUI
{
	#region Constants

	/// <summary>
	/// Unique ID.
	/// </summary>
	public static readonly string ID = "CanvasSettingsGame";

	#endregion // Constants

	#region Fields

	/// <summary>
	/// Toggle to determine whether aiming system should be used as a helper.
	/// </summary>
	public Toggle toggleUseAimingSystem;

	#endregion // Fields

	#region MonoBehaviour callbacks

	void Start()
	{
		toggleUseAimingSystem.isOn = GameManager.useAimingSystem;
	}

	public override void OnNavigatedFrom()
	{
		// Writes only when the toggle differs from the stored value; base.OnNavigatedFrom is not
		// called here.
		if (GameManager.useAimingSystem != toggleUseAimingSystem.isOn)
		{
			StorageManager.SetUseAimingSystem(toggleUseAimingSystem.isOn);
			StorageManager.Save();
		}
	}

	#endregion // Settings methods
}

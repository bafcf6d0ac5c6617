using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Common UI element for video settings.
/// </summary>
public class SettingsVideoUI : ScalableUI
{
	#region Constants

	/// <summary>
	/// Unique ID.
	/// </summary>
	public static readonly string ID = "CanvasSettingsVideo";

	#endregion // Constants

	#region Fields

	/// <summary>
	/// The class to control shaders and post-processing for different qualities.
	/// </summary>
	public QualityManager qualityManager;

	/// <summary>
	/// Slider for graphics settings.
	/// </summary>
	public Slider sliderGraphics;

	/// <summary>
	/// Text displaying the graphics value.
	/// </summary>
	public Text valueGraphics;

	#endregion // Fields

	#region MonoBehaviour callbacks

	void Start()
	{
		// Slider configuration
		sliderGraphics.maxValue = 2;
	}

	#endregion // MonoBehaviour callbacks

	#region Public methods

	/// <summary>
	/// Load the current graphics settings.
	/// </summary>
	public override void OnNavigatedTo(params object[] args)
	{
		base.OnNavigatedTo(args);

		// Setting the value may fire OnGraphicsChanged, which reapplies and saves the same level.
		sliderGraphics.value = GameManager.qualityLevel;
		UpdateGraphics();
	}

	/// <summary>
	/// Change the graphics level based on the slider value.
	/// </summary>
	public void OnGraphicsChanged(float value)
	{
		// Setting quality level based on the slider
		int qualityLevel = Mathf.RoundToInt(sliderGraphics.value);
		StorageManager.SetQualityLevel(qualityLevel);
		StorageManager.Save();

		// Setting graphics settings
		QualitySettings.SetQualityLevel(qualityLevel, true);
		qualityManager.UpdateImageEffects();

		// Update the displayed value
		UpdateGraphics();
	}

	#endregion // Public method

	#region Private methods

	/// <summary>
	/// Update the value on the UI.
	/// </summary>
	private void UpdateGraphics()
	{
		// Quality levels are zero-based, so level 0 is displayed as 1.
		valueGraphics.text = (GameManager.qualityLevel + 1).ToString();
	}

	#endregion // Private methods
}

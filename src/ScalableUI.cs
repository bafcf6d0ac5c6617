using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scaling configuration for Unity UI to work on all resolutions.
/// </summary>
public class ScalableUI : NavigationElement
{
	#region MonoBehaviour callbacks

	/// <summary>
	/// Every UI derived from this shares an 800x480 reference scaled by height; needs a
	/// CanvasScaler on the same object.
	/// </summary>
	void Awake()
	{
		CanvasScaler scaler = GetComponent<CanvasScaler>();
		scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
		scaler.referenceResolution = new Vector2(800, 480);
		scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
		scaler.matchWidthOrHeight = 1.0f;
		scaler.referencePixelsPerUnit = 100;
	}

	#endregion // MonoBehaviour callbacks
}

using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Common UI element for notification in the game.
/// </summary>
[RequireComponent(typeof(CanvasScaler), typeof(CanvasGroup))]
public class NotificationUI : MonoBehaviour
{
	#region Private fields

	/// <summary>
	/// Component to control the fade effect.
	/// </summary>
	CanvasGroup canvasGroup;

	/// <summary>
	/// The text component in which to write the notification.
	/// </summary>
	Text notification;

	#endregion // Private fields

	#region MonoBehaviour callbacks

	/// <summary>
	/// Scaler settings match ScalableUI; keep the two in step so notifications scale like the other
	/// canvases.
	/// </summary>
	void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();
		notification = GetComponentInChildren<Text>();

		// Canvas scaler configuration
		CanvasScaler scaler = GetComponent<CanvasScaler>();
		scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
		// With match 1.0 scaling follows screen height only, against a reference height of 480.
		scaler.referenceResolution = new Vector2(800, 480);
		scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
		scaler.matchWidthOrHeight = 1.0f;
		scaler.referencePixelsPerUnit = 100;
	}

	#endregion // MonoBehaviour callbacks

	#region Public methods

	/// <summary>
	/// Fade in and out a notification.
	/// </summary>
	/// <param name="notificationText">text to display as a notification</param>
	public void ShowNotification(string notificationText) // Notification is a UI component so don't need to pass canvas
	{
		// Reassigning notification text
		notification.text = notificationText;
		// Freshing animation with duaration 2seconds, after stopping a fade still running.
		StopAllCoroutines();
		StartCoroutine(FadeInAndOut(2));
	}

	/// <summary>
	/// Fade in and out effect over the duration.
	/// </summary>
	/// <param name="duration">how much the effect should last</param>
	/// <returns></returns>
	IEnumerator FadeInAndOut(float duration)
	{
		// Alpha rises by deltaTime per frame, so a fade from 0 takes about one second each way,
		// plus the hold in the middle.
		while (canvasGroup.alpha < 1f)
		{
			// Updating scene alpha
			yield return new WaitForEndOfFrame();
			canvasGroup.alpha += Time.deltaTime;
		}

		// Setting alpha to 1
		canvasGroup.alpha = 1f;
		// Fully visible for duration seconds, 2 when started from ShowNotification.
		yield return new WaitForSeconds(duration);

		while (canvasGroup.alpha > 0f)
		{
			// Updating scene alpha
			yield return new WaitForEndOfFrame();
			canvasGroup.alpha -= Time.deltaTime;
		}

		// Setting alpha to 0
		canvasGroup.alpha = 0f;
	}

	#endregion // Public methods
}

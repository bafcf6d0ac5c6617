using UnityEngine;

namespace Pool.UI
{
	/// <summary>
	/// UI element which represents itself as a touchable area on which to click.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public class TouchArea : MonoBehaviour
	{
		#region Private fields

		/// <summary>
		/// Touch area.
		/// </summary>
		private RectTransform touchRect;

		#endregion // Private fields

		#region MonoBehaviour callbacks

		void Awake()
		{
			touchRect = GetComponent<RectTransform>();
		}

		#endregion // MonoBehaviour callbacks

		#region Public methods

		/// <summary>
		/// Determines if the given position is handled by this area.
		/// </summary>
		/// <param name="touchPos">touch position</param>
		/// <returns>true if position is within the rect</returns>
		public bool ContainsTouch(Vector2 touchPos)
		{
			// Tests against the anchor rectangle in screen pixels only; offsets and pivot are
			// ignored, and edges count as inside.
			return (touchPos.x >= (Screen.width * touchRect.anchorMin.x) &&
					touchPos.x <= (Screen.width * touchRect.anchorMax.x) &&
					touchPos.y >= (Screen.height * touchRect.anchorMin.y) &&
					touchPos.y <= (Screen.height * touchRect.anchorMax.y));
		}

		/// <summary>
		/// Get the center of the rect.
		/// </summary>
		public Vector2 GetCenter()
		{
			// Center of the anchor rectangle, e.g. anchors 0.2..0.6 across an 800-pixel-wide
			// screen give x = 320.
			return new Vector2(Screen.width * ((touchRect.anchorMax.x + touchRect.anchorMin.x) / 2),
							   Screen.height * ((touchRect.anchorMax.y + touchRect.anchorMin.y) / 2));
		}

		/// <summary>
		/// Get the width of the rect.
		/// </summary>
		public float GetWidth()
		{
			return (touchRect.anchorMax.x - touchRect.anchorMin.x) * Screen.width;
		}

		/// <summary>
		/// Get the height of the rect.
		/// </summary>
		public float GetHeight()
		{
			return (touchRect.anchorMax.y - touchRect.anchorMin.y) * Screen.height;
		}

		#endregion // Public methods
	}
}

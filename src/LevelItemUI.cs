using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Common UI element for individual levels in the game.
/// </summary>
public class LevelItemUI : MonoBehaviour
{
	#region Fields

	/// <summary>
	/// Normal color.
	/// </summary>
	public Color colorNormal;

	/// <summary>
	/// Light highlighted color.
	/// </summary>
	public Color colorHighlightedLight;

	/// <summary>
	/// Dark highlighted color.
	/// </summary>
	public Color colorHighlightedDark;

	/// <summary>
	/// Disabled color.
	/// </summary>
	public Color colorDisabled;

	/// <summary>
	/// Group that contains the locked content.
	/// </summary>
	public GameObject contentLocked;

	/// <summary>
	/// Group that contains the unlocked content.
	/// </summary>
	public GameObject contentUnlocked;

	/// <summary>
	/// ID of this level item.
	/// </summary>
	public Text id;

	/// <summary>
	/// Image object for the outter circle.
	/// </summary>
	public Image outter;

	/// <summary>
	/// Image object for the inner circle.
	/// </summary>
	public Image inner;

	/// <summary>
	/// List of image objects for stars.
	/// </summary>
	public Image[] stars;

	#endregion // Fields

	#region Public methods

	/// <summary>
	/// Update the display.
	/// </summary>
	/// <param name="show">whether to show this element</param>
	/// <param name="locked">whether this element should be displayed as locked.</param>
	/// <param name="starCount">how many stars should be displayed on this element. valid values are - 0, 1, 2 or 3.</param>
	/// <param name="levelId">id of the level</param>
	public void UpdateUI(bool show, bool locked, int starCount, int levelId)
	{
		// Deactivating the whole object hides both content groups, so child state is only updated
		// when the item is shown.
		gameObject.SetActive(show);
		if (show)
		{
			contentLocked.SetActive(locked);
			contentUnlocked.SetActive(!locked);

			// Locked items keep their previous id text and star colors; only the circles are
			// recolored.
			if (!locked)
			{
				bool hasStars = starCount > 0;
				outter.color = hasStars ? colorHighlightedLight : colorDisabled;
				inner.color = hasStars ? colorHighlightedLight : colorNormal;
				id.text = levelId.ToString();
				id.color = hasStars ? colorNormal : colorHighlightedLight;

				// Always walks exactly three stars, so the stars array needs at least three
				// entries; starCount above 3 lights all three, 0 or below greys them all.
				for (int i = 0; i < 3; i++)
				{
					if (hasStars)
					{
						stars[i].color = (i < starCount ? colorHighlightedDark : colorNormal);
					}
					else
					{
						stars[i].color = colorDisabled;
					}
				}
			}
			else
			{
				outter.color = colorDisabled;
				inner.color = colorNormal;
			}
		}
	}

	#endregion // Public methods
}

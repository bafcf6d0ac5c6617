using UnityEngine;

/// <summary>
/// A page or dialog that the NavigationManager shows and hides.
/// </summary>
public class NavigationElement : MonoBehaviour
{
	/// <summary>
	/// Set by the NavigationManager that holds this element, at the manager's Awake.
	/// </summary>
	protected internal NavigationManager navigationManager;

	public virtual void OnNavigatedTo(params object[] args) { }

	public virtual void OnNavigatedFrom() { }

	/// <summary>
	/// Closes this element when it is an open dialog, otherwise returns to the previous page.
	/// </summary>
	public void GoBack()
	{
		if (!navigationManager.CloseDialog(this))
			navigationManager.GoBack();
	}
}

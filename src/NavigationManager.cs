using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows and hides its child pages and dialogs, found by GameObject name (the elements' IDs).
/// One page shows at a time with a history for GoBack; dialogs stack over the page.
/// </summary>
public class NavigationManager : MonoBehaviour
{
	NavigationElement currentPage;
	readonly Stack<NavigationElement> history = new Stack<NavigationElement>();
	readonly List<NavigationElement> dialogs = new List<NavigationElement>();

	void Awake()
	{
		foreach (NavigationElement element in GetComponentsInChildren<NavigationElement>(true))
		{
			element.navigationManager = this;
			// A page that the scene starts with active is the current page.
			if (currentPage == null && element.transform.parent == transform && element.gameObject.activeSelf)
				currentPage = element;
		}
	}

	/// <summary>
	/// Hides the current page (kept in the history) and shows the page id. Navigating to the
	/// current page only calls its OnNavigatedTo again.
	/// </summary>
	public void Navigate(string id, params object[] args)
	{
		NavigationElement page = Find(id);
		if (page != currentPage)
		{
			if (currentPage != null)
			{
				Hide(currentPage);
				history.Push(currentPage);
			}
			currentPage = page;
			page.gameObject.SetActive(true);
		}
		page.OnNavigatedTo(args);
	}

	/// <summary>
	/// Hides the current page and shows the previous one, if there is one.
	/// </summary>
	public void GoBack()
	{
		if (currentPage != null)
		{
			Hide(currentPage);
			currentPage = null;
		}
		if (history.Count > 0)
		{
			currentPage = history.Pop();
			currentPage.gameObject.SetActive(true);
			currentPage.OnNavigatedTo();
		}
	}

	/// <summary>
	/// Shows the dialog id on top of the open ones; a dialog already open moves to the top.
	/// </summary>
	public void ShowDialog(string id, params object[] args)
	{
		NavigationElement dialog = Find(id);
		dialogs.Remove(dialog);
		dialogs.Add(dialog);
		dialog.gameObject.SetActive(true);
		dialog.OnNavigatedTo(args);
	}

	public void CloseCurrentDialog()
	{
		if (dialogs.Count > 0)
			CloseDialog(dialogs[dialogs.Count - 1]);
	}

	/// <summary>
	/// Closes the dialog if it is open; false when it is not.
	/// </summary>
	internal bool CloseDialog(NavigationElement dialog)
	{
		if (!dialogs.Remove(dialog))
			return false;
		Hide(dialog);
		return true;
	}

	NavigationElement Find(string id)
	{
		return transform.Find(id).GetComponent<NavigationElement>();
	}

	static void Hide(NavigationElement element)
	{
		element.OnNavigatedFrom();
		element.gameObject.SetActive(false);
	}
}

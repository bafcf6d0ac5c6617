using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

using Pool;
using Pool.Rules;

/// <summary>
/// Common UI for level selection in the game.
/// Serves as the main UI when choosing between different levels.
/// </summary>
public class LevelSelectUI : ScalableUI
{
	#region Constants

	public static readonly string ID = "CanvasLevelSelect";

	#endregion // Constants

	#region Fields

	/// <summary>
	/// Total star count.
	/// </summary>
	public Text starsText;

	/// <summary>
	/// Paging indicator. Contains current page and total pages.
	/// </summary>
	public Text pageText;

	/// <summary>
	/// Level name indicator. Contains mode and current level.
	/// </summary>
	public Text levelText;

	/// <summary>
	/// Button for starting the selected level.
	/// </summary>
	public Button buttonStart;

	/// <summary>
	/// Button for switching to the previous page.
	/// Is disabled when on the first page.
	/// </summary>
	public Button buttonPrev;

	/// <summary>
	/// Button for switching to the next page.
	/// Is disabled when on the last page.
	/// </summary>
	public Button buttonNext;

	/// <summary>
	/// List of UI elements for displaying levels for selection.
	/// </summary>
	public LevelItemUI[] levelItems;

	/// <summary>
	/// List of pull cue balls, used to display specific shots on the pool table.
	/// </summary>
	public GameObject[] trickShotBalls;

	#endregion // Fields

	#region Private fields

	/// <summary>
	/// Number of pages.
	/// </summary>
	int pages;

	/// <summary>
	/// Page index that is currently displayed.
	/// </summary>
	int selectedPage;

	/// <summary>
	/// Level index that is currently selected.
	/// </summary>
	int selectedLevel;

	#endregion // Private fields

	#region Public methods

	/// <summary>
	/// To be called after being navigated to.
	/// Fetches and updates all the data displayed on the UI.
	/// </summary>
	/// <param name="args">To be passed to the UI.</param>
	public override void OnNavigatedTo(params object[] args)
	{
		base.OnNavigatedTo(args);

		AdMobManager.ShowBannerAd(TextAnchor.UpperCenter, GADBannerSize.BANNER);

		// Fetching the last played level index
		int lastLevelIndex = GameManager.isTrickShot ? GameManager.trickShot : GameManager.challange;

		int totalLevelCount = GameManager.isTrickShot ? GameManager.trickShotCount : GameManager.challangeCount;

		// Calculating total number of acquired stars
		int starCount = GameManager.isTrickShot ? GameManager.unlockedTrickShots.Sum() : GameManager.unlockedChallenges.Sum();
		int maxStarCount = totalLevelCount * 3;

		starsText.text = string.Format("{0} / {1}", starCount, maxStarCount);

		int pageSize = GetPageSize();
		// Rounds up so a partial last page still counts, e.g. 25 levels with 12 items per page
		// gives 3 pages.
		pages = Mathf.CeilToInt((float)totalLevelCount / pageSize);
		// Page and slot are derived from the last played index, e.g. index 13 with a page size of
		// 12 opens page 1 with slot 1 selected.
		selectedPage = lastLevelIndex / pageSize;
		selectedLevel = lastLevelIndex % pageSize;

		// Updating paging and level buttons

		UpdatePaging();
		UpdateItems();

		// Updating all the data for the selected level
		UpdateItem();
		// Must run after selectedPage and selectedLevel are set, because it loads data for
		// GetLevelIndex().
		LoadTrickShot();
	}

	/// <summary>
	/// Start selected level.
	/// </summary>
	public void StartLevel()
	{
		// Starting is refused when the last LoadTrickShot found no data for the selected index.
		if (GameManager.trickShotData == null)
		{
			return;
		}

		// Setting the selected item in the manager for loading in the game scene
		if (GameManager.isTrickShot)
		{
			StorageManager.SetTrickShot(GetLevelIndex());
		}
		else
		{
			StorageManager.SetChallange(GetLevelIndex());
		}

		// Nothing has to be set before entering game scene so save call can be placed here
		StorageManager.Save();

		// Analytics events use one-based level numbers, matching the level label shown to the
		// player.
		GA.API.Design.NewEvent(string.Format("GameStats:GameMode:{0}", GameManager.gameMode), 1);
		GA.API.Design.NewEvent(string.Format("GameStats:GameType:{0}", GameManager.gameType), 1);
		if (GameManager.isTrickShot)
		{
			GA.API.Design.NewEvent(string.Format("GameStats:TrickShot:{0}", GameManager.trickShot + 1), 1.0f);
		}
		else
		{
			GA.API.Design.NewEvent(string.Format("GameStats:Challange:{0}", GameManager.challange + 1), 1.0f);
		}

		AdMobManager.HideBannerAd();

		// Load the game scene
		Application.LoadLevel(GameManager.gameType == GameType.GT_SNOOKER ? "LevelNight" : "LevelDay");
	}

	/// <summary>
	/// To be called when the previous button is pressed.
	/// </summary>
	public void OnPrevClick()
	{
		// Only reachable when buttonPrev is interactable, which UpdatePaging enables only above
		// page 0.
		selectedPage--;
		// Changing page always resets the selection to the first slot of the new page.
		selectedLevel = 0;

		UpdatePaging();
		UpdateItems();

		// Updating all the data for the selected level
		UpdateItem();
		LoadTrickShot();
	}

	/// <summary>
	/// To be called when the next button is pressed.
	/// </summary>
	public void OnNextClick()
	{
		// Only reachable when buttonNext is interactable, so the page stays below pages.
		selectedPage++;
		selectedLevel = 0;

		UpdatePaging();
		UpdateItems();

		// Updating all the data for the selected level
		UpdateItem();
		LoadTrickShot();
	}

	/// <summary>
	/// Slot handlers are zero-based: OnLevel1Click selects slot 0, up to OnLevel12Click selecting
	/// slot 11, which assumes twelve levelItems.
	/// </summary>
	public void OnLevel1Click()
	{
		LevelClicked(0);
	}

	public void OnLevel2Click()
    {
		LevelClicked(1);
    }

	public void OnLevel3Click()
	{
		LevelClicked(2);
	}

	public void OnLevel4Click()
	{
		LevelClicked(3);
	}

	public void OnLevel5Click()
	{
		LevelClicked(4);
	}

	public void OnLevel6Click()
	{
		LevelClicked(5);
	}

	public void OnLevel7Click()
	{
		LevelClicked(6);
	}

	public void OnLevel8Click()
	{
		LevelClicked(7);
	}

	public void OnLevel9Click()
	{
		LevelClicked(8);
	}

	public void OnLevel10Click()
	{
		LevelClicked(9);
	}

	public void OnLevel11Click()
	{
		LevelClicked(10);
	}

	public void OnLevel12Click()
	{
		LevelClicked(11);
	}

	#endregion // Public methods

	#region Private methods

	/// <summary>
	/// To be called when a level item is clicked.
	/// </summary>
	/// <param name="index">level index of the pressed item</param>
	void LevelClicked(int index)
    {
		selectedLevel = index;

		// Updating all the data for the selected level
		LoadTrickShot();
		UpdateItem();
	}

	/// <summary>
	/// Helper function to retrieve the level index based on page and level.
	/// </summary>
	/// <returns>level index</returns>
	int GetLevelIndex()
	{
		return selectedPage * GetPageSize() + selectedLevel;
	}

	/// <summary>
	/// Load the shot for trick shots based on the selected level index.
	/// </summary>
	void LoadTrickShot()
	{
		// Called even for unlocked or out-of-range indices; trickShotData stays null when nothing
		// loads, and then the previous balls stay visible.
		GameManager.LoadTrickShot(GetLevelIndex());
		if (GameManager.trickShotData == null)
		{
			return;
		}

		// Disable all the balls by deactivating their game objects
		foreach (GameObject ball in trickShotBalls)
		{
			// All balls are hidden first so balls from the previously shown level do not remain.
			ball.SetActive(false);
		}

		// Set only the required cue balls
		for (int i = 0; i < GameManager.trickShotData.ballData.Count; i++)
		{
			// Convert the ball index to integer for indexing the list of cue balls
			int ball = (int)GameManager.trickShotData.ballData[i].ball;

			// Activate the game object
			trickShotBalls[ball].SetActive(true);

			// Set the correct position based on ball position on the pool table
			Point pos = GameManager.trickShotData.ballData[i].pos;
			// Maps normalized table coordinates to local space with axes swapped: pos.y spans 2.29
			// units along x and pos.x, flipped, spans 1.116 units along z; pos (0.5, 0.5) lands at
			// the origin.
			trickShotBalls[ball].transform.localPosition = new Vector3((float)(pos.y - 0.5f) * 2.29f, 0, (float)(1f - pos.x - 0.5f) * 1.116f);
		}
	}

	/// <summary>
	/// Get how many levels are displayed per 1 page.
	/// </summary>
	/// <returns></returns>
	int GetPageSize()
	{
		// Page size follows the number of level items wired in the inspector, not a fixed
		// constant.
		return levelItems.Length;
	}

	/// <summary>
	/// Check if should be able to switch to a previous page.
	/// </summary>
	/// <returns></returns>
	bool HasPrev()
	{
		return selectedPage > 0;
	}

	/// <summary>
	/// Check of should be able to switch to the next page.
	/// </summary>
	/// <returns></returns>
	bool HasNext()
	{
		// With zero levels, pages is 0 and this is false, so both buttons stay disabled.
		return selectedPage < pages - 1;
	}

	/// <summary>
	/// Update all the displayed data for the selected item.
	/// </summary>
	void UpdateItem()
	{
		// Fetch the index from selected page and level
		int levelIndex = GetLevelIndex();

		// Update the level name indicator
		levelText.text = string.Format("{0} {1}", LocalizationManager.instance.Get("MenuLevel"), levelIndex + 1);

		// Update the Start button state
		int unlockedCount = GameManager.isTrickShot ? GameManager.unlockedTrickShots.Count : GameManager.unlockedChallenges.Count;
		// A level can be started only if it has an entry in the unlocked list, whatever its star
		// count.
		buttonStart.interactable = ((levelIndex >= 0) && (levelIndex < unlockedCount));
	}

	/// <summary>
	/// Update the page indicator, the state of the previous page button and the state of the next page button.
	/// </summary>
	void UpdatePaging()
	{
		buttonPrev.interactable = HasPrev();
		buttonNext.interactable = HasNext();
		pageText.text = string.Format("{0} / {1}", selectedPage + 1, pages);
	}

	/// <summary>
	/// Update the UI elements for levels based on the selected page.
	/// </summary>
	void UpdateItems()
	{
		List<int> unlocks = GameManager.isTrickShot ? GameManager.unlockedTrickShots : GameManager.unlockedChallenges;
		int levelCount = GameManager.isTrickShot ? GameManager.trickShotCount : GameManager.challangeCount;
		int pageSize = GetPageSize();

		// Update all the UI elements for levels
		for (int i = 0; i < levelItems.Length; i++)
		{
			int itemIndex = selectedPage * pageSize + i;
			// Items past the last level are hidden, so the final page may show fewer than pageSize
			// items.
			bool showItem = itemIndex < levelCount;
			bool locked = true;
			int starCount = 0;

			// A level counts as unlocked when the unlocked list has an entry for it; that entry
			// holds its earned stars.
			if ((itemIndex >= 0) && (itemIndex < unlocks.Count))
			{
				locked = false;
				starCount = unlocks[itemIndex];
			}

			// Passes the one-based level number for display.
			levelItems[i].UpdateUI(showItem, locked, starCount, itemIndex + 1);
		}
	}

	#endregion // Private methods
}

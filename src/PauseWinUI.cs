using UnityEngine;
using UnityEngine.UI;

using Pool;
using Pool.Rules;

/// <summary>
/// Common UI element for pause and game result.
/// </summary>
public class PauseWinUI : ScalableUI
{
	#region Constants

	/// <summary>
	/// Unique ID.
	/// </summary>
	public static readonly string ID = "CanvasPauseWin";

	#endregion // Constants

	#region Fields

	/// <summary>
	/// Button to resume from pause.
	/// </summary>
	public Button buttonResume;

	/// <summary>
	/// Button to load the next game.
	/// </summary>
	public Button buttonNext;

	/// <summary>
	/// Text to display the pause or result.
	/// </summary>
	public Text title;

	/// <summary>
	/// Stars for trick shot mode.
	/// </summary>
	public Image[] stars;

	#endregion // Fields

	#region Private fields

	/// <summary>
	/// Cached pool manager.
	/// </summary>
	PoolManager poolManager;

	/// <summary>
	/// Whether is for pause or result.
	/// </summary>
	bool isPause;

	#endregion // Private fields

	#region MonoBehaviour callbacks

	/// <summary>
	/// Reads poolManager.keyTogglePause, so poolManager must already be cached by OnNavigatedTo
	/// before the first Update.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyDown(poolManager.keyTogglePause) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.F10))
		{
			// On the result screen the pause keys go to the main menu instead of resuming.
			if (!isPause)
			{
				Menu();
			}
			else if (poolManager != null)
			{
				// Resume game
				poolManager.ControlStatePauseResume();
			}
		}
	}

	#endregion // MonoBehaviour callbacks

	#region Public methods

	/// <summary>
	/// To be called after being navigated to. Perform UI update.
	/// </summary>
	/// <param name="args">parameters to be displayed</param>
	public override void OnNavigatedTo(params object[] args)
	{
		base.OnNavigatedTo(args);

		bool isTablet = false;
		if (Screen.dpi > 0)
		{
			// Diagonal in inches from pixel size and dpi; Screen.dpi is 0 when unknown, hence the
			// guard. e.g. 1920x1200 at 320 dpi is about 7.1 inches, which counts as a tablet.
			float screenInches = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;

			if (screenInches >= 6)
			{
				isTablet = true;
			}
		}

		AdMobManager.ShowBannerAd(TextAnchor.LowerCenter, isTablet ? GADBannerSize.FULL_BANNER : GADBannerSize.BANNER);

		// Caching poolManager
		if (poolManager == null)
		{
			// Found by name once and cached, so the scene must contain an object named
			// PoolManager.
			poolManager = GameObject.Find("PoolManager").GetComponent<PoolManager>();
		}

		// Set state
		if ((args != null) && (args.Length == 1))
		{
			// A single bool argument selects pause (true) or result (false); any other argument
			// list leaves the UI unchanged.
			isPause = (bool)args[0];
            bool showNext = poolManager.GetGameType() == GameType.GT_TRICKSHOTS;

            bool isNextLevelLocked = false;
			int starCount = 0;

            if (showNext && !isPause)
			{
				// Game result for trick or challange
				GameStateTrickShots state = poolManager.GetGameState() as GameStateTrickShots;

				// Based on the game state, we can determine what to show
				bool gameFailed = state.outOfShots() && !state.allPocketed();
				// Trick shots and challenges share this screen but keep separate indices and
				// counts.
				int currLvlIndex = GameManager.isTrickShot ? GameManager.trickShot : GameManager.challange;
				int maxLvlIndex = GameManager.isTrickShot ? GameManager.trickShotCount - 1 : GameManager.challangeCount - 1;
				// Next is locked after a failure or on the final level.
				isNextLevelLocked = gameFailed || (currLvlIndex >= maxLvlIndex);

                // If level is winnable
                if (!gameFailed)
				{
					// Determining how many stars should have been earned this round
					int numShots = state.getShotCount();
					int shotLimit = state.getShotLimit();
					// Stars by share of the shot limit, e.g. a limit of 10 gives 3 stars for up to
					// 4 shots, 2 for up to 7, and 1 otherwise.
					if (numShots <= Mathf.CeilToInt(shotLimit * 0.3333f))
					{
						starCount = 3;
					}
					else if (numShots > Mathf.CeilToInt(shotLimit * 0.3333f) && numShots <= Mathf.CeilToInt(shotLimit * 0.6666f))
					{
						starCount = 2;
					}
					else
					{
						starCount = 1;
					}

					// Handle storing
					if (GameManager.isTrickShot)
					{
						// Stores the stars from this round; whether a lower score replaces a
						// better earlier one depends on StorageManager.
						StorageManager.SetUnlockedTrickShot(GameManager.trickShot, starCount);
					}
					else
					{
						StorageManager.SetUnlockedChallange(GameManager.challange, starCount);
					}

					// Connect it to the next
					if (!isNextLevelLocked)
					{
						if (GameManager.isTrickShot)
						{
							// Adds the next level with 0 stars, which LevelSelectUI treats as
							// unlocked but not completed.
							StorageManager.SetUnlockedTrickShot(GameManager.trickShot + 1, 0);
						}
						else
						{
							StorageManager.SetUnlockedChallange(GameManager.challange + 1, 0);
						}
					}
					StorageManager.Save();
				}
			}

			// Setting the text
			if (showNext)
			{
				// starCount is 0 exactly when the round failed, since every win earns at least one
				// star.
				title.text = isPause ? LocalizationManager.instance.Get("GamePaused", TextFormatting.ToUpperCase) : ((starCount == 0) ? LocalizationManager.instance.Get("GameFailed", TextFormatting.ToUpperCase) : LocalizationManager.instance.Get("GameCompleted", TextFormatting.ToUpperCase));
			}
			else
			{
				title.text = isPause ? LocalizationManager.instance.Get("GamePaused", TextFormatting.ToUpperCase) : LocalizationManager.instance.Get("GameEnded", TextFormatting.ToUpperCase);
			}

			// Resume is displayed only if game is paused
			// or if game is not paused but other buttons don't have to be displayed either, aka player/cpu games
			buttonResume.gameObject.SetActive(isPause || (!isPause && !showNext));

			// Next button is only displayed if game is not paused, but it has to display either success or fail message
			buttonNext.gameObject.SetActive(!isPause && showNext);
			// Resume stays visible but not interactable on the ended screen of non-trickshot
			// games.
			buttonResume.interactable = isPause;
			buttonNext.interactable = !isNextLevelLocked;

			for (int i = 0; i < 3; i++)
			{
				if (!isPause && showNext)
				{
					stars[i].color = (i < starCount ? Color.white : Color.gray);
					stars[i].enabled = true;
				}
				else
				{
					stars[i].enabled = false;
				}
			}
		}
	}

	public override void OnNavigatedFrom()
	{
		base.OnNavigatedFrom();

		AdMobManager.HideBannerAd();
	}

	/// <summary>
	/// Called when clicked on Resume button by the user.
	/// </summary>
	public void Resume()
	{
		// Check for empty poolManager
		if (poolManager != null)
		{
			// Resume game
			poolManager.ControlStatePauseResume();
		}
	}

	/// <summary>
	/// Called when clicked on Restart button by the user.
	/// </summary>
	public void Restart()
	{
		AdMobManager.HideBannerAd();

		// Loading current level
		Application.LoadLevel(Application.loadedLevel);
	}

	/// <summary>
	/// Called when clicked on Main Menu button by the user.
	/// </summary>
	public void Menu()
	{
		AdMobManager.HideBannerAd();

		// Loading Main Menu
		Application.LoadLevel("Menu");
	}

	/// <summary>
	/// Called when clicked on Next Level button by the user.
	/// </summary>
	public void Next()
	{
		// Loading next level
		if (GameManager.isTrickShot)
		{
			StorageManager.SetTrickShot(GameManager.trickShot + 1);
		}
		else
		{
			StorageManager.SetChallange(GameManager.challange + 1);
		}

		StorageManager.Save();

		// Loads data for the index just advanced by the Set call above, which assumes
		// SetTrickShot/SetChallange update GameManager's indices.
		GameManager.LoadTrickShot(GameManager.isTrickShot ? GameManager.trickShot : GameManager.challange);

		AdMobManager.HideBannerAd();

		Application.LoadLevel("LevelDay");
	}

	#endregion // Public methods
}

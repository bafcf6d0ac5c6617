/*
 * Holds the game's global state as static fields: persisted settings and purchase flags, the
 * current mode and trick shot data, and the in-app product catalog keyed by the IAPKey constants.
 * Initialize runs its setup once. It loads storage, applies quality, volume and language, then
 * starts immersive mode, analytics, ads and purchases. The other methods log an analytics design
 * event, then open an external page, store link, share sheet or mail composer.
 */
using System.Collections.Generic;
using Pool;
using Pool.Rules;
using UnityEngine;

public class GameManager {
  public static readonly string gameVersion = GA.SettingsGA.Build;
  public static readonly string IAPKeyPremiumBundle = "DurablePremiumBundle";
	public static readonly string IAPKeyDisableAds = "DurableDisableAds";
	public static readonly string IAPKeyChallengesGameType = "DurableChallengesGameType";
	public static readonly string IAPKeyDifficultyLevels = "DurableDifficultyLevels";
	public static readonly string IAPKeyTableCustomizations = "DurableTableCustomizations";

  // Persistent Data
  public static float sfxVolume;
  public static float musicVolume;
  public static int qualityLevel;
  public static bool rated;

  public static int gamesCompleted;

  public static bool useAimingSystem;
  public static int tableColor;
  public static int decalColor;
  public static int decalTexture;
  public static int computerDifficulty;
  public static int trickShot;
  public static int challange;
  public static List<int> unlockedTrickShots;
  public static List<int> unlockedChallenges;

  /// <summary>
  /// Read by AdMobManager to skip ads and by PurchasableProduct.IsOwned; IAPManager changes them
  /// through StorageManager setters when purchases complete or are revoked.
  /// </summary>
  public static bool productDisableAdsPurchased;
  public static bool productChallengesGameTypePurchased;
  public static bool productDifficultyLevelsPurchased;
  public static bool productTableCustomizationsPurchased;

  // Game Stats
  public static GameMode gameMode;
	public static GameType gameType;
	public static TrickShotData trickShotData;
	/// <summary>
	/// Upper bounds for the zero-based index passed to LoadTrickShot, which accepts 0 to count - 1
	/// for the current isTrickShot setting.
	/// </summary>
	public static readonly int trickShotCount = 3;
	public static readonly int challangeCount = 3;
  /// <summary>
  /// Chooses which resource folder and file prefix LoadTrickShot reads; when false the challenge
  /// levels are loaded instead.
  /// </summary>
  public static bool isTrickShot = true;

	/// <summary>
	/// Each entry's uniqueId equals its key, so IAPManager can go from a product back to its key.
	/// The formattedPrice values are shown until IAPManager overwrites them with store prices after
	/// product details load, while priceInCents feeds analytics revenue.
	/// </summary>
	public static Dictionary<string, PurchasableProduct> purchasableProducts = new Dictionary<string, PurchasableProduct> {
    {
      IAPKeyPremiumBundle, new PurchasableProduct() {
        uniqueId = IAPKeyPremiumBundle,
        name = "Premium Bundle",
        formattedPrice = "$4.99",
        priceInCents = 499,
        type = ProductType.Durable,
        description = "Unlocks all premium content in the game",
        googlePlaySKU = "com.solralia.skycueclub.premiumbundle"
      }
    },{
      IAPKeyDisableAds, new PurchasableProduct() {
        uniqueId = IAPKeyDisableAds,
        name = "Disable Advertising",
        formattedPrice = "$2.99",
        priceInCents = 299,
        type = ProductType.Durable,
        description = "Disables all advertisement in the game",
        googlePlaySKU = "com.solralia.skycueclub.disableads"
      }
    },{
      IAPKeyChallengesGameType, new PurchasableProduct() {
        uniqueId = IAPKeyChallengesGameType,
        name = "Challenges Game Type",
        formattedPrice = "$2.49",
        priceInCents = 249,
        type = ProductType.Durable,
        description = "Unlocks Challenges game type with hundreds of levels",
        googlePlaySKU = "com.solralia.skycueclub.challengesgametype"
      }
    },{
      IAPKeyDifficultyLevels, new PurchasableProduct() {
        uniqueId = IAPKeyDifficultyLevels,
        name = "Difficulty Levels",
        formattedPrice = "$1.99",
        priceInCents = 199,
        type = ProductType.Durable,
        description = "Unlocks 2 additional computer difficulty levels",
        googlePlaySKU = "com.solralia.skycueclub.difficultylevels"
      }
    },{
      IAPKeyTableCustomizations, new PurchasableProduct() {
        uniqueId = IAPKeyTableCustomizations,
        name = "Table Decorations",
        formattedPrice = "$1.49",
        priceInCents = 149,
        type = ProductType.Durable,
        description = "Unlocks extra textures and colors to customize your table",
        googlePlaySKU = "com.solralia.skycueclub.tablecustomizations"
      }
    }
  };

  /// <summary>
  /// Set only after every setup step has finished, so an exception partway leaves it false and the
  /// next Initialize call starts over from loading storage.
  /// </summary>
  static bool initialized;

  public static void Initialize() {
    if (initialized) {
      return;
    }

    // Runs before the settings below are applied, so quality and volumes come from the loaded
    // values rather than the fields' defaults.
    StorageManager.LoadAll();

    QualitySettings.SetQualityLevel(qualityLevel);
    SoundManager.SetVolumeSFX(sfxVolume);
    SoundManager.SetVolumeMusic(musicVolume);
    // A stored music volume of zero also mutes and stops music unless it is already muted;
    // Approximately treats tiny nonzero values as zero.
    if (!SoundManager.IsMusicMuted() && Mathf.Approximately(musicVolume, 0)) {
      SoundManager.MuteMusic(true);
      SoundManager.StopMusic();
    }

    DetermineLanguage();

    ImmersiveMode.Instance.EnableImmersiveMode();
    AndroidGoogleAnalytics.Instance.StartTracking();

    AdMobManager.Initialize();
    IAPManager.Init();

    initialized = true;
  }

  /// <summary>
  /// Maps the system language to one of nine names, with English for any other, so Portuguese gives
  /// "Portuguese" while Japanese gives "English". The result goes to LocalizationManager, where
  /// FontReplacer later reads it.
  /// </summary>
  private static void DetermineLanguage() {
    string language = "English";
    if (Application.systemLanguage == SystemLanguage.Chinese) {
      language = "Chinese";
    } else if (Application.systemLanguage == SystemLanguage.French) {
      language = "French";
    } else if (Application.systemLanguage == SystemLanguage.German) {
      language = "German";
    } else if (Application.systemLanguage == SystemLanguage.Hungarian) {
      language = "Hungarian";
    } else if (Application.systemLanguage == SystemLanguage.Italian) {
      language = "Italian";
    } else if (Application.systemLanguage == SystemLanguage.Portuguese) {
      language = "Portuguese";
    } else if (Application.systemLanguage == SystemLanguage.Russian) {
      language = "Russian";
    } else if (Application.systemLanguage == SystemLanguage.Spanish) {
      language = "Spanish";
    } else {
      language = "English";
    }
    LocalizationManager.instance.currentLanguage = language;
  }

  public static void LoadTrickShot(int trickShotIndex) { // From 0 to (isTrickShot ? trickShotCount - 1 : challangeCount - 1)
    try {
      // The path uses the folder and prefix plus a one-based, three-digit number, so index 0 with
      // trick shots gives TrickShots/TrickShot001 and index 4 with challenges gives
      // Challanges/Challange005. A missing asset (txt null) or a parse error leaves trickShotData
      // null, which callers must check.
      TextAsset txt = Resources.Load(string.Format("{0}s/{0}{1}", (isTrickShot ? "TrickShot" : "Challange"), (trickShotIndex + 1).ToString("D3"))) as TextAsset;
      trickShotData = LevelParser.Parse(txt.text);
    } catch (System.Exception) {
      trickShotData = null;
    }
  }

  public static void OpenFacebook() {
    // Each link method records a design event with value 1 before opening the address through the
    // operating system.
    GA.API.Design.NewEvent("MenuStats:Click:Facebook", 1);
    Application.OpenURL("https://www.facebook.com/solralia");
  }

  public static void OpenTwitter() {
    GA.API.Design.NewEvent("MenuStats:Click:Twitter", 1);
    Application.OpenURL("https://twitter.com/SolraLia");
  }

  public static void OpenGooglePlus() {
    GA.API.Design.NewEvent("MenuStats:Click:GooglePlus", 1);
    Application.OpenURL("https://plus.google.com/+SolraliaEnterprise");
  }

  public static void OpenYoutube() {
    GA.API.Design.NewEvent("MenuStats:Click:Youtube", 1);
    Application.OpenURL("https://www.youtube.com/solralia");
  }

  public static void LinkToApp() {
    GA.API.Design.NewEvent("MenuStats:Click:Rate", 1);
    // The rated flag is saved only the first time, before the store page opens; later calls only
    // log the event and open the page.
    if (!rated) {
      StorageManager.SetRated(true);
      StorageManager.Save();
    }
    Application.OpenURL("market://details?id=com.solralia.skycueclub");
  }

  public static void LinkToPublisher() {
    GA.API.Design.NewEvent("MenuStats:Click:Games", 1);
    Application.OpenURL("market://search?q=pub:Syrador+Games");
  }

  public static void Share() {
    GA.API.Design.NewEvent("MenuStats:Click:Share", 1);
    AndroidSocialGate.StartShareIntent(
      "Sky Cue Club",
      "The most advanced 3D Pool simulator with lifelike ball physics and tons of fun!",
      string.Empty
    );
  }

  public static void SendFeedback() {
    GA.API.Design.NewEvent("MenuStats:Click:Feedback", 1);
    string email = "contact@solralia.example";
    // The subject carries gameVersion and the runtime platform, so version 1.2 on Android yields
    // "Sky Cue Club v1.2 (Android) feedback".
    string subject = string.Format("Sky Cue Club v{0} ({1}) feedback", gameVersion, Application.platform);
    string body = string.Empty;

    Application.OpenURL(string.Format("mailto:{0}?subject={1}&body={2}", email, subject, body));
  }
}

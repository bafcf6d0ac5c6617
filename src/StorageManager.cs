/*
 * Persists the game's settings, progress and purchase flags through PlayerPrefs, mirroring each
 * one in a static field on GameManager. LoadAll copies every stored value, or its default, into
 * GameManager. SaveAll writes them all back and flushes. Each SetX method updates one GameManager
 * field and its key together but leaves the flush to Save. Unlocked trick shots and challenges are
 * lists of star counts, stored as ';'-terminated integer strings. Booleans are stored as the ints
 * 1 or 0.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Has only static members, so it holds no state of its own beyond these constant defaults and key
/// names.
/// </summary>
public class StorageManager {
    /// <summary>
    /// LoadAll falls back to these defaults whenever a key is absent, including right after Reset
    /// has deleted every key.
    /// </summary>
    public static readonly float DefaultSfxVolume = 1f;
    public static readonly float DefaultMusicVolume = 0.2f;
    public static readonly int DefaultQualityLevel = 1;
    private static readonly bool DefaultRated = false;
    private static readonly int DefaultGamesCompleted = 0;
    private static readonly bool DefaultUseAimingSystem = true;
    private static readonly int DefaultTableColor = 0;
    private static readonly int DefaultDecalColor = 0;
    private static readonly int DefaultDecalTexture = 0;
    private static readonly int DefaultComputerDifficulty = 2;
    private static readonly int DefaultTrickShot = 0;
    private static readonly int DefaultChallange = 0;
    /// <summary>
    /// Each unlock default holds one entry, 0, so a store with no such key loads a list with a
    /// single item of value 0.
    /// </summary>
    private static readonly string DefaultUnlockedTrickShots = "0";
    private static readonly string DefaultUnlockedChallenges = "0";
    private static readonly bool DefaultProductDisableAdsPurchased = false;
    private static readonly bool DefaultProductChallengesGameTypePurchased = false;
    private static readonly bool DefaultProductDifficultyLevelsPurchased = false;
    private static readonly bool DefaultProductTableCustomizationsPurchased = false;

    /// <summary>
    /// PlayerPrefs key names. Renaming one makes LoadAll fall back to that value's default, because
    /// the data saved under the old key is no longer read.
    /// </summary>
    private static readonly string KeySfxVolume = "KeySfxVolume";
    private static readonly string KeyMusicVolume = "KeyMusicVolume";
    private static readonly string KeyQualityLevel = "KeyQualityLevel";
    private static readonly string KeyRated = "KeyRated";
    private static readonly string KeyGamesCompleted = "KeyGamesCompleted";
    private static readonly string KeyUseAimingSystem = "KeyUseAimingSystem";
    private static readonly string KeyTableColor = "KeyTableColor";
    private static readonly string KeyDecalColor = "KeyDecalColor";
    private static readonly string KeyDecalTexture = "KeyDecalTexture";
    private static readonly string KeyComputerDifficulty = "KeyComputerDifficulty";
    private static readonly string KeyTrickShot = "KeyTrickShot";
    private static readonly string KeyChallange = "KeyChallange";
    private static readonly string KeyUnlockedTrickShots = "KeyUnlockedTrickShots";
    private static readonly string KeyUnlockedChallenges = "KeyUnlockedChallenges";
    private static readonly string KeyProductDisableAdsPurchased = "KeyProductDisableAdsPurchased";
    private static readonly string KeyProductChallengesGameTypePurchased = "KeyProductChallengesGameTypePurchased";
    private static readonly string KeyProductDifficultyLevelsPurchased = "KeyProductDifficultyLevelsPurchased";
    private static readonly string KeyProductTableCustomizationsPurchased = "KeyProductTableCustomizationsPurchased";

    /// <summary>
    /// Deletes every PlayerPrefs key, not only those listed here. It then reloads, so every
    /// GameManager field takes its default, and flushes the now-empty store to disk.
    /// </summary>
    public static void Reset() {
        PlayerPrefs.DeleteAll();
        LoadAll();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Reads each key with its default as fallback, so a first run with no stored keys loads every
    /// default.
    /// </summary>
    public static void LoadAll() {
        GameManager.sfxVolume = PlayerPrefs.GetFloat(KeySfxVolume, DefaultSfxVolume);
        GameManager.musicVolume = PlayerPrefs.GetFloat(KeyMusicVolume, DefaultMusicVolume);
        GameManager.qualityLevel = PlayerPrefs.GetInt(KeyQualityLevel, DefaultQualityLevel);

        GameManager.rated = PlayerPrefsGetBool(KeyRated, DefaultRated);
        GameManager.gamesCompleted = PlayerPrefs.GetInt(KeyGamesCompleted, DefaultGamesCompleted);
        GameManager.useAimingSystem = PlayerPrefsGetBool(KeyUseAimingSystem, DefaultUseAimingSystem);

        GameManager.tableColor = PlayerPrefs.GetInt(KeyTableColor, DefaultTableColor);
        GameManager.decalColor = PlayerPrefs.GetInt(KeyDecalColor, DefaultDecalColor);
        GameManager.decalTexture = PlayerPrefs.GetInt(KeyDecalTexture, DefaultDecalTexture);

        GameManager.computerDifficulty = PlayerPrefs.GetInt(KeyComputerDifficulty, DefaultComputerDifficulty);
        GameManager.trickShot = PlayerPrefs.GetInt(KeyTrickShot, DefaultTrickShot);
        GameManager.challange = PlayerPrefs.GetInt(KeyChallange, DefaultChallange);

        // RemoveEmptyEntries drops the empty piece after the trailing ';' that SaveAll writes:
        // "3;1;" gives ["3","1"] and the list [3, 1]. A stored empty string gives an empty list,
        // not the default.
        string[] unlockedTrickShotsArray = PlayerPrefs.GetString(KeyUnlockedTrickShots, DefaultUnlockedTrickShots)
            .Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        GameManager.unlockedTrickShots = new List<int>(unlockedTrickShotsArray.Length);
        foreach (string s in unlockedTrickShotsArray) {
            GameManager.unlockedTrickShots.Add(int.Parse(s));
        }

        string[] unlockedChallengesArray = PlayerPrefs.GetString(KeyUnlockedChallenges, DefaultUnlockedChallenges)
            .Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        GameManager.unlockedChallenges = new List<int>(unlockedChallengesArray.Length);
        foreach (string s in unlockedChallengesArray) {
            GameManager.unlockedChallenges.Add(int.Parse(s));
        }

        GameManager.productDisableAdsPurchased = PlayerPrefsGetBool(KeyProductDisableAdsPurchased, DefaultProductDisableAdsPurchased);
        GameManager.productChallengesGameTypePurchased = PlayerPrefsGetBool(KeyProductChallengesGameTypePurchased, DefaultProductChallengesGameTypePurchased);
        GameManager.productDifficultyLevelsPurchased = PlayerPrefsGetBool(KeyProductDifficultyLevelsPurchased, DefaultProductDifficultyLevelsPurchased);
        GameManager.productTableCustomizationsPurchased = PlayerPrefsGetBool(KeyProductTableCustomizationsPurchased, DefaultProductTableCustomizationsPurchased);
    }

    /// <summary>
    /// Writes every GameManager value back under the key LoadAll reads it from, then flushes with
    /// PlayerPrefs.Save.
    /// </summary>
    public static void SaveAll() {
        PlayerPrefs.SetFloat(KeySfxVolume, GameManager.sfxVolume);
        PlayerPrefs.SetFloat(KeyMusicVolume, GameManager.musicVolume);
        PlayerPrefs.SetInt(KeyQualityLevel, GameManager.qualityLevel);

        PlayerPrefsSetBool(KeyRated, GameManager.rated);
        PlayerPrefs.SetInt(KeyGamesCompleted, GameManager.gamesCompleted);
        PlayerPrefsSetBool(KeyUseAimingSystem, GameManager.useAimingSystem);

        PlayerPrefs.SetInt(KeyTableColor, GameManager.tableColor);
        PlayerPrefs.SetInt(KeyDecalColor, GameManager.decalColor);
        PlayerPrefs.SetInt(KeyDecalTexture, GameManager.decalTexture);

        PlayerPrefs.SetInt(KeyComputerDifficulty, GameManager.computerDifficulty);
        PlayerPrefs.SetInt(KeyTrickShot, GameManager.trickShot);
        PlayerPrefs.SetInt(KeyChallange, GameManager.challange);

        // Each entry is written followed by ';', so [3, 1] becomes "3;1;" and an empty list
        // becomes an empty string. The capacity argument only sets the builder's starting size.
        StringBuilder stringBuilder = new StringBuilder(GameManager.unlockedTrickShots.Count);
        foreach (int i in GameManager.unlockedTrickShots) {
            stringBuilder.AppendFormat("{0};", i);
        }
        PlayerPrefs.SetString(KeyUnlockedTrickShots, stringBuilder.ToString());

        stringBuilder = new StringBuilder(GameManager.unlockedChallenges.Count);
        foreach (int i in GameManager.unlockedChallenges) {
            stringBuilder.AppendFormat("{0};", i);
        }
        PlayerPrefs.SetString(KeyUnlockedChallenges, stringBuilder.ToString());

        PlayerPrefsSetBool(KeyProductDisableAdsPurchased, GameManager.productDisableAdsPurchased);
        PlayerPrefsSetBool(KeyProductChallengesGameTypePurchased, GameManager.productChallengesGameTypePurchased);
        PlayerPrefsSetBool(KeyProductDifficultyLevelsPurchased, GameManager.productDifficultyLevelsPurchased);
        PlayerPrefsSetBool(KeyProductTableCustomizationsPurchased, GameManager.productTableCustomizationsPurchased);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Flushes pending PlayerPrefs writes to disk. The SetX methods below do not call it
    /// themselves, so call this after them to store their changes at once.
    /// </summary>
    public static void Save() {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Each setter updates the GameManager field first and then stores that same field under its
    /// key, so the two stay equal.
    /// </summary>
    public static void SetSfxVolume(float value) {
        GameManager.sfxVolume = value;
        PlayerPrefs.SetFloat(KeySfxVolume, GameManager.sfxVolume);
    }

    public static void SetMusicVolume(float value) {
        GameManager.musicVolume = value;
        PlayerPrefs.SetFloat(KeyMusicVolume, GameManager.musicVolume);
    }

    public static void SetQualityLevel(int value) {
        GameManager.qualityLevel = value;
        PlayerPrefs.SetInt(KeyQualityLevel, GameManager.qualityLevel);
    }

    public static void SetRated(bool value) {
        GameManager.rated = value;
        PlayerPrefsSetBool(KeyRated, GameManager.rated);
    }

    public static void SetGamesCompleted(int value) {
        GameManager.gamesCompleted = value;
        PlayerPrefs.SetInt(KeyGamesCompleted, GameManager.gamesCompleted);
    }

    public static void SetUseAimingSystem(bool value) {
        GameManager.useAimingSystem = value;
        PlayerPrefsSetBool(KeyUseAimingSystem, GameManager.useAimingSystem);
    }

    public static void SetTableColor(int value) {
        GameManager.tableColor = value;
        PlayerPrefs.SetInt(KeyTableColor, GameManager.tableColor);
    }

    public static void SetDecalColor(int value) {
        GameManager.decalColor = value;
        PlayerPrefs.SetInt(KeyDecalColor, GameManager.decalColor);
    }

    public static void SetDecalTexture(int value) {
        GameManager.decalTexture = value;
        PlayerPrefs.SetInt(KeyDecalTexture, GameManager.decalTexture);
    }

    public static void SetComputerDifficulty(int value) {
        GameManager.computerDifficulty = value;
        PlayerPrefs.SetInt(KeyComputerDifficulty, GameManager.computerDifficulty);
    }

    public static void SetTrickShot(int value) {
        GameManager.trickShot = value;
        PlayerPrefs.SetInt(KeyTrickShot, GameManager.trickShot);
    }

    public static void SetChallange(int value) {
        GameManager.challange = value;
        PlayerPrefs.SetInt(KeyChallange, GameManager.challange);
    }

    /// <summary>
    /// Records a star count for a trick shot and only ever raises it. A negative index is ignored.
    /// An index at or past the end appends stars as a new entry. An existing entry keeps its value
    /// unless stars is higher. With [2, 0]: (1, 3) gives [2, 3]; (0, 1) changes nothing and returns
    /// before writing; (5, 1) appends, giving [2, 3, 1] with the new value at index 2, not 5.
    /// </summary>
    public static void SetUnlockedTrickShot(int index, int stars) {
        if (index < 0) {
            return;
        }

        if (index >= GameManager.unlockedTrickShots.Count) {
            GameManager.unlockedTrickShots.Add(stars);
        }
        else {
            if (GameManager.unlockedTrickShots[index] >= stars) {
                return;
            }

            GameManager.unlockedTrickShots[index] = stars;
        }

        // Rebuilds the whole ';'-terminated string from the list, in the same format as SaveAll,
        // and stores it without flushing.
        StringBuilder stringBuilder = new StringBuilder(GameManager.unlockedTrickShots.Count);
        foreach (int i in GameManager.unlockedTrickShots) {
            stringBuilder.AppendFormat("{0};", i);
        }
        PlayerPrefs.SetString(KeyUnlockedTrickShots, stringBuilder.ToString());
    }

    /// <summary>
    /// Same rules as SetUnlockedTrickShot, applied to the unlocked challenges list and its key.
    /// </summary>
    public static void SetUnlockedChallange(int index, int stars) {
        if (index < 0) {
            return;
        }

        if (index >= GameManager.unlockedChallenges.Count) {
            GameManager.unlockedChallenges.Add(stars);
        }
        else {
            if (GameManager.unlockedChallenges[index] >= stars) {
                return;
            }

            GameManager.unlockedChallenges[index] = stars;
        }

        StringBuilder stringBuilder = new StringBuilder(GameManager.unlockedChallenges.Count);
        foreach (int i in GameManager.unlockedChallenges) {
            stringBuilder.AppendFormat("{0};", i);
        }
        PlayerPrefs.SetString(KeyUnlockedChallenges, stringBuilder.ToString());
    }

    /// <summary>
    /// Purchase flags are stored like the other booleans, as 1 or 0, and need Save or SaveAll to be
    /// flushed.
    /// </summary>
    public static void SetProductDisableAdsPurchased(bool value) {
        GameManager.productDisableAdsPurchased = value;
        PlayerPrefsSetBool(KeyProductDisableAdsPurchased, GameManager.productDisableAdsPurchased);
    }

    public static void SetProductChallengesGameTypePurchased(bool value) {
        GameManager.productChallengesGameTypePurchased = value;
        PlayerPrefsSetBool(KeyProductChallengesGameTypePurchased, GameManager.productChallengesGameTypePurchased);
    }

    public static void SetProductDifficultyLevelsPurchased(bool value) {
        GameManager.productDifficultyLevelsPurchased = value;
        PlayerPrefsSetBool(KeyProductDifficultyLevelsPurchased, GameManager.productDifficultyLevelsPurchased);
    }

    public static void SetProductTableCustomizationsPurchased(bool value) {
        GameManager.productTableCustomizationsPurchased = value;
        PlayerPrefsSetBool(KeyProductTableCustomizationsPurchased, GameManager.productTableCustomizationsPurchased);
    }

    /// <summary>
    /// Any stored int other than 1 reads as false, so a stored 2 gives false. A missing key falls
    /// back to 1 or 0 from the default, which then compares as expected.
    /// </summary>
    private static bool PlayerPrefsGetBool(string key, bool defaultValue) {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    /// <summary>
    /// Writes true as 1 and false as 0, the pair that PlayerPrefsGetBool decodes.
    /// </summary>
    private static void PlayerPrefsSetBool(string key, bool value) {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}

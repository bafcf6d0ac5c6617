/*
 * Sets up a match before it starts. OnNavigatedTo sizes the sliders from the purchase flags, shows
 * the game-type toggles for the current mode and pushes the stored GameManager values into the
 * sliders, labels and table and decal materials. It enables the slider handlers last. Toggle
 * handlers set GameManager.gameType, switch the ball layout and camera position and refresh the
 * rules text. Slider handlers save the rounded value through StorageManager and then redraw from
 * GameManager's fields. StartGame sends trick-shot types to level selection or the shop and loads
 * a play scene for every other type.
 */
using Pool;
using Pool.Rules;
using UnityEngine;
using UnityEngine.UI;

public class GameSetupUI : ScalableUI
{
    public static readonly string ID = "CanvasGameSetup";

    public MenuController menuController = null;
    public Material matTable = null;
    public Material matDecal = null;
    public GameObject[] trickShotBalls = null;
    public GameObject[] ballConfigs = null;
    public GameObject [] toggleObjects = null;
    public Color[] tableColors = null;
    public Color[] decalColors = null;
    public Texture[] decalTextures = null;
    public Slider sliderTableColor = null;
    public Slider sliderDecalColor = null;
    public Slider sliderDecalTexture = null;
    public Slider sliderComputerDifficulty = null;
    public Text valueTableColor = null;
    public Text valueDecalColor = null;
    public Text valueDecalTexture = null;
    public Text valueComputerDifficulty = null;
    public Text rulesText = null;
    public Text startText = null;
    public Image startImage = null;
    public Sprite spriteStart = null;
    public Sprite spriteLevels = null;
    public Sprite spriteUnlock = null;
    public GameObject panelDifficulty = null;

    /// <summary>
    /// Guards the slider handlers: setting a Unity slider's value fires its change event, so this
    /// stays false while OnNavigatedTo writes stored values and those writes are not saved back to
    /// storage.
    /// </summary>
    private bool enableEventHandlers = false;
    /// <summary>
    /// Set when StartGame leaves for level selection or the shop, so that OnNavigatedFrom leaves
    /// the camera where it is; cleared on each arrival.
    /// </summary>
    private bool levelSelect = false;

    public override void OnNavigatedTo(params object[] args)
    {
        base.OnNavigatedTo(args);
        // The banner moves to the top while this screen is open; OnNavigatedFrom puts it back at
        // the lower right.
        AdMobManager.ShowBannerAd(TextAnchor.UpperCenter, GADBannerSize.BANNER);
        // Without the customization purchase each of these sliders stops at index 9, so ten
        // choices; with it the range covers the whole array, e.g. a 16-entry array gives 0..15.
        sliderTableColor.maxValue = GameManager.productTableCustomizationsPurchased ?
            tableColors.Length - 1 : 9;
        sliderDecalColor.maxValue = GameManager.productTableCustomizationsPurchased ?
            decalColors.Length - 1 : 9;
        sliderDecalTexture.maxValue = GameManager.productTableCustomizationsPurchased ?
            decalTextures.Length - 1 : 9;
        // Difficulty runs 0..2, three levels, unless the difficulty purchase raises the cap to 4,
        // five levels.
        sliderComputerDifficulty.maxValue = GameManager.productDifficultyLevelsPurchased ?
            4 : 2;
        bool pl = GameManager.gameMode == GameMode.Practice;
        // Practice shows the toggles from index 3 up and turns on index 3; other modes show
        // indices 0..2 and turn on index 0. Hidden toggles are forced off.
        for (int i = 0; i < toggleObjects.Length; ++i)
        {
            GameObject toggleObject = toggleObjects[i];
            toggleObject.SetActive(pl ? i >= 3 : i <= 2);
            Toggle toggle = toggleObject.GetComponent<Toggle>();
            toggle.isOn = toggleObject.activeSelf && (pl ? i == 3 : i == 0);
        }
        // The game type and ball layout match the default toggle: trick shots with layout 2 for
        // practice, eight-ball with layout 0 otherwise.
        GameManager.gameType = pl ? GameType.GT_TRICKSHOTS : GameType.GT_EIGHTBALL;
        ActivateBallConfig(pl ? 2 : 0);
        // Camera position 1 is used by every pool-style type; snooker and three-cushion use 2 and
        // 3.
        menuController.MoveCam(1);
        // These writes may fire the On...Changed handlers, which return at once because
        // enableEventHandlers is still false.
        sliderTableColor.value = GameManager.tableColor;
        sliderDecalColor.value = GameManager.decalColor;
        sliderDecalTexture.value = GameManager.decalTexture;
        sliderComputerDifficulty.value = GameManager.computerDifficulty;
        // Labels and materials are refreshed here directly because the guarded handlers did not
        // run.
        UpdateTableColor();
        UpdateDecalColor();
        UpdateDecalTexture();
        UpdateComputerDifficulty();
        SetTableColor();
        SetDecalColor();
        SetDecalTexture();
        // Practice starts on trick shots rather than challenges, so the preview shows the current
        // trick-shot level.
        if (GameManager.gameMode == GameMode.Practice)
        {
            GameManager.isTrickShot = true;
            LoadTrickShot();
        }
        // The difficulty panel is visible only in HotSeat mode.
        panelDifficulty.SetActive(GameManager.gameMode == GameMode.HotSeat);
        UpdateStartButton();
        rulesText.text = GameManager.gameMode == GameMode.Practice ?
            LocalizationManager.instance.Get("MenuTrickShotsDesc", TextFormatting.Normal) :
            LocalizationManager.instance.Get("Menu8BallPoolDesc", TextFormatting.Normal);
        // Handlers are turned on only after every slider value has been written.
        enableEventHandlers = true;
        levelSelect = false;
    }

    public override void OnNavigatedFrom()
    {
        base.OnNavigatedFrom();
        AdMobManager.ShowBannerAd(TextAnchor.LowerRight, GADBannerSize.BANNER);
        if (!levelSelect)
        {
            // Camera position 0 is restored only when leaving for a screen other than level
            // selection or the shop.
            menuController.MoveCam(0);
        }
        enableEventHandlers = false;
    }

    public void Toggle8BallPool()
    {
        GameManager.gameType = GameType.GT_EIGHTBALL;
        ActivateBallConfig(0);
        menuController.MoveCam(1);
        rulesText.text = LocalizationManager.instance.Get(
            "Menu8BallPoolDesc", TextFormatting.Normal);
    }

    public void Toggle9BallPool()
    {
        GameManager.gameType = GameType.GT_NINEBALL;
        ActivateBallConfig(1);
        menuController.MoveCam(1);
        rulesText.text = LocalizationManager.instance.Get(
            "Menu9BallPoolDesc", TextFormatting.Normal);
    }

    /// <summary>
    /// Snooker and three-cushion keep whichever ball layout was active before; three-cushion also
    /// leaves the rules text as it was.
    /// </summary>
    public void ToggleSnooker()
    {
        GameManager.gameType = GameType.GT_SNOOKER;
        menuController.MoveCam(2);
        rulesText.text = LocalizationManager.instance.Get(
            "MenuSnookerDesc", TextFormatting.Normal);
    }

    public void ToggleThreeCushionBilliards()
    {
        GameManager.gameType = GameType.GT_3CUSHIONBILLIARDS;
        menuController.MoveCam(3);
    }

    public void ToggleTrickShots()
    {
        GameManager.gameType = GameType.GT_TRICKSHOTS;
        // Trick shots and challenges share one game type and layout. isTrickShot tells them apart,
        // picks the level that LoadTrickShot previews, and decides whether the start button reads
        // unlock or select level.
        GameManager.isTrickShot = true;
        ActivateBallConfig(2);
        LoadTrickShot();
        menuController.MoveCam(1);
        rulesText.text = LocalizationManager.instance.Get(
            "MenuTrickShotsDesc", TextFormatting.Normal);
        UpdateStartButton();
    }

    public void ToggleChallenges()
    {
        GameManager.gameType = GameType.GT_TRICKSHOTS;
        GameManager.isTrickShot = false;
        ActivateBallConfig(2);
        LoadTrickShot();
        menuController.MoveCam(1);
        rulesText.text = LocalizationManager.instance.Get(
            "MenuChallengesDesc", TextFormatting.Normal);
        UpdateStartButton();
    }

    public void ToggleFreeShots()
    {
        GameManager.gameType = GameType.GT_FREESHOTS;
        ActivateBallConfig(3);
        menuController.MoveCam(1);
        rulesText.text = LocalizationManager.instance.Get(
            "MenuFreeShotsDesc", TextFormatting.Normal);
        UpdateStartButton();
    }

    public void ToggleSpeedPot()
    {
        GameManager.gameType = GameType.GT_SPEEDPOT;
        ActivateBallConfig(4);
        menuController.MoveCam(1);
        rulesText.text = LocalizationManager.instance.Get(
            "MenuSpeedPotDesc", TextFormatting.Normal);
        UpdateStartButton();
    }

    public void StartGame()
    {
        // Trick-shot types do not start a game here. A challenge without the purchase goes to the
        // shop, and everything else goes to level selection.
        if (GameManager.gameType == GameType.GT_TRICKSHOTS)
        {
            levelSelect = true;
            if (!GameManager.isTrickShot && !GameManager.productChallengesGameTypePurchased)
            {
                navigationManager.Navigate(ShopUI.ID);
            }
            else
            {
                navigationManager.Navigate(LevelSelectUI.ID);
            }
        }
        else
        {
            // Other types log analytics events for mode and type, hide the banner and load a
            // scene: LevelNight for snooker, LevelDay for every other type.
            GA.API.Design.NewEvent(string.Format("GameStats:GameMode:{0}",
                GameManager.gameMode), 1.0f);
            GA.API.Design.NewEvent(string.Format("GameStats:GameType:{0}",
                GameManager.gameType), 1.0f);
            AdMobManager.HideBannerAd();
            Application.LoadLevel(GameManager.gameType == GameType.GT_SNOOKER ?
                "LevelNight" : "LevelDay");
        }
    }

    /// <summary>
    /// The float argument is ignored and the slider's own value is rounded, e.g. 3.4 gives 3. That
    /// value is saved, then the material and the "n / max" label are redrawn from GameManager.
    /// </summary>
    public void OnTableColorChanged(float value)
    {
        if (!enableEventHandlers)
        {
            return;
        }
        int tableColorValue = Mathf.RoundToInt(sliderTableColor.value);
        StorageManager.SetTableColor(tableColorValue);
        StorageManager.Save();
        SetTableColor();
        UpdateTableColor();
    }

    public void OnDecalColorChanged(float value)
    {
        if (!enableEventHandlers)
        {
            return;
        }
        int decalColorValue = Mathf.RoundToInt(sliderDecalColor.value);
        StorageManager.SetDecalColor(decalColorValue);
        StorageManager.Save();
        SetDecalColor();
        UpdateDecalColor();
    }

    public void OnDecalTextureChanged(float value)
    {
        if (!enableEventHandlers)
        {
            return;
        }
        int decalTextureValue = Mathf.RoundToInt(sliderDecalTexture.value);
        StorageManager.SetDecalTexture(decalTextureValue);
        StorageManager.Save();
        SetDecalTexture();
        UpdateDecalTexture();
    }

    /// <summary>
    /// Difficulty has no material, so only its label is refreshed after saving.
    /// </summary>
    public void OnComputerDifficultyChanged(float value)
    {
        if (!enableEventHandlers)
        {
            return;
        }
        int computerDifficultyValue = Mathf.RoundToInt(sliderComputerDifficulty.value);
        StorageManager.SetComputerDifficulty(computerDifficultyValue);
        StorageManager.Save();
        UpdateComputerDifficulty();
    }

    /// <summary>
    /// GameManager.tableColor must be a valid index into tableColors; the slider's maxValue keeps
    /// chosen values within the array.
    /// </summary>
    public void SetTableColor()
    {
        matTable.color = tableColors[GameManager.tableColor];
    }

    public void SetDecalColor()
    {
        matDecal.color = decalColors[GameManager.decalColor];
    }

    public void SetDecalTexture()
    {
        matDecal.mainTexture = decalTextures[GameManager.decalTexture];
    }

    /// <summary>
    /// Shows a 1-based position over the slider's range, e.g. tableColor 4 with maxValue 9 reads "5
    /// / 10".
    /// </summary>
    private void UpdateTableColor()
    {
        valueTableColor.text = string.Format("{0} / {1}",
            GameManager.tableColor + 1,
            Mathf.RoundToInt(sliderTableColor.maxValue + 1.0f));
    }

    private void UpdateDecalColor()
    {
        valueDecalColor.text = string.Format("{0} / {1}",
            GameManager.decalColor + 1,
            Mathf.RoundToInt(sliderDecalColor.maxValue + 1.0f));
    }

    private void UpdateDecalTexture()
    {
        valueDecalTexture.text = string.Format("{0} / {1}",
            GameManager.decalTexture + 1,
            Mathf.RoundToInt(sliderDecalTexture.maxValue + 1.0f));
    }

    private void UpdateComputerDifficulty()
    {
        valueComputerDifficulty.text = string.Format("{0} / {1}",
            GameManager.computerDifficulty + 1,
            Mathf.RoundToInt(sliderComputerDifficulty.maxValue + 1.0f));
    }

    /// <summary>
    /// Enables only the ballConfigs entry at index and disables the rest; an index outside the
    /// array disables them all.
    /// </summary>
    private void ActivateBallConfig(int index)
    {
        for (int i = 0; i < ballConfigs.Length; ++i)
        {
            ballConfigs[i].SetActive(i == index);
        }
    }

    /// <summary>
    /// Loads the trick-shot or challenge level that GameManager has selected, then shows only the
    /// balls listed in it at their positions. If no data results, the balls shown before stay as
    /// they are.
    /// </summary>
    private void LoadTrickShot()
    {
        GameManager.LoadTrickShot(GameManager.isTrickShot ? GameManager.trickShot : GameManager.challange);
        if (GameManager.trickShotData == null)
        {
            return;
        }
        foreach (GameObject obj in trickShotBalls)
        {
            obj.SetActive(false);
        }
        for (int i = 0; i < GameManager.trickShotData.ballData.Count; ++i)
        {
            // The ball's enum value is used as the index into trickShotBalls.
            int ballId = (int)GameManager.trickShotData.ballData[i].ball;
            trickShotBalls[ballId].SetActive(true);
            Point pos = GameManager.trickShotData.ballData[i].pos;
            // Level coordinates from 0 to 1 map to table-local space with the axes swapped: pos.y
            // drives x over 2.29 units and 1 - pos.x drives z over 1.116, both centred on 0. For
            // pos (0.25, 0.75): x = 0.25 * 2.29 = 0.5725 and z = (1 - 0.25 - 0.5) * 1.116 = 0.279.
            trickShotBalls[ballId].transform.localPosition = new Vector3(
                (float)(pos.y - 0.5) * 2.29f, 0.0f, (float)(1.0 - pos.x - 0.5) * 1.116f);
        }
    }

    /// <summary>
    /// Three cases: a challenge without the purchase shows the unlock text and sprite, any other
    /// trick-shot type shows select level, and all remaining types show start.
    /// </summary>
    private void UpdateStartButton()
    {
        startText.text = GameManager.gameType == GameType.GT_TRICKSHOTS ?
            (!GameManager.isTrickShot && !GameManager.productChallengesGameTypePurchased ?
            LocalizationManager.instance.Get("MenuUnlock", TextFormatting.ToUpperCase) :
            LocalizationManager.instance.Get("MenuSelectLevel", TextFormatting.ToUpperCase)) :
            LocalizationManager.instance.Get("MenuStart", TextFormatting.ToUpperCase);
        startImage.sprite = GameManager.gameType == GameType.GT_TRICKSHOTS ?
            (!GameManager.isTrickShot && !GameManager.productChallengesGameTypePurchased ?
            spriteUnlock : spriteLevels) : spriteStart;
    }
}

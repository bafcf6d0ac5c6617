/*
 * Builds the menu scene in code. It creates the camera with its image effects, four camera view
 * points handed to MenuController, the table behind the menus with its ball layouts, and one
 * canvas per page under NavigationManager. MenuController is created before the pages because its
 * sound methods and references are passed into them. Each button gets a sound listener first and
 * then its page method. Only the main menu canvas starts active; the others wait inactive until
 * shown. trickShotBalls is built once and shared by the setup and level select pages.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The "Menu" scene: the camera and its view points, MenuController, QualityManager with the image
/// effects on the main camera, the table shown behind the menus, and one canvas per menu page.
/// </summary>
static class MenuScene
{
	public static void Build()
	{
		// Camera with the image effects QualityManager drives
		GameObject camera = Obj("Main Camera", null, new Vector3(0.558f, 1.6f, -1.2f));
		// The tag marks this camera as the scene's main camera.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();
		camera.AddComponent<Smaa.SMAA>();
		camera.AddComponent<SSAOPro>();
		camera.AddComponent<ScionEngine.ScionPostProcess>();
		// FollowCam is added but starts disabled.
		camera.AddComponent<FollowCam>().enabled = false;

		Transform views = Obj("CameraViews").transform;
		// The order of this array is the order MenuController receives the views: menu, table,
		// snooker, billiards.
		Transform[] camOrientations = {
			Obj("ViewMenu", views, new Vector3(0.558f, 1.6f, -1.2f)).transform,
			Obj("ViewTable", views, new Vector3(0.558f, 2.2f, 1.118f)).transform,
			Obj("ViewSnooker", views, new Vector3(0.558f, 2.4f, 1.118f)).transform,
			Obj("ViewBilliards", views, new Vector3(0.558f, 2.0f, 1.118f)).transform,
		};
		// The table and snooker views look straight down at 90 degrees and the billiards view at
		// 60 degrees. The menu view keeps its default rotation at the camera's start position.
		camOrientations[1].eulerAngles = new Vector3(90f, 0f, 0f);
		camOrientations[2].eulerAngles = new Vector3(90f, 0f, 0f);
		camOrientations[3].eulerAngles = new Vector3(60f, 0f, 0f);

		// Passed on to the video settings page further down.
		QualityManager qualityManager = Obj("QualityManager").AddComponent<QualityManager>();

		// The table behind the menus with the ball layouts of the game types
		Material matTable = new Material { name = "Cloth" };
		Material matDecal = new Material { name = "Decal" };
		Transform table = Obj("MenuTable").transform;
		// Order: 8-ball, 9-ball, trick shots, free shots, speed pot. Index 2 is the trick shots
		// layout that holds the balls below.
		GameObject[] ballConfigs = {
			Obj("Config8Ball", table), Obj("Config9Ball", table), Obj("ConfigTrickShots", table),
			Obj("ConfigFreeShots", table), Obj("ConfigSpeedPot", table),
		};
		// Ten objects "Ball0".."Ball9" under ConfigTrickShots; the same array goes to both setup
		// and level select.
		GameObject[] trickShotBalls = Many(10, i => Obj("Ball" + i, ballConfigs[2].transform));

		GameObject navigation = Obj("NavigationManager");
		// Every page canvas below is parented under this object, next to its LocalizationRoot.
		NavigationManager navigationManager = navigation.AddComponent<NavigationManager>();
		navigation.AddComponent<LocalizationRoot>();
		Transform nav = navigation.transform;

		MenuController menuController = Obj("MenuController").AddComponent<MenuController>();
		menuController.camOrientations = camOrientations;
		menuController.navigationManager = navigationManager;
		// Given first in each Button call, so the click sound is added as a listener before the
		// page method.
		UnityEngine.Events.UnityAction click = menuController.PlayClickSFX;

		// Main menu: the page the menu opens on
		MainMenuUI mainMenu = Canvas<MainMenuUI>(MainMenuUI.ID, nav, true);
		Transform t = mainMenu.transform;
		Button(t, "ButtonPlay", "MenuPlay", click, mainMenu.Play);
		Button(t, "ButtonShop", "MenuShop", click, mainMenu.Shop);
		Button(t, "ButtonSettings", "MenuSettings", click, mainMenu.Settings);
		Button(t, "ButtonAbout", "MenuAbout", click, mainMenu.About);
		Button(t, "ButtonExit", "MenuExit", click, mainMenu.Exit);
		// These two are kept as GameObjects on the page rather than as Buttons.
		mainMenu.buttonRate = Button(t, "ButtonRate", "MenuRate", click, mainMenu.Rate).gameObject;
		mainMenu.buttonShare = Button(t, "ButtonShare", "MenuShare", click, mainMenu.Share).gameObject;
		// A null label key adds no "Label" child, so the screen reading shows just
		// "[ButtonFacebook]".
		Button(t, "ButtonFacebook", null, click, mainMenu.Facebook);
		Button(t, "ButtonTwitter", null, click, mainMenu.Twitter);
		Button(t, "ButtonGooglePlus", null, click, mainMenu.GooglePlus);
		Button(t, "ButtonYoutube", null, click, mainMenu.Youtube);
		Obj("PanelAdDeals", t).AddComponent<AdDealsUI>();

		GameModeUI gameMode = Canvas<GameModeUI>(GameModeUI.ID, nav);
		t = gameMode.transform;
		Button(t, "ButtonTournament", "MenuTournament", click, gameMode.Tournament);
		Button(t, "ButtonPassAndPlay", "MenuPassAndPlay", click, gameMode.PassAndPlay);
		Button(t, "ButtonPractice", "MenuPractice", click, gameMode.Practice);
		Button(t, "ButtonBack", "MenuBack", click, gameMode.GoBack);

		// Game setup: game types, rules text, table decoration, difficulty, start
		GameSetupUI setup = Canvas<GameSetupUI>(GameSetupUI.ID, nav);
		t = setup.transform;
		setup.menuController = menuController;
		setup.matTable = matTable;
		setup.matDecal = matDecal;
		setup.trickShotBalls = trickShotBalls;
		setup.ballConfigs = ballConfigs;
		// Switching one of these on turns the other six off and calls its method;
		// setup.toggleObjects gets the toggles' objects in this order.
		setup.toggleObjects = ToggleGroup(t,
			("Toggle8BallPool", "Menu8BallPool", setup.Toggle8BallPool),
			("Toggle9BallPool", "Menu9BallPool", setup.Toggle9BallPool),
			("ToggleSnooker", "MenuSnooker", setup.ToggleSnooker),
			("ToggleTrickShots", "MenuTrickShots", setup.ToggleTrickShots),
			("ToggleChallenges", "MenuChallenges", setup.ToggleChallenges),
			("ToggleFreeShots", "MenuFreeShots", setup.ToggleFreeShots),
			("ToggleSpeedPot", "MenuSpeedPot", setup.ToggleSpeedPot));
		setup.rulesText = Label(t, "Rules");
		// Sixteen steps between the two colors at i / 15: index 0 is the first color, 15 the
		// second and 5 one third of the way.
		setup.tableColors = Many(16, i => Color.Lerp(new Color(0.1f, 0.5f, 0.2f), new Color(0.2f, 0.2f, 0.6f), i / 15f));
		setup.decalColors = Many(16, i => Color.Lerp(Color.white, Color.yellow, i / 15f));
		// Blank 1x1 textures named "Decal1".."Decal16".
		setup.decalTextures = Many<Texture>(16, i => new Texture2D(1, 1) { name = "Decal" + (i + 1) });
		// A whole-number range of 0..15 matches the 16 entries of each color and texture array.
		// Each slider gets a "Value" label as a child.
		setup.sliderTableColor = Slider(t, "SliderTableColor", "MenuTableColor", 0, 15, true, setup.OnTableColorChanged);
		setup.valueTableColor = Label(setup.sliderTableColor.transform, "Value");
		setup.sliderDecalColor = Slider(t, "SliderDecalColor", "MenuDecalColor", 0, 15, true, setup.OnDecalColorChanged);
		setup.valueDecalColor = Label(setup.sliderDecalColor.transform, "Value");
		setup.sliderDecalTexture = Slider(t, "SliderDecalTexture", "MenuDecalTexture", 0, 15, true, setup.OnDecalTextureChanged);
		setup.valueDecalTexture = Label(setup.sliderDecalTexture.transform, "Value");
		setup.panelDifficulty = Rect("PanelDifficulty", t).gameObject;
		// A 0..4 whole-number range gives five difficulty steps.
		setup.sliderComputerDifficulty = Slider(setup.panelDifficulty.transform, "SliderDifficulty", "MenuDifficulty", 0, 4, true, setup.OnComputerDifficultyChanged);
		setup.valueComputerDifficulty = Label(setup.sliderComputerDifficulty.transform, "Value");
		// No label key; the page sets this button's plain "Label" text and "Icon" image itself,
		// and the button plays the "next" sound instead of the click.
		Button start = Button(t, "ButtonStart", null, menuController.PlayNextSFX, setup.StartGame);
		setup.startText = Label(start.transform, "Label");
		setup.startImage = Image(start.transform, "Icon");
		setup.spriteStart = Sprite("Start");
		setup.spriteLevels = Sprite("Levels");
		setup.spriteUnlock = Sprite("Unlock");
		Button(t, "ButtonBack", "MenuBack", click, setup.GoBack);

		// Level select for trick shots and challenges
		LevelSelectUI levels = Canvas<LevelSelectUI>(LevelSelectUI.ID, nav);
		t = levels.transform;
		levels.starsText = Label(t, "Stars");
		levels.pageText = Label(t, "Page");
		levels.levelText = Label(t, "Level");
		// Entry i is the handler for level i + 1, so "ButtonLevel1" calls OnLevel1Click.
		UnityEngine.Events.UnityAction[] levelClicks = {
			levels.OnLevel1Click, levels.OnLevel2Click, levels.OnLevel3Click, levels.OnLevel4Click,
			levels.OnLevel5Click, levels.OnLevel6Click, levels.OnLevel7Click, levels.OnLevel8Click,
			levels.OnLevel9Click, levels.OnLevel10Click, levels.OnLevel11Click, levels.OnLevel12Click,
		};
		// Twelve cells numbered 1..12, each wired to the matching entry of levelClicks.
		levels.levelItems = Many(12, i => LevelItem(t, i + 1, click, levelClicks[i]));
		levels.buttonPrev = Button(t, "ButtonPrev", "MenuPrev", click, levels.OnPrevClick);
		levels.buttonNext = Button(t, "ButtonNext", "MenuNext", click, levels.OnNextClick);
		// Like the setup page's start button, it plays the "next" sound.
		levels.buttonStart = Button(t, "ButtonStart", "MenuStart", menuController.PlayNextSFX, levels.StartLevel);
		levels.trickShotBalls = trickShotBalls;
		Button(t, "ButtonBack", "MenuBack", click, levels.GoBack);

		// Shop: one cell per product, in the order of GameManager.purchasableProducts
		ShopUI shop = Canvas<ShopUI>(ShopUI.ID, nav);
		t = shop.transform;
		// Product buttons play the select sound instead of the click.
		UnityEngine.Events.UnityAction select = menuController.PlaySelectSFX;
		shop.productButtons = new[] {
			Button(t, "ButtonPremiumBundle", "MenuPremiumBundle", select, shop.ProductPremiumBundle),
			Button(t, "ButtonDisableAds", "MenuDisableAds", select, shop.ProductDisableAds),
			Button(t, "ButtonChallengesGameType", "MenuChallengesGameType", select, shop.ProductChallengesGameType),
			Button(t, "ButtonDifficultyLevels", "MenuDifficultyLevels", select, shop.ProductDifficultyLevels),
			Button(t, "ButtonTableDecorations", "MenuTableDecorations", select, shop.ProductTableCustomizations),
		};
		// productPrices[i] is the "Price" label inside productButtons[i].
		shop.productPrices = Many(5, i => Label(shop.productButtons[i].transform, "Price"));
		Button(t, "ButtonClose", "MenuClose", click, shop.Close);

		SettingsUI settings = Canvas<SettingsUI>(SettingsUI.ID, nav);
		t = settings.transform;
		Button(t, "ButtonGame", "MenuGame", click, settings.Game);
		Button(t, "ButtonVideo", "MenuVideo", click, settings.Video);
		Button(t, "ButtonAudio", "MenuAudio", click, settings.Audio);
		Button(t, "ButtonBack", "MenuBack", click, settings.GoBack);

		SettingsGameUI settingsGame = Canvas<SettingsGameUI>(SettingsGameUI.ID, nav);
		t = settingsGame.transform;
		// A toggle with no change handler; the page reads its state from the stored field.
		settingsGame.toggleUseAimingSystem = Toggle(t, "ToggleAimingSystem", "MenuAimingSystem");
		Button(t, "ButtonBack", "MenuBack", click, settingsGame.GoBack);

		SettingsVideoUI settingsVideo = Canvas<SettingsVideoUI>(SettingsVideoUI.ID, nav);
		t = settingsVideo.transform;
		settingsVideo.qualityManager = qualityManager;
		// Three graphics steps, 0..2.
		settingsVideo.sliderGraphics = Slider(t, "SliderGraphics", "MenuGraphics", 0, 2, true, settingsVideo.OnGraphicsChanged);
		settingsVideo.valueGraphics = Label(settingsVideo.sliderGraphics.transform, "Value");
		Button(t, "ButtonBack", "MenuBack", click, settingsVideo.GoBack);

		SettingsAudioUI settingsAudio = Canvas<SettingsAudioUI>(SettingsAudioUI.ID, nav);
		t = settingsAudio.transform;
		// Music and effects sliders are continuous from 0 to 1, unlike the whole-number sliders
		// above.
		settingsAudio.sliderMusic = Slider(t, "SliderMusic", "MenuMusic", 0, 1, false, settingsAudio.OnMusicChanged);
		settingsAudio.valueMusic = Label(settingsAudio.sliderMusic.transform, "Value");
		settingsAudio.sliderSfx = Slider(t, "SliderEffects", "MenuEffects", 0, 1, false, settingsAudio.OnSfxChanged);
		settingsAudio.valueSfx = Label(settingsAudio.sliderSfx.transform, "Value");
		Button(t, "ButtonBack", "MenuBack", click, settingsAudio.GoBack);

		AboutUI about = Canvas<AboutUI>(AboutUI.ID, nav);
		t = about.transform;
		about.version = Label(t, "Version");
		about.buttonRate = Button(t, "ButtonRate", "MenuRate", click, about.OnRateClick).gameObject;
		Button(t, "ButtonFeedback", "MenuFeedback", click, about.OnFeedback);
		Button(t, "ButtonMoreGames", "MenuMoreGames", click, about.OnMoreGames);
		Button(t, "ButtonBack", "MenuBack", click, about.GoBack);

		ExitUI exit = Canvas<ExitUI>(ExitUI.ID, nav);
		t = exit.transform;
		// A localized question kept only as a child; the page stores no reference to it.
		Localized(t, "Question", "MenuExitQuestion");
		Button(t, "ButtonYes", "MenuYes", click, exit.Yes);
		Button(t, "ButtonNo", "MenuNo", click, exit.No);

		PremiumBundleUI bundle = Canvas<PremiumBundleUI>(PremiumBundleUI.ID, nav);
		t = bundle.transform;
		// The bundle page keeps references to its price and total value labels, not to its title.
		Localized(t, "Title", "MenuPremiumBundle");
		bundle.productPrice = Label(t, "Price");
		bundle.totalValue = Label(t, "TotalValue");
		Button(t, "ButtonBuy", "MenuBuy", select, bundle.Buy);
		Button(t, "ButtonClose", "MenuClose", click, bundle.Close);
	}

	/// One level cell: locked content, or the level number with its stars.
	static LevelItemUI LevelItem(Transform parent, int number, UnityEngine.Events.UnityAction click, UnityEngine.Events.UnityAction onClick)
	{
		// A button named "ButtonLevel" plus the number, with no label key; the click sound runs
		// before the level's handler.
		Button button = Button(parent, "ButtonLevel" + number, null, click, onClick);
		LevelItemUI item = button.gameObject.AddComponent<LevelItemUI>();
		item.colorNormal = Color.gray;
		item.colorHighlightedLight = Color.white;
		item.colorHighlightedDark = Color.yellow;
		item.colorDisabled = Color.gray;
		// The "Locked" content holds only a plain label reading "locked".
		item.contentLocked = Rect("Locked", button.transform).gameObject;
		Label(item.contentLocked.transform, "Lock", "locked");
		item.contentUnlocked = Rect("Unlocked", button.transform).gameObject;
		item.outter = Image(item.contentUnlocked.transform, "Outer");
		item.inner = Image(item.contentUnlocked.transform, "Inner");
		item.id = Label(item.contentUnlocked.transform, "Id");
		// Three images "Star1".."Star3" with no sprite. The screen reading still lists them by
		// name, as "o" when gray and "*" otherwise.
		item.stars = Images(item.contentUnlocked.transform, "Star", 3);
		return item;
	}
}

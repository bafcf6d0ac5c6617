using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	static string Sku(string productId) => GameManager.purchasableProducts[productId].googlePlaySKU;

	static void ReloadStorage()
	{
		// Checks made after this read what storage holds rather than only what the page set in
		// memory.
		PlayerPrefs.FilePath = PlayerPrefs.FilePath;
		StorageManager.LoadAll();
	}

	[Fact]
	public void LanguageSwitchRelabelsShownAndHiddenPages()
	{
		Play play = new Play("click ButtonPlay", "click ButtonBack");
		GameObject label = new GameObject("Upper");
		label.transform.SetParent(GameObject.Find("CanvasMainMenu").transform, false);
		Text text = label.AddComponent<Text>();
		LocalizeText localize = label.AddComponent<LocalizeText>();
		localize.key = "MenuPlay";
		localize.textFormatting = TextFormatting.ToUpperCase;
		// One frame lets LocalizeText fill in the upper-cased label.
		play.Do("frames 1");
		Assert.Equal("PLAY", text.text);
		try
		{
			LocalizationManager.instance.currentLanguage = "French";
			Assert.Equal("JOUER", text.text);
			Assert.Contains("[ButtonPlay] Jouer", play.Screen());
			play.Do("click ButtonPlay");
			Assert.Contains("[ButtonBack] Retour", play.Screen());
		}
		finally
		{
			// Restored in finally so a failed check still leaves English for later tests.
			LocalizationManager.instance.currentLanguage = "English";
		}
	}

	[Fact]
	public void SettingsChangedOnTheirPagesSurviveAReload()
	{
		Play play = new Play("click ButtonSettings", "click ButtonAudio", "slide SliderMusic 0.5", "click ButtonBack",
			"click ButtonGame", "toggle ToggleAimingSystem");
		ReloadStorage();
		Assert.Equal(0.5f, GameManager.musicVolume);
		// The aiming aid is stored only on leaving its page.
		Assert.True(GameManager.useAimingSystem);
		play.Do("click ButtonBack");
		ReloadStorage();
		Assert.False(GameManager.useAimingSystem);
	}

	[Fact]
	public void ShopPurchaseEndsUnpaidAndUnlocksNothing()
	{
		Play play = new Play("click ButtonShop", "click ButtonDisableAds", "click ButtonDisableAds");
		// Each click prints one unpaid billing line and plays the error sound; nothing is bought
		// and the button keeps its plain label.
		Assert.Equal(2, play.Output.Split("[billing] " + Sku(GameManager.IAPKeyDisableAds) + ": not paid").Length - 1);
		Assert.Equal(2, play.Output.Split("[sound] Error").Length - 1);
		Assert.DoesNotContain("[sound] Purchase", play.Output);
		Assert.False(GameManager.productDisableAdsPurchased);
		Assert.Contains("[ButtonDisableAds] Disable Advertising\n", play.Screen().Replace("\r", "") + "\n");
	}

	[Fact]
	public void StoreInventoryRestoresAnOwnedProduct()
	{
		Play play = new Play("click ButtonShop");
		// The product is put into the store inventory before IAPManager.Init restores owned
		// products, and the reopened shop then shows it disabled.
		AndroidInAppPurchaseManager.Instance.inventory.AddPurchase(Sku(GameManager.IAPKeyTableCustomizations));
		IAPManager.Init();
		ReloadStorage();
		Assert.True(GameManager.productTableCustomizationsPurchased);
		play.Do("click ButtonClose", "click ButtonShop");
		Assert.Contains("[ButtonTableDecorations] Table Decorations (disabled)", play.Screen());
	}
}

using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Common UI element for available products in the game.
/// </summary>
public class ShopUI : ScalableUI
{
	#region Constants

	/// <summary>
	/// Unique ID.
	/// </summary>
	public static readonly string ID = "CanvasShop";

	#endregion // Constants

	#region Fields

	/// <summary>
	/// Buttons for opening product specific views.
	/// </summary>
	public Button[] productButtons;

	/// <summary>
	/// Labels for displaying the formatted product prices.
	/// </summary>
	public Text[] productPrices;

	#endregion // Fields

	#region Public methods

	/// <summary>
	/// To be called after being navigated to. Perform UI update.
	/// </summary>
	/// <param name="args">parameters to be displayed</param>
	public override void OnNavigatedTo(params object[] args)
	{
		base.OnNavigatedTo(args);

		// No banner inside the shop; it is shown again on leaving.
		AdMobManager.HideBannerAd();

		// Initial buttons and prices update
		UpdateButtonsAndPrices(null);
	}

	public override void OnNavigatedFrom()
	{
		base.OnNavigatedFrom();

		AdMobManager.ShowBannerAd(TextAnchor.LowerRight, GADBannerSize.BANNER);
	}

	/// <summary>
	/// Called when clicked on close button by the user.
	/// </summary>
	public void Close()
	{
		// Close this UI
		GoBack();
	}

	/// <summary>
	/// Called when clicked on premium bundle cell.
	/// </summary>
	public void ProductPremiumBundle()
	{
		PurchaseProduct(GameManager.IAPKeyPremiumBundle);
	}

	/// <summary>
	/// Called when clicked on disable ads cell.
	/// </summary>
	public void ProductDisableAds()
	{
		PurchaseProduct(GameManager.IAPKeyDisableAds);
	}

	/// <summary>
	/// Called when clicked on mixed challenges cell.
	/// </summary>
	public void ProductChallengesGameType()
	{
		PurchaseProduct(GameManager.IAPKeyChallengesGameType);
	}

	/// <summary>
	/// Called when clicked on difficulty levels cell.
	/// </summary>
	public void ProductDifficultyLevels()
	{
		PurchaseProduct(GameManager.IAPKeyDifficultyLevels);
	}

	/// <summary>
	/// Called when clicked on table customizations cell.
	/// </summary>
	public void ProductTableCustomizations()
	{
		PurchaseProduct(GameManager.IAPKeyTableCustomizations);
	}

	/// <summary>
	/// Called when purchase is done.
	/// </summary>
	/// <param name="productId">purchased product ID</param>
	void IAPManager_OnPurchaseCompleted(string productId)
	{
		// Play UI sound for positive result
		SoundManager.PlayCappedSFX("Purchase", "UI", float.MaxValue, float.MaxValue);

		// After buying the product call the updating methods
		UpdateButtonsAndPrices(productId);

		// Unregister from events
		IAPManager.OnPurchaseCompleted -= IAPManager_OnPurchaseCompleted;
		IAPManager.OnPurchaseFailed -= IAPManager_OnPurchaseFailed;
	}

	/// <summary>
	/// Called when purchase failed.
	/// </summary>
	/// <param name="productId">purchased product ID</param>
	void IAPManager_OnPurchaseFailed(string productId)
	{
		// Play UI sound for negative result
		SoundManager.PlayCappedSFX("Error", "UI", float.MaxValue, float.MaxValue);

		// Unregister from events
		IAPManager.OnPurchaseCompleted -= IAPManager_OnPurchaseCompleted;
		IAPManager.OnPurchaseFailed -= IAPManager_OnPurchaseFailed;
	}

	#endregion // Public methods

	#region Private methods

	/// <summary>
	/// Initiate the buy procedure for the specified product ID.
	/// </summary>
	/// <param name="productId">ID of the product to buy</param>
	void PurchaseProduct(string productId)
	{
		IAPManager.OnPurchaseCompleted += IAPManager_OnPurchaseCompleted;
		IAPManager.OnPurchaseFailed += IAPManager_OnPurchaseFailed;

		// Get the product using the ID and call purchase on it
		PurchasableProduct product = GameManager.purchasableProducts[productId];
		product.Purchase();
	}

	/// <summary>
	/// Updates prices on the products' buy buttons.
	/// </summary>
	/// <param name="productId">ID of the product that has been bought</param>
	void UpdateButtonsAndPrices(string productId)
	{
		// Update specific cell if productId is valid and bought, otherwise all buttons and prices have to be updated
		bool updateSpecific = !string.IsNullOrEmpty(productId);
		if (updateSpecific)
		{
			// Iterate through all the purchasableProducts
			for (int i = 0; i < GameManager.purchasableProducts.Count; i++)
			{
				// Buttons and price labels are matched to products by dictionary enumeration
				// order, so the arrays must be laid out in that order and hold at least as many
				// entries.
				PurchasableProduct product = GameManager.purchasableProducts.Values.ElementAt(i);
				// A purchased id not in the dictionary leaves every button unchanged.
				if (productId == product.uniqueId)
				{
					// If product has already been bought, disable its button
					productButtons[i].interactable = !product.IsOwned();
					break;
				}
			}
		}
		else
		{
			// Iterate through all the purchasableProducts
			for (int i = 0; i < GameManager.purchasableProducts.Count; i++)
			{
				PurchasableProduct product = GameManager.purchasableProducts.Values.ElementAt(i);

				// Display formatted price.
				productPrices[i].text = product.GetFormattedPrice();

				// If product has already been bought, disable its button
				productButtons[i].interactable = !product.IsOwned();
			}
		}
	}

	#endregion // Private methods
}

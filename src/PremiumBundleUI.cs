using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Common UI element for premium bundle product in shop UI.
/// </summary>
public class PremiumBundleUI : ScalableUI
{
	#region Constants

	/// <summary>
	/// Unique ID.
	/// </summary>
	public static readonly string ID = "CanvasPremiumBundle";

	#endregion // Constants

	#region Fields

	/// <summary>
	/// Text to display the final price.
	/// </summary>
	public Text productPrice;

	/// <summary>
	/// Text to display total value of all products.
	/// </summary>
	public Text totalValue;

	#endregion // Fields

	#region MonoBehaviour callbacks

	void Start()
	{
		// The total value is a fixed string here, not taken from the product store.
		totalValue.text = string.Format("{0}: $8.99", LocalizationManager.instance.Get("MenuTotalValue"));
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

		// Throws if the premium bundle key is missing from purchasableProducts.
		PurchasableProduct product = GameManager.purchasableProducts[GameManager.IAPKeyPremiumBundle];

		// Display formatted price.
		productPrice.text = product.GetFormattedPrice();
	}

	public override void OnNavigatedFrom()
	{
		base.OnNavigatedFrom();

		// Closing this view restores the banner.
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
	/// Perform buy action.
	/// </summary>
	public void Buy()
	{
		PurchaseProduct(GameManager.IAPKeyPremiumBundle);
	}

	/// <summary>
	/// Called when purchase is done.
	/// </summary>
	/// <param name="productId">purchased product ID</param>
	void IAPManager_OnPurchaseCompleted(string productId)
	{
		// Play UI sound for positive result
		SoundManager.PlayCappedSFX("Purchase", "UI", float.MaxValue, float.MaxValue);

		// Unregister from events
		IAPManager.OnPurchaseCompleted -= IAPManager_OnPurchaseCompleted;
		// Handlers unsubscribe after one result so later purchases started elsewhere do not
		// trigger this view.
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
		// Subscribes per purchase; pressing Buy again before a result arrives adds the handlers
		// twice.
		IAPManager.OnPurchaseCompleted += IAPManager_OnPurchaseCompleted;
		IAPManager.OnPurchaseFailed += IAPManager_OnPurchaseFailed;

		// Get the product using the ID and call purchase on it
		PurchasableProduct product = GameManager.purchasableProducts[productId];
		product.Purchase();
	}

	#endregion // Private methods
}

// Plain stand-ins for the device plugins: immersive mode, the share sheet, the ad network and the
// store's billing. They keep their state and print what a device would show. The billing stand-in
// answers every purchase unpaid and holds an empty inventory; only a test's own call may put a
// product into it (Inventory.AddPurchase). Written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ImmersiveMode
{
	public static readonly ImmersiveMode Instance = new ImmersiveMode();

	public void EnableImmersiveMode() { Console.WriteLine("[device] immersive mode"); }
}

public static class AndroidSocialGate
{
	public static void StartShareIntent(string title, string text, string image)
	{
		Console.WriteLine("[share] {0}: {1}", title, text);
	}
}

public enum GADBannerSize { BANNER, FULL_BANNER }

public class GoogleMobileAdBanner
{
	TextAnchor anchor;
	GADBannerSize size;
	bool shown;

	public GoogleMobileAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		this.anchor = anchor;
		this.size = size;
	}

	public void SetBannerPosition(TextAnchor position)
	{
		if (shown && position != anchor) Console.WriteLine("[ad] banner moved to {0}", position);
		anchor = position;
	}

	public void Refresh() { }

	public void Show()
	{
		if (!shown) Console.WriteLine("[ad] banner {0} shown at {1}", size, anchor);
		shown = true;
	}

	public void Hide()
	{
		if (shown) Console.WriteLine("[ad] banner hidden");
		shown = false;
	}
}

public class AndroidAdMobController
{
	public static readonly AndroidAdMobController Instance = new AndroidAdMobController();

	public Action OnInterstitialLoaded;

	public void Init(string bannerUnitId) { Console.WriteLine("[ad] ads started"); }

	public void SetInterstisialsUnitID(string unitId) { }

	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		return new GoogleMobileAdBanner(anchor, size);
	}

	public void LoadInterstitialAd()
	{
		Console.WriteLine("[ad] interstitial loaded");
		// The loaded callback fires at once inside this call, where a real ad network answers
		// later, after loading over the network.
		if (OnInterstitialLoaded != null) OnInterstitialLoaded();
	}

	public void ShowInterstitialAd() { Console.WriteLine("[ad] interstitial shown"); }
}

public class GooglePurchaseTemplate
{
	public string SKU;
}

public class GoogleProductTemplate
{
	public string SKU;
	public string price;
}

public class BillingResult
{
	public bool isSuccess;
	public GooglePurchaseTemplate purchase;

	public BillingResult(bool success, string sku)
	{
		isSuccess = success;
		purchase = new GooglePurchaseTemplate { SKU = sku };
	}
}

public class AndroidInventory
{
	readonly HashSet<string> purchased = new HashSet<string>();

	/// For tests only: the store reports this product as owned from now on.
	public void AddPurchase(string sku) { purchased.Add(sku); }

	public GoogleProductTemplate GetProductDetails(string sku) { return null; }

	public bool IsProductPurchased(string sku) { return purchased.Contains(sku); }
}

public class AndroidInAppPurchaseManager
{
	public static readonly AndroidInAppPurchaseManager Instance = new AndroidInAppPurchaseManager();

	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;
	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;

	public readonly AndroidInventory inventory = new AndroidInventory();

	public void LoadStore()
	{
		if (ActionBillingSetupFinished != null) ActionBillingSetupFinished(new BillingResult(true, null));
	}

	public void RetrieveProducDetails()
	{
		if (ActionRetrieveProducsFinished != null) ActionRetrieveProducsFinished(new BillingResult(true, null));
	}

	public void Purchase(string sku)
	{
		Console.WriteLine("[billing] {0}: not paid", sku);
		if (ActionProductPurchased != null) ActionProductPurchased(new BillingResult(false, sku));
	}

	public void Consume(string sku)
	{
		// Consuming is reported failed for every product, even one added with AddPurchase, which
		// stays owned; a real store reports success when it consumes an owned product.
		if (ActionProductConsumed != null) ActionProductConsumed(new BillingResult(false, sku));
	}
}

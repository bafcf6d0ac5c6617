using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bridges Google Play billing through AndroidInAppPurchaseManager to the stored ownership flags,
/// and raises events for listeners.
/// </summary>
public static class IAPManager {
  public static event Action<string> OnPurchaseCompleted;
  public static event Action<string> OnPurchaseRevoked;
  public static event Action<string> OnPurchaseFailed;

  /// <summary>
  /// Reverse of the googlePlaySKU values in GameManager.purchasableProducts. A SKU missing here
  /// makes the lookups below throw KeyNotFoundException.
  /// </summary>
  private static readonly Dictionary<string, string> skuMappings = new Dictionary<string, string> {
    { "com.solralia.skycueclub.premiumbundle", GameManager.IAPKeyPremiumBundle },
    { "com.solralia.skycueclub.disableads", GameManager.IAPKeyDisableAds },
    { "com.solralia.skycueclub.challengesgametype", GameManager.IAPKeyChallengesGameType },
    { "com.solralia.skycueclub.difficultylevels", GameManager.IAPKeyDifficultyLevels },
    { "com.solralia.skycueclub.tablecustomizations", GameManager.IAPKeyTableCustomizations }
  };

  public static void Purchase(string productId) {
    PurchasableProduct product = GameManager.purchasableProducts[productId];
    PurchaseProduct(product.googlePlaySKU);
  }

  /// <summary>
  /// Sets flags, saves, reports analytics, then notifies listeners. The bundle sets all four flags.
  /// The bundle and disable-ads both hide any visible banner immediately. Also runs for every owned
  /// durable product when store data is restored.
  /// </summary>
  public static void CompletePurchase(string productId) {
    PurchasableProduct product = GameManager.purchasableProducts[productId];
    if (productId == GameManager.IAPKeyPremiumBundle) {
      StorageManager.SetProductDisableAdsPurchased(true);
      StorageManager.SetProductChallengesGameTypePurchased(true);
      StorageManager.SetProductDifficultyLevelsPurchased(true);
      StorageManager.SetProductTableCustomizationsPurchased(true);
      AdMobManager.HideBannerAd();
    } else if (productId == GameManager.IAPKeyDisableAds) {
      StorageManager.SetProductDisableAdsPurchased(true);
      AdMobManager.HideBannerAd();
    } else if (productId == GameManager.IAPKeyChallengesGameType) {
      StorageManager.SetProductChallengesGameTypePurchased(true);
    } else if (productId == GameManager.IAPKeyDifficultyLevels) {
      StorageManager.SetProductDifficultyLevelsPurchased(true);
    } else if (productId == GameManager.IAPKeyTableCustomizations) {
      StorageManager.SetProductTableCustomizationsPurchased(true);
    }
    StorageManager.Save();
    SubmitGAEvent(product, true);
    if (OnPurchaseCompleted != null) {
      OnPurchaseCompleted(productId);
    }
  }

  public static void RevokePurchase(string productId) {
    PurchasableProduct product = GameManager.purchasableProducts[productId];
    // Revoking the bundle clears all four flags.
    if (productId == GameManager.IAPKeyPremiumBundle) {
      StorageManager.SetProductDisableAdsPurchased(false);
      StorageManager.SetProductChallengesGameTypePurchased(false);
      StorageManager.SetProductDifficultyLevelsPurchased(false);
      StorageManager.SetProductTableCustomizationsPurchased(false);
    } else if (productId == GameManager.IAPKeyDisableAds) {
      StorageManager.SetProductDisableAdsPurchased(false);
    } else if (productId == GameManager.IAPKeyChallengesGameType) {
      StorageManager.SetProductChallengesGameTypePurchased(false);
    } else if (productId == GameManager.IAPKeyDifficultyLevels) {
      StorageManager.SetProductDifficultyLevelsPurchased(false);
    } else if (productId == GameManager.IAPKeyTableCustomizations) {
      StorageManager.SetProductTableCustomizationsPurchased(false);
    }
    StorageManager.Save();
    SubmitGAEvent(product, false);
    if (OnPurchaseRevoked != null) {
      OnPurchaseRevoked(productId);
    }
  }

  public static void FailPurchase(string productId) {
    if (OnPurchaseFailed != null) {
      OnPurchaseFailed(productId);
    }
  }

  private static void SubmitGAEvent(PurchasableProduct product, bool grant) {
    // Game Analytics
    GA.API.Business.NewEvent(string.Format("{0}:{1}", product.type.ToString(), product.uniqueId), "USD", grant ? product.priceInCents : -product.priceInCents);

    // Google Analytics
    string transactionId = System.Guid.NewGuid().ToString();
    // Example: 299 cents gives revenue 2.99 and tax 0.897. A revoke gives -2.99 and -0.897, so it
    // offsets the grant. Game Analytics receives cents; Google Analytics receives dollars.
    float revenue = (grant ? 1f : -1f) * product.priceInCents / 100f;
    float tax = revenue * 0.3f;
    AndroidGoogleAnalytics.Instance.CreateTransaction(transactionId, "In-app Shop", revenue, tax, 0f, "USD");
    AndroidGoogleAnalytics.Instance.CreateItem(transactionId, product.name, product.googlePlaySKU, product.type.ToString(), revenue, 1, "USD");
  }

  /// <summary>
  /// Handlers are attached before LoadStore so the setup result is not missed. They are added on
  /// every call, so this must run once, which the GameManager.Initialize guard provides.
  /// </summary>
  public static void Init() {
    AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
    AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
    AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
    AndroidInAppPurchaseManager.Instance.LoadStore();
  }

  /// <summary>
  /// Detaches itself so it runs once. Product details are requested only after a successful
  /// connection.
  /// </summary>
  static void OnBillingConnected(BillingResult result) {
    // Connected to the store, we can remove billind event listner
    AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

    // Lets make sure that connection is finished succesfully
    if(result.isSuccess) {
      // Billing is connected and we can get inventory inforamtion now
      AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinished;
      AndroidInAppPurchaseManager.Instance.RetrieveProducDetails();
    }
  }

  static void OnRetriveProductsFinished(BillingResult result) {
    // Remove store event listner
    AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinished;

    // Lets make sure that store info retrieved succesfully
    if(result.isSuccess) {
      UpdateStoreData();
    }
  }

  /// <summary>
  /// Copies the store's localized price into each product, then re-grants owned products:
  /// consumables are consumed first, durables are completed directly.
  /// </summary>
  static void UpdateStoreData() {
    foreach (KeyValuePair<string, PurchasableProduct> kvp in GameManager.purchasableProducts) {
      PurchasableProduct product = kvp.Value;
      // Find product info and set formatted product info to the in game product, so we can show it in the UI
      GoogleProductTemplate productFromGooglePlay = AndroidInAppPurchaseManager.Instance.inventory.GetProductDetails(product.googlePlaySKU);
      if (productFromGooglePlay != null) {
          product.formattedPrice = productFromGooglePlay.price;
      }

      // If user has this product in the inventory, check if we have them stored in our in-game store
      if(AndroidInAppPurchaseManager.Instance.inventory.IsProductPurchased(product.googlePlaySKU)) {
        // Restore consumable product
        if (product.type == ProductType.Consumable) {
          ConsumeProduct(product.googlePlaySKU);

        // Restore durable product
        } else {
          CompletePurchase(product.uniqueId);
        } 
      }
    }
  }

  /// <summary>
  /// The purchase of product has started.
  /// We require product SKU to start purchase correctly.
  /// </summary>
  /// <param name="SKU">SKU of the product</param>
  private static void PurchaseProduct(string SKU) {
    AndroidInAppPurchaseManager.Instance.Purchase(SKU);
  }

  /// <summary>
  /// Raises the product purchased event.
  /// If purchase result is succeses, result.Purchase object will
  /// contain information about purchase product.
  /// </summary>
  /// <param name="result">Result of the purchase</param>
  private static void OnProductPurchased(BillingResult result) {
    if(result.isSuccess) {
      OnProcessingPurchasedProduct(result.purchase);
    } else {
      FailPurchase(result.purchase.SKU);
    }
  }

  private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
    string SKU = purchase.SKU;

    // Consumable products have to be consumed before they are granted,
    // so they become available for the next purchases
    if (SKU.Contains("consumable")) { // Check if consumable product
      ConsumeProduct(SKU);
    } else { // Durable product
      string productId = skuMappings [SKU];
      CompletePurchase(productId);
    }
  }

  /// <summary>
  /// Consume product and send the request to Google Play.
  /// We require product SKU to start purchase correctly.
  /// </summary>
  /// <param name="SKU">SKU of the product</param>
  private static void ConsumeProduct(string SKU) {
    AndroidInAppPurchaseManager.Instance.Consume(SKU);
  }

  /// <summary>
  /// Raises the product consumed event.
  /// If result is succeses, the purchase is completed;
  /// otherwise the purchase is reported as failed.
  /// </summary>
  /// <param name="result">Result of the operation</param>
  private static void OnProductConsumed(BillingResult result) {
    if(result.isSuccess) {
      OnProcessingConsumeProduct(result.purchase);
    } else {
      string productId = skuMappings [result.purchase.SKU];
      FailPurchase(productId);
    }
  }

  /// <summary>
  /// A consumable is granted only after Google Play confirms the consumption.
  /// </summary>
  private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) {
    string productId = skuMappings [purchase.SKU];
    CompletePurchase(productId);
  }
}

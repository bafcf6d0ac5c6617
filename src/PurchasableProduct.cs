/// <summary>
/// A store product whose ownership comes from GameManager's purchase flags, not from any field of
/// its own. The premium bundle counts as owned only when all four flags are set, and an unknown
/// uniqueId is never owned. Consumable descriptions are format strings filled with value, so "Adds
/// {0} coins" with value 50 gives "Adds 50 coins", while durable ones are returned unchanged.
/// Purchase passes uniqueId to IAPManager, which looks it up in GameManager.purchasableProducts.
/// </summary>
public class PurchasableProduct : Purchasable {
  public string formattedPrice;
  public int priceInCents;
  public ProductType type;
  public int value;
  public string save;
  public string description;
  public string googlePlaySKU;

  public override string GetDescription() {
    return type == ProductType.Consumable ? string.Format(description, value) : description;
  }

  public override int GetPrice() {
    return priceInCents;
  }

  public override string GetFormattedPrice() {
    return formattedPrice;
  }
  
  public override bool IsOwned() {
    if (uniqueId == GameManager.IAPKeyPremiumBundle) {
      return GameManager.productDisableAdsPurchased && GameManager.productChallengesGameTypePurchased && GameManager.productDifficultyLevelsPurchased && GameManager.productTableCustomizationsPurchased;
    } else if (uniqueId == GameManager.IAPKeyDisableAds) {
      return GameManager.productDisableAdsPurchased;
    } else if (uniqueId == GameManager.IAPKeyChallengesGameType) {
      return GameManager.productChallengesGameTypePurchased;
    } else if (uniqueId == GameManager.IAPKeyDifficultyLevels) {
      return GameManager.productDifficultyLevelsPurchased;
    } else if (uniqueId == GameManager.IAPKeyTableCustomizations) {
      return GameManager.productTableCustomizationsPurchased;
    }
    return false;
  }

  public override void Purchase() {
    IAPManager.Purchase(uniqueId);
  }
}

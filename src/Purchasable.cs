/// <summary>
/// Base for shop items; subclasses supply description, prices, ownership and purchase, while name
/// is shared.
/// </summary>
public abstract class Purchasable {
  public string uniqueId;
  public string name;

  public abstract string GetDescription();
  public virtual string GetName() {
    return name;
  }
  public abstract int GetPrice();
  public abstract string GetFormattedPrice();

  public abstract bool IsOwned();
  public abstract void Purchase();
}

/// <summary>
/// Names two product kinds: Consumable (0) and Durable (1).
/// </summary>
public enum ProductType { Consumable, Durable }

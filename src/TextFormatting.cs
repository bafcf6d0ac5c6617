/// <summary>
/// Names two text modes: Normal (0) and ToUpperCase (1).
/// </summary>
public enum TextFormatting { Normal, ToUpperCase }

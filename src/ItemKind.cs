/// <summary>Wallet item ids (used through ToString()).</summary>
public enum ItemKind { hint, adfree }

/// <summary>
/// The sides a tile or a player can belong to. STAR counts for both sides, NULL for neither.
/// </summary>
public enum PlayerType { X, O, STAR, NULL }

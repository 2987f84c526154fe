/*
 * A board tile owned by a player type, with an optional name that defaults to empty. Equality
 * compares only playerType, and STAR matches any type.
 */
using UnityEngine;

public class PlayerTile : Tile {
    public PlayerType playerType;
    public string playerName;
    public PlayerTile(PlayerType playerType) {
        this.playerType = playerType;
        this.playerName = "";
    }
    public PlayerTile(PlayerType playerType, string playerName) {
        this.playerType = playerType;
        this.playerName = playerName;
    }

    public override bool Equals(object obj) {
        if (obj == null || !(obj is PlayerTile))
            return false;
        else {
            PlayerTile t = obj as PlayerTile;
            // Because STAR matches both X and O, equality is not transitive: X equals STAR and
            // STAR equals O, yet X does not equal O.
            if (this.playerType == PlayerType.STAR || t.playerType == PlayerType.STAR)
                return true;
            return t.playerType.Equals(this.playerType);
        }
    }

    /// <summary>
    /// STAR equals every type, so every tile gets the same hash.
    /// </summary>
    public override int GetHashCode() {
        return 1;
    }

}

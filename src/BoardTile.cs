using System.Collections.Generic;

/// <summary>
/// A nested board: nine tiles numbered 1..9 as y * 3 + x + 1, each empty (null), a PlayerTile or
/// another BoardTile.
/// </summary>
public class BoardTile : Tile {
    /// <summary>
    /// The eight lines of three, as tile numbers.
    /// </summary>
    static readonly int[][] lines = new int[][] {
        new int[] { 1, 2, 3 }, new int[] { 4, 5, 6 }, new int[] { 7, 8, 9 },
        new int[] { 1, 4, 7 }, new int[] { 2, 5, 8 }, new int[] { 3, 6, 9 },
        new int[] { 1, 5, 9 }, new int[] { 3, 5, 7 }
    };

    private Tile[] tiles = new Tile[9];

    public Tile getTileAtCoordinate(int coord) {
        return tiles[coord - 1];
    }

    public void setTileAtCoordinate(int coord, Tile tile) {
        tiles[coord - 1] = tile;
    }

    /// <summary>
    /// Number of tiles that are not empty.
    /// </summary>
    public int getTileCount() {
        int count = 0;
        foreach (Tile tile in tiles) {
            if (tile != null) count++;
        }
        return count;
    }

    /// <summary>
    /// Lines of three player tiles of one side; STAR counts for both, so a line of only STAR is a
    /// STAR group.
    /// </summary>
    public List<tileGroup> findWinningGroups() {
        List<tileGroup> groups = new List<tileGroup>();
        foreach (int[] line in lines) {
            PlayerType side = PlayerType.STAR;
            bool won = true;
            foreach (int i in line) {
                PlayerTile tile = tiles[i - 1] as PlayerTile;
                if (tile == null || (side != PlayerType.STAR && tile.playerType != PlayerType.STAR && tile.playerType != side)) {
                    won = false;
                    break;
                }
                if (tile.playerType != PlayerType.STAR) side = tile.playerType;
            }
            if (won) groups.Add(new tileGroup(side, new List<int>(line)));
        }
        return groups;
    }

    /// <summary>
    /// The side with more winning groups, STAR on an even split, NULL with no groups.
    /// </summary>
    public PlayerType getWinner() {
        List<tileGroup> groups = findWinningGroups();
        if (groups.Count == 0) return PlayerType.NULL;
        int xCount = groups.FindAll(g => g.groupType == PlayerType.X).Count;
        int oCount = groups.FindAll(g => g.groupType == PlayerType.O).Count;
        if (xCount == oCount) return PlayerType.STAR;
        return xCount > oCount ? PlayerType.X : PlayerType.O;
    }

    /// <summary>
    /// True when every line holds both an X and an O, so no side can complete one. Empty tiles
    /// and inner boards may still go either way.
    /// </summary>
    public bool isUnwinnable() {
        foreach (int[] line in lines) {
            if (!(hasSide(line, PlayerType.X) && hasSide(line, PlayerType.O))) return false;
        }
        return true;
    }

    /// <summary>
    /// Full lines that a side would hold but for the inner boards in them, e.g. X, X and a board
    /// left by a contest.
    /// </summary>
    public List<tileGroup> findUpsetGroups() {
        List<tileGroup> groups = new List<tileGroup>();
        foreach (int[] line in lines) {
            bool hasBoard = false;
            bool full = true;
            foreach (int i in line) {
                if (tiles[i - 1] == null) full = false;
                if (tiles[i - 1] is BoardTile) hasBoard = true;
            }
            if (!full || !hasBoard) continue;
            bool x = hasSide(line, PlayerType.X);
            bool o = hasSide(line, PlayerType.O);
            if (x != o) groups.Add(new tileGroup(x ? PlayerType.X : PlayerType.O, new List<int>(line)));
        }
        return groups;
    }

    /// <summary>
    /// True when both X and O have an upset group on this board.
    /// </summary>
    public bool getBothTeamsUpset() {
        List<tileGroup> groups = findUpsetGroups();
        return groups.Exists(g => g.groupType == PlayerType.X) && groups.Exists(g => g.groupType == PlayerType.O);
    }

    private bool hasSide(int[] line, PlayerType side) {
        foreach (int i in line) {
            PlayerTile tile = tiles[i - 1] as PlayerTile;
            if (tile != null && tile.playerType == side) return true;
        }
        return false;
    }
}

/*
 * Bundles what the board animations need about one board: its id, the BoardTile, the moves landing
 * on each tile key, and the winning groups. Helper methods count winning groups per side and list
 * which of coordinates 1 to 9 hold X or O tiles.
 */
using System.Collections.Generic;

public class boardUIMetrics {
    public int boardId;
    public BoardTile board;
    public Dictionary<int, List<PlayerMove>> movesToTiles;
    public List<tileGroup> winningGroups;
    public bool canCreateMoreBoards;
    public bool isBoardUnwinnable;
    public bool multipleWinners;

    /// <summary>
    /// isBoardUnwinnable and multipleWinners are not set here, so they start false.
    /// </summary>
    public boardUIMetrics(int boardId, BoardTile board, Dictionary<int, List<PlayerMove>> movesToTiles, bool canCreateMoreBoards, List<tileGroup> winners) {
        this.boardId = boardId;
        this.movesToTiles = movesToTiles;
        this.canCreateMoreBoards = canCreateMoreBoards;
        this.winningGroups = winners;
        this.board = board;
    }


    /// <summary>
    /// A missing key yields a new empty list that is not stored in the dictionary; a present key
    /// returns the stored list itself.
    /// </summary>
    public List<PlayerMove> getMovesOnTile(int i) {
        if (!this.movesToTiles.ContainsKey(i)) {
            return new List<PlayerMove>();
        }
        return this.movesToTiles[i];
    }

    public PlayerType overallWinner() {
        int xScore = 0;
        int oScore = 0;
        foreach (tileGroup group in winningGroups) {
            xScore += group.groupType == PlayerType.X ? 1 : 0;
            oScore += group.groupType == PlayerType.O ? 1 : 0;
        }
        // Equal counts, including no groups at all, give STAR. For example, 2 X groups and 1 O
        // group give X.
        if (xScore == oScore) return PlayerType.STAR;
        if (xScore > oScore) return PlayerType.X;
        return PlayerType.O;
    }

    public bool TeamAlone() {
        int xCount = xMoves().Count;
        int oCount = oMoves().Count;
        // True when one side has exactly one tile and the other has at least three. For example, 1
        // X and 3 O gives true, but 2 X and 3 O gives false.
        return (xCount == 1 && oCount >= 3) || (xCount >= 3 && oCount == 1);
    }

    public List<int> xMoves() {
        List<int> allXMoves = new List<int>();
        for (int i = 1; i <= 9; i++) {
            Tile tempTile = this.board.getTileAtCoordinate(i);
            // Empty cells and BoardTile entries are skipped; any other tile is cast to PlayerTile.
            if (tempTile == null) continue;
            if (tempTile is BoardTile) continue;
            PlayerTile pt = (PlayerTile)tempTile;
            if (pt.playerType == PlayerType.X) {
                allXMoves.Add(i);
            }
        }
        return allXMoves;
    }

    public List<int> oMoves() {
        List<int> allOMoves = new List<int>();
        for (int i = 1; i <= 9; i++) {
            Tile tempTile = this.board.getTileAtCoordinate(i);
            // Same scan as xMoves, keeping O tiles instead.
            if (tempTile == null) continue;
            if (tempTile is BoardTile) continue;
            PlayerTile pt = (PlayerTile)tempTile;
            if (pt.playerType == PlayerType.O) {
                allOMoves.Add(i);
            }
        }
        return allOMoves;
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Board and tile ids: a child board's id is its parent's id times ten plus its tile number 1..9,
/// and tile (x, y) is number y * 3 + x + 1. Board 0 is the top board.
/// </summary>
public static class BoardUtilities {

    public static int getID(int board, int x, int y) {
        return board * 10 + getLocalCoord(x, y);
    }

    /// <summary>
    /// The (x, y) of an id's last tile number, e.g. 56 gives (2, 1).
    /// </summary>
    public static Vector2Int getCoord(int id) {
        int tile = getLocalCoord(id) - 1;
        return new Vector2Int(tile % 3, tile / 3);
    }

    public static int getLocalCoord(int x, int y) {
        return y * 3 + x + 1;
    }

    public static int getLocalCoord(int id) {
        return id % 10;
    }

    /// <summary>
    /// Levels below the top board: 0 for board 0, 1 for 5, 2 for 55.
    /// </summary>
    public static int getBoardDepth(int id) {
        int depth = 0;
        while (id > 0) {
            id /= 10;
            depth++;
        }
        return depth;
    }

    /// <summary>
    /// The board as the players' JSON, e.g. "game": {"1": "X","5" : {"5": "O"}}. Empty tiles are
    /// left out; an inner board's key has a space before its colon.
    /// </summary>
    public static string serializeGame(BoardManager boardManager) {
        return "\"game\": " + serializeBoard(boardManager.topLevelBoard);
    }

    private static string serializeBoard(BoardTile board) {
        List<string> entries = new List<string>();
        for (int i = 1; i <= 9; i++) {
            Tile tile = board.getTileAtCoordinate(i);
            if (tile is BoardTile)
                entries.Add("\"" + i + "\" : " + serializeBoard((BoardTile)tile));
            else if (tile is PlayerTile)
                entries.Add("\"" + i + "\": \"" + ((PlayerTile)tile).playerType + "\"");
        }
        return "{" + string.Join(",", entries) + "}";
    }
}

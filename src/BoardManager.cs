using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The Classic board. All moves of a round land together; a tile reached by one side goes to that
/// side, a contested tile to the side with more moves on it, and an even contest makes a new inner
/// board (or a STAR tile past maxRecursionLevel). A board's result becomes its tile in the parent.
/// </summary>
public class BoardManager : MonoBehaviour
{
    /// <summary>
    /// The deepest level at which a contest still makes a board: board 5 is level 1, board 55 level 2.
    /// </summary>
    public int maxRecursionLevel = 100;

    public BoardTile topLevelBoard;

    protected void Awake()
    {
        resetGame();
    }

    public virtual void resetGame()
    {
        topLevelBoard = new BoardTile();
    }

    /// <summary>
    /// GameManager's starting boards: each listed tile of board 0 is contested as if one X and one
    /// O had landed there.
    /// </summary>
    public void setExtraBoards(List<int> tiles)
    {
        foreach (int tile in tiles)
        {
            placeTile(topLevelBoard, tile, contestedTile(0));
        }
    }

    /// <summary>
    /// Resolves the round's boards deepest first, so a won or unwinnable inner board has given its
    /// tile to its parent before the parent is looked at.
    /// </summary>
    public IEnumerator startRound(List<PlayerMove> moves)
    {
        Dictionary<int, List<PlayerMove>> movesToBoards = new Dictionary<int, List<PlayerMove>>();
        foreach (PlayerMove move in moves)
        {
            if (!movesToBoards.ContainsKey(move.parentBoard))
                movesToBoards.Add(move.parentBoard, new List<PlayerMove>());
            movesToBoards[move.parentBoard].Add(move);
        }

        List<int> boardsLeft = movesToBoards.Keys.ToList();
        while (boardsLeft.Count > 0)
        {
            int boardId = boardsLeft.OrderByDescending(id => BoardUtilities.getBoardDepth(id)).First();
            boardsLeft.Remove(boardId);
            BoardTile board = getBoard(boardId);
            if (board == null) continue;

            Dictionary<int, List<PlayerMove>> movesToTiles = placeMoves(boardId, board, movesToBoards.ContainsKey(boardId) ? movesToBoards[boardId] : new List<PlayerMove>());
            List<tileGroup> winningGroups = board.findWinningGroups();
            bool unwinnable = winningGroups.Count == 0 && board.isUnwinnable();

            // This is where a scene's board animation plays this board, from
            // new boardUIMetrics(boardId, board, movesToTiles, canCreateMoreBoards(boardId), winningGroups).

            if (winningGroups.Count > 0) boardWon(board.getWinner());
            if (boardId == 0 || (winningGroups.Count == 0 && !unwinnable)) continue;

            BoardTile parent = getBoard(boardId / 10);
            if (unwinnable)
            {
                // nobody can win it any more, so the tile is freed to be played again
                parent.setTileAtCoordinate(BoardUtilities.getLocalCoord(boardId), null);
            }
            else
            {
                placeTile(parent, BoardUtilities.getLocalCoord(boardId), new PlayerTile(board.getWinner()));
            }
            if (!boardsLeft.Contains(boardId / 10)) boardsLeft.Add(boardId / 10);
        }
        yield break;
    }

    /// <summary>
    /// Lands the moves on the board's empty tiles and returns them by tile number 1..9. Moves on a
    /// tile that is already taken are dropped.
    /// </summary>
    private Dictionary<int, List<PlayerMove>> placeMoves(int boardId, BoardTile board, List<PlayerMove> moves)
    {
        Dictionary<int, List<PlayerMove>> movesToTiles = new Dictionary<int, List<PlayerMove>>();
        foreach (PlayerMove move in moves)
        {
            if (move.coord.x < 0 || move.coord.x > 2 || move.coord.y < 0 || move.coord.y > 2) continue;
            int tile = BoardUtilities.getLocalCoord(move.coord.x, move.coord.y);
            if (board.getTileAtCoordinate(tile) != null) continue;
            if (!movesToTiles.ContainsKey(tile))
                movesToTiles.Add(tile, new List<PlayerMove>());
            movesToTiles[tile].Add(move);
        }

        foreach (KeyValuePair<int, List<PlayerMove>> tileMoves in movesToTiles)
        {
            List<PlayerMove> xMoves = tileMoves.Value.FindAll(m => m.playerType == PlayerType.X);
            List<PlayerMove> oMoves = tileMoves.Value.FindAll(m => m.playerType == PlayerType.O);
            if (xMoves.Count == oMoves.Count)
                placeTile(board, tileMoves.Key, contestedTile(boardId));
            else if (xMoves.Count > oMoves.Count)
                placeTile(board, tileMoves.Key, new PlayerTile(PlayerType.X, xMoves[0].name));
            else
                placeTile(board, tileMoves.Key, new PlayerTile(PlayerType.O, oMoves[0].name));
        }
        return movesToTiles;
    }

    /// <summary>
    /// An even contest on a board makes a new inner board while maxRecursionLevel allows, and a
    /// STAR tile where it does not.
    /// </summary>
    private Tile contestedTile(int boardId)
    {
        if (canCreateMoreBoards(boardId)) return new BoardTile();
        return new PlayerTile(PlayerType.STAR, "DRAW");
    }

    private bool canCreateMoreBoards(int boardId)
    {
        return BoardUtilities.getBoardDepth(boardId) + 1 <= maxRecursionLevel;
    }

    private void placeTile(BoardTile board, int tile, Tile newTile)
    {
        board.setTileAtCoordinate(tile, newTile);
        if (newTile is PlayerTile) tileTaken(((PlayerTile)newTile).playerType);
    }

    /// <summary>
    /// Called for every player tile a round puts on a board, the tiles won from inner boards too.
    /// </summary>
    protected virtual void tileTaken(PlayerType playerType) { }

    /// <summary>
    /// Called for every board the round won, the top board too.
    /// </summary>
    protected virtual void boardWon(PlayerType winner) { }

    /// <summary>
    /// The board with that id, or null when the id names no board.
    /// </summary>
    private BoardTile getBoard(int boardId)
    {
        if (boardId == 0) return topLevelBoard;
        if (boardId % 10 <= 0) return null;
        BoardTile parent = getBoard(boardId / 10);
        return parent == null ? null : parent.getTileAtCoordinate(boardId % 10) as BoardTile;
    }

    public Tile getTile(int boardId, int x, int y)
    {
        return getTile(boardId, BoardUtilities.getLocalCoord(x, y));
    }

    public Tile getTile(int boardId, int tile)
    {
        BoardTile board = getBoard(boardId);
        return board == null ? null : board.getTileAtCoordinate(tile);
    }

    public List<tileGroup> findWinningGroups(int boardId)
    {
        BoardTile board = getBoard(boardId);
        return board == null ? new List<tileGroup>() : board.findWinningGroups();
    }

    public bool isBoardUnwinnable(int boardId)
    {
        BoardTile board = getBoard(boardId);
        return board != null && board.isUnwinnable();
    }

    /// <summary>
    /// The game ends when the top board is won or nobody can win it any more.
    /// </summary>
    public bool isGameOver()
    {
        return topLevelBoard.findWinningGroups().Count > 0 || topLevelBoard.isUnwinnable();
    }

    /// <summary>
    /// The top board's winner, STAR when both sides won it, NULL while nobody has (or on a draw).
    /// </summary>
    public virtual PlayerType getWinner()
    {
        return topLevelBoard.getWinner();
    }
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds one board per game mode, each on a child GameObject of its own, and keeps the chosen
/// mode's board active.
/// </summary>
public class GameModeManager : MonoBehaviour
{
    private Dictionary<string, BoardManager> boards;
    private BoardManager active;

    private void Awake()
    {
        boards = new Dictionary<string, BoardManager>();
        boards.Add("Classic_Mode", addBoard<BoardManager>("Classic_Mode"));
        boards.Add("Board_Control_Mode", addBoard<BoardControlManager>("Board_Control_Mode"));
        boards.Add("Tile_Control_Mode", addBoard<TileControlManager>("Tile_Control_Mode"));
    }

    private T addBoard<T>(string name) where T : BoardManager
    {
        GameObject boardObject = new GameObject(name);
        boardObject.transform.SetParent(transform);
        return boardObject.AddComponent<T>();
    }

    /// <summary>
    /// Makes that mode's board the active one, with the depth the board active before had, and
    /// returns it.
    /// </summary>
    public BoardManager setGameType(string name)
    {
        foreach (KeyValuePair<string, BoardManager> board in boards)
        {
            board.Value.gameObject.SetActive(board.Key == name);
        }
        if (active != null) boards[name].maxRecursionLevel = active.maxRecursionLevel;
        active = boards[name];
        return active;
    }

    public List<string> getGameTypes()
    {
        return boards.Keys.ToList();
    }
}

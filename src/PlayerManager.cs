using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The players in the room and their teams. The static events tell the screens about changes.
/// </summary>
public class PlayerManager
{
    // a player joined or swapped teams
    public static Action<Player> updatePlayersEvent = delegate { };
    public static Action clearPlayersEvent = delegate { };
    // player, moves submitted, moves allowed
    public static Action<Player, int, int> updatePlayerMovesLeftEvent = delegate { };
    // X moves submitted, O moves submitted, moves allowed per team
    public static Action<int, int, int> updateTotalMovesLeftEvent = delegate { };

    private List<Player> players = new List<Player>();

    /// <summary>
    /// Adds a player to the smaller team (X when they are even).
    /// </summary>
    public void addPlayer(string name)
    {
        PlayerType team = getPlayers(PlayerType.X).Length <= getPlayers(PlayerType.O).Length ? PlayerType.X : PlayerType.O;
        Player player = new Player(name, team);
        players.Add(player);
        updatePlayersEvent(player);
    }

    public Player[] getPlayers()
    {
        return players.ToArray();
    }

    /// <summary>
    /// The players of a team: STAR gives both teams, NULL gives nobody.
    /// </summary>
    public Player[] getPlayers(PlayerType type)
    {
        return players.Where(player => type == PlayerType.STAR || player.playerType == type).ToArray();
    }

    public Player getPlayer(string name)
    {
        return players.FirstOrDefault(player => player.name == name);
    }

    public bool containsPlayer(string name)
    {
        return getPlayer(name) != null;
    }

    public int numberOfPlayers()
    {
        return players.Count;
    }

    public void removePlayer(string name)
    {
        players.RemoveAll(player => player.name == name);
    }

    public void clearPlayers()
    {
        players.Clear();
        clearPlayersEvent();
    }

    public void swapPlayerTeam(string name, PlayerType type)
    {
        Player player = getPlayer(name);
        player.playerType = type;
        updatePlayersEvent(player);
    }
}

using System.Collections.Generic;

/// <summary>
/// A line of tiles (1..9 on its board) held by one side.
/// </summary>
public class tileGroup {
    public PlayerType groupType;
    public List<int> tiles;

    public tileGroup(PlayerType groupType, List<int> tiles) {
        this.groupType = groupType;
        this.tiles = tiles;
    }
}

/// <summary>
/// Records one player's move: its type, name, coordinate and parent board number. Equality, hashing
/// and ordering use only parentBoard, so two moves on the same board count as equal whatever the
/// player or coordinate, and sorting groups moves by board.
/// </summary>
public class PlayerMove : System.IComparable<PlayerMove> {

    public PlayerType playerType;
    public string name;
    public UnityEngine.Vector2Int coord;
    public int parentBoard;

    public PlayerMove(PlayerType playerType, string name, int coordId) {
        this.playerType = playerType;
        this.name = name;
        this.coord = BoardUtilities.getCoord(coordId);
        // Integer division gives the board; for example, coordId 47 gives parentBoard 4.
        this.parentBoard = coordId / 10;
    }

    public PlayerMove(PlayerType playerType, string name, UnityEngine.Vector2Int coord, int boardID) {
        this.playerType = playerType;
        this.name = name;
        this.coord = coord;
        this.parentBoard = boardID;
    }
    public override int GetHashCode() {
        return this.parentBoard;
    }

    public override bool Equals(object obj) {
        if (obj == null || !(obj is PlayerMove))
            return false;
        else {
            PlayerMove t = obj as PlayerMove;
            return this.parentBoard == t.parentBoard;
        }
    }

    public int CompareTo(PlayerMove other) {
        // Gives a negative, zero or positive result as this board number is below, equal to or
        // above the other's.
        return this.parentBoard - other.parentBoard;
    }
}

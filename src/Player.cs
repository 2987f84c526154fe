/// <summary>
/// A member of the audience playing on one team.
/// </summary>
public class Player {
    public string name;
    public PlayerType playerType;

    public Player(string name, PlayerType playerType) {
        this.name = name;
        this.playerType = playerType;
    }
}

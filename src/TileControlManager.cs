using UnityEngine;

/// <summary>
/// Tile Control: the Classic board, where every tile a side takes, on any board and by winning an
/// inner board too, scores a point for it (a STAR tile for both). Points stay when a board is
/// won or cleared. The game ends as in Classic and goes to the higher score.
/// </summary>
public class TileControlManager : BoardManager
{
    public int xScore;
    public int oScore;

    public override void resetGame()
    {
        base.resetGame();
        xScore = 0;
        oScore = 0;
    }

    protected override void tileTaken(PlayerType playerType)
    {
        if (playerType != PlayerType.O) xScore++;
        if (playerType != PlayerType.X) oScore++;
        if (GameManager.instance != null && GameManager.instance.updateScoreEvent != null) GameManager.instance.updateScoreEvent(xScore, oScore, 0);
    }

    /// <summary>
    /// NULL while the game goes on, then the side with the higher score, STAR on a tie.
    /// </summary>
    public override PlayerType getWinner()
    {
        if (!isGameOver()) return PlayerType.NULL;
        if (xScore == oScore) return PlayerType.STAR;
        return xScore > oScore ? PlayerType.X : PlayerType.O;
    }
}

using UnityEngine;

/// <summary>
/// Board Control: the Classic board, where every board won, the top one too, scores a point for
/// its side (STAR for both). The game ends as in Classic and goes to the higher score.
/// </summary>
public class BoardControlManager : BoardManager
{
    public int xScore;
    public int oScore;

    public BoardScoreCountUI xScoreCount, oScoreCount;

    public override void resetGame()
    {
        base.resetGame();
        xScore = 0;
        oScore = 0;
    }

    protected override void boardWon(PlayerType winner)
    {
        if (winner != PlayerType.O) xScore++;
        if (winner != PlayerType.X) oScore++;
        updateScore(0);
    }

    /// <summary>
    /// Shows the scores through GameManager's updateScoreEvent and the score counters.
    /// </summary>
    public void updateScore(float time)
    {
        if (GameManager.instance != null && GameManager.instance.updateScoreEvent != null) GameManager.instance.updateScoreEvent(xScore, oScore, time);
        if (xScoreCount != null) xScoreCount.UpdateScore(xScore);
        if (oScoreCount != null) oScoreCount.UpdateScore(oScore);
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

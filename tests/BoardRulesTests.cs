using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The three in-game board suites run through the engine stand-in, and the mode switch.
/// </summary>
public class BoardRulesTests
{
    /// <summary>
    /// Puts the suite on a GameObject (its RequireComponent brings the manager), runs it from its
    /// Start or its "startTests" context menu, and steps until the last test has printed its
    /// result. Returns every logged line.
    /// </summary>
    static List<string> runSuite<T>(bool fromContextMenu, string lastTest, int lastTestRuns) where T : MonoBehaviour
    {
        EngineLoop.Reset();
        List<string> log = new List<string>();
        System.Action<string> record = line => { lock (log) log.Add(line); };
        EngineLoop.Logged += record;
        try
        {
            T suite = new GameObject("suite").AddComponent<T>();
            EngineLoop.Step(1 / 30f);
            if (fromContextMenu)
            {
                typeof(T).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                    .Single(m => m.GetCustomAttributes(typeof(ContextMenu), false).Length > 0).Invoke(suite, null);
            }
            bool done = EngineLoop.RunUntil(() =>
            {
                lock (log)
                    return log.Count(l => l.Contains(lastTest)) == lastTestRuns && isResult(log.Last());
            }, 120f);
            Assert.True(done, "the suite did not reach the end of its list");
        }
        finally
        {
            EngineLoop.Logged -= record;
        }
        return log;
    }

    static bool isResult(string line)
    {
        return line.Contains("Passed") || line.Contains("Failed");
    }

    static void assertAllPassed(List<string> log)
    {
        Assert.DoesNotContain(log, l => l.Contains("Exception"));
        Assert.Equal(0, log.Count(l => l.Contains("Failed")));
        Assert.True(log.Count(l => l.Contains("Passed")) > 0);
    }

    [Fact]
    public void ClassicSuitePrintsOnlyPassed()
    {
        assertAllPassed(runSuite<BoardAutomatedTests>(false, "Same side collision", 3));
    }

    [Fact]
    public void BoardControlSuitePrintsOnlyPassed()
    {
        assertAllPassed(runSuite<BoardControlAutomatedTests>(true, "testScoreCount", 1));
    }

    [Fact]
    public void TileControlSuitePrintsOnlyPassed()
    {
        assertAllPassed(runSuite<TilecontrolAutomatedTests>(true, "CountAfterCollision", 1));
    }

    [Fact]
    public void SetGameModeSwitchesTheBoard()
    {
        EngineLoop.Reset();
        GameManager game = new GameObject("game").AddComponent<GameManager>();
        FieldInfo currentBoard = typeof(GameManager).GetField("currentBoard", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.Equal(typeof(BoardManager), currentBoard.GetValue(game).GetType());
        Assert.Equal(new List<string> { "Classic_Mode", "Board_Control_Mode", "Tile_Control_Mode" }, game.getGameModes());
        game.setGameMode("Tile_Control_Mode");
        Assert.IsType<TileControlManager>(currentBoard.GetValue(game));
        game.setGameMode("Board_Control_Mode");
        Assert.IsType<BoardControlManager>(currentBoard.GetValue(game));
        game.setGameMode("Classic_Mode");
        Assert.Equal(typeof(BoardManager), currentBoard.GetValue(game).GetType());
    }

    static void playRound(BoardManager board, params string[] moves)
    {
        // each move is "X56": side, board id, tile number
        board.StartCoroutine(board.startRound(moves.Select(m => new PlayerMove(m[0] == 'X' ? PlayerType.X : PlayerType.O, "", int.Parse(m.Substring(1)))).ToList()));
        EngineLoop.Run(0.2f);
    }

    /// <summary>
    /// How a game ends where the suites do not check it: a drawn top board ends the Classic game
    /// with no winner, and the control modes give the game to the higher score.
    /// </summary>
    [Fact]
    public void GameEndsWithTheRightWinner()
    {
        EngineLoop.Reset();
        BoardManager classic = new GameObject("classic").AddComponent<BoardManager>();
        playRound(classic, "O1", "X2", "O3", "X4", "X5", "O6", "X7", "O8");
        Assert.False(classic.isGameOver());
        playRound(classic, "X9");
        Assert.True(classic.isGameOver());
        Assert.Equal(PlayerType.NULL, classic.getWinner());

        // X wins boards 1 and 4, O wins the top board's middle column
        BoardControlManager boardControl = new GameObject("boardControl").AddComponent<BoardControlManager>();
        playRound(boardControl, "X1", "O1", "X4", "O4");
        playRound(boardControl, "X12", "X15", "X18", "X42", "X45", "X48", "O2", "O5", "O8");
        Assert.True(boardControl.isGameOver());
        Assert.Equal(PlayerType.X, boardControl.getWinner());

        // O wins the top board's diagonal, but X holds five tiles to O's three
        TileControlManager tileControl = new GameObject("tileControl").AddComponent<TileControlManager>();
        playRound(tileControl, "X1", "X2", "X4", "X6", "X9", "O3", "O5", "O7");
        Assert.True(tileControl.isGameOver());
        Assert.Equal(PlayerType.X, tileControl.getWinner());
    }
}

/*
 * Runs scripted scenarios against the TileControlManager on the same GameObject and prints a
 * colored Passed or Failed line to the console for each. startTests builds the test coroutines,
 * and runThroughTests then chains them so each one finishes before the next begins, because they
 * all share one board manager and its score fields. Each test calls resetGame, feeds lists of
 * PlayerMove into startRound, waits for the round to end and compares xScore and oScore with
 * expected totals. Multi-round tests keep playing on the same board, so their expected totals are
 * cumulative. They check intermediate totals and stop at the first mismatch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(TileControlManager))]
public class TilecontrolAutomatedTests : MonoBehaviour
{
    /// <summary>
    /// RequireComponent keeps a TileControlManager on this GameObject. Start fetches it, so the
    /// tests depend on Start having run.
    /// </summary>
    TileControlManager boardManager;
    /// <summary>
    /// Holds test coroutines that have been created but are not yet running. startTests rebuilds
    /// the list on every call, because an iterator cannot be replayed once it has been consumed.
    /// </summary>
    protected List<IEnumerator> boardTests;

    void Start()
    {
        
        boardManager = GetComponent<TileControlManager>();
    }

    /// <summary>
    /// ContextMenu exposes this in the component's inspector menu. It starts coroutines and uses
    /// boardManager, so it has to be invoked while the scene is playing.
    /// </summary>
    [ContextMenu("startTests")]
    protected void startTests()
    {
        boardTests = new List<IEnumerator>();

        // Every test calls resetGame before its own moves, so the order here only sets the order
        // of the console output.
        boardTests.Add(CountMicroBoardWithMacroWin());
        boardTests.Add(AbsolutelyUnwinnableInnerBoard());
        boardTests.Add(StarWin());
        boardTests.Add(RecursiveMicroboardWin());
        boardTests.Add(CountMicroBoardWin());
        boardTests.Add(CountWithMicroBoards());
        boardTests.Add(CountAfterContention());
        boardTests.Add(SingleLayerTileCounting());
        boardTests.Add(CountAfterCollision());
        StartCoroutine(runThroughTests(boardTests));

    }

    protected IEnumerator runThroughTests(List<IEnumerator> boardTests)
    {
        foreach (var test in boardTests)
        {
            // Yielding the nested coroutine makes the loop wait until the test, including every
            // round it waits on, has completed. Without it, all the tests would start together on
            // the same board.
            yield return StartCoroutine(test);
        }
    }

    /// <summary>
    /// One round of six moves with no shared cells: three O at x=0 and three X at x=2, all with a
    /// last argument of 0. The test expects one point per tile, so 3 for each side.
    /// </summary>
    IEnumerator SingleLayerTileCounting()
    {
        boardManager.resetGame();
        print("SingleLayerTileCounting");
        List<PlayerMove> testMoves = new List<PlayerMove>();

        testMoves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        testMoves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 0));
        testMoves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 2), 0));

        testMoves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 0), 0));
        testMoves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 1), 0));
        testMoves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 0));

        // startRound is itself a coroutine, and waiting on it makes sure the scores are final
        // before they are read.
        yield return StartCoroutine(boardManager.startRound(testMoves));
        // The Unity console renders the color rich-text tags.
        print((boardManager.xScore == 3 && boardManager.oScore == 3) ? "<color=green>Passed</color>" : "<color=red>Failed</color>");

    }

    /// <summary>
    /// O and X target the same cell, (1,1), in one round. The expected result is that neither side
    /// scores.
    /// </summary>
    IEnumerator CountAfterCollision() {

        boardManager.resetGame();
        print("CountAfterCollision");

        List<PlayerMove> testMoves = new List<PlayerMove>();
        testMoves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        testMoves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        yield return StartCoroutine(boardManager.startRound(testMoves));
        print((boardManager.xScore == 0 && boardManager.oScore == 0) ? "<color=green>Passed</color>" : "<color=red>Failed</color>");

    }

    /// <summary>
    /// Two O moves and three X moves land on (1,1) in one round. The expected X 1, O 0 matches the
    /// larger group, 3 against 2, taking the single cell.
    /// </summary>
    IEnumerator CountAfterContention()
    {
        boardManager.resetGame();
        print("CountAftercontention");

        List<PlayerMove> testMoves = new List<PlayerMove>();
        testMoves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        testMoves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        testMoves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        testMoves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        testMoves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        yield return StartCoroutine(boardManager.startRound(testMoves));
        print((boardManager.xScore == 1 && boardManager.oScore == 0) ? "<color=green>Passed</color>" : "<color=red>Failed</color>");

    }
    
    /// <summary>
    /// The first round collides O and X on all three cells at x=0 and is expected to leave both
    /// scores at 0. The second round gives X six moves with last arguments 1, 4 and 7, and O three
    /// moves at x=1 with 0. It expects X 6, O 3.
    /// </summary>
    IEnumerator CountWithMicroBoards()
    {
        boardManager.resetGame();
        print("CountAftercontention");


        List<PlayerMove> testMoves = new List<PlayerMove>();
        testMoves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        testMoves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 0));
        testMoves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 2), 0));
        testMoves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 0));
        testMoves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 0));
        testMoves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        yield return StartCoroutine(boardManager.startRound(testMoves));

        // Stopping here keeps a wrong first round from being reported by the final check as a
        // second-round failure.
        if (boardManager.xScore != 0 || boardManager.oScore != 0)
        {
            print("<color=red>Failed</color>");
            yield break;
        }


        testMoves = new List<PlayerMove>();
        testMoves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 1));
        testMoves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 1));
        testMoves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 4));
        testMoves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 4));
        testMoves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 7));
        testMoves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 7));
        testMoves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 0), 0));
        testMoves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        testMoves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 2), 0));

        yield return StartCoroutine(boardManager.startRound(testMoves));
        print((boardManager.xScore == 6 && boardManager.oScore == 3) ? "<color=green>Passed</color>" : "<color=red>Failed</color>");

    }

    /// <summary>
    /// Three rounds with cumulative expectations. The first round collides on (1,1) with a last
    /// argument of 0. The second round puts O at (1,0) and X at (1,2) with 5 and expects 1 each. In
    /// the third round, two X moves with 5 are expected to raise X from 1 to 4, one more than the
    /// number of moves placed.
    /// </summary>
    IEnumerator CountMicroBoardWin()
    {
        boardManager.resetGame();
        print("CountMicroBoardWin");
        var moves = new List<PlayerMove>();

        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        // This runs before any round, so it only confirms that resetGame left both scores at zero.
        if (boardManager.xScore != 0 || boardManager.oScore != 0)
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 0), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 2), 5));
        yield return StartCoroutine(boardManager.startRound(moves));
        if (boardManager.xScore != 1 || boardManager.oScore != 1)
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 5));
        yield return StartCoroutine(boardManager.startRound(moves));
        print((boardManager.xScore == 4 && boardManager.oScore == 1) ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
    }

    /// <summary>
    /// Same first two rounds as CountMicroBoardWin. The third round instead places three X moves at
    /// (1,2), (0,2) and (2,2) with a last argument of 0, and expects X to go from 1 to 4 while O
    /// stays at 1.
    /// </summary>
    IEnumerator CountMicroBoardWithMacroWin()
    {
        boardManager.resetGame();
        print("CountMicroBoardWithMacroWin");
        var moves = new List<PlayerMove>();

        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        if (boardManager.xScore != 0 || boardManager.oScore != 0)
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 0), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 2), 5));
        yield return StartCoroutine(boardManager.startRound(moves));
        if (boardManager.xScore != 1 || boardManager.oScore != 1)
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        print((boardManager.xScore == 4 && boardManager.oScore == 1) ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
    }
    /// <summary>
    /// Five cumulative rounds. After the collision round and the 1–1 round, each later round checks
    /// a precise delta, including contested cells and a different last argument.
    /// </summary>
    IEnumerator RecursiveMicroboardWin()
    {
        boardManager.resetGame();
        print("RecursiveMicroboardWin");
        var moves = new List<PlayerMove>();

        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        if (boardManager.xScore != 0 || boardManager.oScore != 0)
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 0), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 2), 5));
        yield return StartCoroutine(boardManager.startRound(moves));
        if (boardManager.xScore != 1 || boardManager.oScore != 1)
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 5));
        // X and O both target (2,2), and the expected totals move only X, by 1. That amounts to
        // X's uncontested (0,2) alone.
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 2), 5));
        yield return StartCoroutine(boardManager.startRound(moves));
        if (boardManager.xScore != 2 || boardManager.oScore != 1)
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        moves.Clear();
        // Moves use a last argument of 59. Each side places two uncontested moves, and each is
        // expected to gain 2, giving X 4, O 3.
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 59));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 59));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 2), 59));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 1), 59));
        yield return StartCoroutine(boardManager.startRound(moves));
        if (boardManager.xScore != 4 || boardManager.oScore != 3)
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        moves.Clear();
        // (0,2) with 5 already received an X in round three. This round is still expected to add 3
        // to X, taking it from 4 to 7.
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 5));

        yield return StartCoroutine(boardManager.startRound(moves));
        print((boardManager.xScore == 7 && boardManager.oScore == 3) ? "<color=green>Passed</color>" : "<color=red>Failed</color>");


    }

    /// <summary>
    /// After the collision round, O fills x=0 and X fills x=2 with a last argument of 5,
    /// alternating moves. Each side places three moves and is expected to gain 4, ending at 4 to 4.
    /// </summary>
    IEnumerator StarWin() {

        boardManager.resetGame();
        print("StarWin");
        var moves = new List<PlayerMove>();

        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        if (boardManager.xScore != 0 || boardManager.oScore != 0)
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 0), 5));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 1), 5));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 2), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 5));

        yield return StartCoroutine(boardManager.startRound(moves));
        print((boardManager.xScore == 4 && boardManager.oScore == 4) ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
        //should be a tie

    }

    /// <summary>
    /// After the collision round, the second round mixes three X and two O moves with 5 and expects
    /// X 3, O 2. The third round adds two of each and expects X 5, O 4.
    /// </summary>
    IEnumerator AbsolutelyUnwinnableInnerBoard()
    {
        print("DefinetlyUnwinnableInnerBoard");
        boardManager.resetGame();
        var moves = new List<PlayerMove>();

        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 5));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 0), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 5));
        yield return StartCoroutine(boardManager.startRound(moves));
        if (boardManager.xScore != 3 || boardManager.oScore != 2)
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 1), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 5));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 2), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 5));
        yield return StartCoroutine(boardManager.startRound(moves));
        if (boardManager.xScore != 5 || boardManager.oScore != 4)
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        moves.Clear();
        // (1,1) with a last argument of 0 is the cell both sides collided on in the first round. A
        // lone O move there is now expected to add 1 to O only.
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        if (boardManager.xScore != 5 || boardManager.oScore != 5)
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        print("<color=green>Passed</color>");
    }

}

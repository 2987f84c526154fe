/*
 * Runs a scripted series of play checks against the BoardControlManager on the same GameObject and
 * prints a colored Passed or Failed message for each. Each check is a coroutine that resets the
 * game and feeds one or more lists of PlayerMove into the manager's startRound coroutine, waiting
 * for each to finish. It then inspects isGameOver, the xScore and oScore fields or getWinner.
 * startTests builds the run list, and runThroughTests plays the checks strictly one after another,
 * since they all share and reset the single manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The attribute makes Unity add a BoardControlManager alongside this component, so the
/// GetComponent call in Start finds one.
/// </summary>
[RequireComponent(typeof(BoardControlManager))]
public class BoardControlAutomatedTests : MonoBehaviour
{
    private BoardControlManager boardManager;
    /// <summary>
    /// Rebuilt on every startTests call; each iterator in it can be consumed only once, so a
    /// finished list cannot be replayed.
    /// </summary>
    protected List<IEnumerator> boardTests;

    // Start is called before the first frame update
    private void Start()
    {
        // The manager is cached only here, so startTests must not be triggered before this
        // component's Start has run, or every check would use a null manager.
        boardManager = GetComponent<BoardControlManager>();
    }


    /// <summary>
    /// Exposes the method in the component's inspector context menu, which is how the checks are
    /// launched.
    /// </summary>
    [ContextMenu("startTests")]
    protected void startTests()
    {
        // Calling the iterator methods here only creates their enumerators; none of their bodies,
        // including resetGame, runs until runThroughTests starts them.
        boardTests = new List<IEnumerator>();
        boardTests.Add(testBoardSingleRound());
        boardTests.Add(testScoreCount());

        StartCoroutine(runThroughTests(boardTests));
    }

    //Iterates through board tests
    protected IEnumerator runThroughTests(List<IEnumerator> boardTests)
    {
        foreach (IEnumerator test in boardTests)
        {
            // Yielding the started coroutine makes the loop wait until the check completes, so one
            // check's resetGame never fires in the middle of another check's rounds.
            yield return StartCoroutine(test);
        }
    }

    //Tests to see board can be played from start till won
    private IEnumerator testBoardRounds()
    {
        // Each check begins from a reset so that board state and scores from an earlier check do
        // not carry into it.
        boardManager.resetGame();
        print("testBoardReset");

        // The same round of three O moves at (0,0), (0,1) and (0,2), each with a final argument of
        // 0, is played three times.
        List<PlayerMove> round = new List<PlayerMove>();
        round.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        round.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 0));
        round.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 2), 0));

        yield return StartCoroutine(boardManager.startRound(round));

        // A game that ends before the third round counts as a failure, and yield break skips the
        // remaining rounds.
        if (boardManager.isGameOver())
        {
            print("<color=red>Failed</color>");
            yield break;
        }

        round = new List<PlayerMove>();
        round.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        round.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 0));
        round.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 2), 0));

        yield return StartCoroutine(boardManager.startRound(round));

        if (boardManager.isGameOver())
        {
            print("<color=red>Failed</color>");
            yield break;
        }

        round = new List<PlayerMove>();
        round.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        round.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 0));
        round.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 2), 0));

        yield return StartCoroutine(boardManager.startRound(round));

        // isGameOver must report true only after the third identical round.
        if (boardManager.isGameOver())
        {
            print("<color=green>Passed</color>");
        }
        else
        {
            print("<color=red>Failed</color>");
        }
    }

    //Test to see if board will achieve row win
    private IEnumerator testBoardSingleRound()
    {
        boardManager.resetGame();
        print("testBoardSingleRound");

        // A single round of three O moves along row 0, each with a final argument of 0, passes
        // only if it alone ends the game.
        List<PlayerMove> round = new List<PlayerMove>();
        round.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        round.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 0));
        round.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 2), 0));

        // Because startRound is a coroutine, the result must be read after waiting for it, not
        // straight after the call.
        yield return StartCoroutine(boardManager.startRound(round));

        if (boardManager.isGameOver())
        {
            print("<color=green>Passed</color>");
        }
        else
        {
            print("<color=red>Failed</color>");
        }
    }

    //Test to see if boards keep track of the games won with difference players
    private IEnumerator testScoreCount()
    {
        boardManager.resetGame();
        print("testScoreCount");

        // Round one places O and then X on the same three cells of row 0, all with a final
        // argument of 0.
        List<PlayerMove> round1 = new List<PlayerMove>();
        round1.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        round1.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 0));
        round1.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 2), 0));
        round1.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 0));
        round1.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 0));
        round1.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));

        yield return StartCoroutine(boardManager.startRound(round1));

        List<PlayerMove> round2 = new List<PlayerMove>();
        // Round two has X fill row 1 with final arguments 1, 4 and 7, then has O fill row 1 with
        // 0.
        round2.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 1));
        round2.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 1));
        round2.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 2), 1));
        round2.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 4));
        round2.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 4));
        round2.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 2), 4));
        round2.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 7));
        round2.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 7));
        round2.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 2), 7));
        round2.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 0), 0));
        round2.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        round2.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 2), 0));

        yield return StartCoroutine(boardManager.startRound(round2));

        // Both totals must match exactly, X at 4 and O at 1; any other pair prints Failed.
        if (boardManager.xScore == 4 && boardManager.oScore == 1)
        {
            print("<color=green>Passed</color>");
        }
        else
        {
            print("<color=red>Failed</color>");
        }
    }

    //Test to see if the board can keep track of the scores over multiple games
    private IEnumerator testScoresAcrossGames()
    {
        boardManager.resetGame();
        print("testScoresAcrossGames");

        // The first two rounds repeat those of testScoreCount, and two further rounds replay O
        // along row 0 with a final argument of 0.
        List<PlayerMove> round1 = new List<PlayerMove>();
        round1.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        round1.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 0));
        round1.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 2), 0));
        round1.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 0));
        round1.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 0));
        round1.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));

        yield return StartCoroutine(boardManager.startRound(round1));

        List<PlayerMove> round2 = new List<PlayerMove>();
        round2.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 1));
        round2.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 1));
        round2.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 2), 1));
        round2.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 4));
        round2.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 4));
        round2.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 2), 4));
        round2.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 7));
        round2.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 7));
        round2.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 2), 7));
        round2.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 0), 0));
        round2.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        round2.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 2), 0));

        yield return StartCoroutine(boardManager.startRound(round2));

        List<PlayerMove> round3 = new List<PlayerMove>();
        round3.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        round3.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 0));
        round3.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 2), 0));

        yield return StartCoroutine(boardManager.startRound(round3));

        List<PlayerMove> round4 = new List<PlayerMove>();
        round4.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        round4.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 0));
        round4.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 2), 0));

        yield return StartCoroutine(boardManager.startRound(round4));

        // Passing needs X at 4, O at 3 and getWinner returning X; a wrong winner and wrong scores
        // both print the same Failed.
        if (boardManager.xScore == 4 && boardManager.oScore == 3)
        {
            if (boardManager.getWinner() == PlayerType.X)
            {
                print("<color=green>Passed</color>");
            }
            else
            {
                print("<color=red>Failed</color>");
            }
        }
        else
        {
            print("<color=red>Failed</color>");
        }
    }
}

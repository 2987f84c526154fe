/*
 * Drives the BoardManager on the same GameObject through a fixed series of scripted rounds, and
 * prints a green Passed or red Failed line for each scenario that has a check. startTests builds
 * one coroutine per scenario, and runThroughTests starts them in list order, waiting for each to
 * finish, so only one scenario works on the shared manager at a time. Each scenario calls
 * resetGame, queues PlayerMove entries for one or more boards, hands each batch to startRound and
 * waits for it. It then reads results back through getWinner, findWinningGroups, getTile,
 * isBoardUnwinnable, topLevelBoard or BoardUtilities.serializeGame. Some scenarios only play
 * rounds and print no verdict.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

/// <summary>
/// Unity adds a BoardManager when this component goes onto an object that lacks one, so the
/// GetComponent lookup in Start always has a manager to find. Every scenario below works through
/// that one manager.
/// </summary>
[RequireComponent(typeof(BoardManager))]
public class BoardAutomatedTests : MonoBehaviour
{
    /// <summary>
    /// Set once in Start and shared by every scenario. The scenarios change it and only reset it at
    /// their own start, so they have to run one after another, and runThroughTests makes sure they
    /// do.
    /// </summary>
    BoardManager boardManager;
    /// <summary>
    /// These are coroutine objects built in startTests. Each one can run only once, so a rerun has
    /// to build the list again.
    /// </summary>
    protected List<IEnumerator> boardTests;

    // Start is called before the first frame update
    void Start()
    {
        // This must be assigned before the call below. StartCoroutine steps a coroutine to its
        // first yield immediately, so the first scenario already uses boardManager while
        // startTests is still running.
        boardManager = GetComponent<BoardManager>();
        // The whole suite runs as soon as play begins. The context-menu entry on startTests lets
        // it be run again by hand.
        startTests();
    }

    /// <summary>
    /// The ContextMenu attribute lists this method on the component's menu in the Inspector, so the
    /// suite can be rerun without leaving play mode. A rerun started while an earlier chain is
    /// still going would drive the same BoardManager from two coroutines at once, so let the first
    /// run finish.
    /// </summary>
    [ContextMenu("startTests")]
    protected virtual void startTests()
    {      
        // Calling each scenario method below only creates its iterator; none of its code runs
        // until runThroughTests starts it. The order of these Add calls is therefore the order of
        // execution.
        boardTests = new List<IEnumerator>();
        // Every scenario begins with resetGame. The two board-limit scenarios put
        // maxRecursionLevel back to 100 before they end, so each entry starts from a reset board
        // whatever runs before it.
        boardTests.Add(ReallyHardWin());
        boardTests.Add(test2v1InnerBug());
        boardTests.Add(test2v1Inner());
        boardTests.Add(test2v1());
        boardTests.Add(testTBug2());
        boardTests.Add(PiecesNotShrinkingCorrectly());
        boardTests.Add(StarCenter());
        boardTests.Add(StarMessingUpMultipleWinners());
        boardTests.Add(AloneCollisionBug());
        boardTests.Add(Alone());
        boardTests.Add(Rivals());
        boardTests.Add(SameSideCollision());
        boardTests.Add(contestDoesntMessUpAnimation());
        boardTests.Add(testSingleMoveOnTile());
        boardTests.Add(testUpset());
        boardTests.Add(testXWin());
        boardTests.Add(testOWin());
        boardTests.Add(testBothWin());
        boardTests.Add(testTileCollision());
        boardTests.Add(testRecursiveWin());
        boardTests.Add(DeepRecursiveBoardEnum());
        boardTests.Add(deepRecursiveWin());
        boardTests.Add(deepRecursionDelayed());
        boardTests.Add(doubleBoardWin());
        boardTests.Add(StarWin());
        boardTests.Add(StarBug());
        boardTests.Add(starInARow());
        boardTests.Add(starShouldntWinBug());
        // SameSideCollision is listed three times and testTileCollision twice. Each call builds a
        // separate iterator, so every entry runs again on its own freshly reset board.
        boardTests.Add(SameSideCollision());
        boardTests.Add(TieBug());
        boardTests.Add(XsOvertakeOs());
        boardTests.Add(OsOvertakeXs());
        boardTests.Add(BigTie());
        boardTests.Add(AlmostUnwinnableBoard());
        boardTests.Add(testTileCollision());
        boardTests.Add(UnwinnableBoardBug());
        boardTests.Add(UnwinnableInnerBoardBug());
        boardTests.Add(AbsolutelyUnwinnableInnerBoard());
        boardTests.Add(AbsolutelyUnwinnableBoard());
        boardTests.Add(FightOverWinnable());
        boardTests.Add(testBoardLimit1());
        boardTests.Add(testBoardLimit2());
        boardTests.Add(TightVictoryBoard());
        boardTests.Add(testCameraZoom());
        boardTests.Add(testSerializationSimple());
        boardTests.Add(testSerializationComplicated());
        boardTests.Add(testSerializationComplicated2());
        boardTests.Add(testSerializationInnerBoard());
        boardTests.Add(SameSideCollision());        
        // Started as a coroutine so the scenarios can wait across frames for rounds to play out.
        // startTests itself returns once the first scenario reaches its first yield.
        StartCoroutine(runThroughTests(boardTests));
    }

    /// <summary>
    /// Board ids are formed as parent id * 10 + tile number. Tiles are numbered 1 to 9 as y
    /// * 3 + x + 1, so (0,0) is 1, (1,1) is 5 and (2,2) is 9. Board 6 is tile (2,1) of board 0. The
    /// serialization tests expect the same numbering.
    /// </summary>
    IEnumerator ReallyHardWin()
    {
        // Each scenario starts from resetGame so that boards, ids and winners left by the previous
        // scenario do not leak into this one.
        boardManager.resetGame();
        print("reallyHardWin");
        List<PlayerMove> moves = new List<PlayerMove>();
        // First round on board 0: O holds (0,0), (0,1), (1,2) and (2,0), and X holds (0,2), (1,0)
        // and (1,1). Both sides play (2,1) and (2,2), which are tiles 6 and 9.
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        // Passes when board 0 is not reported unwinnable after the first round, while two of its
        // cells are still contested.
        print(!boardManager.isBoardUnwinnable(0) ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
        moves.Clear();
        // The second round plays only on board 6. O takes the whole x = 0 column and X the whole x
        // = 2 column, three cells each, so this inner board gets a full line for both sides in the
        // same batch.
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 6));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 6));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 2), 6));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 0), 6));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 1), 6));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 6));
        yield return StartCoroutine(boardManager.startRound(moves));
        // The same check is repeated after board 6 has been played, so the verdict covers the
        // state once that inner board holds lines for both sides.
        print(!boardManager.isBoardUnwinnable(0) ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
        moves.Clear();
    }

    /// <summary>
    /// Plays four rounds on board 0 and its inner board 3 and prints no verdict. Board 3 comes from
    /// the shared (2,0) cell: y 0 and x 2 give tile 3, and 0 * 10 + 3 is 3.
    /// </summary>
    IEnumerator UnwinnableBoardBug()
    {
        boardManager.resetGame();
        print("UnwinnableBoardBug");
        List<PlayerMove> moves = new List<PlayerMove>();
        // Board 0: O at (0,0), (2,0), (0,1), (2,1) and (1,2); X at (1,0), (2,0), (1,1), (0,2) and
        // (2,2). The only cell both sides play is (2,0).
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        // Board 3 gets eight cells with no overlap. (2,1) is the one cell left unplayed.
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 3));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 3));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 0), 3));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 3));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 3));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 3));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 2), 3));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 3));
        yield return StartCoroutine(boardManager.startRound(moves));        
        moves.Clear();
        // Both sides play (2,0) of board 0 again, the cell whose id is board 3, to see how a move
        // onto an existing inner-board cell is handled.
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 0), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        // Then both sides play (2,2) of board 3. That is tile 9, so by the same numbering it would
        // become board 39.
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 2), 3));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 3));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
    }

    /// <summary>
    /// Repeats the UnwinnableBoardBug sequence one level deeper. The first round's collision at
    /// (0,0) gives board 1, and board 1 takes the earlier board 0 layout. Its shared (2,0) cell
    /// gives board 13 (1 * 10 + 3), which takes the earlier board 3 layout.
    /// </summary>
    IEnumerator UnwinnableInnerBoardBug()
    {
        boardManager.resetGame();
        print("UnwinnableInnerBoardBug");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 1));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 1));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 0), 1));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 0), 1));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 1));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 1));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 1), 1));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 2), 1));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 1));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 1));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 13));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 13));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 0), 13));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 13));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 13));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 13));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 2), 13));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 13));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        // As in the shallower version, both sides replay (2,0) of board 1 and then (2,2) of board
        // 13; tile 9 of board 13 would be board 139. No verdict is printed.
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 0), 1));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 0), 1));

        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 2), 13));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 13));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
    }

    /// <summary>
    /// Five separate fills of board 0, each after its own resetGame, in which all nine cells are
    /// taken without overlap. In every case O holds one full column or row and X holds the other
    /// six cells, which form two parallel lines. Every case expects getWinner to return X.
    /// </summary>
    IEnumerator test2v1InnerBug()
    {
        boardManager.resetGame();
        print("2v1inner");
        List<PlayerMove> moves = new List<PlayerMove>();
        // Case one: O fills column x = 0, and X fills columns 1 and 2.
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        print(boardManager.getWinner() == PlayerType.X ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
        moves.Clear();
        // The reset between cases makes each fill land on an empty board 0 instead of colliding
        // with the previous case's pieces.
        boardManager.resetGame();
        // Case two: X fills columns 0 and 1, and O fills column 2.
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 2), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        print(boardManager.getWinner() == PlayerType.X ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
        moves.Clear();
        boardManager.resetGame();
        // Case three: O's column sits in the middle, between X's two columns.
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        print(boardManager.getWinner() == PlayerType.X ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
        moves.Clear();
        boardManager.resetGame();
        // Case four switches to rows: O fills row y = 0, and X fills rows 1 and 2.
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        print(boardManager.getWinner() == PlayerType.X ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
        moves.Clear();
        boardManager.resetGame();
        // Case five: O fills row y = 2, and X fills rows 0 and 1.
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 2), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        print(boardManager.getWinner() == PlayerType.X ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
    }

    /// <summary>
    /// The same two-lines-against-one shape, played inside board 5. Board 5 is made by the first
    /// round's centre collision, since y 1 and x 1 give tile 5.
    /// </summary>
    IEnumerator test2v1Inner()
    {
        boardManager.resetGame();
        print("2v1inner");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        // Board 5: X fills rows y = 0 and y = 2, and O fills row y = 1.
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 0), 5));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 5));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 5));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 1), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 2), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 5));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        // The verdict reads getTile(0, 5) and expects an X PlayerTile. The cast has no guard: a
        // non-PlayerTile result throws InvalidCastException, a null one throws
        // NullReferenceException, and either way this coroutine ends without printing a verdict.
        print(((PlayerTile)boardManager.getTile(0, 5)).playerType == PlayerType.X ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
    }

    /// <summary>
    /// Top-level version of the same case: X fills rows y = 0 and y = 2 of board 0, O fills row y =
    /// 1, and getWinner must return X.
    /// </summary>
    IEnumerator test2v1()
    {
        boardManager.resetGame();
        print("2v1");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        print(boardManager.getWinner() == PlayerType.X ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
    }

    /// <summary>
    /// Runs the given iterators strictly one after another. StartCoroutine starts each one, and
    /// yielding the Coroutine it returns suspends this loop until that scenario finishes, including
    /// the rounds it waits on. The parameter shadows the field of the same name; startTests passes
    /// the field in.
    /// </summary>
    protected IEnumerator runThroughTests(List<IEnumerator> boardTests)
    {
        foreach (IEnumerator b in boardTests)
        {
            yield return StartCoroutine(b);
        }
    }

    /// <summary>
    /// The smallest round: a single X at the centre of board 0 with no opponent. No verdict is
    /// printed.
    /// </summary>
    IEnumerator testSingleMoveOnTile()
    {
        boardManager.resetGame();
        print("testSingleMoveOnTile");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
    }

    /// <summary>
    /// Stacks many same-side moves into one round. X plays (0,0) twice, (0,1) twice and (0,2) ten
    /// times, then one O lands on (0,2). Only the round is run; no verdict is printed.
    /// </summary>
    IEnumerator PiecesNotShrinkingCorrectly()
    {
        boardManager.resetGame();
        print("PiecesNotShrinkingCorrectly");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 2), 0));        
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();        
    }

    /// <summary>
    /// Board 0: O on the main diagonal and X on the other diagonal. The two lines share only the
    /// centre, which becomes board 5.
    /// </summary>
    IEnumerator StarCenter()
    {
        boardManager.resetGame();
        print("StarCenterBug");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        // Board 5: O fills row y = 1 and X fills row y = 0, so both sides complete a line inside
        // the inner board in the same round.
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 5));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 5));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 1), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 0), 5));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        // Expects getWinner to report STAR, rather than either side, once board 5 has been played.
        print(boardManager.getWinner() == PlayerType.STAR ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
    }

    /// <summary>
    /// Board 0: O fills row y = 1 and X fills column x = 0. They cross only at (0,1), which is tile
    /// 4 (1 * 3 + 0 + 1), so the inner board is board 4.
    /// </summary>
    IEnumerator StarMessingUpMultipleWinners()
    {
        boardManager.resetGame();
        print("StarMessingUpMultipleWinners");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        // Board 4: O fills column x = 0 and X fills column x = 1. The final check expects STAR as
        // the overall winner.
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 4));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 2), 4));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 4));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 4));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 4));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 2), 4));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        print(boardManager.getWinner() == PlayerType.STAR ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
    }

    /// <summary>
    /// The centre collision gives board 5. Inside it, O takes only the centre while X takes all
    /// four corners, so O's single piece has no O neighbour. Only the rounds run; no verdict is
    /// printed.
    /// </summary>
    IEnumerator Alone()
    {
        boardManager.resetGame();
        print("Alone");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();        
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 0), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 5));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
    }

    /// <summary>
    /// One round on board 0 in which (2,0) receives one O move and two X moves, beside O at (1,0)
    /// and X at (1,1) and (2,1). No verdict is printed.
    /// </summary>
    IEnumerator AloneCollisionBug()
    {
        boardManager.resetGame();
        print("AloneCollisionBug");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 1), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
    }

    /// <summary>
    /// The centre collision gives board 5. Then each side plays a separate cell of it, O at (1,2)
    /// and X at (0,1). No verdict is printed.
    /// </summary>
    IEnumerator Rivals()
    {
        boardManager.resetGame();
        print("Rivals");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves = new List<PlayerMove>();        
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 2), 5));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 5));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
    }

    /// <summary>
    /// Board 0: X at (0,0) and (0,1); O at (0,2), (0,1), (1,1) and (2,1). The shared (0,1) is tile
    /// 4. Board 4 then gets O in row y = 1 and X in row y = 2, and the check expects exactly one
    /// winning group on board 0.
    /// </summary>
    IEnumerator testTBug()
    {
        boardManager.resetGame();
        print("testXWin");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 1), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 4));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 4));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 1), 4));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 4));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 2), 4));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 4));
        yield return StartCoroutine(boardManager.startRound(moves));
        print(boardManager.findWinningGroups(0).Count == 1 ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
    }

    /// <summary>
    /// Like testTBug, except X owns all of column x = 0 plus (2,1), and O holds only (0,1) and
    /// (1,1). The collision at (0,1) again makes board 4, which is played the same way. The check
    /// still expects exactly one winning group on board 0.
    /// </summary>
    IEnumerator testTBug2()
    {
        boardManager.resetGame();
        print("testXWin");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 1), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 4));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 4));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 1), 4));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 4));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 2), 4));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 4));
        yield return StartCoroutine(boardManager.startRound(moves));
        print(boardManager.findWinningGroups(0).Count == 1 ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
    }

    /// <summary>
    /// Three X moves down column x = 1 of board 0 with no opponent. findWinningGroups(0) must
    /// return exactly one group.
    /// </summary>
    IEnumerator testXWin()
    {
        boardManager.resetGame();
        print("testXWin");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 2), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        print(boardManager.findWinningGroups(0).Count == 1 ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
    }

    /// <summary>
    /// The same case for O on column x = 0: one group is expected.
    /// </summary>
    IEnumerator testOWin()
    {
        boardManager.resetGame();
        print("testOWin");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 2), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        print(boardManager.findWinningGroups(0).Count == 1 ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
    }

    /// <summary>
    /// O fills row y = 0 and X fills row y = 1, with no shared cell. Both lines must be reported,
    /// so findWinningGroups(0) has to return two groups, one per line.
    /// </summary>
    IEnumerator testBothWin()
    {
        boardManager.resetGame();
        print("testBothWin");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 1), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        print(boardManager.findWinningGroups(0).Count == 2 ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
    }

    /// <summary>
    /// X and O, from different users, play the centre of board 0 in the same round. getTile is
    /// called with board 0 and coordinates (1,1), and the check passes only if that cell now holds
    /// a BoardTile, the inner board other scenarios call board 5.
    /// </summary>
    IEnumerator testTileCollision()
    {
        boardManager.resetGame();
        print("testTileCollision");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserC", new Vector2Int(1, 1), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        print(boardManager.getTile(0, 1, 1) is BoardTile ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
    }

    /// <summary>
    /// Board 0: both sides play (0,0), (1,0), (2,0), (0,1) and (0,2), which are tiles 1, 2, 3, 4
    /// and 7. O alone takes (1,1) and (2,2). O's two uncontested cells sit on the main diagonal
    /// with (0,0), which is board 1.
    /// </summary>
    IEnumerator starShouldntWinBug()
    {
        boardManager.resetGame();
        print("starShouldntWinBug");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 2), 0));        
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        // Only board 1 is played next: O fills row y = 0 and X fills row y = 1. Boards 2, 3, 4 and
        // 7 are left untouched, and getWinner must return O, not STAR.
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 0), 1));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 1));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 0), 1));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 1), 1));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 1));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 1));
        yield return StartCoroutine(boardManager.startRound(moves));
        print(boardManager.getWinner() == PlayerType.O ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
    }

    /// <summary>
    /// Contested cells along row y = 0 of board 0 give boards 1, 2 and 3.
    /// </summary>
    IEnumerator starInARow()
    {
        boardManager.resetGame();
        print("starInARow");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 0), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        // All three inner boards get the same layout in one round, O in row y = 0 and X in row y =
        // 1. The check expects STAR as the overall winner.
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 0), 1));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 1));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 0), 1));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 1), 1));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 1));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 1));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 0), 2));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 2));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 0), 2));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 1), 2));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 2));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 2));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 0), 3));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 3));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 0), 3));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 1), 3));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 3));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 3));
        yield return StartCoroutine(boardManager.startRound(moves));
        print(boardManager.getWinner() == PlayerType.STAR ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
    }

    /// <summary>
    /// Builds a tree several levels deep, one collision at a time. The corners (0,0) and (2,2) are
    /// tiles 1 and 9, so the first round makes boards 1 and 9. The second round makes 11, 19, 91
    /// and 99, and the third goes one level further, for example 1 * 10 + 1 = 11 and 11 * 10 + 1 =
    /// 111.
    /// </summary>
    IEnumerator testCameraZoom()
    {
        boardManager.resetGame();
        print("testCameraZoom");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 2), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 1));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 1));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 1));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 2), 1));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 9));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 9));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 9));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 2), 9));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        // Third round: collisions at (0,0) of boards 11, 19, 91 and 99 and at (2,2) of boards 19
        // and 99. Lone X moves go to (2,2) of boards 11 and 91, and lone O moves to the centres of
        // boards 1, 9 and 0.
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 11));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 11));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 11));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 1));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 19));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 19));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 19));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 2), 19));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 91));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 91));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 91));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 9));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 99));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 99));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 99));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 2), 99));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        // Last round: X fills row y = 1 of board 11, and O, X and O take the centres of boards 1,
        // 19 and 0. The check expects board 0 to have no winning group afterwards.
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 11));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 11));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 1), 11));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 1));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 19));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 1), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        print(boardManager.findWinningGroups(0).Count == 0 ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
    }

    /// <summary>
    /// X fills row y = 2, but O also plays (2,2) in the same round. The check expects no winning
    /// group, so the shared cell must stop X's row from counting.
    /// </summary>
    IEnumerator testUpset()
    {
        boardManager.resetGame();
        print("testUpset");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 2), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        print(boardManager.findWinningGroups(0).Count == 0 ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
    }

    /// <summary>
    /// Checks that a win inside an inner board carries up one level. The centre collision makes
    /// board 5, O then takes corners (0,0) and (2,2) of board 0, and finally O fills column x = 1
    /// of board 5. The last checks expect board 0's centre to become a PlayerTile and board 0 to
    /// show one winning group.
    /// </summary>
    IEnumerator testRecursiveWin()
    {
        boardManager.resetGame();
        print("testRecursiveWin");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 1), 0));
        // Here the round's enumerator is yielded directly instead of going through StartCoroutine.
        // The checks below read the board as soon as control returns, so they rely on the round
        // having finished by then.
        yield return boardManager.startRound(moves);

        // Each stage stops at the first failed check with yield break, so at most one verdict is
        // printed, and runThroughTests then moves on to the next scenario.
        if (!(boardManager.getTile(0, 1, 1) is BoardTile))
        {
           print(boardManager.getTile(0, 1, 1) is BoardTile ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
            yield break;
        }
        moves.Clear();

        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(2, 2), 0));
        yield return boardManager.startRound(moves);
        if (!(boardManager.getTile(0, 1, 1) is BoardTile))
        {
           print(boardManager.getTile(0, 1, 1) is BoardTile ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
            yield break;
        }

        // The uncontested corner must still be a plain PlayerTile. With only two corners held, no
        // group may be reported yet.
        if (!(boardManager.getTile(0, 2, 2) is PlayerTile))
        {
           print("<color=red>Failed</color>");
            yield break;
        }

        if (!(boardManager.findWinningGroups(0).Count == 0))
        {
           print("<color=red>Failed</color>");
            yield break;
        }        

        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 2), 5));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 1), 5));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 0), 5));
        yield return boardManager.startRound(moves);

        // After board 5's column is played, the centre must have changed from a BoardTile to a
        // PlayerTile, and board 0 must now report a single group.
        if (!(boardManager.getTile(0, 1, 1) is PlayerTile))
        {
           print("<color=red>Failed</color>");
            yield break;
        }

        if (!(boardManager.findWinningGroups(0).Count == 1))
        {
           print("<color=red>Failed</color>");
            yield break;
        }


        print("<color=green>Passed</color>");
    }
    /// <summary>
    /// The same carry-up, starting two levels down. The centre of board 5 becomes board 55 (5 * 10
    /// + 5), and board 55 is then decided. The expected result is that board 5's centre and then
    /// board 0's centre both resolve, leaving one winning group on board 0.
    /// </summary>
    IEnumerator deepRecursiveWin()
    {
        boardManager.resetGame();
        print("deepRecursiveWin");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 1), 0));
        yield return boardManager.startRound(moves);

        if (!(boardManager.getTile(0, 1, 1) is BoardTile))
        {
           print(boardManager.getTile(0, 1, 1) is BoardTile ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
            yield break;
        }

        moves.Clear();
        // Round two mixes levels in one batch: O takes the corners of board 0, and both sides
        // collide at the centre of board 5.
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(2, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 1), 5));
        moves.Add(new PlayerMove(PlayerType.X, "UserB", new Vector2Int(1, 1), 5));

        yield return boardManager.startRound(moves);
        if (!(boardManager.getTile(0, 1, 1) is BoardTile))
        {
           print(boardManager.getTile(0, 1, 1) is BoardTile ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
            yield break;
        }

        if (!(boardManager.getTile(0, 2, 2) is PlayerTile))
        {
           print("<color=red>Failed</color>");
            yield break;
        }

        if (!(boardManager.findWinningGroups(0).Count == 0))
        {
           print("<color=red>Failed</color>");
            yield break;
        }        

        moves.Clear();
        // Round three gives O corners (2,2) and (0,0) of board 5 and column x = 0 of board 55, all
        // in the same batch. Board 5's diagonal is complete only once board 55 has been decided.
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(2, 2), 5));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(0, 0), 5));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(0, 2), 55));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(0, 1), 55));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(0, 0), 55));

        yield return boardManager.startRound(moves);

        if (!(boardManager.getTile(0, 1, 1) is PlayerTile))
        {
           print("<color=red>Failed</color>");
            yield break;
        }

        if (!(boardManager.findWinningGroups(0).Count == 1))
        {
           print("<color=red>Failed</color>");
            yield break;
        }


        print("<color=green>Passed</color>");
    }

    /// <summary>
    /// Differs from deepRecursiveWin only in timing. Board 5's O corners are placed in round two,
    /// next to the collision that makes board 55, and round three plays only board 55's column. The
    /// expected end state is the same.
    /// </summary>
    IEnumerator deepRecursionDelayed()
    {
        boardManager.resetGame();
        print("deepRecursionDelayed");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 1), 0));
        yield return boardManager.startRound(moves);

        if (!(boardManager.getTile(0, 1, 1) is BoardTile))
        {
           print(boardManager.getTile(0, 1, 1) is BoardTile ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
            yield break;
        }

        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(2, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 1), 5));
        moves.Add(new PlayerMove(PlayerType.X, "UserB", new Vector2Int(1, 1), 5));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(2, 2), 5));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(0, 0), 5));

        yield return boardManager.startRound(moves);
        if (!(boardManager.getTile(0, 1, 1) is BoardTile))
        {
           print(boardManager.getTile(0, 1, 1) is BoardTile ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
            yield break;
        }

        if (!(boardManager.getTile(0, 2, 2) is PlayerTile))
        {
           print("<color=red>Failed</color>");
            yield break;
        }

        if (!(boardManager.findWinningGroups(0).Count == 0))
        {
           print("<color=red>Failed</color>");
            yield break;
        }        

        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(0, 2), 55));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(0, 1), 55));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(0, 0), 55));

        yield return boardManager.startRound(moves);

        if (!(boardManager.getTile(0, 1, 1) is PlayerTile))
        {
           print("<color=red>Failed</color>");
            yield break;
        }

        if (!(boardManager.findWinningGroups(0).Count == 1))
        {
           print("<color=red>Failed</color>");
            yield break;
        }

        print("<color=green>Passed</color>");
    }

    /// <summary>
    /// Board 0: X fills row y = 0 and O fills row y = 2. Then each side plays into the other's row,
    /// X at (0,2) and O at (2,0), which are tiles 7 and 3, so boards 7 and 3 are made in the same
    /// round.
    /// </summary>
    IEnumerator doubleBoardWin()
    {
        boardManager.resetGame();
        print("doubleBoardWin");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(2, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(0, 2), 0));

        // X should win here 
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(2, 0), 0));

        yield return boardManager.startRound(moves);
        moves.Clear();
        // Round two decides both inner boards at once: O takes a diagonal of board 7 and X a
        // diagonal of board 3. The Passed line at the end is printed whenever the round returns.
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(0, 0), 7));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(2, 2), 7));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 1), 7));  


        // O should win here, and then move on to center board       
        moves.Add(new PlayerMove(PlayerType.X, "UserB", new Vector2Int(0, 0), 3));
        moves.Add(new PlayerMove(PlayerType.X, "UserB", new Vector2Int(2, 2), 3));
        moves.Add(new PlayerMove(PlayerType.X, "UserB", new Vector2Int(1, 1), 3));

        yield return boardManager.startRound(moves);
        print("<color=green>Passed</color>");
    }

    /// <summary>
    /// Nests five centre collisions. Board 0's centre becomes board 5, whose centre becomes 55,
    /// then 555 and 5555; each id is the parent's id times 10 plus tile 5. After every round the
    /// centre of the board just played must be a BoardTile.
    /// </summary>
    IEnumerator DeepRecursiveBoardEnum()
    {
        boardManager.resetGame();
        print("DeepRecursiveBoard");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 1), 0));
        yield return boardManager.startRound(moves);

        if (!(boardManager.getTile(0, 1, 1) is BoardTile))
        {
           print("<color=red>Failed</color>");
            yield break;
        }

        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 1), 5));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 1), 5));
        yield return boardManager.startRound(moves);

        if (!(boardManager.getTile(5, 1, 1) is BoardTile))
        {
           print("<color=red>Failed</color>");
            yield break;
        }

        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 1), 55));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 1), 55));
        yield return boardManager.startRound(moves);

        if (!(boardManager.getTile(55, 1, 1) is BoardTile))
        {
           print("<color=red>Failed</color>");
            yield break;
        }

        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 1), 555));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 1), 555));
        yield return boardManager.startRound(moves);

        if (!(boardManager.getTile(555, 1, 1) is BoardTile))
        {
           print("<color=red>Failed</color>");
            yield break;
        }

        moves.Clear();
        // The deepest round doubles the moves, two X and two O on one cell, so the collision on
        // board 5555 has equal counts rather than one move per side.
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 1), 5555));
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 1), 5555));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 1), 5555));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 1), 5555));
        yield return boardManager.startRound(moves);

        if (!(boardManager.getTile(5555, 1, 1) is BoardTile))
        {
           print("<color=red>Failed</color>");
            yield break;
        }
        print("<color=green>Passed</color>");
    }

    /// <summary>
    /// Board 0: X at (0,0) against O's row y = 0, where O's three moves come from two different
    /// users. The collision at (0,0) gives board 1.
    /// </summary>
    IEnumerator StarBug()
    {
        boardManager.resetGame();
        print("Star bug");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserD", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(2, 0), 0));
        yield return boardManager.startRound(moves);

        moves.Clear();
        // Board 1 repeats the pattern, O's row y = 0 with X contesting (0,0), so the contest moves
        // down to board 11 (1 * 10 + 1).
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(0, 0), 1));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 0), 1));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(2, 0), 1));
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(0, 0), 1));
        yield return boardManager.startRound(moves);

        moves.Clear();
        // Board 11 is finally decided with O in row y = 0 and X in row y = 1. Board 0 must then
        // show exactly one winning group.
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(0, 0), 11));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 0), 11));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(2, 0), 11));
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(0, 1), 11));
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 1), 11));
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(2, 1), 11));
        yield return boardManager.startRound(moves);
        if (!(boardManager.findWinningGroups(0).Count == 1))
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        print("<color=green>Passed</color>");
    }

    /// <summary>
    /// Board 0: X fills column x = 0 and O fills row y = 0. The two lines meet only at the
    /// contested (0,0), which becomes board 1.
    /// </summary>
    IEnumerator StarWin()
    {
        boardManager.resetGame();
        print("Star win");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserD", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserE", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserF", new Vector2Int(0, 2), 0));
        yield return boardManager.startRound(moves);        

        moves.Clear();
        // Board 1 gets O in row y = 0 and X in row y = 1. Board 0 must then report two winning
        // groups, matching the two full lines, X's column and O's row, that pass through (0,0) in
        // this layout.
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(0, 0), 1));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 0), 1));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(2, 0), 1));
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(0, 1), 1));
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 1), 1));
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(2, 1), 1));
        yield return boardManager.startRound(moves);
        if (!(boardManager.findWinningGroups(0).Count == 2))
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        print("<color=green>Passed</color>");
    }

    /// <summary>
    /// Tests repeated moves by one side: X plays (1,0) three times from two users, and O plays
    /// (0,1) eight times, alternating users. The check expects (1,0) to be an X PlayerTile, so
    /// repeats by a single side must not turn a cell into an inner board.
    /// </summary>
    IEnumerator SameSideCollision()
    {
        boardManager.resetGame();
        print("Same side collision");
        List<PlayerMove> moves = new List<PlayerMove>();

        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserN", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserN", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserA", new Vector2Int(0, 1), 0));

        moves.Add(new PlayerMove(PlayerType.O, "UserN", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserA", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserN", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserA", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserN", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserA", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserN", new Vector2Int(0, 1), 0));
        yield return StartCoroutine(boardManager.startRound(moves));


        // The cast has no guard, unlike the overtake checks below. A non-PlayerTile result throws
        // and ends the coroutine with no verdict line.
        if (!(((PlayerTile)boardManager.getTile(0, 1, 0)).playerType == PlayerType.X))
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        print("<color=green>Passed</color>");
    }

    /// <summary>
    /// Nine X moves (six from one user, three from another) against two O moves on the centre. The
    /// check expects X to take the cell outright as a PlayerTile instead of an inner board being
    /// made.
    /// </summary>
    IEnumerator XsOvertakeOs()
    {
        boardManager.resetGame();
        List<PlayerMove> moves = new List<PlayerMove>();
        print("XsOvertakeOs");
        moves.Add(new PlayerMove(PlayerType.X, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserM", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserM", new Vector2Int(1, 1), 0));

        moves.Add(new PlayerMove(PlayerType.X, "UserM", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserK", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserL", new Vector2Int(1, 1), 0));

        yield return StartCoroutine(boardManager.startRound(moves));
        // The is test runs first and && skips the cast when it fails, so a BoardTile or null
        // result prints Failed instead of throwing.
        if (!(boardManager.getTile(0, 1, 1) is PlayerTile && ((PlayerTile)boardManager.getTile(0, 1, 1)).playerType == PlayerType.X))
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        print("<color=green>Passed</color>");
    }

    /// <summary>
    /// Six X moves against two O moves on the centre, plus an uncontested O row y = 0 in the same
    /// round. The centre contest and a completed line are handled in one batch. No verdict is
    /// printed.
    /// </summary>
    IEnumerator contestDoesntMessUpAnimation()
    {
        boardManager.resetGame();
        List<PlayerMove> moves = new List<PlayerMove>();
        print("contestDoesntMessUpAnimation");
        moves.Add(new PlayerMove(PlayerType.X, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserM", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserM", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserM", new Vector2Int(1, 1), 0));

        moves.Add(new PlayerMove(PlayerType.O, "UserK", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserL", new Vector2Int(1, 1), 0));


        moves.Add(new PlayerMove(PlayerType.O, "UserK", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserK", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserK", new Vector2Int(2, 0), 0));
        yield return StartCoroutine(boardManager.startRound(moves));

    }

    /// <summary>
    /// One X move against two O moves on the centre. With a two-to-one count, the check expects an
    /// O PlayerTile rather than an inner board.
    /// </summary>
    IEnumerator TieBug()
    {
        boardManager.resetGame();
        List<PlayerMove> moves = new List<PlayerMove>();
        print("TieBug");
        moves.Add(new PlayerMove(PlayerType.X, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserK", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserL", new Vector2Int(1, 1), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        if (!(boardManager.getTile(0, 1, 1) is PlayerTile && ((PlayerTile)boardManager.getTile(0, 1, 1)).playerType == PlayerType.O))
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        print("<color=green>Passed</color>");
    }

    /// <summary>
    /// Thirty O moves from two users against three X moves on the centre. The check expects an O
    /// PlayerTile; the X moves come last in the list, so a late minority must not win the cell.
    /// </summary>
    IEnumerator OsOvertakeXs()
    {
        boardManager.resetGame();
        List<PlayerMove> moves = new List<PlayerMove>();
        print("OsOvertakeXs");
        moves.Add(new PlayerMove(PlayerType.O, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserM", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserM", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserM", new Vector2Int(1, 1), 0));


        moves.Add(new PlayerMove(PlayerType.O, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserM", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserM", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserM", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserM", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserM", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserM", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserM", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserM", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserM", new Vector2Int(1, 1), 0));

        moves.Add(new PlayerMove(PlayerType.X, "UserM", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserK", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserL", new Vector2Int(1, 1), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        if (!(boardManager.getTile(0, 1, 1) is PlayerTile && ((PlayerTile)boardManager.getTile(0, 1, 1)).playerType == PlayerType.O))
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        print("<color=green>Passed</color>");
    }

    /// <summary>
    /// Four O and four X moves on the centre, from several users. With equal counts the check
    /// expects a BoardTile, the same result a one-against-one collision gives.
    /// </summary>
    IEnumerator BigTie()
    {
        boardManager.resetGame();
        List<PlayerMove> moves = new List<PlayerMove>();
        print("BigTie");
        moves.Add(new PlayerMove(PlayerType.O, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserM", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserJ", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserM", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserM", new Vector2Int(1, 1), 0));

        moves.Add(new PlayerMove(PlayerType.X, "UserK", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserL", new Vector2Int(1, 1), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        if (!(boardManager.getTile(0, 1, 1) is BoardTile))
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        print("<color=green>Passed</color>");
    }

    /// <summary>
    /// Board 0 with eight cells filled and no overlap: O at (0,0), (2,1) and (1,2); X at (1,0),
    /// (0,1), (1,1), (0,2) and (2,2). Only (2,0) is empty, and it shares a diagonal with X's (1,1)
    /// and (0,2). isBoardUnwinnable(0) must return false.
    /// </summary>
    IEnumerator AlmostUnwinnableBoard()
    {
        print("AlmostUnwinnableBoard");
        boardManager.resetGame();
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 0));

        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 1), 0));

        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        if (boardManager.isBoardUnwinnable(0))
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        print("<color=green>Passed</color>");
    }
    /// <summary>
    /// Makes board 5 from the centre collision and fills board 0 around it. Then all nine cells of
    /// board 5 are played with no overlap, in a layout where every one of the eight lines holds
    /// both an O and an X. The check expects board 0's centre to read null afterwards, and O then
    /// plays that cell again.
    /// </summary>
    IEnumerator AbsolutelyUnwinnableInnerBoard()
    {
        print("DefinetlyUnwinnableInnerBoard");
        boardManager.resetGame();
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.O, "UserE", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserF", new Vector2Int(1, 1), 0));

        // Around the centre, (2,2) gets two X moves from different users, (0,2) gets two O moves
        // and one X, and (2,0) gets one move from each side; (0,0) is never played.
        moves.Add(new PlayerMove(PlayerType.X, "UserG", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserH", new Vector2Int(2, 1), 0));

        moves.Add(new PlayerMove(PlayerType.O, "UserE", new Vector2Int(0, 2), 0));

        moves.Add(new PlayerMove(PlayerType.O, "UserE", new Vector2Int(1, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserG", new Vector2Int(2, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserE", new Vector2Int(2, 2), 0));

        moves.Add(new PlayerMove(PlayerType.O, "UserE", new Vector2Int(1, 0), 0));



        moves.Add(new PlayerMove(PlayerType.X, "UserG", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserE", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "UserG", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserE", new Vector2Int(2, 0), 0));

        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.O, "UserI", new Vector2Int(0, 0), 5));
        moves.Add(new PlayerMove(PlayerType.X, "UserG", new Vector2Int(1, 0), 5));

        moves.Add(new PlayerMove(PlayerType.O, "UserH", new Vector2Int(2, 0), 5));
        moves.Add(new PlayerMove(PlayerType.X, "UserD", new Vector2Int(0, 1), 5));
        moves.Add(new PlayerMove(PlayerType.X, "UserF", new Vector2Int(1, 1), 5));
        moves.Add(new PlayerMove(PlayerType.O, "UserE", new Vector2Int(2, 1), 5));


        moves.Add(new PlayerMove(PlayerType.X, "UserF", new Vector2Int(0, 2), 5));
        moves.Add(new PlayerMove(PlayerType.O, "UserE", new Vector2Int(1, 2), 5));
        moves.Add(new PlayerMove(PlayerType.X, "UserF", new Vector2Int(2, 2), 5));
        yield return StartCoroutine(boardManager.startRound(moves));

        // Any non-null tile at board 0's centre fails. The expected outcome is an empty cell once
        // board 5 has been filled without any line.
        if (boardManager.getTile(0, 1, 1) != null)
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        moves.Clear();
        // O replays the emptied centre, to exercise a move onto a cell that was an inner board.
        // Passed follows with no further check.
        moves.Add(new PlayerMove(PlayerType.O, "UserE", new Vector2Int(1, 1), 0));
        yield return StartCoroutine(boardManager.startRound(moves));

        print("<color=green>Passed</color>");
    }

    /// <summary>
    /// Board 0 gets the same blocked layout as board 5 in the previous scenario, every line holding
    /// both marks, with no overlap. The check expects topLevelBoard to be non-null afterwards.
    /// </summary>
    IEnumerator AbsolutelyUnwinnableBoard()
    {
        print("DefinetlyUnwinnable");
        boardManager.resetGame();
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 0), 0));

        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 1), 0));

        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        if (boardManager.topLevelBoard == null)
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        print("<color=green>Passed</color>");
    }

    /// <summary>
    /// All nine cells of board 0 are filled without overlap, and O's three moves in row y = 0 come
    /// last in the batch. No verdict is printed.
    /// </summary>
    IEnumerator TightVictoryBoard()
    {
        print("TightVictory");
        boardManager.resetGame();
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));

        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 1), 0));

        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));

        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 2), 0));

        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 0), 0));

        yield return StartCoroutine(boardManager.startRound(moves));
    }

    /// <summary>
    /// The AbsolutelyUnwinnableBoard layout plus an X move on O's (2,0), so that cell is contested.
    /// (2,0) shares a diagonal with X's (1,1) and (0,2), and the check expects isBoardUnwinnable(0)
    /// to return false.
    /// </summary>
    IEnumerator FightOverWinnable()
    {
        print("fight over unwinnable");
        boardManager.resetGame();
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 0), 0));

        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 1), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(2, 1), 0));

        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "", new Vector2Int(1, 2), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 2), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        if (boardManager.isBoardUnwinnable(0))
        {
            print("<color=red>Failed</color>");
            yield break;
        }
        print("<color=green>Passed</color>");
    }

    /// <summary>
    /// Lowers maxRecursionLevel to 1 and plays a centre collision. The check only needs board 0's
    /// centre to be non-null, whatever tile type the limit produces.
    /// </summary>
    IEnumerator testBoardLimit1()
    {
        boardManager.resetGame();
        print("testBoardLimit1");
        boardManager.maxRecursionLevel = 1;
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserC", new Vector2Int(1, 1), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        print(boardManager.getTile(0, 1, 1) != null ? "<color=green>Passed</color>" : "<color=red>Failed</color>");

        // Restored before the coroutine ends, so the scenarios after this one in the list run with
        // the limit at 100.
        boardManager.maxRecursionLevel = 100;
    }

    /// <summary>
    /// With the limit at 2, centre collisions are played on boards 0, 5 and 55 in turn. Only the
    /// centre of board 55 is checked, and it must be non-null.
    /// </summary>
    IEnumerator testBoardLimit2()
    {
        boardManager.resetGame();
        print("testBoardLimit2");
        boardManager.maxRecursionLevel = 2;
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserC", new Vector2Int(1, 1), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();

        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 1), 5));
        moves.Add(new PlayerMove(PlayerType.O, "UserC", new Vector2Int(1, 1), 5));
        yield return StartCoroutine(boardManager.startRound(moves));
        moves.Clear();


        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 1), 55));
        moves.Add(new PlayerMove(PlayerType.O, "UserC", new Vector2Int(1, 1), 55));
        yield return StartCoroutine(boardManager.startRound(moves));
        print(boardManager.getTile(55, 1, 1) != null ? "<color=green>Passed</color>" : "<color=red>Failed</color>");

        boardManager.maxRecursionLevel = 100;
    }    

    /// <summary>
    /// X fills row y = 0, which serializes as keys 1, 2 and 3, the tile numbers for x = 0, 1 and 2
    /// on that row.
    /// </summary>
    IEnumerator testSerializationSimple()
    {
        boardManager.resetGame();
        print("testSerializationSimple");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(1, 0), 0));
        moves.Add(new PlayerMove(PlayerType.X, "", new Vector2Int(2, 0), 0));
        yield return StartCoroutine(boardManager.startRound(moves));
        print(BoardUtilities.serializeGame(boardManager));
        // The comparison is an exact string match. Key order, the space after each colon, no space
        // after commas and the leading "game" label must all match serializeGame's output.
        // serializeGame is called twice, once to print the text and once to compare it.
        print(BoardUtilities.serializeGame(boardManager) == "\"game\": {\"1\": \"X\",\"2\": \"X\",\"3\": \"X\"}" ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
    }
    /// <summary>
    /// The centre collision makes board 5. Then O takes corners 1 and 9 of board 0 and the centre,
    /// tile 5, of board 5.
    /// </summary>
    IEnumerator testSerializationComplicated()
    {
        boardManager.resetGame();
        print("testSerializationComplicated");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 1), 0));
        yield return boardManager.startRound(moves);

        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(2, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 1), 5));
        yield return boardManager.startRound(moves);

        print(BoardUtilities.serializeGame(boardManager));
        // A nested board is written with a space before its colon ("5" : {...}), while a plain
        // cell is not ("1": "O"). Entries appear in tile order 1, 5, 9 at each level.
        print(BoardUtilities.serializeGame(boardManager) == "\"game\": {\"1\": \"O\",\"5\" : {\"5\": \"O\"},\"9\": \"O\"}" ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
    }
    /// <summary>
    /// Builds a mixed tree. Round two adds O at board 5's centre and a collision at its (1,2), tile
    /// 8 (2 * 3 + 1 + 1), which gives an empty nested board. Round three adds O at tile 1 and X at
    /// tile 9 of board 5, and X at (2,1), tile 6, of board 0.
    /// </summary>
    IEnumerator testSerializationComplicated2()
    {
        boardManager.resetGame();
        print("testSerializationComplicated2");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 1), 0));
        yield return boardManager.startRound(moves);

        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(0, 0), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(2, 2), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 1), 5));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 2), 5));
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 2), 5));
        yield return boardManager.startRound(moves);

        moves.Clear();
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(0, 0), 5));
        moves.Add(new PlayerMove(PlayerType.X, "UserB", new Vector2Int(2, 2), 5));
        moves.Add(new PlayerMove(PlayerType.X, "UserB", new Vector2Int(2, 1), 0));
        yield return boardManager.startRound(moves);

        print(BoardUtilities.serializeGame(boardManager));
        // Expected: board 0 holds keys 1, 5, 6 and 9, and board 5 holds 1, 5, 8 and 9, with 8
        // written as an empty nested object {}.
        print(BoardUtilities.serializeGame(boardManager) == "\"game\": {\"1\": \"O\",\"5\" : {\"1\": \"O\",\"5\": \"O\",\"8\" : {},\"9\": \"X\"},\"6\": \"X\",\"9\": \"O\"}" ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
    }
    /// <summary>
    /// Only the centre collision is played, so board 0's sole entry is board 5. An inner board with
    /// no moves still serializes as {}.
    /// </summary>
    IEnumerator testSerializationInnerBoard()
    {
        boardManager.resetGame();
        print("testSerializationInnerBoard");
        List<PlayerMove> moves = new List<PlayerMove>();
        moves.Add(new PlayerMove(PlayerType.X, "UserA", new Vector2Int(1, 1), 0));
        moves.Add(new PlayerMove(PlayerType.O, "UserB", new Vector2Int(1, 1), 0));
        yield return boardManager.startRound(moves);


        print(BoardUtilities.serializeGame(boardManager));
        print(BoardUtilities.serializeGame(boardManager) == "\"game\": {\"5\" : {}}" ? "<color=green>Passed</color>" : "<color=red>Failed</color>");
    }
}

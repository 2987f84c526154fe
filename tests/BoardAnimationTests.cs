using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Rounds played through the start's BoardUIAnimation on its blank placeholder prefabs.
/// </summary>
public class BoardAnimationTests
{
    static Dictionary<int, TileUIElement> ui => BoardUIAnimation.UIElements;

    /// <summary>
    /// Plays the moves ("X56": side, board id, tile number) and steps until the round's coroutine
    /// ends; returns the camera's size and place at each frame.
    /// </summary>
    static List<(float size, Vector3 at)> playRound(BoardManager board, params string[] moves)
    {
        var frames = new List<(float size, Vector3 at)>();
        bool finished = false;
        IEnumerator round()
        {
            yield return board.startRound(moves.Select(m => new PlayerMove(m[0] == 'X' ? PlayerType.X : PlayerType.O, m, int.Parse(m.Substring(1)))).ToList());
            finished = true;
        }
        board.StartCoroutine(round());
        Assert.True(EngineLoop.RunUntil(() => { frames.Add((Camera.main.orthographicSize, Camera.main.transform.position)); return finished; }, 120f), "the round's animation did not end");
        return frames;
    }

    static void assertPiece(BoardManager board, int id, PlayerType side)
    {
        Assert.Equal(side, ((PlayerTile)board.getTile(id / 10, id % 10)).playerType);
        PlayerUIElement piece = Assert.IsType<PlayerUIElement>(ui[id]);
        Assert.True(piece != null && piece.gameObject.activeInHierarchy);
        Assert.Equal(side, piece.GetPlayerType());
    }

    static void assertBoard(BoardManager board, int id)
    {
        Assert.IsType<BoardTile>(board.getTile(id / 10, id % 10));
        Assert.True(ui[id] is BoardUIElement && ui[id] != null);
    }

    [Fact]
    public void RoundsPlayThroughTheBoardAnimation()
    {
        EngineLoop.Reset();
        List<string> exceptions = new List<string>();
        System.Action<string> record = line => { if (line.Contains("Exception")) lock (exceptions) exceptions.Add(line); };
        EngineLoop.Logged += record;
        try
        {
            GameManager manager = Program.BuildScene();
            // only the board is played here: the GameManager never starts, so it opens no room
            manager.enabled = false;
            BoardManager board = manager.GetComponent<GameModeManager>().setGameType("Classic_Mode");
            board.resetGame();
            board.setExtraBoards(new List<int> { 9 });
            EngineLoop.Run(1f);
            assertBoard(board, 9);

            // contested tiles become inner boards, 3 X against 1 O win tile 1, 3 O stack on tile 7
            playRound(board, "X5", "O5", "X3", "O3", "X1", "X1", "X1", "O1", "O7", "O7", "O7");
            assertBoard(board, 5);
            assertBoard(board, 3);
            assertPiece(board, 1, PlayerType.X);
            assertPiece(board, 7, PlayerType.O);

            // a collision on board 5's tile 1 makes board 51; X wins it in a round whose zoom ends on
            // its place: board 5 at the top's centre, scale 0.26, and 51 1.5 tiles down-left in it
            playRound(board, "X51", "O51");
            assertBoard(board, 51);
            var frames = playRound(board, "X511", "X512", "X513");
            Assert.Contains(frames, f => Mathf.Abs(f.size - 5 * 0.26f * 0.26f) < 1e-4f && Mathf.Abs(f.at.x + 1.5f * 0.26f) < 1e-4f && Mathf.Abs(f.at.y + 1.5f * 0.26f) < 1e-4f);
            assertPiece(board, 51, PlayerType.X);

            // board 5 won by X travels up
            playRound(board, "X52", "X53", "O57");
            assertPiece(board, 5, PlayerType.X);

            // board 3 has winners on both sides: a STAR travels up
            playRound(board, "X31", "X34", "X37", "O33", "O36", "O39");
            assertPiece(board, 3, PlayerType.STAR);

            // board 9 can no longer be won: it falls off and frees its tile
            playRound(board, "X91", "O92", "X93", "X94", "O95", "O96", "O97", "X98", "X99");
            Assert.Null(board.getTile(0, 9));
            Assert.DoesNotContain(ui.Keys, id => id == 9 || id / 10 == 9);
            Assert.False(board.isGameOver());

            // X takes the top board's diagonal
            playRound(board, "X9");
            assertPiece(board, 9, PlayerType.X);
            Assert.True(board.isGameOver());
            Assert.Equal(PlayerType.X, board.getWinner());

            // a new game in another mode starts on a new top board: one tile, then one against one
            TileUIElement oldTop = ui[0];
            TileControlManager tileControl = (TileControlManager)manager.GetComponent<GameModeManager>().setGameType("Tile_Control_Mode");
            tileControl.resetGame();
            EngineLoop.Run(0.5f);
            Assert.True(oldTop == null && ui.Keys.SequenceEqual(new[] { 0 }));
            playRound(tileControl, "X5");
            playRound(tileControl, "O1");
            assertPiece(tileControl, 5, PlayerType.X);
            assertPiece(tileControl, 1, PlayerType.O);
            Assert.Equal(1, tileControl.oScore);
        }
        finally
        {
            EngineLoop.Logged -= record;
        }
        Assert.Empty(exceptions);
    }
}

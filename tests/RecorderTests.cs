using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class RecorderTests
{
    /// Steps game time, sleeping between bursts of frames only while the relay has yet to answer.
    static void Until(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!EngineLoop.RunUntil(done, 0.5f, 0.1f))
        {
            Assert.True(clock.Elapsed.TotalSeconds < 20, "timed out");
            Thread.Sleep(5);
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RecordsAGameInTheEditorThatReplaysToTheSameBoardAndWinner(bool editor)
    {
        EngineLoop.Reset();
        var relay = TestRelay.Instance;
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        string[] Saved() => Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
        GameRecorder.HistoryFolder = folder;
        Application.isEditor = editor;
        GameManager manager = Program.BuildScene();
        manager.setCenterBoardAtStart(true);
        manager.setTurnCount(600);
        Until(() => manager.roomID != 0);
        int room = manager.roomID;
        int Sent(string type) => relay.SentTo(room).Count(m => m.Contains(type));
        // P saves the record so far, in the editor only: its starting line and a line per turn
        void Save(int lines)
        {
            Program.Perform(manager, "P");
            EngineLoop.Step(0.1f);
            Assert.Equal(editor ? 1 : 0, Saved().Length);
            if (editor) Assert.Equal(lines, File.ReadAllLines(Saved()[0]).Length);
            if (editor) File.Delete(Saved()[0]);
        }

        // the settings panel changes the starting boards on the title, ending on the centre alone
        foreach (int boards in new[] { 3, 2, 1 })
        {
            manager.setNumOfInitialBoards(boards);
            manager.setExtraBoards();
        }
        Program.Perform(manager, "lobby");
        Until(() => Sent("ENTER_LOBBY") == 1);
        relay.Join(room, "ann");
        relay.Join(room, "bob");
        Until(() => Sent("NEW_PLAYER") == 2);
        Program.Perform(manager, "start");

        // ann (X) wins the starting centre board, then the diagonal through it
        string[] xMoves = { "51", "52", "53", "1", "9" }, oMoves = { "57", "58", "54", "3", "7" };
        for (int i = 0; i < xMoves.Length; i++)
        {
            Until(() => Sent("NEXT_TURN") == i + 1);
            if (i == 2) Save(3);
            relay.Say(room, "ann", "{\"type\":\"SUBMIT_MOVE\",\"move\":\"" + xMoves[i] + "\"}");
            relay.Say(room, "bob", "{\"type\":\"SUBMIT_MOVE\",\"move\":\"" + oMoves[i] + "\"}");
            Until(() => Sent("ROUND_ENDED") == i + 1);
        }
        Until(() => Sent("GAME_ENDED") == 1);
        string ended = relay.SentTo(room).Single(m => m.Contains("GAME_ENDED"));
        Assert.Contains("\"winner\": \"X\"", ended);
        Assert.Equal(editor ? 1 : 0, Saved().Length);

        if (editor)
        {
            var printed = new List<string>();
            Action<string> log = printed.Add;
            EngineLoop.Logged += log;
            HistoryPlayer history = new GameObject("history").AddComponent<HistoryPlayer>();
            history.gameRecord = new TextAsset(File.ReadAllText(Saved()[0]));
            history.xNames = new List<string> { "ann" };
            history.oNames = new List<string> { "bob" };
            EngineLoop.Step(0.1f);
            history.playHistory();
            EngineLoop.RunUntil(() => printed.Contains("X"), 120, 0.1f);
            EngineLoop.Logged -= log;
            // the replay plays through the scene's board animation, whose new boards print their colour layer
            Assert.Equal(new[] { "X" }, printed.Where(line => line != "2"));
            Assert.Contains(BoardUtilities.serializeGame(history.GetComponent<BoardManager>()) + ",", ended);
            File.Delete(Saved()[0]);
        }

        // a restarted game's record begins with its starting line too
        Program.Perform(manager, "restart");
        Until(() => Sent("ENTER_LOBBY") == 2);
        Program.Perform(manager, "start");
        Until(() => Sent("NEXT_TURN") == xMoves.Length + 1);
        Save(1);

        manager.Quit();
        Until(() => !relay.Rooms().Contains(room));
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
        Application.isEditor = false;
    }
}

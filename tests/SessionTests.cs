using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using Relay;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Sessions through the start's scene (Program.BuildScene and its typed lines) against the relay
/// stand-in on 127.0.0.1, playing the players' phones through it.
/// </summary>
public class SessionTests : IDisposable
{
    readonly RelayServer relay = TestRelay.Instance;
    readonly GameManager manager;
    readonly List<string> exceptions = new List<string>();
    int room, seen;

    /// <summary>
    /// The scene on the title screen, with the room the game opens at its start created.
    /// </summary>
    public SessionTests()
    {
        EngineLoop.Reset();
        Application.isEditor = false;
        EngineLoop.Logged += log;
        manager = Program.BuildScene();
        until(() => manager.roomID != 0);
        room = manager.roomID;
    }

    void log(string line)
    {
        lock (exceptions)
            if (line.StartsWith("Exception: ")) exceptions.Add(line);
    }

    /// <summary>
    /// Quits, so the room is destroyed and its socket closed before the next test.
    /// </summary>
    public void Dispose()
    {
        int id = manager.roomID;
        manager.Quit();
        until(() => !relay.Rooms().Contains(id));
        EngineLoop.Logged -= log;
        lock (exceptions)
            Assert.Empty(exceptions);
    }

    /// <summary>
    /// Steps short frames with a short real-time sleep between them, so the relay's threads can
    /// answer, until done; fails after 20 s of real time.
    /// </summary>
    static void until(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.ElapsedMilliseconds < 20000, "timed out");
            EngineLoop.Step(0.05f);
            Thread.Sleep(5);
        }
    }

    /// <summary>
    /// The next message of that type the host sent to the room after the last one taken.
    /// </summary>
    JObject next(string type)
    {
        JObject found = null;
        until(() =>
        {
            string[] sent = relay.SentTo(room);
            for (int i = seen; i < sent.Length && found == null; i++)
            {
                JObject message = JObject.Parse(sent[i]);
                if ((string)message["type"] == type)
                {
                    found = message;
                    seen = i + 1;
                }
            }
            return found != null;
        });
        return found;
    }

    void perform(string line)
    {
        Program.Perform(manager, line);
    }

    void say(string name, string json)
    {
        Assert.True(relay.Say(room, name, json));
    }

    /// <summary>
    /// Joins the players and returns the teams the game gave them.
    /// </summary>
    string[] join(params string[] names)
    {
        return names.Select(name =>
        {
            Assert.True(relay.Join(room, name));
            JObject player = next("NEW_PLAYER");
            Assert.Equal(name, (string)player["player"]);
            return (string)player["team"];
        }).ToArray();
    }

    /// <summary>
    /// The lobby with these players, then the start button (a trigger waits for the lobby's first
    /// second, where a key press goes unread): the first NEXT_TURN.
    /// </summary>
    JObject start(params string[] names)
    {
        perform("lobby");
        next("ENTER_LOBBY");
        join(names);
        perform("start");
        return next("NEXT_TURN");
    }

    /// <summary>
    /// Sends the moves ("name tile"), waits for ROUND_ENDED and returns the next message of the type.
    /// </summary>
    JObject round(string type, params string[] moves)
    {
        foreach (string move in moves)
        {
            string[] words = move.Split(' ');
            say(words[0], "{\"type\":\"SUBMIT_MOVE\",\"move\":\"" + words[1] + "\"}");
        }
        next("ROUND_ENDED");
        return next(type);
    }

    static string board(JObject turn)
    {
        return turn["game"].ToString(Newtonsoft.Json.Formatting.None);
    }

    [Fact]
    public void SessionFromLobbyToWinAndRestart()
    {
        List<string> winners = new List<string>();
        manager.winGameEvent += players => winners.AddRange(players.Select(p => p.name));
        perform("lobby");
        next("ENTER_LOBBY");
        Assert.Equal(new[] { "X", "O" }, join("ann", "bob"));
        say("ann", "{\"type\":\"SWAP_TEAM\"}");
        Assert.Equal("{\"type\":\"SWAP_TEAM_ACK\",\"name\":\"ann\",\"success\":true}", next("SWAP_TEAM_ACK").ToString(Newtonsoft.Json.Formatting.None));
        say("bob", "{\"type\":\"SWAP_TEAM\"}");
        Assert.Equal("bob", (string)next("SWAP_TEAM_ACK")["name"]);

        EngineLoop.Run(1); // the lobby reads the key once its first second is over
        perform("Return");
        JObject turn = next("NEXT_TURN");
        Assert.Equal("{\"ann\":1,\"bob\":1}", turn["movesLeft"].ToString(Newtonsoft.Json.Formatting.None));
        Assert.Equal("{}", board(turn));
        Assert.False(relay.Join(room, "cat"));

        Assert.Equal("{\"1\":\"X\",\"4\":\"O\"}", board(round("NEXT_TURN", "bob 1", "ann 4")));
        round("NEXT_TURN", "bob 2", "ann 5");
        JObject ended = round("GAME_ENDED", "bob 3", "ann 7");
        Assert.Equal("X", (string)ended["winner"]);
        Assert.Equal("{\"1\":\"X\",\"2\":\"X\",\"3\":\"X\",\"4\":\"O\",\"5\":\"O\",\"7\":\"O\"}", board(ended));
        Assert.Equal(new[] { "bob" }, winners);

        perform("restart");
        next("ENTER_LOBBY");
        Assert.True(relay.Join(room, "cat"));
        Assert.Equal("cat", (string)next("NEW_PLAYER")["player"]);
    }

    [Fact]
    public void NamesGoOutAsJsonStrings()
    {
        string name = "a\"b\\c";
        perform("lobby");
        next("ENTER_LOBBY");
        join(name, "bob");
        say(name, "{\"type\":\"SWAP_TEAM\"}");
        JObject ack = next("SWAP_TEAM_ACK");
        Assert.Equal(name, (string)ack["name"]);
        Assert.True((bool)ack["success"]);
    }

    [Fact]
    public void EveryMessageFromTheRelaysThreadIsAnswered()
    {
        perform("lobby");
        next("ENTER_LOBBY");
        join("ann", "bob");
        // the players send while the game steps its frames, so messages land during its Update
        var sending = System.Threading.Tasks.Task.Run(() =>
        {
            for (int i = 0; i < 1500; i++)
                foreach (string name in new[] { "ann", "bob" }) relay.Say(room, name, "{\"type\":\"SWAP_TEAM\"}");
        });
        until(() => relay.SentTo(room).Count(m => m.Contains("SWAP_TEAM_ACK")) == 3000);
        sending.Wait();
    }

    [Fact]
    public void TimerRunsOutWithTheMovesThatCameIn()
    {
        perform("setTurnCount 10");
        start("ann", "bob");
        float started = Time.time;
        JObject turn = round("NEXT_TURN", "ann 5");
        Assert.True(Time.time - started > 5);
        Assert.Equal("{\"5\":\"X\"}", board(turn));
    }

    [Fact]
    public void UnknownNamesDollarNamesAndBadJsonAreIgnored()
    {
        perform("lobby");
        next("ENTER_LOBBY");
        join("ann", "bob");
        say("zed", "{\"type\":\"SWAP_TEAM\"}");
        // "ann$" then a comment around the '$' that joins name and message would read as ann's swap
        say("ann$/*", "*/{\"type\":\"SWAP_TEAM\"}");
        say("ann", "{\"type\":\"SWAP_TEAM\"");
        say("bob", "{\"type\":\"SWAP_TEAM\"}");
        Assert.Equal("bob", (string)next("SWAP_TEAM_ACK")["name"]);
        Assert.DoesNotContain(relay.SentTo(room), m => m.Contains("SWAP_TEAM_ACK") && m.Contains("ann"));
    }

    [Fact]
    public void SmallerTeamGetsExtraMoves()
    {
        JObject turn = start("ann", "bob", "cat");
        Assert.Equal("{\"ann\":1,\"bob\":2,\"cat\":1}", turn["movesLeft"].ToString(Newtonsoft.Json.Formatting.None));
        turn = round("NEXT_TURN", "ann 4", "cat 5", "bob 1", "bob 2");
        Assert.Equal("{\"1\":\"O\",\"2\":\"O\",\"4\":\"X\",\"5\":\"X\"}", board(turn));
    }

    [Fact]
    public void RemovedPlayerLeavesTheRoundAndTheRoom()
    {
        start("ann", "bob");
        float started = Time.time;
        perform("RemovePlayer bob");
        JObject turn = round("NEXT_TURN", "ann 5");
        Assert.True(Time.time - started < manager.turnWaitTime);
        Assert.Equal("{\"ann\":1}", turn["movesLeft"].ToString(Newtonsoft.Json.Formatting.None));
        Assert.False(relay.Join(room, "bob"));
    }

    [Fact]
    public void BestOfThreeEndsWhenOneSideHasTwo()
    {
        List<string> events = new List<string>();
        manager.updateScoreEvent += (x, o, _) => events.Add(x + "-" + o);
        manager.nextGameStartedEvent += (_, title) => events.Add(title);
        manager.winGameEvent += players => events.Add(string.Join(",", players.Select(p => p.name)));
        perform("setBestOf 3");
        start("ann", "bob");
        round("NEXT_TURN", "ann 1", "bob 4");
        round("NEXT_TURN", "ann 2", "bob 5");
        Assert.Equal("{}", board(round("NEXT_TURN", "ann 3", "bob 7")));
        Assert.Equal(new[] { "1-0", "Round 2" }, events);
        round("NEXT_TURN", "ann 7", "bob 1");
        round("NEXT_TURN", "ann 8", "bob 2");
        Assert.Equal("X", (string)round("GAME_ENDED", "ann 9", "bob 5")["winner"]);
        Assert.Equal(new[] { "1-0", "Round 2", "2-0", "ann" }, events);
    }

    [Fact]
    public void ControlModeGameShowsItsWinnerOnce()
    {
        List<string> winners = new List<string>();
        manager.winGameEvent += players => winners.Add(string.Join(",", players.Select(p => p.name)));
        perform("setGameMode Board_Control_Mode");
        start("ann", "bob");
        round("NEXT_TURN", "ann 1", "bob 4");
        round("NEXT_TURN", "ann 2", "bob 5");
        Assert.Equal("X", (string)round("GAME_ENDED", "ann 3", "bob 7")["winner"]);
        Assert.Equal(new[] { "ann" }, winners);
    }

    [Fact]
    public void ControlModesShowTheirScoreAsItChanges()
    {
        // the score panel, as the scene holds it
        BestOfUI bestOf = new GameObject("bestOf").AddComponent<BestOfUI>();
        bestOf.xUI = new GameObject("x").AddComponent<TextMeshProUGUI>();
        bestOf.oUI = new GameObject("o").AddComponent<TextMeshProUGUI>();
        bestOf.group = new GameObject("group").AddComponent<CanvasGroup>();
        Func<string> score = () => bestOf.xUI.text + " - " + bestOf.oUI.text;

        // Board Control: the first round's collision makes board 5, which X then wins
        perform("setGameMode Board_Control_Mode");
        start("ann", "bob");
        round("NEXT_TURN", "ann 5", "bob 5");
        round("NEXT_TURN", "ann 51", "bob 54");
        round("NEXT_TURN", "ann 52", "bob 57");
        Assert.Equal("0 - 0", score());
        round("NEXT_TURN", "ann 53", "bob 58");
        Assert.Equal("1 - 0", score());

        // Tile Control, chosen on the title: each side takes a tile
        perform("end");
        next("ENTER_LOBBY");
        perform("title");
        until(() => manager.roomID == 0);
        perform("setGameMode Tile_Control_Mode");
        perform("lobby");
        until(() => manager.roomID != 0);
        room = manager.roomID;
        seen = 0;
        next("ENTER_LOBBY");
        join("ann", "bob");
        perform("start");
        next("NEXT_TURN");
        round("NEXT_TURN", "ann 5", "bob 1");
        Assert.Equal("1 - 1", score());
    }

    [Fact]
    public void StartingBoardsInTheFirstTurn()
    {
        manager.setCenterBoardAtStart(true);
        Assert.Equal("{\"5\":{}}", board(start("ann")));

        manager.setCenterBoardAtStart(false);
        manager.setDiagonalBoardAtStart(true);
        perform("end");
        next("ENTER_LOBBY");
        perform("start");
        Assert.Contains(board(next("NEXT_TURN")), new[] { "{\"1\":{},\"5\":{},\"9\":{}}", "{\"3\":{},\"5\":{},\"7\":{}}" });

        manager.setDiagonalBoardAtStart(false);
        manager.setNumOfInitialBoards(3);
        perform("end");
        next("ENTER_LOBBY");
        perform("start");
        JObject game = (JObject)next("NEXT_TURN")["game"];
        Assert.Equal(3, game.Properties().Count(p => p.Value.ToString() == "{}"));
    }

    [Fact]
    public void RelayClosingLeadsToTheErrorStateAndTheTitle()
    {
        List<string> events = new List<string>();
        manager.UnplannedDisconnectEvent += () => events.Add("error");
        manager.titleScreenEvent += () => events.Add("title");
        start("ann", "bob");
        relay.DropHost(room);
        until(() => events.Count == 2);
        Assert.Equal(new[] { "error", "title" }, events);
        Assert.Equal(0, manager.roomID);

        perform("lobby");
        until(() => manager.roomID != 0);
        Assert.Contains(manager.roomID, relay.Rooms());

        // back on the title there is no room to send a setting to
        perform("title");
        until(() => manager.roomID == 0);
        perform("setCanSwapTeams False");
    }

    [Fact]
    public void CreateRoomOpensARoom()
    {
        int[] before = relay.Rooms();
        UIController ui = new GameObject("ui").AddComponent<UIController>();
        ui.CreateRoom();
        until(() => relay.Rooms().Length > before.Length);
        int id = relay.Rooms().Except(before).Single();
        UnityEngine.Object.Destroy(ui.gameObject);
        until(() => !relay.Rooms().Contains(id));
    }
}

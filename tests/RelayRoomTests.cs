using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Relay;
using UnityEngine;
using Xunit;

/// <summary>
/// One relay stand-in for the whole run: XOServRoom reads XOSERV_URL once.
/// </summary>
public static class TestRelay
{
    public static readonly RelayServer Server = StartRelay();

    private static RelayServer StartRelay()
    {
        var relay = new RelayServer();
        Environment.SetEnvironmentVariable("XOSERV_URL", "ws://127.0.0.1:" + relay.Start(0) + "/");
        return relay;
    }
}

public class RelayRoomTests
{
    [Fact]
    public void CreateRoomOpensARoomOnTheRelay()
    {
        EngineLoop.Reset();
        var relay = TestRelay.Server;
        var logged = new ConcurrentQueue<string>();
        Action<string> log = logged.Enqueue;
        EngineLoop.Logged += log;

        new GameObject("ui").AddComponent<UIController>().CreateRoom();

        // the relay answers over the network: wait in real time for the room id UIController logs
        int roomID = 0;
        bool created = SpinWait.SpinUntil(() => logged.Any(line => int.TryParse(line, out roomID)), 5000);
        EngineLoop.Logged -= log;
        Assert.True(created);
        Assert.Contains(roomID, relay.Rooms());
    }
}

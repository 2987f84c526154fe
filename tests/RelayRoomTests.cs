using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Relay;
using UnityEngine;
using Xunit;

public class RelayRoomTests
{
    [Fact]
    public void CreateRoomOpensARoomOnTheRelay()
    {
        EngineLoop.Reset();
        var relay = TestRelay.Instance;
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

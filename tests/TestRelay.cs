using System;
using System.Threading;
using Relay;

/// <summary>
/// The one relay stand-in every test talks to: XOServRoom reads its address once per process.
/// </summary>
public static class TestRelay
{
    static readonly Lazy<RelayServer> relay = new Lazy<RelayServer>(() =>
    {
        // The relay and the game share this process's thread pool, and WebSocketSharp holds pool
        // threads while it waits for a ping's answer: start the pool with room for both.
        ThreadPool.SetMinThreads(32, 32);
        var server = new RelayServer();
        Environment.SetEnvironmentVariable("XOSERV_URL", "ws://127.0.0.1:" + server.Start(0) + "/");
        return server;
    });

    public static RelayServer Instance => relay.Value;
}

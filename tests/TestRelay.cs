using System;
using Relay;

/// <summary>
/// The one relay stand-in every test talks to: XOServRoom reads its address once per process.
/// </summary>
public static class TestRelay
{
    static readonly Lazy<RelayServer> relay = new Lazy<RelayServer>(() =>
    {
        var server = new RelayServer();
        Environment.SetEnvironmentVariable("XOSERV_URL", "ws://127.0.0.1:" + server.Start(0) + "/");
        return server;
    });

    public static RelayServer Instance => relay.Value;
}

/*
 * Tests the client's Pomelo networking against a real GameServer on loopback: requests and pushes
 * handled on the thread that runs EngineHost frames, message encoding, long frames, the version
 * check, heartbeats and reconnects, and kicks. Serve resets the engine host, finds a free port,
 * starts the server there and points Config at it. Connect starts a connection and pumps frames
 * until its callback reports success. Until is where callbacks are delivered: it runs frames on
 * the test thread, which is what the thread-id checks compare against. Dispose closes the shared
 * socket and stops the server after each test.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Pomelo.Websocket;
using Server;
using SimpleJson;
using UnityEngine;
using Xunit;

public class ProtocolTests : IDisposable
{
    GameServer server;

    // Config.APP_VERSION is 1.0.7: equal to the required version passes.
    void Serve(string minVersion = "1.0.7")
    {
        EngineHost.Reset();
        // A listener on port 0 gets a free port from the OS; it is stopped at once so the server
        // can bind that port.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        server = new GameServer(port, minVersion);
        server.Start();
        Config.SERVER_HOST = "127.0.0.1";
        Config.SERVER_PORT = port.ToString();
    }

    void Connect()
    {
        bool done = false;
        NetworkManager.Instance.ConnectServer(ok => done = ok, false);
        Until(() => done);
    }

    static void Until(Func<bool> condition)
    {
        // Up to 10 seconds of frames, 5 ms apart; the last assert fails the test if the condition
        // still does not hold.
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!condition() && DateTime.Now < end)
        {
            EngineHost.RunFrame();
            Thread.Sleep(5);
        }
        Assert.True(condition());
    }

    public void Dispose()
    {
        NetworkManager.socket.Close();
        server.Stop();
    }

    [Fact]
    public void RequestIsAnsweredOnTheMainThread()
    {
        Serve();
        Connect();
        string reply = null;
        int thread = 0;
        var report = new JsonObject();
        report.Add("userId", "u1");
        report.Add("condition", "boom");
        NetworkManager.socket.Request("connector.commonHandler.onError", report, r => { reply = r; thread = Environment.CurrentManagedThreadId; });
        Until(() => reply != null);
        Assert.Equal("{}", reply);
        Assert.Equal(Environment.CurrentManagedThreadId, thread);
        Assert.Contains(server.Log, line => line.Contains("boom"));
    }

    [Fact]
    public void PushReachesItsHandlerOnTheMainThread()
    {
        Serve();
        Connect();
        string body = null;
        int thread = 0;
        NetworkManager.socket.On("onStartedTournament", b => { body = b; thread = Environment.CurrentManagedThreadId; });
        Assert.Equal("pushed onStartedTournament to 1 session(s)", server.Command("push all onStartedTournament [{\"roomId\":\"1\"}]"));
        Until(() => body != null);
        Assert.Equal("[{\"roomId\":\"1\"}]", body);
        Assert.Equal(Environment.CurrentManagedThreadId, thread);
    }

    [Fact]
    public void IdsPast127AndUncompressedRoutes()
    {
        // With an empty route dictionary the route goes out in full; id 300 is written in 7-bit
        // groups: 300 & 0x7F = 0x2C plus the 0x80 continuation bit gives 0xAC, then 300 >> 7 = 2.
        byte[] wire = new MessageProtocol(new JsonObject(), null, null).encode("a.b", 300, new JsonObject());
        Assert.Equal(new byte[] { 0, 0xAC, 0x02, 3, (byte)'a', (byte)'.', (byte)'b', (byte)'{', (byte)'}' }, wire);

        Serve();
        Connect();
        var replies = new List<string>();
        // 130 requests push the ids past 127, into two-byte ids.
        for (int i = 0; i < 130; i++)
            NetworkManager.socket.Request("connector.noHandler.onNothing", null, replies.Add);
        Until(() => replies.Count == 130);
        // A route with no handler is answered with errorCode 404.
        Assert.All(replies, r => Assert.Equal("{\"errorCode\":\"404\"}", r));
    }

    // Over 64 KB: the length's third byte is used and the frame takes several reads.
    [Fact]
    public void LongPushOfAnEventOutsideTheDict()
    {
        Serve();
        Connect();
        string body = null;
        NetworkManager.socket.On("onNotInDict", b => body = b);
        // 70,000 characters plus the quotes, well over 64 KB.
        string text = "\"" + new string('x', 70000) + "\"";
        server.Command("push all onNotInDict " + text);
        Until(() => body != null);
        Assert.Equal(text, body);
    }

    [Fact]
    public void OlderClientIsAskedToUpdate()
    {
        // The server requires 1.0.10 of a 1.0.7 client; this asks for an update only if the parts
        // are compared as numbers.
        Serve("1.0.10");
        bool asked = false;
        PomeloSocket.checkInstance().OnReqClientUpdateListener = () => asked = true;
        NetworkManager.Instance.ConnectServer(ok => { }, false);
        Until(() => asked);
    }

    [Fact]
    public void WithoutAHeartbeatInTheHandshakeTheConnectionStays()
    {
        Serve();
        // A handshake with no heartbeat must not lead to a reconnect during two seconds of frames.
        server.Heartbeat = 0;
        int reconnects = 0;
        PomeloSocket.checkInstance().OnReconnectionListener = () => reconnects++;
        Connect();
        EngineHost.Run(2);
        Assert.Equal(0, reconnects);
        Assert.True(NetworkManager.socket.isConnected());
    }

    // The server goes silent past the heartbeat timeout, on a connection old enough to be retried at once.
    [Fact]
    public void AfterAHeartbeatTimeoutTheNewConnectionOpensAndStays()
    {
        Serve();
        server.Heartbeat = 1;
        int connects = 0, reconnects = 0;
        PomeloSocket.checkInstance().OnReconnectionListener = () => reconnects++;
        NetworkManager.Instance.ConnectServer(ok => connects++, false);
        // Five seconds while the server still answers heartbeats bring no reconnect.
        EngineHost.Run(5);
        Assert.Equal(0, reconnects);
        // Holding Sync during the wait keeps the server silent, so the heartbeat timeout fires and
        // the client reconnects.
        lock (server.Sync) Until(() => reconnects == 1);
        Until(() => connects == 2);
        // One more second of frames must bring no second reconnect, and a request on the new
        // connection still gets its reply.
        EngineHost.Run(1);
        Assert.Equal(1, reconnects);
        string reply = null;
        NetworkManager.socket.Request("connector.noHandler.onNothing", null, r => reply = r);
        Until(() => reply != null);
    }

    [Fact]
    public void KickReachesTheClient()
    {
        Serve();
        Connect();
        bool kicked = false;
        NetworkManager.socket.OnMaintenanceListener = () => kicked = true;
        // The console kick reaches the client as its maintenance callback.
        server.Command("kick");
        Until(() => kicked);
    }
}

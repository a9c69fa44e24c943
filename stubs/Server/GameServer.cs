// Stands in for the game's Pomelo server: the protocol core (handshake, heartbeat, requests answered
// by route, pushes, kick, maintenance). Routes are methods marked [Route] in other files of this
// partial class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    [AttributeUsage(AttributeTargets.Method)]
    public class RouteAttribute : Attribute
    {
        public readonly string Name;
        public RouteAttribute(string name) { Name = name; }
    }

    /// <summary>Thrown by a handler: the reply is {"errorCode":code}.</summary>
    public class ServerError : Exception
    {
        public ServerError(string code) : base(code) { }
    }

    public class Session
    {
        public string AccessId;
        internal WebSocket Socket;
    }

    // Leaves Ctrl+C and SIGTERM to end the process, as for any console program.
    class NoLifetime : IHostLifetime
    {
        public Task WaitForStartAsync(CancellationToken token) { return Task.CompletedTask; }
        public Task StopAsync(CancellationToken token) { return Task.CompletedTask; }
    }

    public partial class GameServer
    {
        /// <summary>Seconds; 0 leaves it out of the handshake, and a silent peer is then kept.</summary>
        public int Heartbeat = 10;
        const int Handshake = 1, HeartbeatPkg = 3, DataPkg = 4, Kick = 5;
        // The push events the client listens for (ResourceList.ServerRoutes EVT_*), so they go compressed.
        static readonly string[] Events = { "onRoomInfo", "onSit", "onSitOut", "onTest", "onTableClear", "onRoundBetted",
            "onStartBet", "onTable", "onUCard", "onRound", "onCCard", "onOpenCard", "onShowdown", "onBetted", "onUserList",
            "onChat", "onGift", "onTrans", "onStartedTournament", "onStartRebuy", "onEndRebuy", "onRebuy", "onAddOn",
            "onBlind", "onMttWinner", "onMission" };

        public readonly object Sync = new object();
        public readonly List<string> Log = new List<string>();
        readonly int port;
        readonly Version minVersion;
        readonly Dictionary<string, Func<Session, JObject, object>> routes = new Dictionary<string, Func<Session, JObject, object>>();
        readonly Dictionary<string, int> dict = new Dictionary<string, int>();
        readonly Dictionary<int, string> abbrs = new Dictionary<int, string>();
        readonly List<Session> sessions = new List<Session>();
        readonly Dictionary<string, JToken> data = new Dictionary<string, JToken>();
        WebApplication app;
        bool maintenance;

        public GameServer(int port, string minVersion = null)
        {
            this.port = port;
            this.minVersion = minVersion == null ? null : new Version(minVersion);
            foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                foreach (RouteAttribute r in m.GetCustomAttributes<RouteAttribute>())
                    routes[r.Name] = m.CreateDelegate<Func<Session, JObject, object>>(this);
            foreach (string route in routes.Keys.Concat(Events))
            {
                dict[route] = dict.Count + 1;
                abbrs[dict[route]] = route;
            }
        }

        /// <summary>Listens on 127.0.0.1:port; returns once bound.</summary>
        public void Start()
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.Services.AddSingleton<IHostLifetime, NoLifetime>();
            builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port));
            app = builder.Build();
            app.UseWebSockets();
            app.Run(Accept);
            app.StartAsync().GetAwaiter().GetResult();
        }

        /// <summary>Drops every connection and stops listening.</summary>
        public void Stop()
        {
            lock (Sync)
                foreach (Session s in sessions) s.Socket.Abort();
            app.StopAsync().GetAwaiter().GetResult();
            app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        public string Command(string line)
        {
            lock (Sync)
            {
                string[] p = line.Trim().Split(' ', 4);
                if (p[0] == "push" && p.Length == 4)
                {
                    JToken body;
                    try { body = JToken.Parse(p[3]); }
                    catch (JsonException e) { return "bad JSON: " + e.Message; }
                    // A table move moves the player's seat too, then tells the client.
                    if (p[2] == "onTrans" && p[1] != "all")
                    {
                        Trans(p[1], (string)body["roomId"], (string)body["data"]);
                        return "moved " + p[1] + " to " + body["data"];
                    }
                    // A start, a blind level and a result change the tournament's state before the clients are told.
                    if (p[2] == "onStartedTournament") StartTournament(body);
                    if (p[2] == "onBlind") SetBlind((JObject)body);
                    if (p[2] == "onMttWinner") PayWinner((JObject)body);
                    List<Session> to = p[1] == "all" ? sessions.ToList() : SessionsOf(p[1]).ToList();
                    foreach (Session s in to) Push(s, p[2], body);
                    return "pushed " + p[2] + " to " + to.Count + " session(s)";
                }
                if (p[0] == "kick") return KickAll();
                // While on, the handshake answers 500, which the client shows as maintenance.
                if (p[0] == "maintenance" && p.Length == 2 && (p[1] == "on" || p[1] == "off"))
                {
                    maintenance = p[1] == "on";
                    return "maintenance " + p[1] + (maintenance ? ": " + KickAll() : "");
                }
                return "unknown command: " + line + " (push ACCESSID|all EVENT JSON, kick, maintenance on|off)";
            }
        }

        string KickAll()
        {
            foreach (Session s in sessions)
            {
                Send(s, Kick, new byte[0]);
                try { s.Socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "kick", CancellationToken.None).GetAwaiter().GetResult(); }
                catch (Exception) { }
            }
            return "kicked " + sessions.Count + " session(s)";
        }

        public void Print(string line)
        {
            lock (Sync) Log.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>Runs the action after the delay, under Sync.</summary>
        public void Schedule(double seconds, Action action)
        {
            Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(_ =>
            {
                lock (Sync)
                {
                    try { action(); }
                    catch (Exception e) { Print(e.ToString()); }
                }
            });
        }

        public void Push(Session s, string route, object body)
        {
            Send(s, DataPkg, Message(3, 0, route, JsonConvert.SerializeObject(body)));
        }

        public IEnumerable<Session> SessionsOf(string accessId)
        {
            lock (Sync) return sessions.Where(s => s.AccessId == accessId).ToList();
        }

        /// <summary>Data/NAME.json, loaded once per server; changes stay in memory.</summary>
        public JToken Data(string name)
        {
            lock (Sync)
            {
                JToken d;
                if (!data.TryGetValue(name, out d))
                    data[name] = d = JToken.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name + ".json")));
                return d;
            }
        }

        // One connection: each frame is one package; a peer silent for two heartbeats is dropped.
        async Task Accept(HttpContext context)
        {
            if (!context.WebSockets.IsWebSocketRequest)
            {
                context.Response.StatusCode = 400;
                return;
            }
            var session = new Session { Socket = await context.WebSockets.AcceptWebSocketAsync() };
            lock (Sync) sessions.Add(session);
            try
            {
                var buffer = new byte[8192];
                while (true)
                {
                    var frame = new MemoryStream();
                    WebSocketReceiveResult r;
                    using (var cts = new CancellationTokenSource(Heartbeat > 0 ? TimeSpan.FromSeconds(2 * Heartbeat) : Timeout.InfiniteTimeSpan))
                        do
                        {
                            r = await session.Socket.ReceiveAsync(new ArraySegment<byte>(buffer), cts.Token);
                            frame.Write(buffer, 0, r.Count);
                        } while (!r.EndOfMessage);
                    lock (Sync)
                    {
                        if (r.MessageType == WebSocketMessageType.Close)
                        {
                            if (session.Socket.State == WebSocketState.CloseReceived)
                                session.Socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).GetAwaiter().GetResult();
                            break;
                        }
                        Receive(session, frame.ToArray());
                    }
                }
            }
            catch (Exception e)
            {
                if (!(e is OperationCanceledException || e is WebSocketException)) Print(e.ToString());
            }
            finally
            {
                lock (Sync) sessions.Remove(session);
                session.Socket.Abort();
            }
        }

        void Receive(Session s, byte[] pkg)
        {
            byte[] body = pkg.Skip(4).Take(pkg[1] << 16 | pkg[2] << 8 | pkg[3]).ToArray();
            // Pomelo's handshake ack, package type 2, has no case here and is dropped, so this
            // stub answers data packages from the first one on, whereas a Pomelo server handles
            // data only after that ack has come.
            switch (pkg[0])
            {
                case Handshake:
                    JObject msg = JObject.Parse(Encoding.UTF8.GetString(body));
                    object reply = maintenance ? new { code = 500 }
                        : minVersion != null && new Version((string)msg["sys"]["version"]) < minVersion
                        ? (object)new { code = 501 }
                        : new { code = 200, sys = Heartbeat > 0 ? (object)new { heartbeat = Heartbeat, dict, protos = new { server = new { }, client = new { } } }
                            : new { dict, protos = new { server = new { }, client = new { } } } };
                    Send(s, Handshake, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply)));
                    break;
                case HeartbeatPkg:
                    Send(s, HeartbeatPkg, new byte[0]);
                    break;
                case DataPkg:
                    Request(s, body);
                    break;
            }
        }

        // A request is answered by id; a notify runs its handler with no answer.
        void Request(Session s, byte[] b)
        {
            int at = 0, flag = b[at++];
            uint id = 0;
            if (flag >> 1 == 0)
                for (int shift = 0; ; shift += 7)
                {
                    id |= (uint)(b[at] & 0x7f) << shift;
                    if (b[at++] < 0x80) break;
                }
            string route;
            if ((flag & 1) == 1)
            {
                abbrs.TryGetValue(b[at] << 8 | b[at + 1], out route);
                at += 2;
            }
            else
            {
                route = Encoding.UTF8.GetString(b, at + 1, b[at]);
                at += 1 + b[at];
            }
            string reply;
            Func<Session, JObject, object> handler;
            try
            {
                if (route == null || !routes.TryGetValue(route, out handler)) throw new ServerError("404");
                reply = JsonConvert.SerializeObject(handler(s, JObject.Parse(Encoding.UTF8.GetString(b, at, b.Length - at))) ?? new JObject());
            }
            catch (ServerError e) { reply = ErrorCode(e.Message); }
            catch (Exception e)
            {
                Print(route + ": " + e);
                reply = ErrorCode("500");
            }
            if (flag >> 1 == 0) Send(s, DataPkg, Message(2, id, null, reply));
        }

        static string ErrorCode(string code)
        {
            return new JObject { ["errorCode"] = code }.ToString(Formatting.None);
        }

        // Type 2 response (id, no route) or 3 push (route, compressed when the dict holds it).
        byte[] Message(int type, uint id, string route, string json)
        {
            var m = new List<byte>();
            bool compressed = route != null && dict.ContainsKey(route);
            m.Add((byte)(type << 1 | (compressed ? 1 : 0)));
            if (type == 2)
                do
                {
                    byte b = (byte)(id & 0x7f);
                    id >>= 7;
                    m.Add((byte)(id > 0 ? b | 0x80 : b));
                } while (id > 0);
            if (compressed)
            {
                m.Add((byte)(dict[route] >> 8));
                m.Add((byte)dict[route]);
            }
            else if (route != null)
            {
                byte[] r = Encoding.UTF8.GetBytes(route);
                m.Add((byte)r.Length);
                m.AddRange(r);
            }
            m.AddRange(Encoding.UTF8.GetBytes(json));
            return m.ToArray();
        }

        void Send(Session s, int type, byte[] body)
        {
            var pkg = new byte[4 + body.Length];
            pkg[0] = (byte)type;
            pkg[1] = (byte)(body.Length >> 16);
            pkg[2] = (byte)(body.Length >> 8);
            pkg[3] = (byte)body.Length;
            body.CopyTo(pkg, 4);
            lock (Sync)
            {
                try { s.Socket.SendAsync(new ArraySegment<byte>(pkg), WebSocketMessageType.Binary, true, CancellationToken.None).GetAwaiter().GetResult(); }
                catch (Exception) { }
            }
        }
    }
}

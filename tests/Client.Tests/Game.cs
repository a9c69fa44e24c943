using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Server;
using Xunit;

// The engine stand-in is static, so tests that run frames in this process must not overlap.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The stand-in server in this process and a player started against it. With loggedInAs, the
/// player starts with that account's credentials stored, as after an earlier login. With
/// serverUp false, the server is not started: the test starts it.
/// </summary>
public sealed class Game : IDisposable
{
    public readonly int Port = Player.FreePort();
    public readonly GameServer Server;
    public readonly Player Player;

    public Game(string loggedInAs = null, string minVersion = null, bool serverUp = true)
    {
        Server = new GameServer(Port, minVersion);
        if (serverUp) Server.Start();
        string dataDir = Directory.CreateTempSubdirectory("player").FullName;
        if (loggedInAs != null)
        {
            var prefs = new Dictionary<string, string>
            {
                ["accessId"] = loggedInAs,
                ["accessToken"] = (string)User(loggedInAs)["accessToken"],
                ["isFirstExecute"] = "0",
            };
            File.WriteAllText(Path.Combine(dataDir, "prefs.json"), JsonConvert.SerializeObject(prefs));
        }
        Player = new Player(Port, dataDir);
    }

    /// <summary>Waits until the lobby shows and the server holds a session of that account.</summary>
    public void WaitForLobby(string accessId, Player player = null)
    {
        (player ?? Player).WaitFor(shown => shown.Exists(l => l.Contains("/UILobby(Clone)/")) && Sessions(accessId) > 0);
    }

    public int Sessions(string accessId)
    {
        lock (Server.Sync) return new List<Session>(Server.SessionsOf(accessId)).Count;
    }

    /// <summary>The server's account of that accessId, as it stands now.</summary>
    public JObject User(string accessId)
    {
        lock (Server.Sync) return (JObject)Server.User(accessId).DeepClone();
    }

    public void Dispose()
    {
        Player.Dispose();
        Server.Stop();
    }
}

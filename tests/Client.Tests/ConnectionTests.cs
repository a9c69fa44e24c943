/*
 * End-to-end checks of how the client handles its connection. Each test builds a Game, which can
 * start logged in, start with the server down or set a minimum version. It then stops, starts or
 * sends commands to the Server and waits on what the Player shows or what the server logs. The
 * using declaration disposes each Game when its test ends.
 */
using System.Linq;
using Xunit;

public class ConnectionTests
{
    /// <summary>
    /// A popup is recognised by a shown line ending in the common message label and its text key,
    /// so the message name alone picks out the popup.
    /// </summary>
    static bool Popup(System.Collections.Generic.List<string> shown, string message)
    {
        return shown.Any(l => l.EndsWith("labelCommonMessage: Text_CommonPopup_" + message));
    }

    [Fact]
    public void ReconnectsWithinTheRetriesAndStaysLoggedIn()
    {
        using var g = new Game(loggedInAs: "u1");
        g.WaitForLobby("u1");
        g.Server.Stop();
        g.Player.WaitForShown("objPopupLoading");
        g.Server.Start();
        // Both conditions must hold within a wait of 30: the loading popup must be gone and u1
        // must have a session on the restarted server.
        g.Player.WaitFor(shown => !shown.Any(l => l.EndsWith("objPopupLoading")) && g.Sessions("u1") > 0, 30);
        g.WaitForLobby("u1");
    }

    [Fact]
    public void StartedBeforeTheServerOpensTheLoginOnceItIsUp()
    {
        using var g = new Game(serverUp: false);
        g.Player.WaitForShown("objPopupLoading");
        g.Player.Wait(1);
        g.Server.Start();
        g.Player.WaitForShown("UILogin(Clone)/objPageStarting", 30);
    }

    [Fact]
    public void GivesUpAfterTheFifthAttemptAndOkTriesAgain()
    {
        using var g = new Game(loggedInAs: "u1");
        g.WaitForLobby("u1");
        g.Server.Stop();
        g.Player.WaitFor(shown => Popup(shown, "RECONNECT_FAIL"), 60);
        g.Player.Click("btnCommonOk");
        // With the server still stopped, OK retries and fails again; only after Start does the
        // next OK lead back to the lobby.
        g.Player.WaitFor(shown => Popup(shown, "RECONNECT_FAIL"));
        g.Server.Start();
        g.Player.Click("btnCommonOk");
        g.WaitForLobby("u1");
    }

    [Fact]
    public void ARefusedTokenAfterAReconnectLogsOut()
    {
        using var g = new Game(loggedInAs: "u1");
        g.WaitForLobby("u1");
        // Changing the stored token under Sync makes the server refuse the client's saved token
        // once it reconnects.
        lock (g.Server.Sync) g.Server.User("u1")["accessToken"] = "another";
        g.Server.Stop();
        g.Player.WaitForShown("objPopupLoading");
        g.Server.Start();
        g.Player.WaitForShown("UILogin(Clone)/objPageLogin", 30);
    }

    [Fact]
    public void KickShowsMaintenance()
    {
        using var g = new Game(loggedInAs: "u1");
        g.WaitForLobby("u1");
        g.Server.Command("kick");
        g.Player.WaitFor(shown => Popup(shown, "SERVERMAINTENANCE"));
    }

    [Fact]
    public void AnOlderClientIsAskedToUpdate()
    {
        using var g = new Game(minVersion: "9.0.0");
        g.Player.WaitFor(shown => Popup(shown, "NEED_UPDATE"));
        Assert.Contains(g.Player.Click("btnCommonOk"), l => l == "Application.OpenURL " + Config.URL_LIST.UPDATE_ANDROID);
    }

    [Fact]
    public void AnExceptionInTheGameIsReported()
    {
        using var g = new Game(loggedInAs: "u1");
        g.WaitForLobby("u1");
        g.Server.Command("push u1 onStartedTournament {\"not\":\"a list\"}");
        g.Player.WaitFor(_ => { lock (g.Server.Sync) return g.Server.Log.Any(l => l.Contains("client error") && l.Contains("from u1")); });
    }
}

/*
 * Runs the client's lobby against a live server through a Game and its Player, which click, wait
 * for and read the lines the UI shows. Server data is read or changed only while holding
 * Server.Sync. Lobby logs a user in, applies an optional seed under the lock, and returns once the
 * coin label shows. The tests cover the lobby's info, popups and badges, browsing cash tables and
 * the limit on joined tables, tournament detail and registration paid with coins or tickets,
 * ticket counts, the tournament start alarm, and the news, tips and menu buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

public class LobbyTests
{
    static Game Lobby(string accessId = "u1", Action<Server.GameServer> seed = null)
    {
        var g = new Game(loggedInAs: accessId);
        if (seed != null) lock (g.Server.Sync) seed(g.Server);
        // The coin label appears only once the lobby has its data, so callers start from a filled
        // lobby.
        g.Player.WaitFor(s => s.Any(l => l.Contains("labelCoin_InCashGame: ")));
        return g;
    }

    // The detail of the last tournament listed (t2, an hour from its start).
    static void OpenTournament(Player p)
    {
        p.Click("objBtnMtt");
        p.Shows("ItemGameRoom_Mtt_InLobby(Clone)/labelUserCnt: [b]0 / 90[-]");
        p.Click("ItemGameRoom_Mtt_InLobby(Clone)");
        p.Shows("labelGameType: Deep");
    }

    /// <summary>
    /// Amount of the first entry in u1's tickets.
    /// </summary>
    static JToken Ticket(Game g) { return g.User("u1")["tickets"][0]["amt"]; }

    [Fact]
    public void LobbyShowsTheUserTheCommonInfoPopupsAndBadges()
    {
        using Game g = Lobby(seed: s => s.Data("common")["latestClientVersion"] = "1.0.8");
        // The update message and the daily bonus popup come in separately, so the test waits for
        // both.
        List<string> shown = g.Player.WaitFor(s => Player.Has(s, "labelCommonMessage: Text_CommonPopup_NEED_UPDATE") && Player.Has(s, "/objPopupDailyBonus"));
        Assert.True(Player.Has(shown, "labelCoin_InCashGame: 100,000") && Player.Has(shown, "labelGem_InCashGame: 50") && Player.Has(shown, "/objPopupNotice"));
        Assert.True(Player.Has(shown, "myMonthlyRanking/labelNickName: Alice") && Player.Has(shown, "labelProCardInactivated_InCashGame: Text_Inactivated"));
        Assert.True(g.Player.Active("objMenuAlert"));

        // The "do not show" choice has to survive a restart: a new Player on the same data dir
        // must not show the notice again.
        g.Player.Click("objBtnDoNotShow");
        g.Player.Dispose();
        using var again = new Player(g.Port, g.Player.DataDir);
        Assert.False(Player.Has(again.Shows("myMonthlyRanking/labelNickName: Alice"), "/objPopupNotice"));
    }

    [Fact]
    public void CashTablesShowTheirSeatsAndAFifthTableMeansLeavingOne()
    {
        using Game g = Lobby(seed: s =>
        {
            // u1 is at four tables and u2 sits at c4, so opening c4 makes a fifth.
            foreach (string room in new[] { "c1", "c2", "c3", "c5" }) s.JoinTable(s.User("u1"), s.TableOf(room));
            s.JoinTable(s.User("u2"), s.TableOf("c4"));
            s.TableOf("c4").Sit("u2", 3, 1000000);
        });
        Player p = g.Player;
        p.Shows("objGroupFeaturedTableInfo/labelRoomId: [b]c3[-]");
        p.Click("objBtnNavigator");
        p.Shows("ItemGameRoom_CashCategoryInLobby(Clone)/labelRoomId: [b]3[-]");
        p.Click("ItemGameRoom_CashCategoryInLobby(Clone)");
        p.Shows("Item_GameRoom_Cash_InLobby(Clone)/labelUserCnt: [b]2 / 9[-]");
        p.Click("Item_GameRoom_Cash_InLobby(Clone)");
        p.Shows("userObjList[3]/labelNickname: [b]Bob[-]");

        // Opening a fifth table lists the joined ones, and the first is picked to leave.
        p.Click("Item_GameRoom_Cash_InLobby(Clone)/objBtnOpen");
        p.Shows("itemList[0]/labelTableName: [b]c1[-]");
        p.Click("itemList[0]");
        p.Click("objBtnExitTable");
        p.WaitFor(s => s.Any(l => l.Contains("/UIGame(Clone)/")));
        // c1 is dropped and c4 added at the end of the joined rooms.
        lock (g.Server.Sync) Assert.Equal(new[] { "c2", "c3", "c5", "c4" }, g.Server.JoinedRooms("u1"));
    }

    [Fact]
    public void TournamentDetailAndRegisteringWithCoins()
    {
        using Game g = Lobby();
        Player p = g.Player;
        OpenTournament(p);
        // t2 starts an hour ahead, so the time left to register reads 59 minutes and some seconds.
        Assert.Contains(p.Show(), l => l.Contains("ItemGameRoom_Mtt_InLobby(Clone)/labelRegRemainedTime: [b]59m "));
        p.Click("objTabPrizes");
        p.Shows("ItemMttPrize(Clone)/labelCoins: 25,000");
        p.Click("objTabBlinds");
        p.Shows("ItemMttBlind(Clone)/labelBlind: 50 / 100");
        p.Click("objTabPlayers");
        p.Shows("labelTablesCnt: [b]0[-]");

        p.Click("objBtnRegister");
        p.Click("objBtnCoin");
        p.Click("_uiPopupMttRegister/objBtnConfirm");
        p.WaitFor(s => !s.Any(l => l.Contains("/_uiPopupMttRegister/")));
        p.Click("UI_Popup_MttDetail[50](Clone)/objBtnClose");
        // 100,000 coins before registering minus the 5,000 fee.
        p.Shows("labelCoin_InMtt: 95,000");
        p.Shows("ItemGameRoom_Mtt_InLobby(Clone)/labelUserCnt: [b]1 / 90[-]");
    }

    [Fact]
    public void RegisteringLocksWhatTheUserCannotPayAndIsRefusedWhenShort()
    {
        using Game g = Lobby(seed: s => s.User("u1")["tickets"][0]["amt"] = 0);
        Player p = g.Player;
        OpenTournament(p);
        p.Click("objBtnRegister");
        Assert.True(p.Active("objTicketDisable") && !p.Active("objCoinDisable"));
        p.Click("objBtnTicket");
        Assert.False(p.Active("_uiPopupMttRegister/objBtnConfirm"));

        p.Click("objBtnCoin");
        // Coins are cut on the server only after the popup is open, so the server refuses the
        // confirm.
        lock (g.Server.Sync) g.Server.User("u1")["coins"] = 1000;
        p.Click("_uiPopupMttRegister/objBtnConfirm");
        // Gives the refusal time to arrive before checking that the popup is still open and coins
        // are unchanged.
        p.Wait(1);
        Assert.Contains(p.Show(), l => l.Contains("/_uiPopupMttRegister/"));
        Assert.Equal(1000, (int)g.User("u1")["coins"]);
    }

    [Fact]
    public void UnregisteringGivesTheTicketBack()
    {
        using Game g = Lobby();
        Player p = g.Player;
        OpenTournament(p);
        p.Click("objBtnRegister");
        p.Click("objBtnTicket");
        p.Click("_uiPopupMttRegister/objBtnConfirm");
        // The ticket count drops from 2 to 1, and coins stay at 100,000.
        p.WaitFor(_ => (int)Ticket(g) == 1);
        p.WaitFor(_ => p.Active("objBtnUnRegister"));
        p.WaitFor(_ => (int)Ticket(g) == 2);
        Assert.Equal(100000, (int)g.User("u1")["coins"]);
    }

    [Fact]
    public void MyTicketsCountsTheUsersTickets()
    {
        using Game g = Lobby();
        g.Player.Click("objBtnMyTickets");
        // The first ticket row shows two and the eighth shows one.
        Assert.True(Player.Has(g.Player.Shows("labelTicketCntList[0]: x2"), "labelTicketCntList[7]: x1"));
    }

    [Fact]
    public void TournamentStartAlarmOpensTheTable()
    {
        using Game g = Lobby();
        // The server's console command pushes the event straight to u1.
        g.Server.Command("push u1 onStartedTournament [{\"tidx\":\"t1\",\"roomId\":\"m1\",\"level\":1,\"matchType\":0}]");
        g.Player.WaitFor(s => s.Any(l => l.Contains("objMttAlarm/")));
        g.Player.Click("objMttAlarm/objBtnOpen");
        g.Player.Shows("UI_GameRoom_Cash(Clone)/labelTitle: Text_Mtt Lv1 Text_Normal");
    }

    [Fact]
    public void NewsAndTipsOpenTheirLinksAndTheMenuOpensAndCloses()
    {
        using Game g = Lobby();
        Player p = g.Player;
        p.WaitFor(s => Player.Has(s, "/objPopupDailyBonus"));
        // Click returns the lines it caused, so the link is checked from the OpenURL call it
        // logged.
        Assert.Contains("Application.OpenURL " + Config.URL_LIST.NEWS, p.Click("objBtnNews"));
        Assert.Contains("Application.OpenURL " + Config.URL_LIST.TIP, p.Click("objBtnTip"));

        p.Click("objBtnMenu");
        Assert.True(p.Active("objGroupMenu/objMessagesAlert") && p.Active("objGroupMenu/objMissionsAlert"));
        p.Click("objBtnMenuClose");
        // The menu need not be hidden yet when the click returns, so the test waits.
        p.WaitFor(_ => !p.Active("GameSystem/objGroupMenu"));
    }
}

/*
 * Checks the client's tournament handling: opening my table from the detail, rebuys, add-ons,
 * moves between tables, results, start alarms and the admin view. Server events reach the client
 * through Push, which builds one console command for u1 holding roomId and the data as a JSON
 * string. AtTable puts u1 at m1, sat out, and returns once Back to Table shows with the 15,000
 * stack. Popups are followed by path prefix, and Gone waits for them to close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Server;
using Xunit;

public class TournamentTests
{
    const string T = "UI_GameRoom_Cash(Clone)/", Rebuy = "_uiPopupInGame_Rebuy/";

    /// <summary>
    /// Waits until no rendered line contains part, which is how a closed popup is detected.
    /// </summary>
    static void Gone(Player p, string part) { p.WaitFor(s => !s.Any(l => l.Contains(part))); }

    static void Push(Game g, string evt, string roomId, object data)
    {
        // The data is serialized into a string inside the outer object, and Formatting.None keeps
        // the command on one line.
        g.Server.Command("push u1 " + evt + " " + new JObject { ["roomId"] = roomId, ["data"] = JToken.FromObject(data).ToString() }.ToString(Newtonsoft.Json.Formatting.None));
    }

    /// <summary>
    /// Reads the amount of the first entry in u1's tickets.
    /// </summary>
    static int Ticket(Game g) { return (int)g.User("u1")["tickets"][0]["amt"]; }

    // u1 seated at t1's table m1 with the 15,000 the tournament keeps for them, sat out so that no hand moves the stack.
    static Game AtTable(Action<GameServer> seed = null)
    {
        var g = new Game(loggedInAs: "u1");
        lock (g.Server.Sync)
        {
            // The value is discarded; only the read of Tournaments matters here.
            _ = g.Server.Tournaments;
            g.Server.JoinTable(g.Server.User("u1"), g.Server.TableOf("m1"));
            g.Server.TableOf("m1").SitOut("u1");
            seed?.Invoke(g.Server);
        }
        g.Player.WaitFor(_ => g.Player.Active("objBtnBackToTable"));
        g.Player.Shows(T + "objMe/labelCoin: [b]15,000[-]");
        return g;
    }

    /// <summary>
    /// Offers a rebuy of 1,000 coins or one L1 ticket, with time as its countdown.
    /// </summary>
    static void OfferRebuy(Game g, int time = 20) { Push(g, "onRebuy", "m1", new { coins = 0, rebuyCoins = 1000, rebuyTicket = "L1", rebuyTicketQuantity = 1, rebuyTime = time }); }

    [Fact]
    public void MyTableFromTheDetailShowsTheBlindsTheLiveRankingAndTheInfo()
    {
        using var g = new Game(loggedInAs: "u1");
        // Drops the entry at index 1 of the tournament list before the client loads it.
        lock (g.Server.Sync) ((JArray)g.Server.Data("tournaments")["list"]).RemoveAt(1);
        Player p = g.Player;
        p.WaitFor(_ => p.Active("objBtnMtt"));
        p.WaitFor(_ => p.Active("ItemGameRoom_Mtt_InLobby(Clone)"));
        p.WaitFor(_ => p.Active("objBtnOpenTable"));
        p.Shows(T + "objMe/labelNickName: Alice");
        Assert.True(Player.Has(p.Show(), T + "labelTitle: Text_Mtt Lv1 Text_Normal"));

        Push(g, "onBlind", "m1", new { stake = new { sb = 100, bb = 200, ante = 20 }, time = 600, isStarted = true });
        p.Shows(T + "objGroupBlind/labelBlinds: [b]100 / 200[-]");
        p.Click("objBtnMttRanking");
        p.Shows("ItemMttRanking(Clone)/labelStack: 5,000");
        // Changing the server's record must show up in the open ranking as 99,000.
        lock (g.Server.Sync) g.Server.Tournaments[0]["players"][1]["buyInCoins"] = 99000;
        p.Shows("ItemMttRanking(Clone)/labelStack: 99,000");
        p.Click("objBtnMttInfo");
        p.Shows("UI_Popup_MttDetail[50](Clone)/panelInfo/labelGameType: Normal");
    }

    [Fact]
    public void RebuyByCoinsAddsTheChipsAndOnEndRebuyOrTheCountdownClosesTheOffer()
    {
        using Game g = AtTable();
        Player p = g.Player;
        OfferRebuy(g);
        p.Shows(Rebuy + "labelCoinAmt: 1,000");
        p.Click(Rebuy + "objBtnCoin");
        p.Click(Rebuy + "objBtnConfirm");
        Gone(p, Rebuy);
        // The rebuy adds 10,000 to the 15,000 stack, and the account loses the 1,000 price.
        p.Shows(T + "objMe/labelCoin: [b]25,000[-]");
        Assert.Equal(99000, (int)g.User("u1")["coins"]);

        OfferRebuy(g);
        p.Shows(Rebuy + "labelCoinAmt: 1,000");
        // onEndRebuy with empty data closes an open offer.
        g.Server.Command("push u1 onEndRebuy {\"roomId\":\"m1\",\"data\":\"\"}");
        Gone(p, Rebuy);
        // A countdown of 2 lets the offer close by itself.
        OfferRebuy(g, 2);
        p.Shows(Rebuy + "labelCoinAmt: 1,000");
        Gone(p, Rebuy);
    }

    [Fact]
    public void AShortBalanceLocksCoinsATicketPaysAndASecondRebuyIsRefused()
    {
        using Game g = AtTable(s => s.User("u1")["coins"] = 500);
        Player p = g.Player;
        OfferRebuy(g);
        // 500 coins cannot pay the 1,000 rebuy, so the coin choice is locked and the ticket choice
        // is not.
        p.WaitFor(_ => p.Active(Rebuy + "objCoinDisable"));
        Assert.False(p.Active(Rebuy + "objTicketDisable"));
        p.Click(Rebuy + "objBtnCoin");
        // With coins chosen, Confirm is hidden, so the coin choice cannot be paid.
        Assert.False(p.Active(Rebuy + "objBtnConfirm"));
        p.Click(Rebuy + "objBtnTicket");
        p.Click(Rebuy + "objBtnConfirm");
        Gone(p, Rebuy);
        p.Shows(T + "objMe/labelCoin: [b]25,000[-]");
        // Paying with a ticket leaves one ticket.
        Assert.Equal(1, Ticket(g));

        OfferRebuy(g);
        p.WaitFor(_ => p.Active(Rebuy + "objBtnTicket"));
        p.Click(Rebuy + "objBtnConfirm");
        Gone(p, Rebuy);
        // The second rebuy is refused, so the ticket count stays at 1.
        Assert.Equal(1, Ticket(g));
    }

    [Fact]
    public void AnAddOnDeclinedTakesNothingAndAcceptedAddsTheChips()
    {
        using Game g = AtTable();
        Player p = g.Player;
        for (int i = 0; i < 2; i++)
        {
            Push(g, "onAddOn", "m1", new { coins = 100000, addOnCoins = 10000, addOnTime = 20 });
            // The first offer is cancelled and the second accepted; the popup must close after
            // each.
            p.WaitFor(_ => p.Active(i == 0 ? "objBtnCancle" : "objBtnOk"));
            Gone(p, "_uiPopupInGame_AddOn/");
        }
        // Only the accepted add-on counts: 15,000 + 10,000 chips, paid with 1,000 coins.
        p.Shows(T + "objMe/labelCoin: [b]25,000[-]");
        Assert.Equal(99000, (int)g.User("u1")["coins"]);
    }

    [Fact]
    public void MovedToAnotherTableTheTableFollowsTheNewRoom()
    {
        using Game g = AtTable();
        // onTrans moves me from m1 to the room in data. The next blind push for m2 must then reach
        // the open table.
        g.Server.Command("push u1 onTrans {\"roomId\":\"m1\",\"data\":\"m2\"}");
        Push(g, "onBlind", "m2", new { stake = new { sb = 100, bb = 200, ante = 20 }, time = 600, isStarted = true });
        g.Player.Shows(T + "objGroupBlind/labelBlinds: [b]100 / 200[-]");
        lock (g.Server.Sync) Assert.Equal(new[] { "m2" }, g.Server.JoinedRooms("u1"));
    }

    [Fact]
    public void TheResultShowsAndPaysPlaceCoinsAndTicketAndClosingItOutLeavesTheTable()
    {
        using Game g = AtTable();
        Player p = g.Player;
        Push(g, "onMttWinner", "m1", new { accessId = "u1", grade = 0, coins = 25000, tickets = new { ticketType = "S", amt = 1 } });
        List<string> shown = p.Shows("labelMttWin_Grade: [b]1st[-]");
        // Grade 0 shows as 1st, with the coins won and one ticket.
        Assert.True(Player.Has(shown, "labelMttWin_WinAmt: [b]25,000[-]") && Player.Has(shown, "labelMttWin_TicketAmt:  x 1"));
        p.Click("_uiPopupInGame_MttWin/objBtnClose");
        // The 25,000 won is added to the 100,000 account.
        p.Shows("labelCoin_InCashGame: 125,000");
        lock (g.Server.Sync) Assert.Empty(g.Server.JoinedRooms("u1"));
    }

    [Fact]
    public void AConsoleStartedTournamentOpensItsNewTableFromTheAlarm()
    {
        using var g = new Game(loggedInAs: "u1");
        lock (g.Server.Sync)
            ((JArray)g.Server.Tournaments[1]["players"]).Add(new JObject { ["accessId"] = "u1", ["grade"] = 0, ["isRetire"] = false, ["roomId"] = "", ["buyInCoins"] = 20000 });
        g.WaitForLobby("u1");
        // Two start together (t9 is only pushed): the first one's table opens.
        g.Server.Command("push u1 onStartedTournament [{\"tidx\":\"t2\",\"roomId\":\"m7\",\"level\":2,\"matchType\":1},{\"tidx\":\"t9\",\"roomId\":\"m9\",\"level\":1,\"matchType\":0}]");
        // The alarm's Open is bound once the joined rooms are read: tapped until the table shows.
        g.Player.WaitFor(s => Player.Has(s, T + "objMe/labelCoin: [b]20,000[-]") || !g.Player.Active("objMttAlarm/objBtnOpen"));
        // The title comes from the first entry's level 2.
        g.Player.Shows(T + "labelTitle: Text_Mtt Lv2 Text_Deep");
    }

    [Fact]
    public void TheAdminEntryOpensEveryActiveTournamentTable()
    {
        using var g = new Game();
        lock (g.Server.Sync)
        {
            _ = g.Server.Tournaments;
            foreach (string u in new[] { "u1", "u2" }) g.Server.JoinTable(g.Server.User(u), g.Server.TableOf("m1"));
            // u2 is moved to m2, so the two players sit at different tables, and both names must
            // show.
            g.Server.Trans("u2", "m1", "m2");
        }
        g.Player.WaitForShown("objPageStarting");
        g.Player.Click("objBtnAdminScene");
        g.Player.WaitFor(s => Player.Has(s, "Item_GameRoom_User(Clone)/labelNickName: Alice") && Player.Has(s, "Item_GameRoom_User(Clone)/labelNickName: Bob"));
    }
}

/*
 * Client tests for cash tables: the buy-in, a played hand, the dealing order, returning during a
 * hand, several tables at once, and leaving. Seated is shared with TableExtrasTests. It logs in
 * u1, runs an optional seed under the server lock, opens the featured table c3 from the lobby and
 * takes seat 3. It returns once the other seat shows. Checks compare the client's text lines with
 * the server's seats, read inside g.Server.Sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Server;
using Xunit;

public class TableTests
{
    /// <summary>
    /// T prefixes the cash room's objects and Bot prefixes a seat item of another player.
    /// </summary>
    const string T = "UI_GameRoom_Cash(Clone)/", Bot = "Item_GameRoom_User(Clone)/";

    // u1 at the featured table c3 (blinds 500/1,000, ante 100, buy-in 100,000: all u1 has) in seat 3, the bot in seat 0.
    internal static Game Seated(Action<GameServer> seed = null)
    {
        var g = new Game(loggedInAs: "u1");
        // The seed runs before the client opens the table, so the client loads the state the seed
        // left.
        if (seed != null) lock (g.Server.Sync) seed(g.Server);
        g.Player.Shows("objGroupFeaturedTableInfo/labelRoomId: [b]c3[-]");
        g.Player.Click("objBtnFeaturedTable");
        g.Player.Shows(T + "labelTitle: c3");
        g.Player.Click("objTakeSeatBtnList[3]");
        // Returns only once the other player's name is drawn, so every test starts with both seats
        // shown.
        g.Player.Shows(Bot + "labelNickName: Bot");
        return g;
    }

    [Fact]
    public void ASeatTakesTheBuyInFromTheAccountAndIsRefusedWhenShort()
    {
        using var g = new Game(loggedInAs: "u1");
        Player p = g.Player;
        // The whole account of 100,000 is below c4's buy-in, so the first try to sit must be
        // refused.
        p.Shows("labelCoin_InCashGame: 100,000");
        p.Click("objBtnNavigator");
        p.Shows("ItemGameRoom_CashCategoryInLobby(Clone)/labelRoomId: [b]3[-]");
        p.Click("ItemGameRoom_CashCategoryInLobby(Clone)");
        p.Shows("Item_GameRoom_Cash_InLobby(Clone)/labelRoomId: [b]c4[-]");
        p.Click("Item_GameRoom_Cash_InLobby(Clone)/objBtnOpen");
        p.Shows(T + "labelTitle: c4");

        p.Click("objTakeSeatBtnList[3]");
        p.Shows("labelCommonMessage: Text_CommonPopup_NOTENOUGHCOINS_INSTORE");
        p.Click("btnCommonOk");
        // Coins are set straight on the server, and the next click retries without a new login.
        lock (g.Server.Sync) g.Server.User("u1")["coins"] = 1500000;
        p.Click("objTakeSeatBtnList[3]");
        p.Shows(T + "objMe/labelCoin: [b]1,000,000[-]");
        p.Shows(Bot + "labelNickName: Bot");
        // The 1,000,000 buy-in leaves 500,000 of the 1,500,000 in the account.
        Assert.Equal(500000, (int)g.User("u1")["coins"]);
    }

    [Fact]
    public void AHandIsPlayedWithEachActionAndThePotGoesToTheWinner()
    {
        // the bot takes 3 s, so that its turn's check stays up to be pre-selected
        using Game g = Seated(s => s.TableOf("c3").BotSeconds = 3);
        Player p = g.Player;
        // Hand 1: the bot deals and calls; my check is pre-selected, then I bet, raise by the presets and fold.
        p.Shows("objReserveCheck/labelText1: ");
        p.Click("objReserveCheck");
        p.Shows("objBtnBet/labelBetAmt: [b]1,000[-]");
        p.Click("objBtnBet");
        // Hand 1's pot is 2,200 after the blinds and antes, plus my 1,000 bet and the bot's call.
        p.Shows("labelPot: [b]4,200[-]");
        p.Shows("objBtnBet/labelBetAmt: [b]1,000[-]");
        p.Click("objBtnCustomRaise");
        p.Click("objBtn50P");
        Assert.True(Player.Has(p.Show(), "labelCustomRaiseAmt: [b]2,500[-]"));
        p.Click("objBtnPlus");
        p.Click("objBtnConfirm");
        // The pot rises from 4,200 to 11,200, so each player put in 3,500 on this street.
        p.Shows("labelPot: [b]11,200[-]");
        p.Shows("objBtnBet/labelBetAmt: [b]1,000[-]");
        p.Click("objBtnFold");
        p.Shows(Bot + "objGainedCoin: [b]+11,200[-]");
        // 94,400 is 100,000 less my half of the 11,200 pot: ante 100, big blind 1,000, bet 1,000
        // and 3,500.
        p.Shows(T + "objMe/labelCoin: [b]94,400[-]");

        // Hand 2: I deal and call; the bot checks; I go all in and the bot calls.
        p.Shows("objBtnCall/labelCallAmt: [b]500[-]");
        p.Click("objBtnCall");
        p.Shows("labelPot: [b]2,200[-]");
        p.Shows("objBtnBet/labelBetAmt: [b]1,000[-]");
        p.Click("objBtnCustomRaise");
        p.Click("objBtnCustomAllIn");
        p.Click("objBtnConfirm");
        // The pot is 2,200 plus my remaining 93,300 all in and the bot's call of 93,300, which
        // makes 188,800. The wait also needs both hands' descriptions and a gain.
        List<string> shown = p.WaitFor(s => s.Count(l => l.Contains("objGroupCardDescription/labelCardDescription: [b]")) == 2
            && Player.Has(s, "labelPot: [b]188,800[-]") && s.Any(l => l.Contains("objGainedCoin: [b]+")));
        // Parses a seat's stack between [b] and '[' with the commas removed, for example
        // "[b]94,400[-]" gives 94,400.
        Func<string, ulong> coins = who => ulong.Parse(shown.Single(l => l.Contains(who + "labelCoin: ")).Split("[b]")[1].Split('[')[0].Replace(",", ""));
        lock (g.Server.Sync)
        {
            Table c3 = g.Server.TableOf("c3");
            Assert.Equal(new[] { c3.SeatOf("u1").Coins, c3.SeatOf("bot").Coins }, new[] { coins("objMe/"), coins(Bot) });
        }
        // The two 100,000 stacks must add up again once the pot is paid out.
        Assert.Equal(200000UL, coins("objMe/") + coins(Bot));
    }

    [Fact]
    public void CardsAreDealtOnceEachFromTheDealersLeft()
    {
        // Seats 1 and 2 before the dealer in seat 3, seat 5 after; the seats' objects as the table holds them.
        var room = new GameRoomController_Cash();
        // List index is the seat number, and a null is an empty seat.
        foreach (string id in new[] { null, "a", "b", "d", null, "e" })
        {
            ItemTableUser user = id == null ? null : new UnityEngine.GameObject(id).AddComponent<ItemTableUser>();
            if (user != null) user.userInfo = new JsonClass.PokerUser { accessId = id, isInGame = true };
            room.inGameUserList.Add(user);
        }
        room.LineUpCardDealingUserList(new JsonClass.OnTable { dealerId = "d" });
        // Dealing starts at the first player after the dealer, wraps round, skips empty seats and
        // ends with the dealer.
        Assert.Equal(new[] { "e", "a", "b", "d" }, room.cardDealingUserList.Select(u => u.userInfo.accessId));
    }

    [Fact]
    public void BackToTheTableDuringAHandShowsTheHandAndMyTurnIsPlayed()
    {
        using Game g = Seated();
        Player p = g.Player;
        // Hand 1: the bot deals and calls, and my turn runs while I am in the lobby.
        p.Shows(Bot + "labelBettingAmt: [b]1,000[-]");
        p.Click("btnBack");
        p.WaitFor(_ => p.Active("objBtnBackToTable"));
        p.Shows(T + "labelHandNumber: # 1");
        p.Shows("labelPot: [b]2,200[-]");
        p.Click("objBtnCheck");
        p.Shows("objBtnBet/labelBetAmt: [b]1,000[-]");
        // The client's error output must hold no exception from redrawing the running hand.
        Assert.DoesNotContain("Exception", p.Errors.ToString());
    }

    [Fact]
    public void ATableIsAddedAndMyTurnIsFlaggedOnTheOtherTable()
    {
        using Game g = Seated();
        Player p = g.Player;
        // Entry 1 of the room list is the add-table slot while only c3 is open.
        p.Click("listMultiRoom[1]");
        p.Shows("Item_GameRoom_Cash(Clone)/labelRoomId: c4");
        p.Click("Item_GameRoom_Cash(Clone)/objBtnOpen");
        p.Shows(T + "labelTitle: c4");
        Assert.True(Player.Has(p.Show(), T + "labelTitle: c3"));

        p.Click("listMultiRoom[0]");
        // Selecting c3 clears its alert.
        Assert.False(p.Active("listMultiRoom[0]/objAlert"));
        p.Click("listMultiRoom[1]");
        p.Click("btnMenu");
        Assert.Contains("btnMenuSitOut is disabled", p.Send("click btnMenuSitOut"));
        p.Click("btnMenuClose");
        // Uses the longer wait: my turn comes at c3 while c4 is shown, and c3's list entry must
        // flag it.
        p.WaitFor(_ => p.Active("listMultiRoom[0]/objAlert"), 40);
        lock (g.Server.Sync) Assert.Equal(new[] { "c3", "c4" }, g.Server.JoinedRooms("u1"));

        // Leaving the second table selects the first, so leaving again leaves that one.
        p.Click("btnMenu");
        p.Click("btnExitTable");
        p.Click("btnCommonOk");
        p.WaitFor(s => !Player.Has(s, T + "labelTitle: c4"));
        p.Click("btnExitTable");
        p.Click("btnCommonOk");
        g.WaitForLobby("u1");
        lock (g.Server.Sync) Assert.Empty(g.Server.JoinedRooms("u1"));
    }

    [Fact]
    public void TablesJoinedAndLeftElsewhereAreAddedWithTheirInfoAndDropped()
    {
        using Game g = Seated();
        Player p = g.Player;
        string[] two = { "c1", "c2" };
        // Joined on the server as from another device; the add-table popup's close reloads the list.
        lock (g.Server.Sync) foreach (string r in two) g.Server.JoinTable(g.Server.User("u1"), g.Server.TableOf(r));
        p.Click("listMultiRoom[1]");
        p.Click("UI_Popup_AddGameRoom(Clone)/objBtnClose");
        p.WaitFor(s => Player.Has(s, T + "labelTitle: c1") && Player.Has(s, T + "labelTitle: c2"));

        // Both left on the server, next to each other in the list: both go and c3 stays.
        lock (g.Server.Sync) foreach (string r in two) { g.Server.TableOf(r).Leave("u1"); g.Server.JoinedRooms("u1").Remove(r); }
        // With c3, c1 and c2 in entries 0 to 2, the add-table slot has moved to entry 3.
        p.Click("listMultiRoom[3]");
        p.Click("UI_Popup_AddGameRoom(Clone)/objBtnClose");
        p.WaitFor(s => !s.Any(l => l.Contains(T + "labelTitle: c1") || l.Contains(T + "labelTitle: c2")));
        Assert.True(Player.Has(p.Show(), T + "labelTitle: c3"));
    }

    [Fact]
    public void LeavingATableGoingToTheLobbySeatedAndExitingAllGiveTheStackBack()
    {
        using Game g = Seated(s => s.JoinTable(s.User("u1"), s.TableOf("c1")));
        Player p = g.Player;
        p.Click("btnMenu");
        p.Click("btnExitTable");
        p.Click("btnCommonOk");
        p.WaitFor(s => !Player.Has(s, T + "labelTitle: c1"));
        lock (g.Server.Sync) Assert.Equal(new[] { "c3" }, g.Server.JoinedRooms("u1"));

        p.Click("btnMenuLobby");
        // The lobby shows 0, since the buy-in took the whole account and the stack is still at the
        // table.
        p.Shows("labelCoin_InCashGame: 0");
        p.Click("objBtnBackToTable");
        p.WaitFor(_ => p.Active("objBtnDealMeIn"));

        ulong stack;
        lock (g.Server.Sync) stack = g.Server.TableOf("c3").SeatOf("u1").Coins;
        p.Click("btnMenu");
        p.Click("btnExitAllTable");
        p.Click("btnCommonOk");
        // Exit All must bring the seat's stack back into the account, as the lobby formats it.
        p.Shows("labelCoin_InCashGame: " + Utils.ConvertUlongToString(stack, 11));
        lock (g.Server.Sync) Assert.Empty(g.Server.JoinedRooms("u1"));
    }
}

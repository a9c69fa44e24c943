using System;
using System.Collections.Generic;
using System.Linq;
using Server;
using Xunit;

public class TableTests
{
    const string T = "UI_GameRoom_Cash(Clone)/", Bot = "Item_GameRoom_User(Clone)/";

    static bool Has(List<string> shown, string end) { return shown.Any(l => l.EndsWith(end)); }

    static List<string> Shows(Player p, string end) { return p.WaitFor(s => Has(s, end), 25); }

    static bool Active(Player p, string path) { return !p.Send("click " + path).Any(l => l.StartsWith("nothing active")); }

    // u1 at the featured table c3 (blinds 500/1,000, ante 100, buy-in 100,000: all u1 has) in seat 3, the bot in seat 0.
    static Game Seated(Action<GameServer> seed = null)
    {
        var g = new Game(loggedInAs: "u1");
        if (seed != null) lock (g.Server.Sync) seed(g.Server);
        Shows(g.Player, "objGroupFeaturedTableInfo/labelRoomId: [b]c3[-]");
        g.Player.Click("objBtnFeaturedTable");
        Shows(g.Player, T + "labelTitle: c3");
        g.Player.Click("objTakeSeatBtnList[3]");
        Shows(g.Player, Bot + "labelNickName: Bot");
        return g;
    }

    [Fact]
    public void ASeatTakesTheBuyInFromTheAccountAndIsRefusedWhenShort()
    {
        using var g = new Game(loggedInAs: "u1");
        Player p = g.Player;
        Shows(p, "labelCoin_InCashGame: 100,000");
        p.Click("objBtnNavigator");
        Shows(p, "ItemGameRoom_CashCategoryInLobby(Clone)/labelRoomId: [b]3[-]");
        p.Click("ItemGameRoom_CashCategoryInLobby(Clone)");
        Shows(p, "Item_GameRoom_Cash_InLobby(Clone)/labelRoomId: [b]c4[-]");
        p.Click("Item_GameRoom_Cash_InLobby(Clone)/objBtnOpen");
        Shows(p, T + "labelTitle: c4");

        p.Click("objTakeSeatBtnList[3]");
        Shows(p, "labelCommonMessage: Text_CommonPopup_NOTENOUGHCOINS_INSTORE");
        p.Click("btnCommonOk");
        lock (g.Server.Sync) g.Server.User("u1")["coins"] = 1500000;
        p.Click("objTakeSeatBtnList[3]");
        Shows(p, T + "objMe/labelCoin: [b]1,000,000[-]");
        Shows(p, Bot + "labelNickName: Bot");
        Assert.Equal(500000, (int)g.User("u1")["coins"]);
    }

    [Fact]
    public void AHandIsPlayedWithEachActionAndThePotGoesToTheWinner()
    {
        using Game g = Seated();
        Player p = g.Player;
        // Hand 1: the bot deals and calls; my check is pre-selected, then I bet, raise by the presets and fold.
        Shows(p, "objReserveCheck/labelText1: ");
        p.Click("objReserveCheck");
        Shows(p, "objBtnBet/labelBetAmt: [b]1,000[-]");
        p.Click("objBtnBet");
        Shows(p, "labelPot: [b]4,200[-]");
        Shows(p, "objBtnBet/labelBetAmt: [b]1,000[-]");
        p.Click("objBtnCustomRaise");
        p.Click("objBtn50P");
        Assert.True(Has(p.Show(), "labelCustomRaiseAmt: [b]2,500[-]"));
        p.Click("objBtnPlus");
        p.Click("objBtnConfirm");
        Shows(p, "labelPot: [b]11,200[-]");
        Shows(p, "objBtnBet/labelBetAmt: [b]1,000[-]");
        p.Click("objBtnFold");
        Shows(p, Bot + "objGainedCoin: [b]+11,200[-]");
        Shows(p, T + "objMe/labelCoin: [b]94,400[-]");

        // Hand 2: I deal and call; the bot checks; I go all in and the bot calls.
        Shows(p, "objBtnCall/labelCallAmt: [b]500[-]");
        p.Click("objBtnCall");
        Shows(p, "labelPot: [b]2,200[-]");
        Shows(p, "objBtnBet/labelBetAmt: [b]1,000[-]");
        p.Click("objBtnCustomRaise");
        p.Click("objBtnCustomAllIn");
        p.Click("objBtnConfirm");
        List<string> shown = p.WaitFor(s => s.Count(l => l.Contains("objGroupCardDescription/labelCardDescription: [b]")) == 2
            && Has(s, "labelPot: [b]188,800[-]") && s.Any(l => l.Contains("objGainedCoin: [b]+")));
        Func<string, ulong> coins = who => ulong.Parse(shown.Single(l => l.Contains(who + "labelCoin: ")).Split("[b]")[1].Split('[')[0].Replace(",", ""));
        lock (g.Server.Sync)
        {
            Table c3 = g.Server.TableOf("c3");
            Assert.Equal(new[] { c3.SeatOf("u1").Coins, c3.SeatOf("bot").Coins }, new[] { coins("objMe/"), coins(Bot) });
        }
        Assert.Equal(200000UL, coins("objMe/") + coins(Bot));
    }

    [Fact]
    public void ATableIsAddedAndMyTurnIsFlaggedOnTheOtherTable()
    {
        using Game g = Seated();
        Player p = g.Player;
        p.Click("listMultiRoom[1]");
        Shows(p, "Item_GameRoom_Cash(Clone)/labelRoomId: c4");
        p.Click("Item_GameRoom_Cash(Clone)/objBtnOpen");
        Shows(p, T + "labelTitle: c4");
        Assert.True(Has(p.Show(), T + "labelTitle: c3"));

        p.Click("listMultiRoom[0]");
        Assert.False(Active(p, "listMultiRoom[0]/objAlert"));
        p.Click("listMultiRoom[1]");
        p.Click("btnMenu");
        Assert.Contains("btnMenuSitOut is disabled", p.Send("click btnMenuSitOut"));
        p.Click("btnMenuClose");
        p.WaitFor(_ => Active(p, "listMultiRoom[0]/objAlert"), 40);
        lock (g.Server.Sync) Assert.Equal(new[] { "c3", "c4" }, g.Server.JoinedRooms("u1"));
    }

    [Fact]
    public void LeavingATableGoingToTheLobbySeatedAndExitingAllGiveTheStackBack()
    {
        using Game g = Seated(s => s.JoinTable(s.User("u1"), s.TableOf("c1")));
        Player p = g.Player;
        p.Click("btnMenu");
        p.Click("btnExitTable");
        p.Click("btnCommonOk");
        p.WaitFor(s => !Has(s, T + "labelTitle: c1"));
        lock (g.Server.Sync) Assert.Equal(new[] { "c3" }, g.Server.JoinedRooms("u1"));

        p.Click("btnMenuLobby");
        Shows(p, "labelCoin_InCashGame: 0");
        p.Click("objBtnBackToTable");
        p.WaitFor(_ => Active(p, "objBtnDealMeIn"));

        ulong stack;
        lock (g.Server.Sync) stack = g.Server.TableOf("c3").SeatOf("u1").Coins;
        p.Click("btnMenu");
        p.Click("btnExitAllTable");
        p.Click("btnCommonOk");
        Shows(p, "labelCoin_InCashGame: " + Utils.ConvertUlongToString(stack, 11));
        lock (g.Server.Sync) Assert.Empty(g.Server.JoinedRooms("u1"));
    }
}

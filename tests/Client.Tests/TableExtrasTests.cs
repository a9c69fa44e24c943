using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Server;
using Xunit;

public class TableExtrasTests
{
    const string Me = "UI_GameRoom_Cash(Clone)/objMe/";

    static List<string> Shows(Player p, string end) { return p.WaitFor(s => s.Any(l => l.EndsWith(end)), 40); }

    // Taps the object, so only for those whose tap changes nothing wanted.
    static bool Active(Player p, string path) { return !p.Send("click " + path).Any(l => l.StartsWith("nothing active")); }

    // u1 in seat 3 of c3 (buy-in 100,000, blinds 500/1,000), after the seed; the table's bot sits beside a lone player.
    static Game Seated(Action<GameServer, Table> seed = null)
    {
        var g = new Game(loggedInAs: "u1");
        if (seed != null) lock (g.Server.Sync) seed(g.Server, g.Server.TableOf("c3"));
        Shows(g.Player, "labelRoomId: [b]c3[-]");
        g.Player.Click("objBtnFeaturedTable");
        Shows(g.Player, "labelTitle: c3");
        g.Player.Click("objTakeSeatBtnList[3]");
        Shows(g.Player, "Item_GameRoom_User(Clone)/labelNickName: Bot");
        return g;
    }

    // Two table players in seats 0 and 6: seat 0 deals the first hand (my small blind), I deal the second, third to act.
    static void Bots(GameServer s, Table t)
    {
        foreach (int i in new[] { 0, 6 }) t.Seats[i] = new TableUser { AccessId = "bot" + i, NickName = "Bot", IsBot = true, Level = 1, Seat = i, Coins = t.BuyIn };
    }

    [Fact]
    public void ChatIsSentCutToTheListAndOverMySeatAndAnEmoticonShowsThere()
    {
        using Game g = Seated();
        Player p = g.Player;
        p.Click("btnLog");
        p.Click("btnKeyboard");
        p.Type("");
        p.Click("btnKeyboard");
        p.Type(new string('x', 80));
        string cut = new string('x', 69);
        List<string> shown = Shows(p, "ItemChat(Clone)/objGroupMe/labelText: " + cut);
        Assert.Single(shown, l => l.Contains("/objGroupMe/labelText: "));
        Assert.Contains(shown, l => l.EndsWith(Me + "objChat/labelChat: " + cut));

        p.Click("objBtnEmoticon");
        p.Click("objEmoticonList[2]");
        p.WaitFor(_ => Active(p, Me + "spriteEmoticon"));
    }

    [Fact]
    public void AGiftGoesToAPlayerOrTheWholeTableForItsPriceAndBuyIsDisabledWhenShort()
    {
        // 300 coins beside the buy-in: a rose costs 100, 200 for the table's two seats.
        using Game g = Seated((s, t) => s.User("u1")["coins"] = 100300);
        Player p = g.Player;
        foreach (var (buy, balance) in new[] { ("objBtnBuy", "300"), ("objBtnBuyForTable", "200"), ("objBtnBuyDisable", "0") })
        {
            p.Click("Item_GameRoom_User(Clone)/spriteGift");
            Shows(p, "labelBalance: " + balance);
            p.Click("gridEntertainment/ItemGift(Clone)");
            p.Click(buy);
        }
        Assert.False(Active(p, "objBtnBuy"));
        Assert.False(Active(p, "objBtnBuyForTable"));
        Assert.Equal(0, (int)g.User("u1")["coins"]);
    }

    [Fact]
    public void TheHandLogShowsTheWinnerTheAmountTheCardsAndTheirDescription()
    {
        using Game g = Seated();
        Player p = g.Player;
        Shows(p, "objBtnBet/labelBetAmt: [b]1,000[-]");
        p.Click("objBtnCustomRaise");
        p.Click("objBtnCustomAllIn");
        p.Click("objBtnConfirm");
        p.Click("btnLog");
        List<string> shown = p.WaitFor(s => s.Any(l => l.EndsWith("ItemLog(Clone)/labelHandNum: [b]Text_Log_Hand[-]")) && s.Any(l => l.Contains("objGainedCoin: [b]+")), 40);
        string gained = shown.First(l => l.Contains("objGainedCoin: [b]+")), seat = gained.Split("objGainedCoin")[0];
        Assert.Contains("[08ffad]" + (seat.EndsWith("/objMe/") ? "Alice" : "Bot") + " [-]Text_Log_Wins", shown);
        Assert.Contains(gained.Split('+')[1].Split('[')[0] + " Text_Coins", shown);
        string description = shown.First(l => l.StartsWith(seat + "objGroupCardDescription/labelCardDescription: ")).Split("[b]")[1].Split("[-]")[0];
        Assert.Contains(shown, l => l.EndsWith("ItemLog(Clone)/labelCardDescription: [b][08ffad]" + description + "[-][-]"));
        Assert.True(Active(p, "ItemLog(Clone)/objGroupCard"));
    }

    [Fact]
    public void AStraddleIsPostedInMyNextHandAndSwitchedOff()
    {
        using Game g = Seated(Bots);
        Player p = g.Player;
        p.Click("objBtnStraddle");
        p.WaitFor(_ => Active(p, "objBubbleStraddle"));
        Shows(p, "objBtnCall/labelCallAmt: [b]500[-]");
        p.Click("objBtnFold");
        Shows(p, Me + "labelBettingAmt: [b]2,000[-]");

        p.Click("objBtnStraddle");
        p.WaitFor(_ => !Active(p, "objBubbleStraddle"));
        lock (g.Server.Sync) Assert.False(g.Server.TableOf("c3").SeatOf("u1").IsStraddle);
    }

    [Fact]
    public void SittingOutHidesMyButtonsAndLeavesMeOutOfTheNextHandsUntilIAmDealtIn()
    {
        using Game g = Seated(Bots);
        Player p = g.Player;
        Shows(p, "objBtnCall/labelCallAmt: [b]500[-]");
        p.Click("btnMenu");
        p.Click("btnMenuSitOut");
        p.Click("btnMenuClose");
        p.WaitFor(_ => Active(p, Me + "objMark_SittingOut"));
        Assert.False(Active(p, "objBtnCall"));
        Shows(p, "labelHandNumber: # 2");
        p.Wait(1);
        Assert.DoesNotContain(p.Show(), l => l.Contains("listMultiRoom[0]/labelCard1Num"));

        p.Click("objBtnDealMeIn");
        p.WaitFor(s => s.Any(l => l.Contains("listMultiRoom[0]/labelCard1Num: [b]")), 40);
        Assert.False(Active(p, Me + "objMark_SittingOut"));
    }

    [Fact]
    public void TableSettingsAreToggledAndStored()
    {
        using Game g = Seated();
        Player p = g.Player;
        p.Click("btnMenu");
        p.Click("objBtnSounds");
        p.Click("objBtnFourColorDeck");
        Assert.DoesNotContain("Handheld.Vibrate", p.Click("objBtnVibrate"));
        JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(p.DataDir, "prefs.json")));
        Assert.Equal(new[] { "0", "0", "1" }, new[] { "SOUNDS", "VIBRATE", "FOURCOLORDECK" }.Select(k => (string)prefs["SETTING_" + k]));
        Assert.Contains("Handheld.Vibrate", p.Click("objBtnVibrate"));
    }

    [Fact]
    public void APlayersProfileOpensFromTheirSeatAndAHandThatFinishesAMissionIsAnnounced()
    {
        using Game g = Seated((s, t) => { s.JoinTable(s.User("u2"), t); t.Sit("u2", 6, t.BuyIn); t.SitOut("u2"); });
        Player p = g.Player;
        List<string> shown = Shows(p, "/labelNickName: Bob");
        p.Click(shown.First(l => l.EndsWith("/labelNickName: Bob")).Split("/labelNickName")[0]);
        Shows(p, "UI_Popup_Profile[50](Clone)/labelNickName: Bob");
        p.Click("UI_Popup_Profile[50](Clone)/objBtnClose");

        Assert.Equal("", p.Label("labelMissionAlarm"));
        Shows(p, "objBtnBet/labelBetAmt: [b]1,000[-]");
        p.Click("objBtnFold");
        Shows(p, "labelMissionAlarm: Text_Mission_M2");
    }
}

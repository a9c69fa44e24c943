/*
 * Drives the client against an in-process game server to check the extras of a cash table: chat
 * and emoticons, gifts, the hand log, the straddle, sitting out, the raise slider, stored
 * settings, a player's profile and the mission alarm. Every test starts from Seated, which hands
 * the c3 table to an optional seed run under the server lock before the client takes seat 3. The
 * Player clicks UI paths, and Shows and WaitFor poll the rendered lines until they match. Server
 * state is read or changed only inside g.Server.Sync.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Server;
using Xunit;

public class TableExtrasTests
{
    /// <summary>
    /// Path prefix of my own seat in the cash room, so a check can tell my labels from those of
    /// other seats.
    /// </summary>
    const string Me = "UI_GameRoom_Cash(Clone)/objMe/";

    // u1 in seat 3 of c3 (TableTests.Seated), after the seed.
    static Game Seated(Action<GameServer, Table> seed = null)
    {
        // The seed gets c3 from TableOf, so a test can change that table and the server together
        // before the client sits.
        return TableTests.Seated(s => { if (seed != null) seed(s, s.TableOf("c3")); });
    }

    // Two table players in seats 0 and 6: seat 0 deals the first hand (my small blind), I deal the second, third to act.
    static void Bots(GameServer s, Table t)
    {
        // Seats are written straight into the array rather than through Sit, each with exactly the
        // table's buy-in as its coins.
        foreach (int i in new[] { 0, 6 }) t.Seats[i] = new TableUser { AccessId = "bot" + i, NickName = "Bot", IsBot = true, Level = 1, Seat = i, Coins = t.BuyIn };
    }

    [Fact]
    public void ChatIsSentCutToTheListAndOverMySeatAndAnEmoticonShowsThere()
    {
        using Game g = Seated();
        Player p = g.Player;
        p.Click("btnLog");
        p.Click("btnKeyboard");
        // Sends an empty message first; the Single assertion below only holds if it added no chat
        // item of mine.
        p.Type("");
        p.Click("btnKeyboard");
        p.Type(new string('x', 80));
        // Eighty characters are typed and sixty-nine are kept, both in the chat list and in the
        // bubble over my seat.
        string cut = new string('x', 69);
        List<string> shown = p.Shows("ItemChat(Clone)/objGroupMe/labelText: " + cut);
        Assert.Single(shown, l => l.Contains("/objGroupMe/labelText: "));
        Assert.Contains(shown, l => l.EndsWith(Me + "objChat/labelChat: " + cut));

        p.Click("objBtnEmoticon");
        p.Click("objEmoticonList[2]");
        // Picking entry 2 of the emoticon list must show the emoticon sprite over my seat.
        p.WaitFor(_ => p.Active(Me + "spriteEmoticon"));
    }

    [Fact]
    public void AGiftGoesToAPlayerOrTheWholeTableForItsPriceAndBuyIsDisabledWhenShort()
    {
        // 300 coins beside the buy-in: a rose costs 100, 200 for the table's two seats.
        using Game g = Seated((s, t) => s.User("u1")["coins"] = 100300);
        Player p = g.Player;
        // With 100,300 coins, the 100,000 buy-in leaves 300. The rose for one player leaves 200,
        // the table gift leaves 0, and the third round finds only the disabled button.
        foreach (var (buy, balance) in new[] { ("objBtnBuy", "300"), ("objBtnBuyForTable", "200"), ("objBtnBuyDisable", "0") })
        {
            p.Click("Item_GameRoom_User(Clone)/spriteGift");
            p.Shows("labelBalance: " + balance);
            p.Click("gridEntertainment/ItemGift(Clone)");
            p.Click(buy);
        }
        // After the disabled click neither buy button is active, and the account must still be at
        // 0.
        Assert.False(p.Active("objBtnBuy"));
        Assert.False(p.Active("objBtnBuyForTable"));
        Assert.Equal(0, (int)g.User("u1")["coins"]);
    }

    [Fact]
    public void TheHandLogShowsTheWinnerTheAmountTheCardsAndTheirDescription()
    {
        using Game g = Seated();
        Player p = g.Player;
        // Waits for my bet button, then goes all in through the custom raise panel so that the
        // hand ends with a winner to log.
        p.Shows("objBtnBet/labelBetAmt: [b]1,000[-]");
        p.Click("objBtnCustomRaise");
        p.Click("objBtnCustomAllIn");
        p.Click("objBtnConfirm");
        p.Click("btnLog");
        // Uses the longer limit of 40, since the log needs a finished hand with a gain.
        List<string> shown = p.WaitFor(s => s.Any(l => l.EndsWith("ItemLog(Clone)/labelHandNum: [b]Text_Log_Hand[-]")) && s.Any(l => l.Contains("objGainedCoin: [b]+")), 40);
        string gained = shown.First(l => l.Contains("objGainedCoin: [b]+")), seat = gained.Split("objGainedCoin")[0];
        Assert.Contains("[08ffad]" + (seat.EndsWith("/objMe/") ? "Alice" : "Bot") + " [-]Text_Log_Wins", shown);
        // Takes the amount between '+' and '['. For example, "[b]+2,200[-]" gives 2,200, and the
        // log must then read "2,200 Text_Coins".
        Assert.Contains(gained.Split('+')[1].Split('[')[0] + " Text_Coins", shown);
        // Reads the winner's hand description between [b] and [-] from its seat, then expects the
        // log to show the same text coloured.
        string description = shown.First(l => l.StartsWith(seat + "objGroupCardDescription/labelCardDescription: ")).Split("[b]")[1].Split("[-]")[0];
        Assert.Contains(shown, l => l.EndsWith("ItemLog(Clone)/labelCardDescription: [b][08ffad]" + description + "[-][-]"));
        Assert.True(p.Active("ItemLog(Clone)/objGroupCard"));
    }

    [Fact]
    public void AStraddleIsPostedInMyNextHandAndSwitchedOff()
    {
        using Game g = Seated(Bots);
        Player p = g.Player;
        p.Click("objBtnStraddle");
        p.WaitFor(_ => p.Active("objBubbleStraddle"));
        p.Shows("objBtnCall/labelCallAmt: [b]500[-]");
        p.Click("objBtnFold");
        p.Shows(Me + "labelBettingAmt: [b]2,000[-]");

        p.Click("objBtnStraddle");
        // A second click switches the straddle off, and the server's flag on my seat is checked
        // under the lock.
        p.WaitFor(_ => !p.Active("objBubbleStraddle"));
        lock (g.Server.Sync) Assert.False(g.Server.TableOf("c3").SeatOf("u1").IsStraddle);
    }

    [Fact]
    public void SittingOutHidesMyButtonsAndLeavesMeOutOfTheNextHandsUntilIAmDealtIn()
    {
        using Game g = Seated(Bots);
        Player p = g.Player;
        p.Shows("objBtnCall/labelCallAmt: [b]500[-]");
        p.Click("btnMenu");
        p.Click("btnMenuSitOut");
        p.Click("btnMenuClose");
        p.WaitFor(_ => p.Active(Me + "objMark_SittingOut"));
        Assert.False(p.Active("objBtnCall"));
        p.Shows("labelHandNumber: # 2");
        p.Wait(1);
        Assert.DoesNotContain(p.Show(), l => l.Contains("listMultiRoom[0]/labelCard1Num"));

        p.Click("objBtnDealMeIn");
        // After Deal Me In, my cards show again in a later hand.
        p.WaitFor(s => s.Any(l => l.Contains("listMultiRoom[0]/labelCard1Num: [b]")), 40);
        Assert.False(p.Active(Me + "objMark_SittingOut"));
    }

    [Fact]
    public void TheRaiseSliderWorksWhenAShortBigBlindLeavesThePotBelowTheMinimumRaise()
    {
        // The table player in seat 6 has 300: after its ante it posts 200 as the big blind, so I
        // deal, post 500 and face a minimum raise of 1,500 over a pot of 1,200 without the antes.
        using Game g = Seated((s, t) => t.Seats[6] = new TableUser { AccessId = "bot6", NickName = "Bot", IsBot = true, Level = 1, Seat = 6, Coins = 300 });
        Player p = g.Player;
        p.Shows("objBtnRaise/labelRaiseAmt: [b]1,500[-]");
        p.Click("objBtnCustomRaise");
        // The full-pot preset must still give a legal amount, though the 1,200 pot is below the
        // 1,500 minimum raise; 2,000 is expected.
        p.Click("objBtn100P");
        p.Shows("labelCustomRaiseAmt: [b]2,000[-]");
    }

    [Fact]
    public void TableSettingsAreToggledAndStored()
    {
        using Game g = Seated();
        Player p = g.Player;
        p.Click("btnMenu");
        p.Click("objBtnSounds");
        p.Click("objBtnFourColorDeck");
        // Click returns the client's output. Turning vibration off must not vibrate, and turning
        // it back on must.
        Assert.DoesNotContain("Handheld.Vibrate", p.Click("objBtnVibrate"));
        JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(p.DataDir, "prefs.json")));
        // The settings are stored in prefs.json as strings under SETTING_ keys: sounds and
        // vibration off, the four-colour deck on.
        Assert.Equal(new[] { "0", "0", "1" }, new[] { "SOUNDS", "VIBRATE", "FOURCOLORDECK" }.Select(k => (string)prefs["SETTING_" + k]));
        Assert.Contains("Handheld.Vibrate", p.Click("objBtnVibrate"));
    }

    [Fact]
    public void APlayersProfileOpensFromTheirSeatAndAHandThatFinishesAMissionIsAnnounced()
    {
        using Game g = Seated((s, t) => { s.JoinTable(s.User("u2"), t); t.Sit("u2", 6, t.BuyIn); t.SitOut("u2"); });
        Player p = g.Player;
        List<string> shown = p.Shows("/labelNickName: Bob");
        // Clicks Bob's seat item, whose path is the part in front of /labelNickName.
        p.Click(shown.First(l => l.EndsWith("/labelNickName: Bob")).Split("/labelNickName")[0]);
        p.Shows("UI_Popup_Profile[50](Clone)/labelNickName: Bob");
        p.Click("UI_Popup_Profile[50](Clone)/objBtnClose");

        // The alarm is empty before any hand. Folding my first hand must raise Text_Mission_M2.
        Assert.Equal("", p.Label("labelMissionAlarm"));
        p.Shows("objBtnBet/labelBetAmt: [b]1,000[-]");
        p.Click("objBtnFold");
        p.Shows("labelMissionAlarm: Text_Mission_M2");
    }
}

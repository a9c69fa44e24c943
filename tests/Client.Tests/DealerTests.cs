/*
 * Plays hands on a Table from the Server namespace with no client: every push goes into a log, and
 * only short-delay scheduled actions go into a queue that Run drains. Turn timers are never
 * queued, so a hand advances only when a test calls Bet and then Run. Open must come before Join
 * and Sit. The helpers then read the log: Pushed projects every push of one event, Pot lists one
 * pot's winners from the first showdown, and StacksAfterShowdown lists coins from the first user
 * list after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Server;
using Xunit;

public class DealerTests
{
    /// <summary>
    /// Recipient, event name and the push's "data" field parsed as JSON, or null when that field is
    /// an empty string.
    /// </summary>
    readonly List<(string to, string evt, JToken data)> log = new List<(string, string, JToken)>();
    /// <summary>
    /// Actions the table scheduled with a delay below Table.TurnSeconds; longer ones are dropped,
    /// so turn timeouts never fire.
    /// </summary>
    readonly Queue<Action> due = new Queue<Action>();
    Table table;

    // Runs the table with the turn timers left out; a deck given is dealt two cards a player from
    // the dealer's left, then the board.
    void Open(params string[] deck)
    {
        // With no deck given, null is passed in place of the deck factory.
        table = new Table("r1", 9, 10, 20, 0, 1000,
            (to, evt, body) =>
            {
                // The body's "data" field holds JSON text, so it is read as a string and parsed a
                // second time.
                string data = (string)JObject.FromObject(body)["data"];
                log.Add((to, evt, data == "" ? null : JToken.Parse(data)));
            },
            (seconds, action) => { if (seconds < Table.TurnSeconds) due.Enqueue(action); },
            deck.Length == 0 ? null : () => deck.ToList());
    }

    /// <summary>
    /// Actions run in order, and ones they enqueue run in the same call, so a single call plays on
    /// until nothing is pending.
    /// </summary>
    void Run()
    {
        while (due.Count > 0) due.Dequeue()();
    }

    IEnumerable<string> Pushed(string evt, Func<JToken, string> show)
    {
        return log.Where(e => e.evt == evt).Select(e => show(e.data));
    }

    string[] Pot(int i)
    {
        // Only the first showdown is read, and First throws if none was pushed; each winner
        // becomes "accessId:gainAmt", e.g. "u1:300".
        JToken showdown = log.First(e => e.evt == "onShowdown").data;
        return showdown["potList"][i].Select(w => w["accessId"] + ":" + w["gainAmt"]).ToArray();
    }

    string[] StacksAfterShowdown()
    {
        // The user list is searched from the showdown on, so earlier stacks are skipped; rows with
        // no accessId are left out.
        int i = log.FindIndex(e => e.evt == "onShowdown");
        return log.Skip(i).First(e => e.evt == "onUserList").data.Where(u => u["accessId"] != null)
            .Select(u => u["accessId"] + ":" + u["coins"]).ToArray();
    }

    [Fact]
    public void HeadsUpTheDealerPostsTheSmallBlindAndActsFirstOnlyBeforeTheFlop()
    {
        // No deck is given, so the cards are random; only the blinds and the turn order are
        // checked.
        Open();
        table.Join("u", "me", false, 1);
        table.Sit("u", 0, 1000);
        Run();
        Assert.Equal(new[] { "u D 10", "bot D 20" }, Pushed("onBetted", d => d["accessId"] + " " + d["cmd"] + " " + d["amt"]));
        JToken bet = log.Last(e => e.evt == "onStartBet").data;
        Assert.Equal(new[] { "u", "10", "30" }, new[] { (string)bet["accessId"], (string)bet["callAmt"], (string)bet["raiseAmt"] });

        // Turns then run u, bot before the flop, then bot, u after it: the dealer acts first only
        // before the flop.
        Assert.True(table.Bet("u", "L", 0));
        Run();
        Assert.Equal(new[] { "u", "bot", "bot", "u" }, Pushed("onStartBet", d => (string)d["accessId"]));
    }

    [Fact]
    public void AShortAllInWinsOnlyTheMainPot()
    {
        // Main pot is 100 from each of three players, 300, won by u1; the side pot is the other
        // 200 from u2 and the bot, 400, won by u2; so the bot ends at 1000 - 300 = 700.
        Open("2c", "3d", "Kh", "Kd", "Ah", "Ad", "7s", "8c", "9d", "Jh", "4s");
        table.Join("u1", "one", false, 1);
        table.Join("u2", "two", false, 1);
        table.Sit("u1", 0, 100);
        table.Sit("u2", 2, 300);
        Run();
        Assert.True(table.Bet("u1", "A", 0));
        Run();
        Assert.True(table.Bet("u2", "A", 0));
        Run();
        Assert.Equal(new[] { "u1:300" }, Pot(0));
        Assert.Equal(new[] { "u2:400" }, Pot(1));
        Assert.Equal(new[] { "u1:300", "bot:700", "u2:400" }, StacksAfterShowdown());
    }

    [Fact]
    public void ATieSplitsThePot()
    {
        // The board is a straight to the ace that neither hand improves on, so both 1000 stacks
        // come back unchanged.
        Open("2c", "3d", "4c", "5d", "Ah", "Kd", "Qc", "Js", "Th");
        table.Join("u", "me", false, 1);
        table.Sit("u", 0, 1000);
        Run();
        Assert.True(table.Bet("u", "A", 0));
        Run();
        Assert.Equal(new[] { "bot:1000", "u:1000" }, Pot(0));
        Assert.Equal(new[] { "u:1000", "bot:1000" }, StacksAfterShowdown());
    }
}

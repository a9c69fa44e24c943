/*
 * Covers the menu's social screens against a live server: the friends list in pages, coin gifts
 * and joining a friend's table, gifts and friend requests in the mailbox, missions, leaderboards,
 * and profiles with tags and comments. Read runs a query on the server under Server.Sync. Menu
 * seeds the server under the lock, waits for u1's lobby and opens the menu. AddPlayer adds a user
 * copied from u2's record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Server;
using Xunit;

public class SocialTests
{
    static T Read<T>(Game g, Func<GameServer, T> read) { lock (g.Server.Sync) return read(g.Server); }

    // u1 in the lobby with the menu open.
    static Game Menu(Action<GameServer> seed = null)
    {
        var g = new Game(loggedInAs: "u1");
        if (seed != null) lock (g.Server.Sync) seed(g.Server);
        g.WaitForLobby("u1");
        g.Player.Click("objBtnMenu");
        return g;
    }

    static void AddPlayer(GameServer s, string id)
    {
        // DeepClone keeps the copy from sharing any JSON tokens with u2's record; accessId and
        // nickName are both set to the id.
        var u = (JObject)s.User("u2").DeepClone();
        u["accessId"] = u["nickName"] = id;
        s.Users.Add(u);
    }

    [Fact]
    public void FriendsByPagesGetCoinsOnceAndTheirTableIsJoined()
    {
        using Game g = Menu(s =>
        {
            // Seven friends fill two pages, with p7, the one seated at c1, on the second.
            for (int i = 1; i <= 7; i++)
            {
                AddPlayer(s, "p" + i);
                s.Befriend("u1", "p" + i);
            }
            s.JoinTable(s.User("p7"), s.TableOf("c1"));
        });
        Player p = g.Player;
        p.Click("objBtnFriends");
        p.Shows("labelPageCnt: 1/2");
        p.Click("objBtnPageRight");
        p.Shows("ItemFriend(Clone)/labelLocation: c1");
        p.Click("ItemFriend(Clone)/objBtnSend");
        p.WaitFor(_ => p.Active("objBtnSend/objSendCheck"));
        // The pages are cut from the list as first fetched, so the button is back: the server refuses.
        p.Click("objBtnPageLeft");
        p.Click("objBtnPageRight");
        p.Click("ItemFriend(Clone)/objBtnSend");

        // Joining the friend's table makes c1 u1's only joined room.
        p.Click("ItemFriend(Clone)/objBtnJoin");
        p.WaitFor(s => s.Any(l => l.Contains("/UIGame(Clone)/")));
        Assert.Equal(new[] { "c1" }, Read(g, s => s.JoinedRooms("u1").ToArray()));
        // Sending gifts costs u1 nothing, and the refused second send leaves p7 with a single
        // 1,000-coin mail.
        Assert.Equal(100000, (int)g.User("u1")["coins"]);
        Assert.Equal(1000, Read(g, s => (int)s.Mail("p7").Single()["rewards"]["coins"]));
    }

    [Fact]
    public void GiftsAreCollectedAndFriendRequestsAnswered()
    {
        using Game g = Menu(s =>
        {
            AddPlayer(s, "p1");
            s.SendMail("u1", s.User("p1"), "friend", 0);
        });
        Player p = g.Player;
        p.Click("objBtnMessages");
        // Collecting the 2,000 gift and then all the others reaches 103,000 from 100,000, so the
        // rest were worth 1,000.
        p.Shows("labelCoins: 2,000");
        p.Click("ItemMessages(Clone)/objGroupGift/objBtnCollect");
        p.Shows("labelCoinEffect: +2,000");
        p.WaitFor(s => !Player.Has(s, "labelCoins: 2,000"));
        p.Click("objBtnCollectAll");
        p.Shows("labelCoin_InCashGame: 103,000");

        p.Click("objTabFriendRequests");
        p.Shows("tableFriendRequests/ItemMessages(Clone)/labelNickName: p1");
        // p1's request is declined on its own; accepting all then befriends u2 both ways and
        // empties u1's mailbox.
        p.Click("ItemMessages(Clone)/objGroupFriendReq/objBtnNo");
        p.WaitFor(s => !Player.Has(s, "labelNickName: p1"));
        p.Click("objBtnAcceptAll");
        p.WaitFor(_ => Read(g, s => s.Friends("u2").Count) == 1);
        Assert.Equal("u2", Read(g, s => (string)s.Friends("u1").Single()["accessId"]));
        Assert.Empty(Read(g, s => s.Mail("u1").ToList()));
    }

    [Fact]
    public void OnlyAFinishedMissionHasAReward()
    {
        using Game g = Menu();
        Player p = g.Player;
        p.Click("objBtnMissions");
        // The finished mission shows its 1,000 on the claim button, and the unfinished one shows
        // 5,000 only under its not-finished group.
        List<string> shown = p.Shows("objBtnMissionSuccess/labelMissionAmt2: 1,000");
        Assert.True(Player.Has(shown, "objMissionNotSuccess/labelMissionAmt1: 5,000") && !Player.Has(shown, "labelMissionAmt2: 5,000"));
        p.Click("ItemMission(Clone)/objBtnMissionSuccess");
        p.WaitFor(s => !Player.Has(s, "labelMissionAmt2: 1,000"));
        // 100,000 plus the 1,000 reward.
        Assert.Equal(101000, (int)g.User("u1")["coins"]);
    }

    [Fact]
    public void AnUnfinishedOrClaimedMissionPaysNothing()
    {
        // The server is built without being started and is called directly; both claims throw
        // ServerError and coins stay at 100,000.
        var server = new GameServer(0);
        JObject u1 = server.User("u1");
        Assert.Throws<ServerError>(() => server.ClaimMission(u1, "m2"));
        Assert.Throws<ServerError>(() => server.ClaimMission(u1, "m3"));
        Assert.Equal(100000, (int)u1["coins"]);
    }

    [Fact]
    public void LeaderboardsListTheDayAndTheWeekAndARowOpensItsProfile()
    {
        using Game g = Menu();
        Player p = g.Player;
        // The weekly tab tapped before the list arrives is built when tapped again.
        lock (g.Server.Sync)
        {
            p.Click("objBtnRankings");
            p.Click("objTabWeekly");
        }
        p.Shows("tableDaily/ItemLeaders(Clone)/labelScore: + 1,200");
        p.Click("objTabWeekly");
        p.Shows("tableWeekly/ItemLeaders(Clone)/objPrize/labelRankTitle: Text_2ndPrize");
        p.Click("tableWeekly/ItemLeaders(Clone)");
        p.Shows("UI_Popup_Profile[50](Clone)/labelCoins: 500");
    }

    [Fact]
    public void OwnProfileShowsTheStatsAndSavesTheNicknameOnClose()
    {
        using Game g = Menu();
        Player p = g.Player;
        p.Click("objBtnProfile");
        p.Shows("record_labelHandsCount: 120");
        // The tag group is hidden on one's own profile.
        Assert.False(p.Active("objGroupTag"));
        p.Click("objTabCareerMtt");
        p.Shows("career_labelWinningRate: 10%");
        p.Click("objTabCareer");
        p.Shows("career_labelWinningRate: 52%");
        // Bob's nickname is refused: the popup stays open, and the next close saves the next edit.
        foreach (string name in new[] { "Bob", "Alicia" })
        {
            p.Click("objBtnModifyNickName");
            p.Type(name);
            p.Click("UI_Popup_Profile[50](Clone)/objBtnClose");
        }
        p.WaitFor(_ => (string)g.User("u1")["nickName"] == "Alicia");
    }

    [Fact]
    public void AnotherPlayerIsAskedOnceTaggedAndCommented()
    {
        using Game g = Menu();
        Player p = g.Player;
        // The clone is taken under the lock, so the caller reads it after the lock is released.
        Func<JToken> tag = () => Read(g, s => s.Data("common")["taggedUsers"]["u1"][0].DeepClone());
        p.Click("objBtnRankings");
        p.Shows("tableDaily/ItemLeaders(Clone)/labelNickName: Bob");
        p.Click("tableDaily/ItemLeaders(Clone)");
        p.Shows("UI_Popup_Profile[50](Clone)/labelNickName: Bob");
        // The stored tag starts on the second mark; tapping the first sets color 1 and moves the
        // check, and tapping it again clears it to 0.
        Assert.True(p.Active("objTagCheckMarkList[1]"));
        p.Click("objBtnAddFriend");
        p.WaitFor(_ => p.Active("objAddFriendLoading"));
        p.Click("objTagBtnList[0]");
        p.WaitFor(_ => (int)tag()["color"] == 1);
        Assert.True(p.Active("objTagCheckMarkList[0]") && !p.Active("objTagCheckMarkList[1]"));
        p.Click("objTagBtnList[0]");
        p.WaitFor(_ => (int)tag()["color"] == 0);
        p.Click("objBtnComment");
        p.Type("bluffs");
        // The comment is stored as the tag's memo.
        p.WaitFor(_ => (string)tag()["memo"] == "bluffs");

        p.Click("UI_Popup_Profile[50](Clone)/objBtnClose");
        p.WaitFor(s => !Player.Has(s, "UI_Popup_Profile[50](Clone)"));
        p.Click("tableDaily/ItemLeaders(Clone)");
        // Reopening the profile shows the request as still pending, and u2 holds a single friend
        // mail, so the request went out once.
        p.WaitFor(_ => p.Active("objAddFriendLoading") && !p.Active("objBtnAddFriend"));
        Assert.Equal("friend", Read(g, s => (string)s.Mail("u2").Single()["type"]));
    }
}

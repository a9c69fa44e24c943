/*
 * Runs the store and settings screens against a live server: buying coins with gems, refusal when
 * gems are short, a gem pack left unpaid, tabs that hide the other tabs' rows, settings kept in
 * prefs.json across a restart, changing the password and its input checks, and exchanging a ticket
 * for a product. Lobby waits for u1's lobby and presses the given buttons in order. Prefs reads
 * the player's stored settings from its data dir.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

public class StoreTests
{
    static readonly string[] Toggles = { "objBtnSounds", "objBtnVibrate", "objBtnChat", "objBtnNotification" };

    static Player Lobby(Game g, params string[] buttons)
    {
        g.WaitForLobby("u1");
        foreach (string b in buttons) g.Player.Click(b);
        return g.Player;
    }

    static JObject Prefs(Player p) { return JObject.Parse(File.ReadAllText(Path.Combine(p.DataDir, "prefs.json"))); }

    [Fact]
    public void BuyCoinsWithGems()
    {
        using var g = new Game(loggedInAs: "u1");
        Player p = Lobby(g, "objBtnMenu", "objBtnStore");
        p.Click("coins_10000/objBtnBuy");
        p.Click("btnCommonOk");
        // 50 gems less 10 gives 40, and 100,000 coins plus 10,000 gives 110,000.
        p.WaitFor(s => s.Any(l => l.EndsWith("/labelGems: 40")));
        Assert.Equal("110,000", p.Label("labelCoins"));
    }

    [Fact]
    public void TooFewGemsAreRefusedAndAGemPackStaysUnpaid()
    {
        using var g = new Game(loggedInAs: "u1");
        lock (g.Server.Sync) g.Server.User("u1")["gems"] = 5;
        Player p = Lobby(g, "objBtnMenu", "objBtnStore", "coins_10000/objBtnBuy");
        Assert.Equal("Text_CommonPopup_NOTENOUGHCOINS_INSTORE", p.Label("labelCommonMessage"));
        p.Click("btnCommonOk");
        p.Click("objTabGems");
        p.Click("gems_100/objBtnBuy");
        // The unpaid pack is seen only in the server log; half a second more shows that neither
        // gems nor coins moved on either side.
        p.WaitFor(s => { lock (g.Server.Sync) return g.Server.Log.Contains("billing: gems_100 unpaid"); });
        p.Wait(0.5);
        Assert.Equal("5", p.Label("labelGems"));
        Assert.Equal("100,000", p.Label("labelCoins"));
        Assert.Equal(5, (int)g.User("u1")["gems"]);
    }

    [Fact]
    public void ATabHidesTheOtherTabsRows()
    {
        using var g = new Game(loggedInAs: "u1");
        Player p = Lobby(g, "objBtnMenu", "objBtnStore", "objTabGems");
        Assert.False(p.Active("coins_10000/objBtnBuy"));
    }

    [Fact]
    public void SettingsAreKeptAndTheNewPasswordLogsIn()
    {
        using var g = new Game(loggedInAs: "u1");
        Player p = Lobby(g, "objBtnMenu", "objBtnSettings");
        // Each toggle is flipped once, the language set to Simplified Chinese, and the
        // change-password page opened.
        foreach (string b in Toggles.Append("objBtnLanguage_SimplCn").Append("objBtnChangePassword")) p.Click(b);
        p.Enter("change_objBtnPassword", "newpw1");
        p.Enter("change_objBtnPasswordReEnter", "newpw1");
        p.Click("change_objBtnNext");
        p.WaitForShown("objPageSettings");
        p.Click("objBtnLogout");
        p.WaitForShown("objPageLogin");
        // After logging out, a new Player on the same data dir opens on the login page, not the
        // lobby.
        p.Dispose();

        using var again = new Player(g.Port, p.DataDir);
        again.WaitForShown("objPageLogin");
        Assert.Equal("1", (string)Prefs(again)["SETTING_LANGUAGE"]);
        again.Enter("login_objBtnMobileNumber", "13800000001");
        again.Enter("login_objBtnPassword", "newpw1");
        again.Click("login_objBtnAgreed");
        again.Click("login_objBtnLogin");
        again.WaitFor(s => s.Any(l => l.Contains("/UILobby(Clone)/")));
        again.Click("objBtnMenu");
        again.Click("objBtnSettings");
        // Each toggle, flipped once before the restart and once after, ends stored as "1".
        foreach (string t in Toggles) again.Click(t);
        JObject prefs = Prefs(again);
        Assert.All(new[] { "SOUNDS", "VIBRATE", "CHAT", "NOTIFICATION" }, k => Assert.Equal("1", (string)prefs["SETTING_" + k]));
    }

    [Fact]
    public void APasswordMismatchOrWrongLengthIsShown()
    {
        using var g = new Game(loggedInAs: "u1");
        Player p = Lobby(g, "objBtnMenu", "objBtnSettings", "objBtnChangePassword");
        foreach (var (passwd, re, key) in new[] { ("newpw1", "newpw2", "PasswdNotSame"), ("newp1", "newp1", "PasswdLength") })
        {
            p.Enter("change_objBtnPassword", passwd);
            p.Enter("change_objBtnPasswordReEnter", re);
            p.Click("change_objBtnNext");
            Assert.Equal("Text_Exception_" + key, p.Label("change_labelCurrentState"));
        }
        // Neither bad input changed the stored password.
        Assert.Equal("secret1", (string)g.User("u1")["password"]);
    }

    [Fact]
    public void ExchangeASuperTicketSeeItInTheHistoryThenNextStaysDisabled()
    {
        using var g = new Game(loggedInAs: "u1");
        // The country list's newest row is the last: Vietnam.
        Player p = Lobby(g, "objBtnTicketExchange", "productList_BtnAgreed", "productList_BtnNext", "input_BtnCountry", "country_grid/ItemCountryCode(Clone)");
        p.Enter("input_BtnName", "Alice Doe");
        p.Enter("input_BtnMobileNum", "0138 0000 0001");
        p.Enter("input_BtnAddress", "1 Main St");
        p.Click("input_BtnExchange");
        p.WaitForShown("result2_LabelSerialNum");
        // The serial shown after the exchange must appear in the history as its remarks.
        string code = p.Label("result2_LabelSerialNum");
        p.Click("result2_Btn_Ok");
        p.Click("productList_btnExchangeHistory");
        p.WaitFor(s => s.Any(l => l.EndsWith("/labelRemarks: " + code)));
        JObject entry;
        lock (g.Server.Sync) entry = (JObject)g.Server.Data("exchange")["history"]["u1"][0];
        // The leading 0 and the spaces are dropped behind the picked country's +84 prefix, and the
        // second ticket kind is spent down to 0.
        Assert.Equal("+8413800000001", (string)entry["phoneNumber"]);
        Assert.Equal(0, (int)g.User("u1")["tickets"][1]["amt"]);

        p.Click("exchangeHistory_BtnBack");
        // Back on the product list the Next button stays inactive, so a raw click finds nothing to
        // press.
        Assert.Contains("nothing active at productList_BtnNext", p.Send("click productList_BtnNext"));
    }
}

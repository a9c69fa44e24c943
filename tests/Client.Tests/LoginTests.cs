/*
 * Walks the login flows against a live server: phone login with the terms and password checks,
 * guest login and its automatic login on the next start, a stored-token login the server fails,
 * registering and resetting a password through an SMS code, picking a country and a language, and
 * input checks that stop a request before it is sent. Page waits for the starting page and presses
 * one of its buttons. EnterSmsCode takes the code from the server log while holding Server.Sync.
 * Each test makes its own Game and disposes it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

public class LoginTests
{
    static Player Page(Game g, string startingButton)
    {
        g.Player.WaitForShown("objPageStarting");
        g.Player.Click(startingButton);
        return g.Player;
    }

    /// <summary>
    /// A null passwdRe skips the re-enter field, which the login page lacks.
    /// </summary>
    static void NumberAndPasswords(Player p, string page, string number, string passwd, string passwdRe)
    {
        p.Enter(page + "_objBtnMobileNumber", number);
        p.Enter(page + "_objBtnPassword", passwd);
        if (passwdRe != null) p.Enter(page + "_objBtnPasswordReEnter", passwdRe);
    }

    // Waits for the verify page, then enters the code the server printed.
    static void EnterSmsCode(Game g)
    {
        g.Player.WaitForShown("objPageVerify");
        string line;
        // The last matching line is used, so after a wrong code the newest code is entered; the
        // regex takes the first run of digits.
        lock (g.Server.Sync) line = g.Server.Log.Last(l => l.StartsWith("SMS code"));
        g.Player.Enter("verify_objBtnCode", Regex.Match(line, @"\d+").Value);
        g.Player.Click("verify_objBtnSubmit");
    }

    [Fact]
    public void PhoneLoginNeedsTheTermsAndTheRightPassword()
    {
        using var g = new Game();
        Player p = Page(g, "starting_objBtnLogin");
        NumberAndPasswords(p, "login", "13800000001", "wrong1", null);
        p.Click("login_objBtnLogin");
        // The terms are checked before the password, so the wrong password is reported only after
        // agreeing.
        p.Shows("/login_labelCurrentState: Text_Exception_Agreed");
        p.Click("login_objBtnAgreed");
        p.Click("login_objBtnLogin");
        p.Shows("/login_labelCurrentState: Text_Exception_WrongNumberOrPasswd");
        p.Enter("login_objBtnPassword", "secret1");
        p.Click("login_objBtnLogin");
        g.WaitForLobby("u1");
    }

    [Fact]
    public void GuestLoginReachesTheLobbyAndTheNextStartLogsInAgain()
    {
        using var g = new Game();
        Page(g, "starting_objBtnLogin").Click("login_objBtnGuest");
        g.Player.WaitFor(s => s.Exists(l => l.Contains("/UILobby(Clone)/")));
        string guest;
        // The newest user record is the guest this login created.
        lock (g.Server.Sync) guest = (string)g.Server.Users.Last["accessId"];
        Assert.NotEmpty(g.Server.SessionsOf(guest));
        g.Player.Dispose();
        // A new Player on the same data dir reaches the lobby with no clicks, from what the first
        // run stored.
        using var again = new Player(g.Port, g.Player.DataDir);
        g.WaitForLobby(guest, again);
    }

    [Fact]
    public void AStoredTokenLoginThatTheServerFailsOpensTheLoginPage()
    {
        using var g = new Game(loggedInAs: "u1");
        // An account record the server can't read fails the login with 500.
        lock (g.Server.Sync) g.Server.User("u1")["proCardExpiry"] = "unreadable";
        g.Player.WaitForShown("UILogin(Clone)/objPageLogin");
    }

    [Fact]
    public void RegisterWithSmsCodeThenProfile()
    {
        using var g = new Game();
        Player p = Page(g, "starting_objBtnRegister");
        NumberAndPasswords(p, "register", "139 0000 0003", "pass12", "pass12");
        p.Click("register_objBtnNext");
        p.WaitForShown("objPageVerify");
        // A wrong code is refused first, then the real one is entered.
        p.Enter("verify_objBtnCode", "000000");
        p.Click("verify_objBtnSubmit");
        p.Shows("/verify_labelCurrentState: Text_Exception_VerifCodeNotMatched");
        EnterSmsCode(g);
        p.WaitForShown("objPageProfile");
        p.Enter("profile_objBtnUserName", "Dave");
        p.Click("profile_objBtnSave");
        JObject user;
        // The spaced number is stored with its spaces removed, behind the +86 prefix.
        lock (g.Server.Sync) user = g.Server.Users.Cast<JObject>().Single(u => (string)u["mobile"] == "+8613900000003");
        g.WaitForLobby((string)user["accessId"]);
        Assert.Equal("Dave", (string)g.User((string)user["accessId"])["nickName"]);
    }

    [Fact]
    public void ResetPasswordThenLogInWithTheNewOne()
    {
        using var g = new Game();
        Player p = Page(g, "starting_objBtnLogin");
        p.Click("login_objBtnresetpassword");
        NumberAndPasswords(p, "reset", "13800000002", "newpw2", "newpw2");
        p.Click("reset_objBtnNext");
        EnterSmsCode(g);
        p.WaitForShown("objPageLogin");
        NumberAndPasswords(p, "login", "13800000002", "newpw2", null);
        p.Click("login_objBtnAgreed");
        p.Click("login_objBtnLogin");
        g.WaitForLobby("u2");
    }

    [Fact]
    public void CountryCodeAndLanguageFollowThePick()
    {
        using var g = new Game();
        Player p = Page(g, "starting_objBtnRegister");
        p.Click("register_objBtnCountry");
        p.Click("country_grid/KR");
        Assert.Equal("KR +82", p.Label("register_labelCountryCode"));
        NumberAndPasswords(p, "register", "1012345678", "pass12", "pass12");
        p.Click("register_objBtnNext");
        p.WaitForShown("objPageVerify");
        lock (g.Server.Sync) Assert.Contains(g.Server.Log, l => l.EndsWith("sent to +821012345678"));

        string prefs = Path.Combine(p.DataDir, "prefs.json");
        p.Click("verify_objBtnCancel");
        p.Click("login_objBtnChineseLanguage");
        // Chinese is stored as "1" and English as "0" under SETTING_LANGUAGE.
        Assert.Equal("1", (string)JObject.Parse(File.ReadAllText(prefs))["SETTING_LANGUAGE"]);
        p.Click("login_objBtnEnglish");
        Assert.Equal("0", (string)JObject.Parse(File.ReadAllText(prefs))["SETTING_LANGUAGE"]);
    }

    [Fact]
    public void InputChecksStopBadNumbersAndPasswords()
    {
        using var g = new Game();
        Player p = Page(g, "starting_objBtnLogin");
        p.Enter("login_objBtnPassword", "secret1");
        p.Click("login_objBtnLogin");
        // A password alone fails with an invalid number.
        Assert.Equal("Text_Exception_InvalidMobileNumber", p.Label("login_labelCurrentState"));

        p.Click("login_objBtnRegister");
        p.Enter("register_objBtnMobileNumber", "13900000009");
        // The cases are a mismatch, a 5-character password and a 13-character one; both lengths
        // are refused.
        foreach (var (passwd, re, key) in new[] { ("pass12", "pass13", "PasswdNotSame"), ("pass1", "pass1", "PasswdLength"), ("pass12345678x", "pass12345678x", "PasswdLength") })
        {
            p.Enter("register_objBtnPassword", passwd);
            p.Enter("register_objBtnPasswordReEnter", re);
            p.Click("register_objBtnNext");
            Assert.Equal("Text_Exception_" + key, p.Label("register_labelCurrentState"));
        }
        // No SMS code was logged, so none of the bad inputs reached the server.
        lock (g.Server.Sync) Assert.DoesNotContain(g.Server.Log, l => l.StartsWith("SMS code"));
    }
}

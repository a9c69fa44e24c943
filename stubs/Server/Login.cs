// Stands in for the game server's login routes (ConnectionModel): phone and token login, guest and
// new accounts after an SMS code check (the code is printed, not sent), password reset, profile save.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class GameServer
    {
        class Sms { public string Phone, Code; public DateTime Expires; public bool Verified; }

        readonly Dictionary<Session, Sms> sms = new Dictionary<Session, Sms>();
        readonly Random random = new Random();

        object LogIn(Session s, JObject user)
        {
            s.AccessId = (string)user["accessId"];
            var reply = (JObject)user.DeepClone();
            reply.Remove("password");
            return ProCardTime(reply);
        }

        JObject NewUser(string mobile, string password, string nickName)
        {
            Func<string[], JObject> zero = names => new JObject(names.Select(n => new JProperty(n, 0)));
            string[] hard = { "winningRate", "vpip", "pfr", "wtsd", "wdsd", "threeBet", "contiBet" };
            JObject normal = zero(new[] { "handsCount", "avgEarn", "biggestEarn", "flopSeen", "tournamentWins", "tournamentEarnCnt" });
            normal["bestHand"] = new JArray();
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            var user = new JObject
            {
                ["accessId"] = "u" + Guid.NewGuid().ToString("N").Substring(0, 8), ["accessToken"] = Guid.NewGuid().ToString("N"),
                ["mobile"] = mobile, ["password"] = password, ["nickName"] = nickName, ["usePhoto"] = false,
                ["coins"] = 10000, ["gems"] = 0, ["level"] = 1, ["regDate"] = now, ["loginDate"] = now, ["proCardRemainedTime"] = 0,
                ["tickets"] = new JArray(),
                ["userStat"] = new JObject { ["normal"] = normal, ["cash"] = zero(hard), ["sng"] = zero(hard), ["mtt"] = zero(hard) },
            };
            Users.Add(user);
            return user;
        }

        /// <summary>The session's SMS after checking the code: 201 when none is pending or it expired, 202 when it differs.</summary>
        Sms CheckCode(Session s, string code)
        {
            Sms m;
            if (!sms.TryGetValue(s, out m) || m.Expires < DateTime.UtcNow) throw new ServerError("201");
            if (m.Code != code) throw new ServerError("202");
            return m;
        }

        // The SMS routes' callers read "result" on failure as well.
        static object Result(Action route)
        {
            try { route(); }
            catch (ServerError e) { return new JObject { ["result"] = false, ["errorCode"] = e.Message }; }
            return new JObject { ["result"] = true };
        }

        [Route("connector.loginHandler.onLoginByPhone")]
        object OnLoginByPhone(Session s, JObject body)
        {
            string phone = (string)body["phoneNumber"], password = (string)body["password"];
            JObject user = Users.Cast<JObject>().FirstOrDefault(u => password != "" && (string)u["mobile"] == phone && (string)u["password"] == password);
            return LogIn(s, user ?? throw new ServerError("207"));
        }

        [Route("connector.loginHandler.onLogin")]
        object OnLogin(Session s, JObject body)
        {
            JObject user = User((string)body["accessId"]);
            if (user == null || (string)user["accessToken"] != (string)body["accessToken"]) throw new ServerError("002");
            return LogIn(s, user);
        }

        [Route("connector.loginHandler.onCreateGuest")]
        object OnCreateGuest(Session s, JObject body)
        {
            return LogIn(s, NewUser("", "", "Guest" + random.Next(10000, 100000)));
        }

        [Route("connector.loginHandler.onReqVerificationSms")]
        object OnReqVerificationSms(Session s, JObject body)
        {
            return Result(() =>
            {
                string phone = (string)body["phoneNumber"];
                if (!Regex.IsMatch(phone ?? "", @"^\+[1-9]\d{6,14}$")) throw new ServerError("203");
                sms[s] = new Sms { Phone = phone, Code = random.Next(100000, 1000000).ToString(), Expires = DateTime.UtcNow.AddSeconds(90) };
                Print("SMS code " + sms[s].Code + " sent to " + phone);
            });
        }

        [Route("connector.loginHandler.onVerificationSms")]
        object OnVerificationSms(Session s, JObject body)
        {
            return Result(() => CheckCode(s, (string)body["verificationCode"]).Verified = true);
        }

        [Route("connector.loginHandler.onCreateAccount")]
        object OnCreateAccount(Session s, JObject body)
        {
            Sms m;
            if (!sms.TryGetValue(s, out m) || !m.Verified) throw new ServerError("201");
            if (Users.Any(u => (string)u["mobile"] == m.Phone)) throw new ServerError("206");
            sms.Remove(s);
            JObject user = NewUser(m.Phone, (string)body["password"], (string)body["nickName"]);
            user["gender"] = body["gender"];
            return LogIn(s, user);
        }

        [Route("connector.userHandler.onResetPassword")]
        object OnResetPassword(Session s, JObject body)
        {
            return Result(() =>
            {
                Sms m = CheckCode(s, (string)body["verificationCode"]);
                JObject user = Users.Cast<JObject>().FirstOrDefault(u => (string)u["mobile"] == m.Phone && m.Phone == (string)body["phoneNumber"]);
                (user ?? throw new ServerError("207"))["password"] = body["password"];
                sms.Remove(s);
            });
        }

        /// <summary>A nickname that another player has is refused (result false), and nothing is saved.</summary>
        [Route("connector.userHandler.onUpdateUserInfo")]
        object OnUpdateUserInfo(Session s, JObject body)
        {
            JObject user = Me(s);
            if (Users.Any(u => u != user && body.ContainsKey("nickName") && (string)u["nickName"] == (string)body["nickName"]))
                return new JObject { ["result"] = false };
            if (body.ContainsKey("img")) user["usePhoto"] = body["img"].Type == JTokenType.String;
            foreach (string key in new[] { "nickName", "gender" })
                if (body.ContainsKey(key)) user[key] = body[key];
            return new JObject { ["result"] = true };
        }
    }
}

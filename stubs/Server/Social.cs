// Stands in for the game server's social routes (connector.userHandler): friends (Data/friends.json: each
// user's friends and whether coins may still be sent to each, and how many coins a gift holds), gifts and
// friend requests through the mail, mission rewards, the leaderboards (Data/leaders.json) and the
// players' tags (common info's taggedUsers).
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class GameServer
    {
        int mailCount;

        static JArray ListOf(JToken all, string accessId)
        {
            return (JArray)(all[accessId] ??= new JArray());
        }

        /// <summary>The user's friends: {accessId, canSendCoin}.</summary>
        public JArray Friends(string accessId) { return ListOf(Data("friends")["friends"], accessId); }

        public JArray Mail(string accessId) { return ListOf(Data("mail"), accessId); }

        JToken Friend(string accessId, string friendId)
        {
            return Friends(accessId).FirstOrDefault(f => (string)f["accessId"] == friendId);
        }

        public void Befriend(string a, string b)
        {
            if (Friend(a, b) != null) return;
            Friends(a).Add(new JObject { ["accessId"] = b, ["canSendCoin"] = true });
            Friends(b).Add(new JObject { ["accessId"] = a, ["canSendCoin"] = true });
        }

        public void SendMail(string to, JObject from, string type, ulong coins)
        {
            Mail(to).Add(new JObject
            {
                ["mailId"] = "sent" + ++mailCount, ["type"] = type, ["category"] = 1, ["rewards"] = new JObject { ["coins"] = coins },
                ["userInfo"] = new JObject { ["accessId"] = from["accessId"], ["usePhoto"] = from["usePhoto"], ["nickName"] = from["nickName"], ["msg"] = "" },
            });
        }

        bool Requested(string from, string to)
        {
            return Mail(to).Any(m => (string)m["type"] == "friend" && (string)m["userInfo"]["accessId"] == from);
        }

        /// <summary>Off when not connected, else the table last joined, else the lobby.</summary>
        string Location(string accessId)
        {
            return JoinedRooms(accessId).LastOrDefault() ?? (SessionsOf(accessId).Any() ? "lobby" : "off");
        }

        [Route("connector.userHandler.onGetFriendList")]
        object OnGetFriendList(Session s, JObject body)
        {
            return Friends(MyId(s)).Select(f =>
            {
                JObject u = User((string)f["accessId"]);
                return new JObject { ["accessId"] = u["accessId"], ["usePhoto"] = u["usePhoto"], ["nickName"] = u["nickName"],
                    ["location"] = Location((string)u["accessId"]), ["canSendCoin"] = f["canSendCoin"] };
            }).ToArray();
        }

        /// <summary>Once a day per friend: the coins reach the friend as a gift in the mail, at no cost to the sender.</summary>
        public void SendCoin(JObject me, string friendId)
        {
            JToken friend = Friend((string)me["accessId"], friendId);
            ulong coins = (ulong)Data("friends")["giftCoins"];
            if (friend == null || !(bool)friend["canSendCoin"]) throw new ServerError("400");
            friend["canSendCoin"] = false;
            SendMail(friendId, me, "coin", coins);
        }

        [Route("connector.userHandler.onSendCoinToFriend")]
        object OnSendCoinToFriend(Session s, JObject body)
        {
            SendCoin(Me(s), (string)body["friendId"]);
            return Answer(true);
        }

        [Route("connector.userHandler.onReqFriend")]
        object OnReqFriend(Session s, JObject body)
        {
            string me = MyId(s), to = (string)body["friendId"];
            if (User(to) == null || to == me || Friend(me, to) != null || Requested(me, to)) throw new ServerError("400");
            SendMail(to, Me(s), "friend", 0);
            return Answer(true);
        }

        /// <summary>Taken: a gift's coins are credited, a friend request makes both friends; declined: only removed.</summary>
        void ReceiveMail(JObject me, JToken mail, bool take)
        {
            mail.Remove();
            if (!take) return;
            if ((string)mail["type"] == "coin") me["coins"] = (ulong)me["coins"] + (ulong)mail["rewards"]["coins"];
            if ((string)mail["type"] == "friend") Befriend((string)me["accessId"], (string)mail["userInfo"]["accessId"]);
        }

        [Route("connector.userHandler.onRcvMail")]
        object OnRcvMail(Session s, JObject body)
        {
            JObject me = Me(s);
            JToken mail = Mail(MyId(s)).FirstOrDefault(m => (string)m["mailId"] == (string)body["mailId"]) ?? throw new ServerError("400");
            ReceiveMail(me, mail, (bool)body["isRcv"]);
            return Answer(true);
        }

        [Route("connector.userHandler.onRcvAllMail")]
        object OnRcvAllMail(Session s, JObject body)
        {
            JObject me = Me(s);
            foreach (JToken mail in Mail(MyId(s)).Where(m => (string)m["type"] == (string)body["type"]).ToList()) ReceiveMail(me, mail, true);
            return Answer(true);
        }

        /// <summary>Only a finished mission whose reward is not taken yet pays its coins.</summary>
        public void ClaimMission(JObject me, string name)
        {
            JToken m = ListOf(Data("missions"), (string)me["accessId"]).FirstOrDefault(x => (string)x["name"] == name);
            if (m == null || (bool)m["isRcv"] || (int)m["min"] < (int)m["max"]) throw new ServerError("400");
            m["isRcv"] = true;
            me["coins"] = (ulong)me["coins"] + (ulong)m["coins"];
        }

        [Route("connector.userHandler.onReqMissionReward")]
        object OnReqMissionReward(Session s, JObject body)
        {
            ClaimMission(Me(s), (string)body["name"]);
            return Answer(true);
        }

        [Route("connector.userHandler.onGetLeaderList")]
        object OnGetLeaderList(Session s, JObject body)
        {
            Me(s);
            return Data("leaders");
        }

        /// <summary>The user's tag of that player, made when missing.</summary>
        JToken Tag(Session s, JObject body)
        {
            JArray tags = ListOf(Data("common")["taggedUsers"], MyId(s));
            string id = (string)body["friendId"];
            if (User(id) == null) throw new ServerError("400");
            JToken tag = tags.FirstOrDefault(t => (string)t["accessId"] == id);
            if (tag == null) tags.Add(tag = new JObject { ["accessId"] = id, ["color"] = 0, ["memo"] = "" });
            return tag;
        }

        [Route("connector.userHandler.onSetTagColor")]
        object OnSetTagColor(Session s, JObject body)
        {
            Tag(s, body)["color"] = body["color"];
            return Answer(true);
        }

        [Route("connector.userHandler.onSetTagMemo")]
        object OnSetTagMemo(Session s, JObject body)
        {
            Tag(s, body)["memo"] = body["memo"];
            return Answer(true);
        }
    }
}

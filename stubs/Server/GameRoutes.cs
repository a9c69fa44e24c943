// Stands in for the game server's table routes (GameRoomModel: area.gameHandler and the connector's
// joined-room, exit-all and sit-out-all routes). A seat takes the room's buy-in from the account;
// leaving gives the stack back. Each user's joined rooms are kept in the order joined.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class GameServer
    {
        readonly Dictionary<string, List<string>> joined = new Dictionary<string, List<string>>();

        /// <summary>The rooms this user joined, oldest first.</summary>
        public List<string> JoinedRooms(string accessId)
        {
            List<string> list;
            if (!joined.TryGetValue(accessId, out list)) joined[accessId] = list = new List<string>();
            return list;
        }

        public void JoinTable(JObject user, Table table)
        {
            string id = (string)user["accessId"];
            if (!JoinedRooms(id).Contains(table.RoomId)) JoinedRooms(id).Add(table.RoomId);
            table.HandPlayed = MissionsPlayed;
            table.Join(id, (string)user["nickName"], (bool)user["usePhoto"], (int)user["level"]);
            SeatPlayer(id, table);
        }

        void LeaveTable(JObject user, Table table)
        {
            user["coins"] = (ulong)user["coins"] + Unseat((string)user["accessId"], table);
            JoinedRooms((string)user["accessId"]).Remove(table.RoomId);
        }

        Table TableOf(JObject body)
        {
            return TableOf((string)body["roomId"] ?? "") ?? throw new ServerError("404");
        }

        /// <summary>A hand played counts one towards each unfinished mission: "T" for each it finishes.</summary>
        string[] MissionsPlayed(string accessId)
        {
            return ListOf(Data("missions"), accessId).Select(m =>
            {
                if ((int)m["min"] >= (int)m["max"]) return "F";
                m["min"] = (int)m["min"] + 1;
                return (int)m["min"] == (int)m["max"] ? "T" : "F";
            }).ToArray();
        }

        static object Answer(bool result) { return new { result }; }

        string MyId(Session s) { return (string)Me(s)["accessId"]; }

        [Route("area.gameHandler.onJoinRoom")]
        object OnJoinRoom(Session s, JObject body)
        {
            JoinTable(Me(s), TableOf(body));
            return Answer(true);
        }

        [Route("area.gameHandler.onLeaveRoom")]
        object OnLeaveRoom(Session s, JObject body)
        {
            LeaveTable(Me(s), TableOf(body));
            return Answer(true);
        }

        [Route("area.gameHandler.onSit")]
        object OnSit(Session s, JObject body)
        {
            JObject me = Me(s);
            Table table = TableOf(body);
            if ((ulong)me["coins"] < table.BuyIn) throw new ServerError("601");
            bool sat = table.Sit(s.AccessId, (int)body["seatNum"], table.BuyIn);
            if (sat) me["coins"] = (ulong)me["coins"] - table.BuyIn;
            return Answer(sat);
        }

        [Route("area.gameHandler.onSitOut")]
        object OnSitOut(Session s, JObject body) { return Answer(TableOf(body).SitOut(MyId(s))); }

        [Route("area.gameHandler.onDealMeIn")]
        object OnDealMeIn(Session s, JObject body) { return Answer(TableOf(body).DealMeIn(MyId(s))); }

        [Route("area.gameHandler.onJoined")]
        object OnJoined(Session s, JObject body) { return Answer(TableOf(body).Joined(MyId(s))); }

        [Route("area.gameHandler.onGetRoomInfo")]
        object OnGetRoomInfo(Session s, JObject body)
        {
            Table table = TableOf(body);
            table.SendState(MyId(s));
            return table.RoomInfo(s.AccessId);
        }

        [Route("connector.roomHandler.onGetJoinedRoomList")]
        object OnGetJoinedRoomList(Session s, JObject body) { return JoinedRooms(MyId(s)).ToArray(); }

        [Route("area.gameHandler.onBetting")]
        object OnBetting(Session s, JObject body)
        {
            return Answer(TableOf(body).Bet(MyId(s), (string)body["cmd"], (ulong)body["amt"]));
        }

        [Route("area.gameHandler.onSetStraddle")]
        object OnSetStraddle(Session s, JObject body)
        {
            return Answer(TableOf(body).SetStraddle(MyId(s), (bool)body["isStraddle"]));
        }

        [Route("area.gameHandler.onChat")]
        object OnChat(Session s, JObject body)
        {
            TableOf(body).Chat(MyId(s), (string)body["chatType"], (string)body["msg"]);
            return Answer(true);
        }

        [Route("area.gameHandler.onSendGift")]
        object OnSendGift(Session s, JObject body)
        {
            JObject me = Me(s);
            Table table = TableOf(body);
            string dst = (string)body["dst"];
            JToken gift = Data("common")["giftList"].FirstOrDefault(g => (int)g["idx"] == (int)body["idx"]) ?? throw new ServerError("400");
            ulong price = (ulong)gift["price"] * (ulong)(dst == null ? table.SeatedCount : 1);
            if ((ulong)me["coins"] < price) throw new ServerError("601");
            me["coins"] = (ulong)me["coins"] - price;
            table.Gift(s.AccessId, dst, (int)gift["idx"]);
            return Answer(true);
        }

        [Route("connector.roomHandler.onExitAllTable")]
        object OnExitAllTable(Session s, JObject body)
        {
            JObject me = Me(s);
            foreach (string roomId in JoinedRooms(s.AccessId).ToList()) LeaveTable(me, TableOf(roomId));
            return Answer(true);
        }

        [Route("connector.roomHandler.onSittingOutAllTable")]
        object OnSittingOutAllTable(Session s, JObject body)
        {
            foreach (string roomId in JoinedRooms(MyId(s))) TableOf(roomId).SitOut(s.AccessId);
            return Answer(true);
        }
    }
}

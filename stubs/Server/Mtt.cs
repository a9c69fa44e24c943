// Stands in for the game server's tournament tables: a registered player is seated on joining with
// the stack the tournament keeps for them, buys chips by rebuy (paid as the buy-in) and add-on, may
// be moved to another table of the tournament (Trans), and is ranked live by stack; the admin's list
// names every table of the tournaments under way.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class GameServer
    {
        /// <summary>This user's entry in the tournament played at that room, or null.</summary>
        JObject MttPlayer(string accessId, string roomId, out JObject tournament)
        {
            tournament = Tournaments.Cast<JObject>().FirstOrDefault(t => (string)PlayerOf(t, accessId)?["roomId"] == roomId);
            return tournament == null ? null : PlayerOf(tournament, accessId);
        }

        void SeatPlayer(string accessId, Table table)
        {
            JObject p = MttPlayer(accessId, table.RoomId, out _);
            if (p != null && !(bool)p["isRetire"] && table.SeatOf(accessId) == null)
                table.Sit(accessId, Array.IndexOf(table.Seats, null), (ulong)p["buyInCoins"]);
        }

        /// <summary>Leaves the table; returns what goes back to the account: a tournament stack stays in the tournament.</summary>
        ulong Unseat(string accessId, Table table)
        {
            JObject p = table.SeatOf(accessId) == null ? null : MttPlayer(accessId, table.RoomId, out _);
            ulong coins = table.Leave(accessId);
            if (table.GameType != "mtt") return coins;
            if (p != null) p["buyInCoins"] = coins;
            return 0;
        }

        /// <summary>Moves a player to another table of their tournament (made on first use), in the same place of their list.</summary>
        public void Trans(string accessId, string from, string to)
        {
            Table old = TableOf(from), table = TableOf(to) ?? NewTable(to, old.Seats.Length, old.Sb, old.Bb, old.Ante, old.BuyIn);
            table.GameType = old.GameType;
            table.MatchType = old.MatchType;
            table.Level = old.Level;
            JObject user = User(accessId), p = MttPlayer(accessId, from, out _);
            int at = JoinedRooms(accessId).IndexOf(from);
            LeaveTable(user, old);
            p["roomId"] = to;
            JoinedRooms(accessId).Insert(at, to);
            JoinTable(user, table);
            foreach (Session s in SessionsOf(accessId)) Push(s, "onTrans", new { roomId = from, data = to });
        }

        /// <summary>Stacks as they stand at the tables; places by stack among the players still in, the retired after them.</summary>
        void Rank(JObject t)
        {
            foreach (JObject p in t["players"])
            {
                TableUser seat = TableOf((string)p["roomId"])?.SeatOf((string)p["accessId"]);
                if (seat != null) p["buyInCoins"] = seat.Coins;
            }
            var alive = t["players"].Where(p => !(bool)p["isRetire"]).OrderByDescending(p => (long)p["buyInCoins"]).ToList();
            for (int i = 0; i < alive.Count; i++) alive[i]["grade"] = i + 1;
            t["players"] = new JArray(alive.Concat(t["players"].Where(p => (bool)p["isRetire"]).OrderBy(p => (int)p["grade"])));
        }

        /// <summary>Paid as the buy-in (by ticket, method 0, or coins), at most the tournament's times; result: whether chips were bought.</summary>
        object BuyChips(Session s, JObject body, bool yes, string kind, string chips, int method)
        {
            Table table = TableOf(body);
            JObject t, p = MttPlayer(MyId(s), table.RoomId, out t);
            if (!yes || p == null || table.SeatOf(s.AccessId) == null || ((int?)p[kind] ?? 0) >= (int)t[kind + "Times"]) return Answer(false);
            BuyIn(Me(s), t, method, -1);
            p[kind] = ((int?)p[kind] ?? 0) + 1;
            table.AddCoins(s.AccessId, (ulong)Data("tournaments")["structure"]["matchType"][(int)t["matchType"]][chips]);
            return Answer(true);
        }

        [Route("area.gameHandler.onRebuy")]
        object OnRebuy(Session s, JObject body) { return BuyChips(s, body, (bool)body["isRebuy"], "rebuy", "rebuyCoins", (int)body["buyInMethod"]); }

        [Route("area.gameHandler.onAddOn")]
        object OnAddOn(Session s, JObject body) { return BuyChips(s, body, (bool)body["isAddOn"], "addOn", "addonCoins", 1); }

        [Route("connector.roomHandler.onGetActiveTournamentList")]
        object OnGetActiveTournamentList(Session s, JObject body)
        {
            return Tournaments.Where(t => RemainedTime((JObject)t) <= 0)
                .SelectMany(t => t["players"].Select(p => (string)p["roomId"]).Prepend((string)t["roomId"])).Where(r => r != "").Distinct().ToArray();
        }
    }
}

// Stands in for the game server's tournament tables: a registered player is seated on joining with
// the stack the tournament keeps for them, buys chips by rebuy (paid as the buy-in) and add-on, may
// be moved to another table of the tournament (Trans), and is ranked live by stack; the admin's list
// names every table of the tournaments under way. The console's pushes of a start, a blind level and a
// result change the tournament's state too.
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

        /// <summary>A table of the tournament at its first blind level.</summary>
        Table NewMttTable(JObject t, string roomId)
        {
            JToken match = Data("tournaments")["structure"]["matchType"][(int)t["matchType"]], stake = match["blindLevel"][0]["stake"];
            Table table = NewTable(roomId, 9, (int)stake["sb"], (int)stake["bb"], (int)stake["ante"], (ulong)match["startingCoins"]);
            table.GameType = "mtt";
            table.MatchType = (int)t["matchType"];
            table.Level = (int)t["level"];
            return table;
        }

        /// <summary>The console's start (onStartedTournament's alarms): each room, made a table if it isn't one,
        /// becomes its tournament's table, where its players are seated on joining; an alarm of no tournament
        /// is only pushed.</summary>
        void StartTournament(JToken alarms)
        {
            foreach (JObject a in alarms.Children<JObject>())
            {
                JObject t = Tournament(a);
                if (t == null) continue;
                if (TableOf((string)a["roomId"]) == null) NewMttTable(t, (string)a["roomId"]);
                t["roomId"] = a["roomId"];
                foreach (JObject p in t["players"]) p["roomId"] = a["roomId"];
            }
        }

        /// <summary>The console's onBlind: the table deals its next hands at the pushed stake.</summary>
        void SetBlind(JObject body)
        {
            Table table = TableOf(body);
            JToken stake = JObject.Parse((string)body["data"])["stake"];
            if (stake == null) return;
            table.Sb = (int)stake["sb"];
            table.Bb = (int)stake["bb"];
            table.Ante = (int)stake["ante"];
        }

        /// <summary>The console's onMttWinner: the player is out of the tournament at that place, and is paid the prize.</summary>
        void PayWinner(JObject body)
        {
            JObject win = JObject.Parse((string)body["data"]), p = MttPlayer((string)win["accessId"], (string)body["roomId"], out _);
            JObject user = User((string)win["accessId"]);
            p["isRetire"] = true;
            p["grade"] = (int)win["grade"] + 1;
            user["coins"] = (long)user["coins"] + (long)win["coins"];
            string ticket = (string)win["tickets"]?["ticketType"];
            if (ticket == null) return;
            JObject have = Ticket(user, ticket);
            have["amt"] = (long)have["amt"] + (long)win["tickets"]["amt"];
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

// Stands in for the game server's tournament routes (connector.tournamentHandler): Data/tournaments.json
// holds the structure (match types with their blinds, payouts) and the tournaments with their
// players; a tournament with a roomId plays at that one table of the dealer.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class GameServer
    {
        /// <summary>The tournaments; on first use each starts startsIn seconds from now, and one with a roomId gets its table.</summary>
        public JArray Tournaments
        {
            get
            {
                var list = (JArray)Data("tournaments")["list"];
                foreach (JObject t in list.Where(t => t["startingTime"] == null))
                {
                    t["startingTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + (long)t["startsIn"];
                    if ((string)t["roomId"] != "") NewMttTable(t, (string)t["roomId"]);
                }
                return list;
            }
        }

        JObject Tournament(JObject body)
        {
            return Tournaments.Cast<JObject>().FirstOrDefault(t => (string)t["tidx"] == (string)body["tidx"]);
        }

        static JObject PlayerOf(JObject t, string accessId)
        {
            return t["players"].Cast<JObject>().FirstOrDefault(p => (string)p["accessId"] == accessId);
        }

        /// <summary>Seconds to the start; negative once started.</summary>
        static int RemainedTime(JObject t)
        {
            return (int)((long)t["startingTime"] - DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        }

        /// <summary>Takes (sign -1) or gives back (+1) the buy-in by ticket (method 0) or coins (1); 601 when short.</summary>
        static void BuyIn(JObject user, JObject t, int method, int sign)
        {
            JToken owner = method == 0 ? user["tickets"].FirstOrDefault(k => (string)k["ticketType"] == (string)t["buyInTicket"]) : user;
            string key = method == 0 ? "amt" : "coins";
            long price = (long)t[method == 0 ? "buyInTicketQuantity" : "buyInCoins"];
            if (price == 0 || owner == null || sign < 0 && (long)owner[key] < price) throw new ServerError("601");
            owner[key] = (long)owner[key] + sign * price;
        }

        [Route("connector.tournamentHandler.onGetTournamentStructure")]
        object OnGetTournamentStructure(Session s, JObject body)
        {
            return Tournaments.Root["structure"];
        }

        /// <summary>The tournaments as this user sees them; with a roomId, the one played there (its own room or a room of one of its players), named by that room.</summary>
        [Route("connector.tournamentHandler.onGetTournamentList")]
        object OnGetTournamentList(Session s, JObject body)
        {
            string accessId = (string)Me(s)["accessId"], roomId = (string)body["roomId"];
            return Tournaments.Cast<JObject>().Where(t => roomId == null || (string)t["roomId"] == roomId || t["players"].Any(p => (string)p["roomId"] == roomId)).Select(t =>
            {
                var info = (JObject)t.DeepClone();
                info.Remove("players");
                if (roomId != null) info["roomId"] = roomId;
                JObject p = PlayerOf(t, accessId);
                info["remainedTime"] = RemainedTime(t);
                info["registeredUserCnt"] = t["players"].Count();
                info["myStatus"] = p == null ? 0 : (bool)p["isRetire"] ? 3 : RemainedTime(t) > 0 ? 1 : 2;
                return info;
            }).ToArray();
        }

        [Route("connector.tournamentHandler.onGetTournamentData")]
        object OnGetTournamentData(Session s, JObject body)
        {
            JObject t = Tournament(body);
            if (t == null) return new { isDeleted = true };
            Rank(t);
            JObject me = PlayerOf(t, (string)Me(s)["accessId"]);
            var stillIn = t["players"].Where(p => !(bool)p["isRetire"]).ToList();
            var alive = stillIn.Select(p => (long)p["buyInCoins"]).DefaultIfEmpty().ToList();
            bool started = RemainedTime(t) <= 0;
            return new
            {
                aliveUserCnt = stillIn.Count, totalRegUserCnt = t["players"].Count(),
                grade = me == null ? 0 : (int)me["grade"], buyInCoins = me == null ? 0 : (long)me["buyInCoins"],
                tableCnt = started ? stillIn.Select(p => (string)p["roomId"]).Distinct().Count() : 0, players = t["players"],
                largest = alive.Max(), average = (long)alive.Average(), smallest = alive.Min(),
                isEnd = started && alive.Count(c => c > 0) < 2, isDeleted = false,
            };
        }

        /// <summary>Registration, open until late registration ends; the buy-in is taken from the user.</summary>
        [Route("connector.tournamentHandler.onRegisterTournament")]
        object OnRegisterTournament(Session s, JObject body)
        {
            JObject me = Me(s), t = Tournament(body) ?? throw new ServerError("400");
            if (PlayerOf(t, (string)me["accessId"]) != null || RemainedTime(t) <= -60 * (int)t["lateRegisterExpire"])
                throw new ServerError("400");
            BuyIn(me, t, (int)body["buyInMethod"], -1);
            ((JArray)t["players"]).Add(new JObject
            {
                ["accessId"] = me["accessId"], ["nickName"] = me["nickName"], ["grade"] = 0, ["isRetire"] = false, ["roomId"] = t["roomId"],
                ["buyInCoins"] = Data("tournaments")["structure"]["matchType"][(int)t["matchType"]]["startingCoins"], ["buyInMethod"] = body["buyInMethod"],
            });
            return new { result = true };
        }

        /// <summary>Unregistration before the start; the buy-in is given back as it was paid.</summary>
        [Route("connector.tournamentHandler.onUnRegisterTournament")]
        object OnUnRegisterTournament(Session s, JObject body)
        {
            JObject me = Me(s), t = Tournament(body) ?? throw new ServerError("400"), p = PlayerOf(t, (string)me["accessId"]);
            if (p == null || RemainedTime(t) <= 0) throw new ServerError("400");
            BuyIn(me, t, (int)p["buyInMethod"], 1);
            p.Remove();
            return new { result = true };
        }
    }
}

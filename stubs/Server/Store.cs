// Stands in for the game server's store routes (connector.storeHandler) and for the app store's billing:
// coins, packages and the pro card are bought with gems at the common info's storeInfo prices; a gem pack
// costs real money, and the billing stand-in answers it unpaid. Super tickets buy the storeInfo's
// superTicketProducts; Data/exchange.json holds the serial code prefix of those that have one and each
// user's exchanges. Also the account's password change and logout.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class GameServer
    {
        static JObject Ticket(JObject user, string type)
        {
            var tickets = (JArray)user["tickets"];
            var t = tickets.Cast<JObject>().FirstOrDefault(k => (string)k["ticketType"] == type);
            if (t == null) tickets.Add(t = new JObject { ["ticketType"] = type, ["amt"] = 0 });
            return t;
        }

        static void Give(JObject user, JToken product, string coinsKey)
        {
            user["coins"] = (long)user["coins"] + (long)(product[coinsKey] ?? 0);
            foreach (JToken t in product["tickets"] ?? new JArray())
            {
                JObject have = Ticket(user, (string)t["ticketType"]);
                have["amt"] = (long)have["amt"] + (long)t["amt"];
            }
        }

        /// <summary>Sets the account's proCardRemainedTime: the seconds left to the pro card's expiry (proCardExpiry, unix seconds).</summary>
        static JObject ProCardTime(JObject user)
        {
            user["proCardRemainedTime"] = Math.Max(0, (long)(user["proCardExpiry"] ?? 0) - DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            return user;
        }

        JArray History(JObject user)
        {
            var all = (JObject)Data("exchange")["history"];
            return (JArray)(all[(string)user["accessId"]] ??= new JArray());
        }

        /// <summary>400: no such product; 601: too few gems. A "gems" purchase is left unpaid.</summary>
        [Route("connector.storeHandler.onPurchaseItems")]
        object OnPurchaseItems(Session s, JObject body)
        {
            JObject me = Me(s);
            string category = (string)body["category"];
            JToken product = (Data("common")["storeInfo"][category] as JArray)?.FirstOrDefault(p => (string)p["productId"] == (string)body["productId"])
                ?? throw new ServerError("400");
            if (category == "gems")
            {
                Print("billing: " + product["productId"] + " unpaid");
                return new JObject { ["result"] = false };
            }
            if ((long)me["gems"] < (long)product["priceGems"]) throw new ServerError("601");
            me["gems"] = (long)me["gems"] - (long)product["priceGems"];
            if (category == "special")
            {
                me["proCardExpiry"] = DateTimeOffset.UtcNow.AddDays(30).ToUnixTimeSeconds();
                Give(me, product, "dailyCoins");
            }
            else Give(me, product, "coins");
            return new JObject { ["result"] = true };
        }

        [Route("connector.userHandler.onChangePassword")]
        object OnChangePassword(Session s, JObject body)
        {
            return Result(() => Me(s)["password"] = body["password"]);
        }

        [Route("connector.loginHandler.onLogout")]
        object OnLogout(Session s, JObject body)
        {
            return Result(() =>
            {
                Me(s);
                s.AccessId = null;
            });
        }

        /// <summary>Too few super tickets: result false, which the client shows as a failed exchange.</summary>
        [Route("connector.storeHandler.onExchangeProduct")]
        object OnExchangeProduct(Session s, JObject body)
        {
            JObject me = Me(s);
            string id = (string)body["productId"];
            JToken product = Data("common")["storeInfo"]["superTicketProduct"].FirstOrDefault(p => (string)p["productId"] == id)
                ?? throw new ServerError("400");
            JObject super = Ticket(me, "S");
            if ((long)super["amt"] < (long)product["superTickets"]) return new JObject { ["result"] = false, ["code"] = "" };
            super["amt"] = (long)super["amt"] - (long)product["superTickets"];
            string prefix = (string)Data("exchange")["serials"][id];
            string code = prefix == null ? null : prefix + random.Next(10000000, 100000000);
            History(me).Add(new JObject
            {
                ["productId"] = id, ["productName"] = product["productName"], ["clubCode"] = code,
                ["regDate"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                ["name"] = body["name"], ["phoneNumber"] = body["phoneNumber"], ["address"] = body["address"],
            });
            return new JObject { ["result"] = true, ["code"] = code ?? "" };
        }

        [Route("connector.storeHandler.onGetExchangedProduct")]
        object OnGetExchangedProduct(Session s, JObject body)
        {
            return new JObject { ["result"] = true, ["data"] = History(Me(s)) };
        }
    }
}

// Stands in for the game server's lobby routes (connector.commonHandler, userHandler, roomHandler):
// common info from Data/common.json, accounts, the cash rooms with their tables' seats, and the
// mail (Data/mail.json) and missions (Data/missions.json) lists that the lobby's badges count.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class GameServer
    {
        readonly Dictionary<string, DateTime> commonInfoDays = new Dictionary<string, DateTime>();

        /// <summary>dailyBonus comes with the user's first call of the day only.</summary>
        [Route("connector.commonHandler.onGetCommonInfo")]
        object OnGetCommonInfo(Session s, JObject body)
        {
            JObject me = Me(s);
            var info = (JObject)Data("common").DeepClone();
            DateTime last;
            if (commonInfoDays.TryGetValue((string)me["accessId"], out last) && last == DateTime.UtcNow.Date) info["dailyBonus"] = new JArray();
            commonInfoDays[(string)me["accessId"]] = DateTime.UtcNow.Date;
            info["taggedUserList"] = info["taggedUsers"][(string)me["accessId"]] ?? new JArray();
            info.Remove("taggedUsers");
            // The first leader is the user's own row.
            var leaders = (JArray)info["monthlyLeaderList"]["monthlyLeaders"];
            leaders.Insert(0, leaders.FirstOrDefault(l => (string)l["accessId"] == (string)me["accessId"])?.DeepClone()
                ?? new JObject { ["accessId"] = me["accessId"], ["nickName"] = me["nickName"], ["usePhoto"] = me["usePhoto"], ["grade"] = -1 });
            return info;
        }

        /// <summary>The own account in full; another's public part, with the user's friendship and tag.</summary>
        [Route("connector.userHandler.onGetUserInfo")]
        object OnGetUserInfo(Session s, JObject body)
        {
            JObject me = Me(s), user = User((string)body["accessId"]) ?? throw new ServerError("002");
            JObject info = (JObject)user.DeepClone();
            info.Remove("password");
            if (user == me) return ProCardTime(info);
            info = PublicInfo(user);
            info["isFriend"] = Friend((string)me["accessId"], (string)user["accessId"]) != null;
            info["canFriendReq"] = !Requested((string)me["accessId"], (string)user["accessId"]);
            info["tagInfo"] = Data("common")["taggedUsers"][(string)me["accessId"]]?.FirstOrDefault(t => (string)t["accessId"] == (string)user["accessId"]);
            return info;
        }

        [Route("connector.userHandler.onGetUserBalance")]
        object OnGetUserBalance(Session s, JObject body)
        {
            return new { coins = Me(s)["coins"] };
        }

        /// <summary>The rooms by group, so that the lobby merges each group into one category.</summary>
        [Route("connector.roomHandler.onGetCashRoomList")]
        object OnGetCashRoomList(Session s, JObject body)
        {
            Me(s);
            return Rooms.Select(r =>
            {
                var room = (JObject)r.DeepClone();
                room["userCnt"] = TableOf((string)r["roomId"]).SeatedCount;
                return room;
            }).OrderBy(r => (string)r["groupId"]).ToArray();
        }

        /// <summary>One entry a seat; an empty seat has no accessId.</summary>
        [Route("connector.roomHandler.onGetCashRoomUserList")]
        object OnGetCashRoomUserList(Session s, JObject body)
        {
            Me(s);
            Table table = TableOf((string)body["roomId"]) ?? throw new ServerError("400");
            return table.Seats.Select(p => p == null ? new JObject()
                : JObject.FromObject(new { accessId = p.AccessId, usePhoto = p.UsePhoto, nickName = p.NickName, coins = p.Coins }));
        }

        [Route("connector.userHandler.onGetMailList")]
        object OnGetMailList(Session s, JObject body)
        {
            return Mail(MyId(s));
        }

        [Route("connector.userHandler.onGetMissionInfo")]
        object OnGetMissionInfo(Session s, JObject body)
        {
            return Data("missions")[(string)Me(s)["accessId"]] ?? new JArray();
        }
    }
}

/*
 * Wraps each server route the client calls as one method on a shared, lazily created instance.
 * Each method builds a SimpleJson JsonObject of request fields, or passes null when the route
 * takes none, and hands it with a route name to NetworkManager.socket.Request. In the response
 * callback it calls NetworkManager.Instance.CheckErrorCode first, then reads single fields of the
 * reply with LitJson or deserializes the whole reply into a JsonClass type with Newtonsoft.Json,
 * and passes the result to the caller's evt delegate. Results arrive only through these delegates,
 * never as return values, and the request methods keep no state between calls.
 */
using System;
using SimpleJson;
using UnityEngine;


/// <summary>
/// Javascript Model 클래스
/// </summary>
public class DataNetworkModel
{
    //Singleton
    static DataNetworkModel _instance = null;
    /// <summary>
    /// 인스턴스
    /// </summary>
    /// <value>The instance.</value>
    public static DataNetworkModel Instance
    {
        // Builds the instance on the first read and returns that same object on every later read
        // until the setter replaces it.
        get
        {
            if (_instance == null)
            {
                _instance = new DataNetworkModel();
            }
            return _instance;
        }
        // Assigning replaces the shared instance for every later caller of Instance; assigning
        // null makes the next read build a fresh one.
        set { _instance = value; }
    }

    static Action<string> requestCallback; //new Action

    #region ********************* Public *********************

    /*
     * Server
     */

    /// <summary>
    /// 친구 요청
    /// </summary>
    /// <param name="evt">Evt.</param>
    /// <param name="accessId">Access identifier.</param>
    public void ReqFriend(Action<bool> evt, string accessId)
    {
        // Puts the target's access id under the key friendId, the same key that ReqTagColor,
        // ReqTagMemo and ReqSendCoin use for the other user.
        JsonObject param = new JsonObject();
        param.Add("friendId", accessId);
        NetworkManager.socket.Request("connector.userHandler.onReqFriend", param, (json) =>
        {
            // Every reply handler in this class uses this gate: when CheckErrorCode returns false
            // the body is skipped and evt is never invoked, so callers get no callback at all for
            // a rejected request and must not rely on one to clear pending UI state.
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                // LitJson is used where only a field of the reply is read rather than the whole
                // object; the explicit (bool) conversion expects result to hold a JSON boolean
                // before evt is reached.
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(json);
                evt((bool)jd["result"]);
            }
        });
    }

    /// <summary>
    /// 친구 태그 색상 변경
    /// </summary>
    /// <param name="evt">Evt.</param>
    /// <param name="accessId">Access identifier.</param>
    /// <param name="color">Color.</param>
    public void ReqTagColor(Action<bool> evt, string accessId, int color)
    {
        JsonObject param = new JsonObject();
        param.Add("friendId", accessId);
        // The colour goes out as a plain int with no range check here, so any value the caller
        // passes reaches the server unchanged.
        param.Add("color", color);
        NetworkManager.socket.Request("connector.userHandler.onSetTagColor", param, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(json);
                evt((bool)jd["result"]);
            }
        });
    }

    /// <summary>
    /// 친구 메모 수정
    /// </summary>
    /// <param name="evt">Evt.</param>
    /// <param name="accessId">Access identifier.</param>
    /// <param name="memo">Memo.</param>
    public void ReqTagMemo(Action<bool> evt, string accessId, string memo)
    {
        JsonObject param = new JsonObject();
        param.Add("friendId", accessId);
        // The memo text is sent as given; null or empty strings are not filtered out before the
        // request.
        param.Add("memo", memo);
        NetworkManager.socket.Request("connector.userHandler.onSetTagMemo", param, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(json);
                evt((bool)jd["result"]);
            }
        });
    }

    /// <summary>
    /// 토너먼트 등록
    /// </summary>
    /// <param name="evt">Evt.</param>
    /// <param name="tidx">Tidx.</param>
    public void ReqMttRegister(Action<bool> evt, string tidx, int buyInMethod)
    {
        JsonObject param = new JsonObject();
        param.Add("tidx", tidx);
        // buyInMethod is forwarded as a raw int alongside the tournament index, and its meaning is
        // decided by the server, not checked here.
        param.Add("buyInMethod", buyInMethod);
        NetworkManager.socket.Request("connector.tournamentHandler.onRegisterTournament", param, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(json);
                evt((bool)jd["result"]);
            }
        });
    }

    /// <summary>
    /// 토너먼트 취소
    /// </summary>
    /// <param name="evt">Evt.</param>
    /// <param name="tidx">Tidx.</param>
    public void ReqMttUnRegister(Action<bool> evt, string tidx)
    {
        JsonObject param = new JsonObject();
        // Unregistering needs only the tournament index; unlike ReqMttRegister, no buy-in value is
        // sent.
        param.Add("tidx", tidx);
        NetworkManager.socket.Request("connector.tournamentHandler.onUnRegisterTournament", param, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(json);
                evt((bool)jd["result"]);
            }
        });
    }

    /// <summary>
    /// 공용으로 자주 사용되는 정보를 가져온다
    /// </summary>
    /// <param name="evt">Evt.</param>
    public void GetCommonInfo(Action<JsonClass.CommonInfo> evt)
    {
        // A null parameter object requests the route with no fields. The whole reply body is
        // deserialized into CommonInfo, so its top-level JSON keys must match that class's
        // members.
        NetworkManager.socket.Request("connector.commonHandler.onGetCommonInfo", null, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                JsonClass.CommonInfo commonInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonClass.CommonInfo>(json);
                evt(commonInfo);
            }
        });
    }

    /// <summary>
    /// 토너먼트 정보
    /// </summary>
    /// <param name="tidx">Tidx.</param>
    public void GetMttInfo(Action<JsonClass.MttInfo> evt, string tidx)
    {
        JsonObject param = new JsonObject();
        param.Add("tidx", tidx);
        // The tournament is chosen by tidx, and the full reply is mapped onto MttInfo by
        // Newtonsoft rather than read field by field.
        NetworkManager.socket.Request("connector.tournamentHandler.onGetTournamentData", param, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                JsonClass.MttInfo mttInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonClass.MttInfo>(json);
                evt(mttInfo);
            }
        });
    }

    /// <summary>
    /// 토너먼트 리스트
    /// </summary>
    /// <param name="evt">Evt.</param>
    /// <param name="roomId">Room ID.</param>
    public void GetMttRoomList(Action<JsonClass.MttRoomInfo[]> evt, string roomId)
    {
        // Both branches call the same route and parse the reply the same way; they differ only in
        // the parameter object. An empty roomId sends null so no filter goes out, while a value
        // such as "r1" sends {roomId: "r1"}. A null roomId is not equal to string.Empty, so it
        // takes the second branch and sends roomId with a null value.
        if (roomId == string.Empty)
        {
            NetworkManager.socket.Request("connector.tournamentHandler.onGetTournamentList", null, (json) =>
            {
                if (NetworkManager.Instance.CheckErrorCode(json))
                {
                    // The reply must be a top-level JSON array; Newtonsoft maps each element to
                    // one MttRoomInfo, so an empty array gives evt an empty array.
                    JsonClass.MttRoomInfo[] roomInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonClass.MttRoomInfo[]>(json);
                    evt(roomInfo);
                }
            });
        }
        else
        {
            JsonObject param = new JsonObject();
            param.Add("roomId", roomId);
            NetworkManager.socket.Request("connector.tournamentHandler.onGetTournamentList", param, (json) =>
            {
                if (NetworkManager.Instance.CheckErrorCode(json))
                {
                    JsonClass.MttRoomInfo[] roomInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonClass.MttRoomInfo[]>(json);
                    evt(roomInfo);
                }
            });
        }
    }

    /// <summary>
    /// 토너먼트 구조 리스트
    /// </summary>
    /// <param name="evt">Evt.</param>
    public void GetMttStructure(Action<JsonClass.MttStructure> evt)
    {
        // The structure list is requested without parameters and deserialized as a single
        // MttStructure object, not as an array.
        NetworkManager.socket.Request("connector.tournamentHandler.onGetTournamentStructure", null, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                JsonClass.MttStructure structure = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonClass.MttStructure>(json);
                evt(structure);
            }
        });
    }

    /// <summary>
    /// 유저 정보
    /// </summary>
    /// <param name="evt">Evt.</param>
    public void GetUserInfo(Action<JsonClass.UserInfo> evt, string _accessId)
    {
        JsonObject param = new JsonObject();
        // The user is chosen by the accessId passed in, sent under the key accessId rather than
        // friendId as in the friend routes.
        param.Add("accessId", _accessId);
        NetworkManager.socket.Request("connector.userHandler.onGetUserInfo", param, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                JsonClass.UserInfo userInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonClass.UserInfo>(json);
                evt(userInfo);
            }
        });
    }

    /// <summary>
    /// 잔액
    /// </summary>
    /// <param name="evt">Evt.</param>
    public void GetUserBalance(Action<ulong> evt)
    {
        NetworkManager.socket.Request("connector.userHandler.onGetUserBalance", null, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(json);
                // The coins field is turned into text and parsed with Convert.ToUInt64, so it
                // works whether LitJson stored it as int or long. Text such as "1500" gives 1500,
                // while a negative value throws OverflowException and a fractional one throws
                // FormatException, in both cases before evt runs.
                evt(Convert.ToUInt64(jd["coins"].ToString()));
            }
        });
    }

    /// <summary>
    /// 친구 목록
    /// </summary>
    /// <param name="evt">Evt.</param>
    public void GetFriendList(Action<JsonClass.FriendInfo[]> evt)
    {
        // The friend list reply is read as a JSON array of FriendInfo objects; no parameters are
        // sent.
        NetworkManager.socket.Request("connector.userHandler.onGetFriendList", null, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                JsonClass.FriendInfo[] _friendList = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonClass.FriendInfo[]>(json);
                evt(_friendList);
            }
        });
    }

    /// <summary>
    /// 칩 보내기
    /// </summary>
    /// <param name="evt">Evt.</param>
    /// <param name="friendId">Friend identifier.</param>
    public void ReqSendCoin(Action<bool> evt, string friendId)
    {
        JsonObject param = new JsonObject();
        param.Add("friendId", friendId);
        // Only the friend's id is sent; no amount is part of this request.
        NetworkManager.socket.Request("connector.userHandler.onSendCoinToFriend", param, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(json);
                evt((bool)jd["result"]);
            }
        });
    }
    /// <summary>
    /// 리더보드 정보
    /// </summary>
    /// <param name="evt">Evt.</param>
    public void GetLeadersList(Action<JsonClass.LeadersList> evt)
    {
        // The leader list comes back as one LeadersList object, not an array, so its shape is
        // defined entirely by that class.
        NetworkManager.socket.Request("connector.userHandler.onGetLeaderList", null, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                JsonClass.LeadersList _leadersList = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonClass.LeadersList>(json);
                evt(_leadersList);
            }
        });
    }

    /// <summary>
    /// 메일함
    /// </summary>
    /// <param name="evt">Evt.</param>
    public void GetMessageList(Action<JsonClass.Message[]> evt)
    {
        // The mail list is deserialized straight from the reply as an array of Message objects.
        NetworkManager.socket.Request("connector.userHandler.onGetMailList", null, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                JsonClass.Message[] _messageList = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonClass.Message[]>(json);
                evt(_messageList);
            }
        });
    }

    /// <summary>
    /// 메일 수령
    /// </summary>
    /// <param name="evt">Evt.</param>
    /// <param name="messageId">Message identifier.</param>
    public void ReceiveMessage(Action<bool> evt, string messageId, bool tf)
    {
        JsonObject param = new JsonObject();
        // The mail id goes under mailId and the caller's flag tf under isRcv, so the caller's
        // boolean decides the isRcv value sent for this one mail.
        param.Add("mailId", messageId);
        param.Add("isRcv", tf);
        NetworkManager.socket.Request("connector.userHandler.onRcvMail", param, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(json);
                evt((bool)jd["result"]);
            }
        });
    }

    /// <summary>
    /// 전체메일 수령
    /// </summary>
    /// <param name="evt">Evt.</param>
    /// <param name="type">Type.</param>
    public void ReceiveAllMessage(Action<bool> evt, string type)
    {
        JsonObject param = new JsonObject();
        // type is sent as a string and selects which mails the server handles in one request, in
        // contrast to ReceiveMessage, which names a single mail id.
        param.Add("type", type);
        NetworkManager.socket.Request("connector.userHandler.onRcvAllMail", param, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(json);
                evt((bool)jd["result"]);
            }
        });
    }

    /// <summary>
    /// 현금게임 리스트
    /// </summary>
    /// <param name="evt">Evt.</param>
    public void GetCashRoomList(Action<JsonClass.GameRoomInfo[]> evt)
    {
        // The cash room list has no parameters and is mapped element by element onto GameRoomInfo.
        NetworkManager.socket.Request("connector.roomHandler.onGetCashRoomList", null, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                JsonClass.GameRoomInfo[] roomInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonClass.GameRoomInfo[]>(json);
                evt(roomInfo);
            }
        });
    }

    /// <summary>
    /// 현금게임 유저 리스트
    /// </summary>
    /// <param name="evt">Evt.</param>
    /// <param name="roomId">Room ID.</param>
    public void GetCashRoomUserList(Action<JsonClass.GameRoomUserInfo[]> evt, string roomId)
    {
        JsonObject param = new JsonObject();
        // The room is picked by roomId, and each element of the reply array becomes one
        // GameRoomUserInfo.
        param.Add("roomId", roomId);
        NetworkManager.socket.Request("connector.roomHandler.onGetCashRoomUserList", param, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                JsonClass.GameRoomUserInfo[] userList = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonClass.GameRoomUserInfo[]>(json);
                evt(userList);
            }
        });
    }

    /// <summary>
    /// 예약된 MTT 리스트
    /// </summary>
    /// <param name="evt">Evt.</param>
    public void GetMttRoomListOnlyAdmin(Action<string[]> evt)
    {
        // The reply is read as a plain JSON array of strings rather than as room objects, so evt
        // receives bare identifiers only.
        NetworkManager.socket.Request("connector.roomHandler.onGetActiveTournamentList", null, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                string[] roomIds = Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(json);
                evt(roomIds);
            }
        });
    }

    /// <summary>
    /// 미션
    /// </summary>
    /// <param name="evt">Evt.</param>
    public void GetMissionInfo(Action<JsonClass.Mission[]> evt)
    {
        // Mission data comes back as an array with one Mission per element.
        NetworkManager.socket.Request("connector.userHandler.onGetMissionInfo", null, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                JsonClass.Mission[] missionInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonClass.Mission[]>(json);
                evt(missionInfo);
            }
        });
    }

    /// <summary>
    /// 미션 보상 수령
    /// </summary>
    /// <param name="evt">Evt.</param>
    /// <param name="name">Name.</param>
    public void ReqMissionReward(Action<bool> evt, string name)
    {
        JsonObject param = new JsonObject();
        // The reward is requested by the mission's name string, not by an index or id.
        param.Add("name", name);
        NetworkManager.socket.Request("connector.userHandler.onReqMissionReward", param, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(json);
                evt((bool)jd["result"]);
            }
        });
    }

    /// <summary>
    /// 아이템 구매
    /// </summary>
    /// <param name="evt">Evt.</param>
    /// <param name="productId">Product identifier.</param>
    public void ReqPurchaseItems(Action<bool> evt, string category, string productId)
    {
        JsonObject param = new JsonObject();
        // Both strings are sent as given, with no check for null or empty values before the
        // request.
        param.Add("productId", productId);
        param.Add("category", category);
        NetworkManager.socket.Request("connector.storeHandler.onPurchaseItems", param, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(json);
                evt((bool)jd["result"]);
            }
        });
    }

    /// <summary>
    /// 상품 교환
    /// </summary>
    /// <param name="evt">Evt.</param>
    /// <param name="productId">Product identifier.</param>
    /// <param name="name">Name.</param>
    /// <param name="phoneNumber">Phone number.</param>
    /// <param name="address">Address.</param>
    public void ReqExchangeProduct(Action<bool, string> evt, string productId, string name, string phoneNumber, string address)
    {
        JsonObject param = new JsonObject();
        // The recipient's name, phone number and address are sent as plain string fields along
        // with the product id, all unvalidated here.
        param.Add("productId", productId);
        param.Add("name", name);
        param.Add("phoneNumber", phoneNumber);
        param.Add("address", address);
        NetworkManager.socket.Request("connector.storeHandler.onExchangeProduct", param, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(json);
                // code is turned into text with ToString, so a numeric or string code from the
                // server reaches evt as a string, together with the result flag in the same call.
                evt((bool)jd["result"], jd["code"].ToString());
            }
        });
    }

    /// <summary>
    /// 상품교환 내역
    /// </summary>
    /// <param name="evt">Evt.</param>
    public void ReqExchangeHistory(Action<bool, JsonClass.TxHistory[]> evt)
    {
        NetworkManager.socket.Request("connector.storeHandler.onGetExchangedProduct", null, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                // The reply wraps the history array in a data field next to result. LitJson splits
                // the object, data is re-serialized with ToJson, and Newtonsoft then builds the
                // typed array. For example, {result: true, data: [{...},{...}]} gives evt true and
                // a TxHistory array of two entries.
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(json);
                JsonClass.TxHistory[] txHistoryInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonClass.TxHistory[]>(jd["data"].ToJson());
                evt((bool)jd["result"], txHistoryInfo);
            }
        });
    }

    /// <summary>
    /// 오류보고서
    /// </summary>
    /// <param name="userId">User identifier.</param>
    /// <param name="condition">Condition.</param>
    /// <param name="stackTrase">Stack trase.</param>
    /// <param name="type">Type.</param>
    public void ReqErrorLog(string userId, string condition, string stackTrase, LogType type)
    {
        // There is no evt parameter. The user id, message text, stack text and Unity LogType are
        // packed into one request, and the reply is only passed through CheckErrorCode, with
        // nothing else read from it.
        JsonObject param = new JsonObject();
        param.Add("userId", userId);
        param.Add("condition", condition);
        param.Add("stackTrase", stackTrase);
        param.Add("type", type);
        NetworkManager.socket.Request("connector.commonHandler.onError", param, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
            }
        });
    }
    #endregion ********************* Public *********************


    #region ********************* Private *********************



    #endregion ********************* Private *********************

}

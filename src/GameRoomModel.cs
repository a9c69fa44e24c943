/*
 * Wraps NetworkManager.socket for the table protocol. Each Req* method builds a JSON body, usually
 * through Room, sends it on a route from ResourceList.ServerRoutes and reports the reply to the
 * caller's callback. Each SetEvt_* method registers a handler for a pushed event. Replies and
 * pushes both go through NetworkManager.Instance.CheckErrorCode first, and a callback runs only
 * when that returns true, except in ReqSitGameRoom, which reports failures too. Pushes are
 * unwrapped by OnEvent and, for typed events, deserialized a second time by On<T>. The class keeps
 * no state beyond the shared instance.
 */
using System;
using SimpleJson;
using Routes = ResourceList.ServerRoutes;

/// <summary>
/// 게임룸 Model 클래스: table requests, and the table's push events. A push arrives as
/// {roomId, data} (JsonClass.OnEvent), data being the event's JSON as a string.
/// </summary>
public class GameRoomModel
{
    //Singleton
    static GameRoomModel _instance = null;
    /// <summary>
    /// Created on first read; the setter can replace the shared instance, and setting it to null
    /// makes the next read build a fresh one.
    /// </summary>
    public static GameRoomModel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameRoomModel();
            }
            return _instance;
        }
        set { _instance = value; }
    }

    #region ********************* Public *********************

    /// <summary>
    /// 참여중인 방 리스트
    /// </summary>
    public void GetJoinedGameRooms(Action<string[]> evt)
    {
        // The request has no body and the reply is deserialized as a JSON array of strings; evt is
        // never called when CheckErrorCode rejects the reply.
        NetworkManager.socket.Request(Routes.GET_JOINEDROOM_LIST, null, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                evt(Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(json));
            }
        });
    }

    /// <summary>
    /// 방 정보
    /// </summary>
    public void GetRoomInfo(Action<JsonClass.OnRoomInfo> evt, string roomId)
    {
        // Same pattern as GetJoinedGameRooms, but the whole reply is deserialized into OnRoomInfo.
        NetworkManager.socket.Request(Routes.GET_ROOMINFO, Room(roomId), (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                evt(Newtonsoft.Json.JsonConvert.DeserializeObject<JsonClass.OnRoomInfo>(json));
            }
        });
    }

    /// <summary>
    /// These one-line requests differ only in route and body: the room ones send just {roomId}, the
    /// two table-wide ones send no body, and all report the reply's boolean result through Request.
    /// </summary>
    public void ReqJoinGameRoom(Action<bool> evt, string roomId) { Request(Routes.REQUEST_JOINROOM, Room(roomId), evt); }
    public void ReqJoined(Action<bool> evt, string roomId) { Request(Routes.REQUEST_JOINED, Room(roomId), evt); }
    public void ReqLeaveGameRoom(Action<bool> evt, string roomId) { Request(Routes.REQUEST_LEAVEROOM, Room(roomId), evt); }
    public void ReqSitOutGameRoom(Action<bool> evt, string roomId) { Request(Routes.REQUEST_SITOUT, Room(roomId), evt); }
    public void ReqDealMeIn(Action<bool> evt, string roomId) { Request(Routes.REQUEST_DEALMEIN, Room(roomId), evt); }
    public void ReqExitAllTable(Action<bool> evt) { Request(Routes.REQUEST_EXITALLTABLE, null, evt); }
    public void ReqSittingOutAllGameRoom(Action<bool> evt) { Request(Routes.REQUEST_SITTINGOUTALL, null, evt); }

    /// <summary>
    /// 착석: on failure evt gets false and the errorCode ("601": not enough coins).
    /// </summary>
    public void ReqSitGameRoom(Action<bool, string> evt, string roomId, int seatNum)
    {
        JsonObject body = Room(roomId);
        body.Add("seatNum", seatNum);
        NetworkManager.socket.Request(Routes.REQUEST_SIT, body, (json) =>
        {
            // The reply is parsed before the error check because both branches read from it:
            // result on success, errorCode on failure; unlike Request, evt also runs when
            // CheckErrorCode returns false.
            LitJson.JsonData jd = LitJson.JsonMapper.ToObject(json);
            if (NetworkManager.Instance.CheckErrorCode(json))
                evt((bool)jd["result"], string.Empty);
            else
                evt(false, jd["errorCode"].ToString());
        });
    }

    /// <summary>
    /// 스트래들: evt gets the state now set.
    /// </summary>
    public void ReqStraddle(Action<bool> evt, string roomId, bool isStraddle)
    {
        // Example: roomId "r1" with isStraddle true sends {roomId: "r1", isStraddle: true}.
        JsonObject body = Room(roomId);
        body.Add("isStraddle", isStraddle);
        Request(Routes.REQUEST_STRADDLE, body, evt);
    }

    /// <summary>
    /// 선물: dst null sends it to every seat at the table.
    /// </summary>
    public void ReqSendGift(Action<bool> evt, string roomId, string dst, int idx)
    {
        JsonObject body = Room(roomId);
        body.Add("dst", dst);
        body.Add("idx", idx);
        Request(Routes.REQUEST_SENDGIFT, body, evt);
    }

    /// <summary>
    /// 채팅: chatType "C" a message, "E" an emoticon index.
    /// </summary>
    public void ReqChat(string roomId, string chatType, string msg)
    {
        JsonObject body = Room(roomId);
        body.Add("chatType", chatType);
        body.Add("msg", msg);
        // Chat takes no caller callback; the reply is only passed to CheckErrorCode.
        NetworkManager.socket.Request(Routes.REQUEST_CHAT, body, (json) => { NetworkManager.Instance.CheckErrorCode(json); });
    }

    /// <summary>
    /// 베팅: cmd F fold, C check, L call, A all-in, R bet/raise (amt: the coins put in now).
    /// </summary>
    public void ReqBetting(Action<bool> evt, string roomId, string cmd, ulong amt)
    {
        JsonObject body = Room(roomId);
        body.Add("cmd", cmd);
        // amt is an unsigned 64-bit number, so it can never be negative; for F, C, L and A it is
        // still sent as given.
        body.Add("amt", amt);
        Request(Routes.REQUEST_BETTING, body, evt);
    }

    /// <summary>
    /// ReqRebuy and ReqAddOn add their flags to the {roomId} body and, like the other Req* methods,
    /// report result through Request; buyInMethod is passed through unchanged.
    /// </summary>
    public void ReqRebuy(Action<bool> evt, string roomId, bool isRebuy, int buyInMethod)
    {
        JsonObject body = Room(roomId);
        body.Add("isRebuy", isRebuy);
        body.Add("buyInMethod", buyInMethod);
        Request(Routes.REQUEST_REBUY, body, evt);
    }

    public void ReqAddOn(Action<bool> evt, string roomId, bool isAddOn)
    {
        JsonObject body = Room(roomId);
        body.Add("isAddOn", isAddOn);
        Request(Routes.REQUEST_ADDON, body, evt);
    }

    /*
     * Events
     */
    public void SetEvt_RoomInfo(Action<string, JsonClass.OnRoomInfo> evt) { On(Routes.EVT_ROOMINFO, evt); }
    /// <summary>
    /// Each SetEvt_* line binds a route to the payload type named in its Action; On&lt;T&gt;
    /// deserializes data into that type, so the type must match the JSON pushed on that route.
    /// </summary>
    public void SetEvt_TableClear(Action<string, JsonClass.OnTableClear> evt) { On(Routes.EVT_TABLECLEAR, evt); }
    public void SetEvt_RoundBetted(Action<string, JsonClass.OnRoundBetted> evt) { On(Routes.EVT_ROUNDBETTED, evt); }
    public void SetEvt_StartBet(Action<string, JsonClass.OnStartBet> evt) { On(Routes.EVT_STARTBET, evt); }
    public void SetEvt_OnTable(Action<string, JsonClass.OnTable> evt) { On(Routes.EVT_ONTABLE, evt); }
    public void SetEvt_UCard(Action<string, string[]> evt) { On(Routes.EVT_UCARD, evt); }
    public void SetEvt_Round(Action<string, JsonClass.OnRound> evt) { On(Routes.EVT_ROUND, evt); }
    public void SetEvt_CCard(Action<string, JsonClass.OnCCard> evt) { On(Routes.EVT_CCARD, evt); }
    public void SetEvt_OpenCard(Action<string, JsonClass.OnOpenCard[]> evt) { On(Routes.EVT_OPENCARD, evt); }
    public void SetEvt_Showdown(Action<string, JsonClass.OnShowdown> evt) { On(Routes.EVT_SHOWDOWN, evt); }
    public void SetEvt_Betted(Action<string, JsonClass.OnBetted> evt) { On(Routes.EVT_BETTED, evt); }
    public void SetEvt_UserList(Action<string, JsonClass.PokerUser[]> evt) { On(Routes.EVT_USERLIST, evt); }
    public void SetEvt_Chat(Action<string, JsonClass.OnChat> evt) { On(Routes.EVT_CHAT, evt); }
    public void SetEvt_Gift(Action<string, JsonClass.OnGift> evt) { On(Routes.EVT_GIFT, evt); }
    public void SetEvt_Rebuy(Action<string, JsonClass.MttRebuy> evt) { On(Routes.EVT_REBUY_MTT, evt); }
    public void SetEvt_AddOn(Action<string, JsonClass.MttAddOn> evt) { On(Routes.EVT_ADDON_MTT, evt); }
    public void SetEvt_StartRebuy(Action<string, JsonClass.StartMttRebuy> evt) { On(Routes.EVT_START_REBUY_MTT, evt); }
    public void SetEvt_Blind(Action<string, JsonClass.BlindInfo> evt) { On(Routes.EVT_BLIND_MTT, evt); }
    public void SetEvt_MttWinner(Action<string, JsonClass.MttWinner> evt) { On(Routes.EVT_WINNER_MTT, evt); }

    /// <summary>
    /// These events need nothing besides roomId, so data is ignored.
    /// </summary>
    public void SetEvt_Sit(Action<string> evt) { OnEvent(Routes.EVT_SIT, (e) => evt(e.roomId)); }
    public void SetEvt_SitOut(Action<string> evt) { OnEvent(Routes.EVT_SITOUT, (e) => evt(e.roomId)); }
    public void SetEvt_EndRebuy(Action<string> evt) { OnEvent(Routes.EVT_END_REBUY_MTT, (e) => evt(e.roomId)); }

    /// <summary>
    /// 테이블 이동: data is the new roomId.
    /// </summary>
    public void SetEvt_Trans(Action<string, string> evt) { OnEvent(Routes.EVT_TRANS, (e) => evt(e.roomId, e.data)); }

    /// <summary>
    /// data {cmd, msg}
    /// </summary>
    public void SetEvt_Msg(Action<string, string, string> evt)
    {
        // data is parsed with LitJson and both cmd and msg are read unconditionally, so both keys
        // are expected in every push.
        OnEvent(Routes.EVT_SET, (e) =>
        {
            LitJson.JsonData jd = LitJson.JsonMapper.ToObject(e.data);
            evt(e.roomId, jd["cmd"].ToString(), jd["msg"].ToString());
        });
    }

    /// <summary>
    /// 미션 달성: data is the mission flags ("T"/"F").
    /// </summary>
    public void SetEvt_Mission(Action<string[]> evt)
    {
        // Unlike the other events, the handler gets no roomId: only data, deserialized as a string
        // array.
        OnEvent(Routes.EVT_MISSION, (e) => evt(Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(e.data)));
    }
    #endregion ********************* Public *********************


    #region ********************* Private *********************

    /// <summary>
    /// Builds a fresh body on every call, so callers can add their own fields without affecting
    /// other requests; a null roomId is still added as a key.
    /// </summary>
    JsonObject Room(string roomId)
    {
        JsonObject body = new JsonObject();
        body.Add("roomId", roomId);
        return body;
    }

    /// <summary>
    /// A request answered with {result}.
    /// </summary>
    void Request(string route, JsonObject body, Action<bool> evt)
    {
        // Shared by the Req* methods whose reply is {result}: the field is cast to bool, and evt
        // is skipped when CheckErrorCode rejects the reply.
        NetworkManager.socket.Request(route, body, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(json);
                evt((bool)jd["result"]);
            }
        });
    }

    void OnEvent(string eventName, Action<JsonClass.OnEvent> evt)
    {
        // Every push on eventName goes through CheckErrorCode before it is deserialized into
        // OnEvent; rejected pushes never reach evt.
        NetworkManager.socket.On(eventName, (json) =>
        {
            if (NetworkManager.Instance.CheckErrorCode(json))
            {
                evt(Newtonsoft.Json.JsonConvert.DeserializeObject<JsonClass.OnEvent>(json));
            }
        });
    }

    void On<T>(string eventName, Action<string, T> evt)
    {
        // Second decoding step: e.data holds JSON text, so it is deserialized again into T.
        // Example: a UCard push whose data is a JSON array of two strings reaches the handler as
        // (roomId, string[2]).
        OnEvent(eventName, (e) => evt(e.roomId, Newtonsoft.Json.JsonConvert.DeserializeObject<T>(e.data)));
    }

    #endregion ********************* Private *********************
}

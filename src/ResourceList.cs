/*
 * Central table of string constants: asset paths for UI atlases and prefabs, and the route and
 * event names used when talking to the game server. Nothing here is computed; each constant is a
 * literal, so a renamed asset, a moved folder or a renamed server handler must be mirrored by
 * editing the matching string by hand. The nested static classes only group the constants, and
 * callers reach them as ResourceList.Prefabs.X or ResourceList.ServerRoutes.Y. Being const, the
 * values are compiled into each place that uses them rather than read at run time.
 */
using UnityEngine;

/// <summary>
/// Holds no members of its own; the nested classes are static, so they cannot be instantiated, and
/// only these groupings are reached through this class.
/// </summary>
public class ResourceList {
    /// <summary>
    /// Paths for the two background atlases; both sit in the same Atlases folder and differ only in
    /// the trailing digit, and the space inside the file name must be kept.
    /// </summary>
    public static class Atlases {
        public const string ATLAS_BG1 = "Atlases/Bg Atlas1";
        public const string ATLAS_BG2 = "Atlases/Bg Atlas2";
    }

    /// <summary>
    /// Prefab paths fall into four folders: full screens directly under Prefabs, one game-room
    /// screen under UI_GameRooms, list rows and small widgets under Items, and popups under
    /// UI_Popups.
    /// </summary>
    public static class Prefabs {
        // 프리팹이름
        public const string PREFAB_UI_LOGIN = "Prefabs/UILogin";
        public const string PREFAB_UI_LOBBY = "Prefabs/UILobby";
        public const string PREFAB_UI_GAME = "Prefabs/UIGame";
        public const string PREFAB_UI_GAMEROOM_CASH = "Prefabs/UI_GameRooms/UI_GameRoom_Cash";

        public const string PREFAB_ITEM_GAMEROOM_USER = "Prefabs/Items/Item_GameRoom_User";
        public const string PREFAB_ITEM_GAMEROOM_CASH = "Prefabs/Items/Item_GameRoom_Cash";
        public const string PREFAB_ITEM_GAMEROOM_CASH_INLOBBY = "Prefabs/Items/Item_GameRoom_Cash_InLobby";
        /// <summary>
        /// Asset names under Items do not share one spelling pattern: the rows above are
        /// Item_GameRoom_..., while this one and the tournament row below drop the first underscore
        /// (ItemGameRoom_...). A path has to match the asset name letter for letter, so copy it
        /// rather than infer it from its neighbours.
        /// </summary>
        public const string PREFAB_ITEM_GAMEROOM_CASH_CATEGORY_INLOBBY = "Prefabs/Items/ItemGameRoom_CashCategoryInLobby";
        public const string PREFAB_ITEM_GAMEROOM_MTT_INLOBBY = "Prefabs/Items/ItemGameRoom_Mtt_InLobby";
        public const string PREFAB_ITEM_MESSAGES = "Prefabs/Items/ItemMessages";
        public const string PREFAB_ITEM_FRIEND = "Prefabs/Items/ItemFriend";
        public const string PREFAB_ITEM_LEADERS = "Prefabs/Items/ItemLeaders";
        public const string PREFAB_ITEM_IFCLEADERS = "Prefabs/Items/ItemElrinorLeaders";
        public const string PREFAB_ITEM_STORE = "Prefabs/Items/ItemStore";
        public const string PREFAB_ITEM_MTTPRIZE = "Prefabs/Items/ItemMttPrize";
        public const string PREFAB_ITEM_MTTBLIND = "Prefabs/Items/ItemMttBlind";
        public const string PREFAB_ITEM_MTTPLAYER = "Prefabs/Items/ItemMttPlayer";
        public const string PREFAB_ITEM_COINPOT = "Prefabs/Items/ItemCoinPot";
        public const string PREFAB_ITEM_GIFT = "Prefabs/Items/ItemGift";
        public const string PREFAB_ITEM_GIFT_INTABLE = "Prefabs/Items/ItemGiftInTable";
        public const string PREFAB_ITEM_TXPRODUCT = "Prefabs/Items/ItemTxProduct";
        public const string PREFAB_ITEM_EXCHANGEHISTORY = "Prefabs/Items/ItemExchangeHistory";
        public const string PREFAB_ITEM_MISSION = "Prefabs/Items/ItemMission";
        public const string PREFAB_ITEM_LOG = "Prefabs/Items/ItemLog";
        public const string PREFAB_ITEM_CHAT = "Prefabs/Items/ItemChat";
        public const string PREFAB_ITEM_MTTRANKING = "Prefabs/Items/ItemMttRanking";
        public const string PREFAB_ITEM_COUNTRYCODE = "Prefabs/Items/ItemCountryCode";

        /// <summary>
        /// Each popup path ends in a bracketed number that is part of the constant's text; nothing
        /// here splits it off or parses it, so renaming a popup asset means updating the whole
        /// string, bracket included.
        /// </summary>
        public const string PREFAB_UI_POPUP_ADDGAMEROOM = "Prefabs/UI_Popups/UI_Popup_AddGameRoom[30]";
        public const string PREFAB_UI_POPUP_MESSAGES = "Prefabs/UI_Popups/UI_Popup_Messages[45]";
        public const string PREFAB_UI_POPUP_FRIENDS = "Prefabs/UI_Popups/UI_Popup_Friends[45]";
        public const string PREFAB_UI_POPUP_LEADERS = "Prefabs/UI_Popups/UI_Popup_Leaderboard[45]";
        public const string PREFAB_UI_POPUP_STORE = "Prefabs/UI_Popups/UI_Popup_Store[45]";
        public const string PREFAB_UI_POPUP_SETTINGS = "Prefabs/UI_Popups/UI_Popup_Settings[45]";
        public const string PREFAB_UI_POPUP_MISSIONS = "Prefabs/UI_Popups/UI_Popup_Missions[45]";
        public const string PREFAB_UI_POPUP_PROFILE = "Prefabs/UI_Popups/UI_Popup_Profile[50]";
        public const string PREFAB_UI_POPUP_MTTDETAIL = "Prefabs/UI_Popups/UI_Popup_MttDetail[50]";
        public const string PREFAB_UI_POPUP_FULLTABLES = "Prefabs/UI_Popups/UI_Popup_FullTables[56]";
        public const string PREFAB_UI_POPUP_MYTICKETS = "Prefabs/UI_Popups/UI_Popup_MyTickets[60]";
        public const string PREFAB_UI_POPUP_TICKETEXCHANGE = "Prefabs/UI_Popups/UI_Popup_TicketExchange[45]";
    }

    /// <summary>
    /// Route strings have three dot-separated parts, the server group, the handler and the method,
    /// as in connector.loginHandler.onLogin. Lobby, account and store routes go to the connector
    /// group, while the per-table requests in the game-room block go to the area group; the event
    /// names further down have no dots at all.
    /// </summary>
    public static class ServerRoutes {
        // 서버 Request URL
        // CommonHandler
        public const string REQUEST_CREATEGUEST = "connector.loginHandler.onCreateGuest";
        public const string REQUEST_LOGIN = "connector.loginHandler.onLogin";
        public const string REQUEST_LOGOUT = "connector.loginHandler.onLogout";
        public const string GET_COMMONINFO = "connector.commonHandler.onGetCommonInfo";
        public const string REQUEST_ERROR_LOG = "connector.commonHandler.onError";

        // UserHandler
        public const string GET_USER_INFO = "connector.userHandler.onGetUserInfo";
        public const string GET_MESSAGE_LIST = "connector.userHandler.onGetMailList";
        public const string GET_FRIEND_LIST = "connector.userHandler.onGetFriendList";
        public const string GET_LEADERS_LIST = "connector.userHandler.onGetLeaderList";
        public const string GET_STORE_LIST = "connector.userHandler.onGetStoreList";
        public const string GET_USER_BALANCE = "connector.userHandler.onGetUserBalance";

        // StoreHandler
        public const string REQUEST_PURCHASEITEMS = "connector.storeHandler.onPurchaseItems";
        public const string REQUEST_EXCHANGE_PRODUCT = "connector.storeHandler.onExchangeProduct";

        // MissionHandler
        public const string GET_MISSION_INFO = "connector.userHandler.onGetMissionInfo";
        /// <summary>
        /// The comment headings group routes by feature, not by handler: both mission routes reach
        /// userHandler, so the middle segment of the string, not the heading, tells which handler
        /// receives the call.
        /// </summary>
        public const string REQ_MISSION_REWARD = "connector.userHandler.onReqMissionReward";

        // RoomHandler
        public const string GET_CASHROOM_LIST = "connector.roomHandler.onGetCashRoomList";
        public const string GET_CASHROOM_USERLIST = "connector.roomHandler.onGetCashRoomUserList";
        public const string GET_JOINEDROOM_LIST = "connector.roomHandler.onGetJoinedRoomList";
        /// <summary>
        /// Listed with the room routes but addressed to the area group's gameHandler, unlike the
        /// connector routes around it.
        /// </summary>
        public const string GET_ROOMINFO = "area.gameHandler.onGetRoomInfo";
        public const string GET_MTT_LIST_ONLYADMIN = "connector.roomHandler.onGetActiveTournamentList";
        public const string REQUEST_EXITALLTABLE = "connector.roomHandler.onExitAllTable";

        // TournamentHandler
        public const string GET_MTT_STRUCTURE = "connector.tournamentHandler.onGetTournamentStructure";
        public const string GET_MTTROOM_LIST = "connector.tournamentHandler.onGetTournamentList";
        public const string GET_MTT_INFO = "connector.tournamentHandler.onGetTournamentData";
        public const string REQUEST_MTT_REGISTER = "connector.tournamentHandler.onRegisterTournament";
        public const string REQUEST_MTT_UNREGISTER = "connector.tournamentHandler.onUnRegisterTournament";

        // 요청
        public const string REQUEST_MESSAGE = "connector.userHandler.onRcvMail";
        public const string REQUEST_ALL_MESSAGE = "connector.userHandler.onRcvAllMail";
        public const string REQUEST_FRIEND = "connector.userHandler.onReqFriend";
        public const string REQUEST_SENDCOIN = "connector.userHandler.onSendCoinToFriend";
        public const string REQUEST_TAGCOLOR = "connector.userHandler.onSetTagColor";
        public const string REQUEST_TAGMEMO = "connector.userHandler.onSetTagMemo";

        // 게임룸서버
        // 요청
        public const string REQUEST_BETTING = "area.gameHandler.onBetting";
        public const string REQUEST_JOINROOM = "area.gameHandler.onJoinRoom";
        public const string REQUEST_LEAVEROOM = "area.gameHandler.onLeaveRoom";
        public const string REQUEST_SIT = "area.gameHandler.onSit";
        public const string REQUEST_SITOUT = "area.gameHandler.onSitOut";
        public const string REQUEST_SITTINGOUT = "area.gameHandler.onSittingOut";
        public const string REQUEST_JOINED = "area.gameHandler.onJoined";
        public const string REQUEST_STRADDLE = "area.gameHandler.onSetStraddle";
        public const string REQUEST_DEALMEIN = "area.gameHandler.onDealMeIn";
        public const string REQUEST_REBUY = "area.gameHandler.onRebuy";
        public const string REQUEST_ADDON = "area.gameHandler.onAddOn";
        public const string REQUEST_CHAT = "area.gameHandler.onChat";
        public const string REQUEST_SENDGIFT = "area.gameHandler.onSendGift";

        /// <summary>
        /// Sitting out of every table at once goes through connector.roomHandler, while sitting out
        /// of one table (REQUEST_SITTINGOUT above) goes through the area group.
        /// </summary>
        public const string REQUEST_SITTINGOUTALL = "connector.roomHandler.onSittingOutAllTable";

        /// <summary>
        /// Account routes are split between handlers: SMS verification, account creation and phone
        /// login go to loginHandler, while the profile update and both password routes go to
        /// userHandler.
        /// </summary>
        public const string REQUEST_VERIFICATION_SMS = "connector.loginHandler.onReqVerificationSms";
        public const string REQUEST_VERIFICATION_CODE = "connector.loginHandler.onVerificationSms";
        public const string REQUEST_CREATE_ACCOUNT = "connector.loginHandler.onCreateAccount";
        public const string REQUEST_UPDATE_ACCOUNT = "connector.userHandler.onUpdateUserInfo";
        public const string REQUEST_RESET_PASSWORD = "connector.userHandler.onResetPassword";
        public const string REQUEST_CHANGE_PASSWORD = "connector.userHandler.onChangePassword";
        public const string REQUEST_LOGIN_BYPHONE = "connector.loginHandler.onLoginByPhone";

        // IAP
        public const string REQUEST_SUCCESS_IAP_APPLE = "connector.storeHandler.onAppleIAP";
        /// <summary>
        /// Shares the IAP heading with the Apple purchase route; both go to storeHandler.
        /// </summary>
        public const string REQUEST_TICKETEXCHANGE_HISTORY = "connector.storeHandler.onGetExchangedProduct";


        // Event name
        public const string EVT_ROOMINFO = "onRoomInfo";
        /// <summary>
        /// Event names carry no server or handler part. Several equal the last segment of a route
        /// (onSit, onSitOut, onChat, onRebuy, onAddOn) yet are separate strings, so the event and
        /// the request for the same action must each be edited on its own.
        /// </summary>
        public const string EVT_SIT = "onSit";
        public const string EVT_SITOUT = "onSitOut";
        /// <summary>
        /// The constant name and its value differ here: code that uses EVT_SET works with the
        /// string onTest.
        /// </summary>
        public const string EVT_SET = "onTest";
        public const string EVT_TABLECLEAR = "onTableClear";
        public const string EVT_ROUNDBETTED = "onRoundBetted";
        public const string EVT_STARTBET = "onStartBet";
        public const string EVT_ONTABLE = "onTable";
        public const string EVT_UCARD = "onUCard";
        public const string EVT_ROUND = "onRound";
        public const string EVT_CCARD = "onCCard";
        public const string EVT_OPENCARD = "onOpenCard";
        public const string EVT_SHOWDOWN = "onShowdown";
        public const string EVT_BETTED = "onBetted";
        public const string EVT_USERLIST = "onUserList";
        public const string EVT_CHAT = "onChat";
        public const string EVT_GIFT = "onGift";
        public const string EVT_TRANS = "onTrans";

        // Mtt Event name
        public const string EVT_STARTED_MTT = "onStartedTournament";
        public const string EVT_START_REBUY_MTT = "onStartRebuy";
        public const string EVT_END_REBUY_MTT = "onEndRebuy";
        public const string EVT_REBUY_MTT = "onRebuy";
        public const string EVT_ADDON_MTT = "onAddOn";
        public const string EVT_BLIND_MTT = "onBlind";
        public const string EVT_WINNER_MTT = "onMttWinner";
        public const string EVT_MISSION = "onMission";
    }
}

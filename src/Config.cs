/*
 * Holds process-wide values as public static fields: build and server settings, user options, UI
 * colors, layout positions, animation timings, numeric enums and the current player's data. No
 * field here is read-only, so any code can reassign a value and every later reader sees the
 * change. The nested classes only group fields; all of their members are static and are reached
 * through the type name, never through an instance. Fields without an initializer start at the
 * language default: false, 0 or null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Config
{
    #region 다국어'UISTRING'제외한 모든 다국어 코드

    /// <summary>
    /// Starts as an empty, non-null list, so readers can enumerate it before anything fills it.
    /// </summary>
    public static List<JsonClass.CountryCode> COUNTRY_CODE_LIST = new List<JsonClass.CountryCode>();
    #endregion

    //Build
    public static bool IS_ADMIN_MODE = false;                              //BuildType
    /// <summary>
    /// Host and port are both kept as text, so any address built from them is joined as strings;
    /// nothing here checks that the port parses as a number.
    /// </summary>
    public static string SERVER_HOST = "elrinor-production.portal.example";
    
    public static string SERVER_PORT = "7777";
    public static string APP_VERSION = "1.0.7";                            //외부접속시 화면처리를위한 클라이언트 버젼
    /// <summary>
    /// Starts as START and changes only when some code assigns it; nothing in this class updates
    /// it.
    /// </summary>
    public static string CURRENT_SCENE = "START";
    public static string SERVER_ENV = string.Empty;

    public static bool IS_FIRST_LOADED = false;
    //Seeting
    public class SETTINGS
    {
        /// <summary>
        /// None of these has an initializer, so until something assigns them every flag is false,
        /// LANGUAGE is 0 and NOTIFICATION_TIME is null, and early readers get those values.
        /// </summary>
        public static bool SOUNDS;
        public static bool VIBRATE;
        public static bool FOURCOLORDECK;
        public static bool CHAT;
        public static bool NOTIFICATION;
        public static string NOTIFICATION_TIME;
        public static int LANGUAGE;
        public static bool IS_LANGUAGE_MODIF;
    }
    public class URL_LIST
    {
        /// <summary>
        /// COMMUNITY and CONTACT hold equal strings, as do TERMSANDPRIVACY and TX_TERMSANDPRIVACY;
        /// they are separate fields, so editing one leaves its twin unchanged. Choosing between
        /// UPDATE_ANDROID and UPDATE_IOS is left to the caller.
        /// </summary>
        public static string UPDATE_ANDROID = "http://portal.example/#elrinor";
        public static string UPDATE_IOS = "https://itunes.apple.com/app/id0000000000?mt=8";
        public static string NEWS = "http://portal.example/elrinor-detail#news";
        public static string TIP = "http://portal.example/elrinor-detail#tips";
        public static string TUTORIAL = "http://portal.example/elrinor_tutorial";
        public static string COMMUNITY = "http://portal.example/#contact";
        public static string CONTACT = "http://portal.example/#contact";
        public static string TERMSANDPRIVACY = "http://portal.example/service";
        public static string TX_TERMSANDPRIVACY = "http://portal.example/service";
    }
    public class COLOR
    {
        /// <summary>
        /// Unity Color channels run from 0 to 1, so each byte value is divided by 255: 100f / 255f
        /// is about 0.392, the grey used here. A Color built from three arguments gets alpha 1.
        /// Color is a struct, so reading a field yields a copy; changing that copy's channels
        /// leaves the field alone, while assigning a new Color to the field changes it for every
        /// later reader.
        /// </summary>
        public static Color USERIMAGE_ENABLE = new Color(1, 1, 1, 1f);
        public static Color USERIMAGE_DISABLE = new Color(100f / 255f, 100f / 255f, 100f / 255f, 1);
        
        /// <summary>
        /// Several DISABLE values reuse another field's numbers: MULTITABLE_CONTEXT_CASH_DISABLE
        /// equals MULTITABLE_BG_CASH_ENABLE, and MULTITABLE_CONTEXT_MTT_DISABLE equals
        /// MULTITABLE_BG_MTT_ENABLE, so changing a background alone leaves its context color
        /// behind.
        /// </summary>
        public static Color MULTITABLE_BG_CASH_ENABLE = new Color(8f / 255f, 128f / 255f, 38f / 255f, 1);
        public static Color MULTITABLE_BG_CASH_DISABLE = new Color(5f / 255f, 62f / 255f, 20f / 255f, 1);
        public static Color MULTITABLE_CONTEXT_CASH_ENABLE = new Color(1, 1, 1, 1);
        public static Color MULTITABLE_CONTEXT_CASH_DISABLE = new Color(8f / 255f, 128f / 255f, 38f / 255f, 1);
        public static Color MULTITABLE_BG_MTT_ENABLE = new Color(19f / 255f, 99f / 255f, 231f / 255f, 1);
        public static Color MULTITABLE_BG_MTT_DISABLE = new Color(5f / 255f, 51f / 255f, 146f / 255f, 1);
        public static Color MULTITABLE_CONTEXT_MTT_ENABLE = new Color(1, 1, 1);
        public static Color MULTITABLE_CONTEXT_MTT_DISABLE = new Color(19f / 255f, 99f / 255f, 231f / 255f, 1);
        public static Color TAB_DARK_ENABLE = new Color(8f / 255f, 1f, 173f / 255f);
        public static Color TAB_DARK_DISABLE = new Color(100f / 255f, 100f / 255f, 100f / 255f);
        public static Color TAB_BRIGHT_ENABLE = new Color(0, 16f / 255f, 30f / 255f, 229f / 255f);
        public static Color TAB_BRIGHT_DISABLE = new Color(1, 1, 1, 1f);


        public static Color TAB_POPUP_ENABLE = new Color(1f, 1f, 1f);
        public static Color TAB_POPUP_DISABLE = new Color(83f / 255f, 96f / 255f, 107f / 255f);
        /// <summary>
        /// 33f / 255 divides a float by an int, so the result stays a float (about 0.129). Only a
        /// division of two int literals, such as 33 / 255, would truncate to 0 and silently blacken
        /// a channel.
        /// </summary>
        public static Color POPUP_ADDGAME_BG_FIRST = new Color(33f / 255, 44f / 255, 50f / 255, 89f / 255);
        public static Color POPUP_ADDGAME_BG_SECOND = new Color(125f / 255, 133f / 255, 140f / 255, 89f / 255);
        public static Color BUTTON_FRIEND_BG_ENABLE = new Color(1, 1, 1, 89f / 255);
        public static Color BUTTON_FRIEND_BG_DISABLE = new Color(0, 0, 0, 76f / 255);
        public static Color BUTTON_FRIEND_ICON_ENABLE = new Color(1, 1, 1, 1);
        public static Color BUTTON_FRIEND_ICON_DISABLE = new Color(27f / 255, 53f / 255, 96f / 255, 1);
        public static Color BUTTON_FRIEND_LABEL_ENABLE = new Color(1, 1, 1, 1);
        public static Color BUTTON_FRIEND_LABEL_DISABLE = new Color(0, 16f / 255, 30f / 255, 1);

        public static Color STRADDLE_ENABLE = new Color(0, 155f / 255, 1f);
        public static Color STRADDLE_DISABLE = new Color(203f / 255, 203f / 255, 203f / 255);
        public static Color NAVIGATOR_ENABLE = new Color(0, 16f / 255, 30f / 255);
        public static Color NAVIGATOR_DISABLE = new Color(78f / 255, 101f / 255, 133f / 255);
        public static Color TOGGLE_ON = new Color(37f / 255f, 157f / 255f, 233f / 255f);
        public static Color TOGGLE_OFF = new Color(44f / 255f, 58f / 255f, 70f / 255f);
        public static Color CUSTOMRAISE_OPENED = new Color(244f / 255, 201f / 255, 0);
        public static Color CUSTOMRAISE_CLOSED = new Color(1, 99f / 255, 37f / 255);
        public static Color MISSION_SUCCESSED = new Color(8f / 255, 1f, 173f / 255);
        public static Color MISSION_NOT_SUCCESSED = new Color(1, 1, 1, 1);
        public static Color LEADERBOARD_RANK_1ST = new Color(8f / 255f, 1f, 173f / 255f);
        public static Color LEADERBOARD_RANK_OTHER = new Color(1f, 1f, 1f);

        public static Color MTT_REGISTERING = new Color(1f, 254f / 255, 136f / 255);
        public static Color MTT_LATEREG = new Color(1f, 82f / 255, 98f / 255);
        public static Color MTT_RUNNING = new Color(0, 234f / 255, 1f);
        public static Color MTT_MID_GRAY = new Color(1f, 1f, 1f, 76f / 255f);
        public static Color MTT_REGISTER_ENABLE_TOP = new Color(1f, 1f, 226f / 255f);
        public static Color MTT_REGISTER_ENABLE_BOTTOM = new Color(1f, 254f / 255f, 136f / 255f);
        public static Color MTT_REGISTER_DISABLE = new Color(83f / 255f, 96f / 255f, 107f / 255f);

        /// <summary>
        /// MTT_DEEP matches MTT_RUNNING and MTT_LUCKY matches MTT_REGISTERING. MTT_FAST has red
        /// 225/255 where MTT_LATEREG has 1, so those two are close but not equal.
        /// </summary>
        public static Color MTT_NORMAL = new Color(1f, 1f, 1f);
        public static Color MTT_FAST = new Color(225f / 255f, 82f / 255f, 98f / 255f);
        public static Color MTT_DEEP = new Color(0f, 234f / 255f, 1f);
        public static Color MTT_LUCKY = new Color(1f, 254f / 255f, 136f / 255f);

        public static Color MTT_PLAYER_ALIVE = new Color(1f, 1f, 1f, 1);
        public static Color MTT_PLAYER_DEAD = new Color(83f / 255, 96f / 255, 107f / 255, 1);
        
        public static Color BTN_BOX_ENABLE = new Color(1f, 1f, 1f, 87f / 255f);
        public static Color BTN_ICON_ENABLE = new Color(1f, 1f, 1f);
        public static Color BTN_LABEL_ENABLE = new Color(1f, 1f, 1f);
        public static Color BTN_BOX_DISABLE = new Color(0f, 16f / 255f, 30f / 255f, 77f / 255f);
        public static Color BTN_ICON_DISABLE = new Color(0f, 16f / 255f, 30f / 255f);
        public static Color BTN_LABEL_DISABLE = new Color(0f, 16f / 255f, 30f / 255f);

        public static Color LOGO_TABLE_CASH1 = new Color(135f / 255f, 200f / 255f, 110f / 255f, 0.8f);
        public static Color LOGO_TABLE_CASH2 = new Color(173f / 255f, 73f / 255f, 73f / 255f, 0.8f);
        public static Color LOGO_TABLE_CASH3 = new Color(1f, 1f, 1f, 0.2f);
        public static Color LOGO_TABLE_CASH4 = new Color(1, 1, 1, 0.2f);
        public static Color LOGO_TABLE_MTT = new Color(1, 1, 1, 0.2f);

        public static Color STARTING_ENABLE = new Color(1, 254f / 255, 136f / 255, 1f);
        public static Color STARTING_DISABLE = new Color(1f, 1f, 1f, 89f / 255f);
        public static Color MENU_ENABLE = new Color(1f, 1f, 1f, 1f);
        public static Color MENU_DISABLE = new Color(1f, 1f, 1f, 51f / 255f);
        public static Color CARD_DISABLE = new Color(60f / 255f, 60f / 255f, 60f / 255f, 1f);
        public static Color CARD_ENABLE = new Color(1, 1, 1, 1f);

        /// <summary>
        /// Alpha 0 makes this a fully transparent white, so it adds nothing visible wherever it
        /// tints.
        /// </summary>
        public static Color TAG_NONE = new Color(1, 1, 1, 0);
        public static Color TAG_RED = new Color(1, 0, 0, 1);
        public static Color TAG_YELLOW = new Color(244f / 255, 201f / 255, 0, 1);
        public static Color TAG_GREEN = new Color(0, 189f / 255, 0, 1);
        public static Color TAG_BLUE = new Color(0, 155f / 255, 1f, 1);
        public static Color TAG_PURPLE = new Color(144f / 255, 0, 1f, 1);

        public static Color RANKING_UP = new Color(8f / 255f, 1f, 173f / 255f, 1);
        public static Color RANKING_DOWN = new Color(1f, 82f / 255f, 98f / 255f, 1);
        public static Color RANKING_NEW = new Color(244f / 255f, 201f / 255f, 0, 1);
        public static Color RANKING_NONE = new Color(1, 1, 1, 1);
    }
    public class POSITION_OTHER
    {
        /// <summary>
        /// The lobby menu x values are symmetric about 0 (-230, -120, 120, 230) on one row at y
        /// -420. The shared disabled position sits at the centre of that row. TOGGLE_ON and
        /// TOGGLE_OFF differ only in the sign of x, ±13.
        /// </summary>
        public static Vector3 LOBBY_MENU_PROFILE_ENABLE = new Vector3(-230, -420, 0);
        public static Vector3 LOBBY_MENU_STORE_ENABLE = new Vector3(-120, -420, 0);
        public static Vector3 LOBBY_MENU_MESSAGES_ENABLE = new Vector3(120, -420, 0);
        public static Vector3 LOBBY_MENU_SETTINGS_ENABLE = new Vector3(230, -420, 0);
        public static Vector3 LOBBY_MENU_COMMON_DISABLE = new Vector3(0, -420, 0);
        public static Vector3 TOGGLE_ON = new Vector3(13, -1, 0);
        public static Vector3 TOGGLE_OFF = new Vector3(-13, -1, 0);
        public static Vector3 MTT_ALARM_INIT = new Vector3(-576, 363, 0);
    }
    public class POSITION_LEFT
    {
        /// <summary>
        /// POSITION_RIGHT mirrors these by flipping the sign of x, except for the cards. The left
        /// side puts CARD1 at 55 and CARD2 at 69, while the right puts CARD1 at -69 and CARD2 at
        /// -55. On both sides CARD1 stays 14 units left of CARD2 instead of trading places.
        /// </summary>
        public static Vector3 GIFT = new Vector3(-42f, 43f, 0);
        public static Vector3 COIN = new Vector3(54f, 0, 0);
        public static Vector3 D_MARK = new Vector3(83f, -45f, 0);
        public static Vector3 CARD1 = new Vector3(55f, 0, 0);
        public static Vector3 CARD2 = new Vector3(69f, 0, 0);
        public static Vector3 TAG = new Vector3(-58f, -70f, 0);
    }
    public class POSITION_RIGHT
    {
        public static Vector3 GIFT = new Vector3(42f, 43f, 0);
        public static Vector3 COIN = new Vector3(-54f, 0, 0);
        public static Vector3 D_MARK = new Vector3(-83f, -45f, 0);
        public static Vector3 CARD1 = new Vector3(-69, 0, 0);
        public static Vector3 CARD2 = new Vector3(-55f, 0, 0);
        public static Vector3 TAG = new Vector3(58f, -70f, 0);
    }
    public class POSITION_CHAT
    {
        public static Vector3 CHAT_NORMAL = new Vector3(0, 110f, 0);
        public static Vector3 CHAT_TOP = new Vector3(0, 40f, 0);
    }
    public class POSITION_ME
    {
        /// <summary>
        /// The player's own cards are 83 units apart (118 to 201), far wider than the 14-unit
        /// spacing used for the other seats.
        /// </summary>
        public static Vector3 CARD1 = new Vector3(118, 0, 0);
        public static Vector3 CARD2 = new Vector3(201, 0, 0);
        public static Vector3 CARD_CENTER = new Vector3(90, 341, 0);
        public static Vector3 D_MARK = new Vector3(90, 77f, 0);
    }
    public class POSITION_COMM
    {
        /// <summary>
        /// Community cards sit 68 units apart and are centred so the third card is at 0: -136, -68,
        /// 0, 68, 136. Showdown cards sit at ±14, the same 14-unit spacing as the seat cards.
        /// </summary>
        public static Vector3 COMMUNITY_CARD1 = new Vector3(-136, 0, 0);
        public static Vector3 COMMUNITY_CARD2 = new Vector3(-68, 0, 0);
        public static Vector3 COMMUNITY_CARD3 = new Vector3(0, 0, 0);
        public static Vector3 COMMUNITY_CARD4 = new Vector3(68, 0, 0);
        public static Vector3 COMMUNITY_CARD5 = new Vector3(136, 0, 0);
        public static Vector3 SHOWDOWN_CARD1 = new Vector3(-14, 0, 0);
        public static Vector3 SHOWDOWN_CARD2 = new Vector3(14, 0, 0);
    }

    public class TIME
    {
        /// <summary>
        /// These are plain floats with no unit fixed here. Several DURATION values are paired with
        /// a GAP under the same prefix, and changing one never adjusts the other. COIN_SHOWDOWN_GAP
        /// (1.5) is longer than its duration (0.8), unlike the card pairs, where the gap is the
        /// shorter value.
        /// </summary>
        public static float USER_CARD_DEALING_DURATION = 0.4f;
        public static float USER_CARD_DEALING_GAP = 0.08f;

        public static float USER_CARD_COLLECT_DURATION = 0.3f;
        public static float USER_CARD_COLLECT_GAP = 0.08f;

        public static float USER_CARD_SHOWDOWN_DURATION = 0.3f;
        public static float USER_CARD_SHOWDOWN_GAP = 0.08f;

        public static float COMMUNITY_CARD_DEALING_DURATION = 0.3f;
        public static float COMMUNITY_CARD_DEALING_GAP = 0.2f;

        public static float COMMUNITY_CARD_COLLECT_DURATION = 0.2f;
        public static float COMMUNITY_CARD_COLLECT_GAP = 0.08f;

        public static float COIN_COLLECT_MAINPOT_DURATION = 0.5f;

        public static float COIN_SHOWDOWN_DURATION = 0.8f;
        public static float COIN_SHOWDOWN_GAP = 1.5f;

        public static float ISANI_FALSE = 0.01f;
        public static float POPUP_SCALE_DURATION = 0.2f;

        public static float TAB_POINTER_MOVE_DURATION = 0.2f;
        public static float BUTTON_SCALE_DURATION = 0.2f;
        public static float BUTTON_POS_DURATION = 0.2f;

        public static float EMOTICON_VISIBLE_DURATION = 4f;
        public static float GIFT_BOUNCE_DURATION = 1f;
        public static float GIFT_MOVING_DURATION = 2f;

        public static float MISSION_POPUP_AUTOCLOSE = 4f;

        public static float GAINED_COIN_ALPHA_DURATION = 0.2f;
        public static float GAINED_COIN_MOVE_DURATION = 3.5f;
    }

    /// <summary>
    /// Values are explicit, and OTHER jumps to 9, leaving 4 to 8 unnamed. Casting such an int to
    /// this enum still succeeds in C# and yields a value that matches no member. Renumbering a
    /// member would change what any stored int maps to.
    /// </summary>
    public enum CASH_TABLE_CATEGORY
    {
        CHALLENGER = 0,
        SHARK = 1,
        PRO = 2,
        MASTER = 3,
        OTHER = 9,
    };
    public enum TOURNAMENT_TYPE
    {
        NORMAL = 0,
        DEEP = 1,
        FAST = 2,
        LUCKY = 3
    };
    public enum TOURNAMENT_TICKET
    {
        /// <summary>
        /// Each level's value is one below its number: L1 is 0 and L7 is 6.
        /// </summary>
        L1 = 0,
        L2 = 1,
        L3 = 2,
        L4 = 3,
        L5 = 4,
        L6 = 5,
        L7 = 6
    };
    public enum TOURNAMENT_STATUS
    {
        NOTHING = 0,
        REGISTERED = 1,
        PLAYING = 2,
        FINISHED = 3
    };
    /// <summary>
    /// These are plain int constants rather than an enum, so they compare with int fields without a
    /// cast. Nothing limits an int to these four values.
    /// </summary>
    public class MtsUserStatus { public const int observe = 0, waiting = 1, playing = 2, retire = 3; }
    /// <summary>
    /// Scale is 1 and no member is 0, so this enum's default value, 0, names no member.
    /// </summary>
    public enum eTransitionType { Scale = 1 };
    /// <summary>
    /// Only the first member is numbered, so REBUY_TIME is 1 and BREAK_TIME is 2.
    /// </summary>
    public enum TABLE_TIME_STATE
    {
        MTT_START = 0,
        REBUY_TIME,
        BREAK_TIME
    };
    /// <summary>
    /// Values count up from SIT at 0, so WATING is 4. Inserting a member before it shifts it.
    /// </summary>
    public enum TABLE_USER_STATUS
    {
        SIT = 0,
        SITTING_OUT,
        MTT_END,
        MTT_NOT_JOIN,
        WATING
    };
    /// <summary>
    /// Only the first member is numbered and the rest count up by one, so SERVERMAINTENANCE is 11.
    /// Inserting a member in the middle shifts every later value.
    /// </summary>
    public enum COMMON_POPUP
    {
        EXITTABLE = 0,
        EXITALLTABLE,
        NOTENOUGHCOINS,
        NETWORKERROR,
        SERVERERROR,
        PURCHASE,
        NOTENOUGHCOINS_INSTORE,
        SURELY_UPDATE,
        NEED_UPDATE,
        HASBEEN_LOGGED,
        RECONNECT_FAIL,
        SERVERMAINTENANCE
    };
    public enum MESSAGE_CATEGORY
    {
        /// <summary>
        /// ETC jumps to 9, so 7 and 8 name no member, as with CASH_TABLE_CATEGORY.
        /// </summary>
        FRIEND_REQ = 0,
        FRIEND_GIFTCOIN = 1,
        PROCARD_DAILYBONUS = 2,
        LEADERS_DAILY = 3,
        LEADERS_WEEKLY = 4,
        DAILY_BONUS = 5,
        PROCARD = 6,
        ETC = 9
    };
    
    /// <summary>
    /// The store enums each count up from 0 in declaration order, so reordering members changes
    /// their values.
    /// </summary>
    public enum STORE_COINS
    {
        C1 = 0,
        C2,
        C3,
        C4,
        C5
    };
    public enum STORE_GEMS
    {
        p1 = 0,
        p2,
        p3,
        p4,
        p5
    };
    public enum STORE_PACKAGE
    {
        Blue = 0,
        Silver,
        Gold,
        Platinum
    };
    public enum STORE_SPECIAL
    {
        ProCard = 0,
    };


    public enum TX_CATEGORY
    {
        PRODUCT = 0,
        VOUCHER = 1
    };

    /// <summary>
    /// GIFT_LIST and TAGGED_USERLIST start empty, as the admin view reads them with no lobby to
    /// load them; the others are null until assigned.
    /// </summary>
    public static JsonClass.UserInfo USERINFO_ME;
    public static JsonClass.PokerUser POKERUSER_ME;
    public static string MOBILE_ME;
    public static JsonClass.MttStructure MTT_STRUCTURE;
    public static JsonClass.Gift[] GIFT_LIST = new JsonClass.Gift[0];
    public static JsonClass.GameRoomInfo[] CASH_ROOMINFO;
    public static JsonClass.StoreInfo STORE_INFO;
    public static List<JsonClass.TagInfo> TAGGED_USERLIST = new List<JsonClass.TagInfo>();
}

/*
 * Declares the JsonClass data types that mirror the game server's JSON messages, a JsonHelper that
 * moves arrays through Unity's JsonUtility, and a small Manager MonoBehaviour for UI actions. The
 * JsonClass types hold only public fields, and their field names serve as the JSON keys when
 * replies are deserialized, as ConnectionModel does with UserInfo and MttAlarmInfo. JsonHelper
 * wraps an array in an object with an items field, because JsonUtility reads and writes objects
 * rather than bare top-level arrays. Manager adds prefab instances to an NGUI table and copies
 * text typed on the on-screen keyboard into a label every frame.
 */
using UnityEngine;
using System.Security.Cryptography;

namespace JsonClass {
	[System.Serializable]
	public class Mission{ public string name; public int min; public int max; public bool isRcv; public ulong coins;}

	[System.Serializable]
	public class CountryCode{
		public string code;
		public string name;
		public string sName;
		/// <summary>
		/// The only type here with a constructor, so a code, its name and sName can be set in one
		/// call.
		/// </summary>
		public CountryCode(string _code, string _name, string _sName){ code = _code; name = _name; sName = _sName; }
	}

	/// 공통 정보
	[System.Serializable]
	public class CommonInfo {
		public JsonClass.Gift[] giftList;
		public string noticeUrl;
		public string noticeImgUrl;
		public string updateUrl;
		public JsonClass.StoreInfo storeInfo;
		public string latestClientVersion;
		public JsonClass.TagInfo[] taggedUserList;
		public JsonClass.DailyBonus[] dailyBonus;
		public string env;
		public JsonClass.LeadersList monthlyLeaderList;
	}

	[System.Serializable]
	public class TxProduct{ public string productId; public string productName; public string productDescription; public int category; public int superTickets; }

	[System.Serializable]
	public class TxHistory{ public string productId; public string productName; public string clubCode; public ulong regDate; }

	[System.Serializable]
	public class DailyBonus{ public ulong coins; public bool isRcv; } // 데일리보너스

	/// 선물 (서버 -> 클라이언트)
	[System.Serializable]
	public class OnGift{ public int idx; public string src; public string dst; }

	/// 선물 (데이터 테이블)
	[System.Serializable]
	public class Gift{ public int idx; public string name; public int price; public int category;}
	[System.Serializable]
	public class Log{ public string handNo; public string nickName; public ulong prize; public ulong rake; public string description; public string[] cards; public bool isMainPot; }

	[System.Serializable]
	public class Stake{ public int sb; public int bb; public int ante; }

	/// 멀티테이블
	[System.Serializable]
	public class MultiRoomState
	{
		public string roomId;
		public bool isEnabled;
		public bool isEnd;
		public bool isSit;
		public bool isDealed;
		public string[] cards;
		public bool isAlert;

		/// <summary>
		/// MemberwiseClone copies field values, so the copy shares the same cards array. Changing
		/// an element through either object shows in both, while reassigning cards does not. The
		/// result is typed object, so callers must cast it back to MultiRoomState.
		/// </summary>
		public object ShallowCopy(){ return this.MemberwiseClone (); }
	}

	/// mtt
	[System.Serializable]
	public class MttWinner{ public string accessId; public int grade; public ulong coins; public JsonClass.Tickets tickets; } 
	[System.Serializable]
	public class StartMttRebuy{ public int time; }
	[System.Serializable]
	public class MttRebuy{ public ulong coins; public ulong rebuyCoins; public string rebuyTicket; public int rebuyTicketQuantity; public int rebuyTime; }
	[System.Serializable]
	public class MttAddOn{ public ulong coins; public ulong addOnCoins; public int addOnTime; }
	[System.Serializable]
	public class MttAlarmInfo{	/// mtt 시작 alarm
		public string tidx;
		public string roomId;
		public int level;
		public int matchType;
	}
	[System.Serializable]
	public class MttPlayerInfo{
		public string accessId;
		public int grade;
		public string nickName;
		public ulong buyInCoins;
		public bool isRetire;
		public string roomId;
	}
	[System.Serializable]
	public class MttInfo{
		public int aliveUserCnt;
		public int totalRegUserCnt;
		public int grade;
		public ulong buyInCoins;
		public int tableCnt;
		public JsonClass.MttPlayerInfo[] players;
		public ulong largest;
		public ulong average;
		public ulong smallest;
		public bool isEnd;
		public bool isDeleted;
	}
	[System.Serializable]
	public class MttRoomInfo{
		public string tidx;
		public string roomId;
		public int level;
		public int minPlayers;
		public int maxPlayers;
		public int startingTime;
		public int remainedTime;
		public int matchType;
		public ulong buyInCoins;
		public string buyInTicket;
		public int buyInTicketQuantity;
		public int lateRegisterExpire;
		public ulong prizeCoins;
		public int myStatus;
		public int registeredUserCnt;
		public bool isFromTable;
		public int rebuyTimes;
		public int addOnTimes;
		public string rewardCode;
	}
	[System.Serializable]
	public class MttStructure
	{
		public JsonClass.MttMatchType[] matchType;
		public JsonClass.PayoutInfo[] payout;
	}
	[System.Serializable]
	public class PayoutInfo{
		public string name;
		public JsonClass.PrizeInfo[] table;
		public ulong prizePool;
		public int placesPaid;
	}
	[System.Serializable]
	public class PrizeInfo{
		public string ticketType;
		public int amt;
		public ulong coins;
	}
	[System.Serializable]
	public class MttMatchType
	{
		public string type;
		public int startingCoins;
		public ulong rebuyCoins;
		public ulong addonCoins;
		public int breakTime;
		public JsonClass.BlindInfo[] blindLevel;
	}
	[System.Serializable]
	public class BlindInfo
	{
		public JsonClass.Stake stake;
		public int minChips;
		public int time;
		public bool rebuy;
		public bool addOn;
		public bool isBreakTime;
		public bool isStarted;
		public bool isWaiting;
	}

	/// 상점
	[System.Serializable]
	public class StoreInfo{
		public JsonClass.StoreGems[] gems;
		public JsonClass.StoreCoins[] coins;
		public JsonClass.StorePackage[] package;
		public JsonClass.StoreSpecial[] special;
		public JsonClass.TxProduct[] superTicketProduct;
	}
	[System.Serializable]
	public class StoreGems{ public string productId; public int gems; public string price; public string description;}
	[System.Serializable]
	public class StoreCoins{ public string productId; public ulong coins; public int priceGems;}
	[System.Serializable]
	public class StorePackage{ public string productId; public int priceGems; public JsonClass.Tickets[] tickets; public ulong coins;}
	[System.Serializable]
	public class StoreSpecial{ public string productId; public int priceGems; public ulong dailyCoins; public JsonClass.Tickets[] tickets;}

	/// 리더스 리스트
	[System.Serializable]
	public class LeadersList
	{
		public int dailyRemainedTime;
		public int weeklyRemainedTime;
		public int monthlyRemainedTime;
		public JsonClass.LeadersInfo[] dailyLeaders;
		public JsonClass.LeadersInfo[] weeklyLeaders;
		public JsonClass.LeadersInfo[] monthlyLeaders;
	}
	/// 리더스 보드
	[System.Serializable]
	public class LeadersInfo{
		public string accessId;
		public bool usePhoto;
		public string nickName;
		public double score;
		public int grade;
		public ulong prize;
		public ulong tournPlayed;
		public int ud;
	
	}

	/// 친구 정보
	[System.Serializable]
	public class FriendInfo{
		public string accessId;
		public bool usePhoto;
		public string nickName;
		public string location;
		public bool canSendCoin;
	}

	[System.Serializable]
	public class Rewards{ public JsonClass.Tickets tickets; public ulong coins;}

	/// 쪽지
	[System.Serializable]
	public class Message{
		public string mailId;
		public string type;
		public int category;
		public JsonClass.Rewards rewards;
		public JsonClass.MessageInfo userInfo;
	}

	[System.Serializable]
	public class MessageInfo{
		public string accessId;
		public bool usePhoto;
		public string nickName;
		public string msg;
	}
	
	/// 유저 정보
	[System.Serializable]
	public class UserInfo{
		/// <summary>
		/// DoLogin and ReqLoginByPhone copy mobile from this type into Config.MOBILE_ME. accessId
		/// and accessToken match the parameters that DoLogin sends.
		/// </summary>
		public string accessId;
		public string accessToken;
		public bool usePhoto;
		public string nickName;
		public ulong coins;
		public ulong gems;
		public int level;
		public ulong regDate;
		public ulong loginDate;
		public JsonClass.Career userStat;
		public JsonClass.Tickets[] tickets;
		public int proCardRemainedTime;
		public bool isFriend;
		public bool canFriendReq;
		public JsonClass.TagInfo tagInfo;
		public string mobile;
	}

	/// 유저 태그 정보 
	[System.Serializable]
	public class TagInfo {
		public int color;
		public string memo;
		public string accessId;
	}

	/// 입장권
	[System.Serializable]
	public class Tickets{ public string ticketType; public int amt; }

	/// 유저 통계정보
	[System.Serializable]
	public class Career{ public JsonClass.UserInfoNormal normal; public JsonClass.UserInfoHard cash; public JsonClass.UserInfoHard sng; public JsonClass.UserInfoHard mtt; }

	/// 일반 통계
	[System.Serializable]
	public class UserInfoNormal{ public ulong handsCount; public ulong avgEarn; public ulong biggestEarn; public int flopSeen; public int tournamentWins; public int tournamentEarnCnt; public string[] bestHand; }

	/// 하드 통계
	[System.Serializable]
	public class UserInfoHard{ public int winningRate; public int vpip; public int pfr; public int wtsd; public int wdsd; public int threeBet; public int contiBet;}

	[System.Serializable]
	public class LoginInfo{}

	/// 방 리스트 정보
	[System.Serializable]
	public class GameRoomInfo : System.ICloneable
	{ 
		public string groupId; 
		public string serverId; 
		public string roomId; 
		public JsonClass.Stake stake; 
		public int capacity; 
		public int userCnt; 
		public ulong buyIn; 
		public int statAvgPot; 
		public int statFlop;
		public int statHandsPerHour;
		/// <summary>
		/// MemberwiseClone leaves the clone sharing the same Stake object, so editing stake fields
		/// through one affects both. Because the method is virtual, a subclass can supply a deeper
		/// copy.
		/// </summary>
		public virtual System.Object Clone(){return this.MemberwiseClone();}
	}

	/// 방 유저 정보
	[System.Serializable]
	public class GameRoomUserInfo{ public string accessId; public bool usePhoto; public string nickName; public ulong coins; }

	/// 서버 -> 클라이언트 ///
	[System.Serializable]
	public class OnEvent{ public string roomId; public string data; }

	/// 커뮤니티 카드 정보 (서버 -> 클라이언트)
	[System.Serializable]
	public class OnCCard{ public bool isAni; public string[] cards; }

	/// 오픈 카드 정보 (서버 -> 클라이언트)
	[System.Serializable]
	public class OnOpenCard{ public string accessId; public string[] cards; }

	/// 테이블 유저 정보 (서버 -> 클라이언트)
	[System.Serializable]
	public class PokerUser{ public string accessId; public bool usePhoto; public string nickName; public int level; public ulong coins; public bool isFold; public bool isAllIn; public bool isInGame; public bool isAlive; public int seatNum; public int status; public int giftIdx;}

	[System.Serializable]
	public class OnRoomInfo{ public ulong buyIn; public int capacity; public string gameType; public JsonClass.Stake stake; public int level; public int matchType; public bool isStraddle; public bool isSitting;}

	[System.Serializable]
	public class OnTableClear{public bool isAni;}

	[System.Serializable]
	public class OnRoundBetted{public bool isAni; public ulong amt; public bool isAnte;}

	[System.Serializable]
	public class OnStartBet{public string accessId; public bool showCheck; public ulong callAmt; public ulong maxCallAmt; public ulong raiseAmt; public ulong allInAmt; public ulong myBettedAmt; public int leftTime; public int betTime; public ulong totalPot;}

	[System.Serializable]
	public class OnTable{ public int handNumber; public JsonClass.Stake stake; public ulong minChips; public string bigBlinderId; public string smallBlinderId; public string dealerId; public string straddlerId; public bool isAni;}

	[System.Serializable]
	public class OnRound{public string round;}

	/// <summary>
	/// Each element of potList is itself an array of ShowdownPotlist entries, so its JSON value is
	/// an array of arrays. resultCards and rake sit beside it for the same hand.
	/// </summary>
	[System.Serializable]
	public class OnShowdown{ public int handNumber; public JsonClass.ShowdownResultCard[] resultCards; public System.Collections.Generic.List<JsonClass.ShowdownPotlist[]> potList; public ulong rake;}

	[System.Serializable]
	public class ShowdownResultCard{public string accessId; public string[] cards; public bool isWinner; public bool isMainPotWinner; public string[] playingCards; public string description;}

	[System.Serializable]
	public class ShowdownPotlist{public string accessId; public string nickName; public ulong gainAmt; public bool isMainPot;}

	[System.Serializable]
	public class OnBetted{public string accessId; public ulong amt; public string cmd; public ulong buyInCoins; public bool isAni;}

	[System.Serializable]
	public class OnChat{public string nickName; public string src; public string chatType; public string msg;}
}

public static class JsonHelper
{
	/// <summary>
	/// Expects JSON shaped like {"items":[...]}, which is what ToJson produces, so a bare array
	/// string has to be wrapped first. Example: {"items":[{"code":"1"}]} with T = CountryCode gives
	/// a one-element array whose code is "1".
	/// </summary>
	public static T[] FromJson<T>(string json)
	{
		Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>> (json);
		return wrapper.items;
	}
	
	/// <summary>
	/// The output always has the items key, so it round-trips through FromJson with the same T.
	/// </summary>
	public static string ToJson<T>(T[] array)
	{
		Wrapper<T> wrapper = new Wrapper<T> ();
		wrapper.items = array;
		return JsonUtility.ToJson (wrapper);
	}
	
	/// <summary>
	/// Lets JsonUtility handle an array as a field of an object. The field name items is the key
	/// that both helper methods depend on.
	/// </summary>
	private class Wrapper<T>
	{
		public T[] items;
	}
}

/// <summary>
/// UI handlers wired from the scene: objTable receives instances of objPrefab, and labelText shows
/// keyboard input.
/// </summary>
public class Manager : MonoBehaviour {

	public GameObject objTable;
	public GameObject objPrefab;
	public UILabel labelText;
	/// <summary>
	/// Stays null until OnClickWhiteBox opens a keyboard, which is what Update checks before
	/// reading text.
	/// </summary>
	TouchScreenKeyboard keyboard;

	void Start()
	{
	}

	void Update()
	{
		// Copies the keyboard's current text every frame, so the label follows typing as it
		// happens.
		if(keyboard != null)
		{
			labelText.text = keyboard.text;
		}
	}

	public void OnClickBlackBox()
	{
		// AddChild instantiates objPrefab under objTable. Reposition then makes the UITable lay
		// out the new child alongside the existing ones.
		NGUITools.AddChild(objTable,  objPrefab);
		objTable.GetComponent<UITable>().Reposition();

	}
	public void OnClickWhiteBox()
	{
		// The arguments after the keyboard type turn on autocorrection and multiline input, turn
		// off secure and alert modes, and set an empty placeholder. Each click replaces the stored
		// keyboard, so Update reads only the newest one.
		keyboard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default, true, true, false, false, string.Empty);
		
	}
}

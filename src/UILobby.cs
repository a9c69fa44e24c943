/*
 * Drives a NGUI lobby screen. Update runs every frame: it slides and recolours the three top tab
 * buttons to follow the main panel's horizontal clip offset, and counts down the monthly
 * leaderboard timer once SetMonthlyLeaders has started it. The Create methods clear a table, build
 * one prefab item per server record and bind click handlers that pass that record's id to
 * caller-supplied callbacks. listGameRoom_Cash and listGameRoom_Mtt hold the built items so that
 * SetCashGameRoomDetail and SetMttTimer can reach them later. The menu and popup methods show,
 * hide or tween the matching objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds inspector references for the cash game list, the MTT list, the side menu, the notice and
/// daily bonus popups and the monthly leaderboard, and fills them from data passed in by callers.
/// </summary>
public class UILobby : MonoBehaviour {
    [SerializeField]
    public GameObject panelLobbyMain;
    [SerializeField]
    public GameObject objBtnPrivateRoom;
    [SerializeField]
    public GameObject objBtnNavigator;
    [SerializeField]
    public UISprite spriteNaviHome;
    [SerializeField]
    public UISprite spriteNaviTable;
    [SerializeField]
    public GameObject objNaviPointer;
    [SerializeField]
    public GameObject objBtnHome;
    [SerializeField]
    public GameObject objBtnMtt;

    [SerializeField]
    public GameObject objPrivateRoom;

    [SerializeField]
    public GameObject objMainLobby;
    [SerializeField]
    public GameObject objMainLobby_Home;
    [SerializeField]
    public GameObject objMainLobby_Table;
    [SerializeField]
    public GameObject objMtt;

    [SerializeField]
    public GameObject tableLobbyList;
    [SerializeField]
    public GameObject panelCashTableCategory;  //캐시게임 방 리스트에서 카테고리 부분
    [SerializeField]
    public GameObject tableCashTableCategory;  //캐시게임 카테고리 인스턴스들을 넣는 테이블
    [SerializeField]
    public GameObject panelGameListUI;  //캐시게임 방 리스트에서 바로 방 리스트 UI
    [SerializeField]
    public GameObject tableGameListTable;  //캐시게임 방 리스트 인스턴스들을 넣는 테이블
    [SerializeField]
    public GameObject objCashTableLoadingIcon;  //캐시게임 방 리스트 요청 시 사용하는 로딩 아이콘
    [SerializeField]
    public GameObject objBtnBackToCategory;  //캐시게임 방 리스트에서 바로 방 리스트로 갔을 때 뒤로가기 버튼

    [SerializeField]
    public GameObject panelMttListUI;
    [SerializeField]
    public GameObject tableMttListTable;
    [SerializeField]
    public GameObject objMttLoadingIcon;

    [SerializeField]
    public UILabel labelGem_InCashGame;
    [SerializeField]
    public UILabel labelCoin_InCashGame;
    [SerializeField]
    public UILabel labelCard_InCashGame;
    [SerializeField]
    public UILabel labelProCardInactivated_InCashGame;
    [SerializeField]
    public UILabel labelProCardTime_InCashGame;
    [SerializeField]
    public UISprite spriteCard_InCashGame;
    [SerializeField]
    public UILabel labelGem_InMtt;
    [SerializeField]
    public UILabel labelCoin_InMtt;
    [SerializeField]
    public UILabel labelCard_InMtt;
    [SerializeField]
    public UILabel labelProCardInactivated_InMtt;
    [SerializeField]
    public UILabel labelProCardTime_InMtt;
    [SerializeField]
    public UISprite spriteCard_InMtt;

    [SerializeField]
    public GameObject objBtnMyTickets;

    [SerializeField]
    public GameObject objGroupMenu;
    [SerializeField]
    public GameObject objBgMenu;
    [SerializeField]
    public GameObject objBtnMenu;
    [SerializeField]
    public GameObject objMenuAlert;
    [SerializeField]
    public GameObject objBtnMenuClose;
    [SerializeField]
    public GameObject objBtnRankings;
    [SerializeField]
    public GameObject objBtnMissions;
    [SerializeField]
    public GameObject objMissionsAlert;
    [SerializeField]
    public GameObject objBtnFriends;
    [SerializeField]
    public GameObject objFriendsAlert;
    [SerializeField]
    public GameObject objBtnMiniGames;
    [SerializeField]
    public GameObject objBtnProfile;
    [SerializeField]
    public GameObject objBtnStore;
    [SerializeField]
    public GameObject objBtnMessages;
    [SerializeField]
    public GameObject objMessagesAlert;
    [SerializeField]
    public GameObject objBtnSettings;
    [SerializeField]
    public GameObject objBtnBackToTable;
    [SerializeField]
    public GameObject objBackToTableAlert;

    [SerializeField]
    public GameObject objPopupNotice;
    [SerializeField]
    public UITexture textureNotice;
    [SerializeField]
    public GameObject objNoticeCheck;
    [SerializeField]
    public GameObject objBtnDoNotShow;
    [SerializeField]
    public GameObject objBtnNoticeClose;

    [SerializeField]
    public GameObject objPopupDailyBonus;
    [SerializeField]
    public GameObject[] listDailyBonusCheck;
    [SerializeField]
    public UILabel[] listDailyBonusLabel;
    [SerializeField]
    public GameObject objBtnDailyBonusClose;

    [SerializeField]
    public GameObject objBtnNews;
    [SerializeField]
    public GameObject objBtnTip;
    [SerializeField]
    public GameObject objBtnFeaturedTable;
    [SerializeField]
    public GameObject objBtnTicketExchange;
    [SerializeField]
    public GameObject objGroupFeaturedTableInfo;

    [SerializeField]
    public ItemElrinorLeaders myMonthlyRanking;
    [SerializeField]
    public GameObject tableRanking;
    [SerializeField]
    public UILabel labelRankingMonth;
    [SerializeField]
    public UILabel labelRankingTimer1;
    [SerializeField]
    public UILabel labelRankingTimer2;
    /// <summary>
    /// Whole seconds left on the monthly leaderboard, written each frame by Update.
    /// RefreshMonthlyLeaderboardTimer splits it into the four fields below.
    /// </summary>
    [SerializeField]
    private int monthlyLeaderboardTotalSecond;
    [SerializeField]
    private int monthlyLeaderboardDay;
    [SerializeField]
    private int monthlyLeaderboardHour;
    [SerializeField]
    private int monthlyLeaderboardMinute;
    [SerializeField]
    private int monthlyLeaderboardSecond;

    /// <summary>
    /// Rebuilt by CreateCashGameRoomList with only the rooms of the selected group.
    /// SetCashGameRoomDetail searches this list by roomId.
    /// </summary>
    [SerializeField]
    public List<ItemGameRoom_CashInLobby> listGameRoom_Cash;
    /// <summary>
    /// Rebuilt by CreateMttRoomList. SetMttTimer turns the timers on or off for every entry.
    /// </summary>
    [SerializeField]
    public List<ItemGameRoom_MttInLobby> listGameRoom_Mtt;
    /// <summary>
    /// Stays false until SetMonthlyLeaders runs. Nothing in this class sets it back to false.
    /// </summary>
    bool isRankingTimerOn = false;
    /// <summary>
    /// Remaining leaderboard time in seconds as a double, so the per-frame deltaTime fractions add
    /// up. It starts at the server's monthlyRemainedTime.
    /// </summary>
    double monthlyRankingTime = 0.0;
    void Start () {
		
	}
	
	void Update () {
        //탭 변경시 버튼 position,alpha 변경
        float offset = panelLobbyMain.GetComponent<UIPanel>().clipOffset.x;
        float naviAlpha = 0f;
        float absOffset = Mathf.Abs(offset);

        // -0.44270834 times 576 is about -255, so a full swipe shifts every tab by one 255-unit
        // slot. The tabs stay 255 apart, at -255, 0, 0 and +255 plus the shift.
        objBtnPrivateRoom.transform.localPosition = new Vector3(offset * -0.44270834f - 255f, 0f, 0f);
        objBtnNavigator.transform.localPosition = new Vector3(offset * -0.44270834f + 0f, 0f, 0f);
        objBtnHome.transform.localPosition = new Vector3(offset * -0.44270834f + 0f, 0f, 0f);
        objBtnMtt.transform.localPosition = new Vector3(offset * -0.44270834f + 255f, 0f, 0f);
        // naviAlpha is 255 minus the absolute offset. At offset 0 the navigator is opaque, at
        // offset ±100 its alpha is 155/255, and at ±255 it reaches 0.
        if (offset > 0)
            naviAlpha = 255 - offset;
        else
            naviAlpha = 255 + offset;
        objBtnNavigator.GetComponent<UISprite>().color = new Color(78f/255, 101f/255, 133f/255, naviAlpha/255);
        // The home button fades in as the navigator fades out: its alpha is absOffset/576, so 0 at
        // rest and 1 at a full swipe.
        objBtnHome.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 255 * (absOffset / 576) / 255);
        // The side tab gradients blend from (78,101,133) at rest toward (255,255,226) on top and
        // (255,254,136) on the bottom at a full 576 swipe. The top and bottom lines of each button
        // must keep the same blend factor absOffset/576.
        objBtnPrivateRoom.GetComponent<UISprite>().gradientTop = new Color((78f + 177f * (absOffset / 576f))/255, (101f + 154f * (absOffset / 576f))/ 255, (133f + 93f * (absOffset / 576f))/255);
        objBtnPrivateRoom.GetComponent<UISprite>().gradientBottom= new Color((78f + 177f * (absOffset / 576f)) / 255, (101f + 153f * (absOffset / 576f)) / 255, (133f + 3f * (absOffset / 576f)) / 255);
        objBtnMtt.GetComponent<UISprite>().gradientTop = new Color((78f + 177f * (absOffset / 576f)) / 255, (101f + 154f * (absOffset / 576f)) / 255, (133f + 93f * (absOffset / 576f)) / 255);
        objBtnMtt.GetComponent<UISprite>().gradientBottom = new Color((78f + 177f * (absOffset / 576f)) / 255, (101f + 153f * (absOffset / 576f)) / 255, (133f + 3f * (absOffset / 576f)) / 255);

        if (isRankingTimerOn)
        {
            // The countdown runs on frame time, so it only advances while this component is
            // enabled and updating.
            monthlyRankingTime -= Time.deltaTime;
            // The cast to int truncates, so 90061.7 seconds left is shown as 90061.
            monthlyLeaderboardTotalSecond = (int)TimeSpan.FromSeconds(monthlyRankingTime).TotalSeconds;
            RefreshMonthlyLeaderboardTimer();
        }
    }

    public void SelectTopMenu(int idx)
    {
        // idx is the child index of the page under tableLobbyList that gets centred.
        // UICenterOnChild moves the panel, and Update's tab animation follows that movement.
        tableLobbyList.GetComponent<UICenterOnChild>().CenterOn(tableLobbyList.transform.GetChild(idx));
        // Selecting page 1 stops the per-item MTT timers.
        if (idx.Equals(1))
        {
            SetMttTimer(false);
        }
    }

    /// <summary>
    /// 캐시게임 로비의 내비게이션 + 포인터 업데이트
    /// </summary>
    public bool OnClickNavigator(bool isHome, EventDelegate.Callback evt)
    {
        // Every call resets the cash area to the category list and hides the room list and its
        // back button, whichever branch runs.
        panelCashTableCategory.SetActive(true);
        panelGameListUI.SetActive(false);
        objBtnBackToCategory.SetActive(false);

        // A true isHome switches to the table view: the loading icon shows and the pointer tweens
        // to the table sprite. evt goes only to this tween. A false isHome returns to the home
        // view with no callback.
        if (isHome)
        {
            objCashTableLoadingIcon.SetActive(true);
            objMainLobby_Home.SetActive(false);
            objMainLobby_Table.SetActive(true);
            spriteNaviHome.color = Config.COLOR.NAVIGATOR_DISABLE;
            spriteNaviTable.color = Config.COLOR.NAVIGATOR_ENABLE;
            Utils.TweenPosBegin(objNaviPointer, Config.TIME.TAB_POINTER_MOVE_DURATION, spriteNaviTable.gameObject.transform.localPosition, evt: evt);
        }
        else
        {
            objMainLobby_Table.SetActive(false);
            objMainLobby_Home.SetActive(true);
            spriteNaviHome.color = Config.COLOR.NAVIGATOR_ENABLE;
            spriteNaviTable.color = Config.COLOR.NAVIGATOR_DISABLE;
            Utils.TweenPosBegin(objNaviPointer, Config.TIME.TAB_POINTER_MOVE_DURATION, spriteNaviHome.gameObject.transform.localPosition);
        }
        // The result is the opposite of the isHome argument, which lets a caller keep the new
        // state by storing the returned value.
        return !isHome;
    }

    public void SetCashGameRoomDetail(Action<string> evt, string roomId, JsonClass.GameRoomUserInfo[] userList)
    {
        // An item that is already open is collapsed. One whose roomId matches is cleared without
        // its close tween. A closed item whose roomId matches is opened and filled with userList.
        for (int i = 0; i < listGameRoom_Cash.Count; i++)
        {
            if (listGameRoom_Cash[i].isOpened)
            {
                if (listGameRoom_Cash[i].roomInfo.roomId.Equals(roomId))
                {
                    listGameRoom_Cash[i].ClearItem();
                }
                else
                {
                    listGameRoom_Cash[i].GetComponent<UIPlayTween>().Play(false);
                    listGameRoom_Cash[i].ClearItem();
                }
            }
            else
            {
                if (listGameRoom_Cash[i].roomInfo.roomId.Equals(roomId))
                {
                    listGameRoom_Cash[i].isOpened = true;
                    listGameRoom_Cash[i].OnClickedItem();
                    // userObjList on the opened item needs at least userList.Length entries. A
                    // seat whose accessId is null has its click handler cleared and its SetItem
                    // call skipped.
                    for (int j = 0; j < userList.Length; j++)
                    {
                        listGameRoom_Cash[i].userObjList[j].GetComponent<UIEventTrigger>().onClick.Clear();
                        if (userList[j].accessId != null)
                        {
                            // The id is copied into a local so that each seat's lambda captures
                            // its own accessId and not a shared variable.
                            var accessId = userList[j].accessId;
                            listGameRoom_Cash[i].userObjList[j].GetComponent<UIEventTrigger>().onClick.Add(
                            new EventDelegate(() => { evt(accessId); })
                            );
                            listGameRoom_Cash[i].userObjList[j].SetItem(userList[j]);
                        }
                    }
                }
            }
        }
    }

    public void SetLobbyInfoInvoke()
    {
        // The IsInvoking check keeps repeated calls from stacking a second repeat. The first
        // refresh runs at once, and the next ones follow every second.
        if (!IsInvoking("SetLobbyInfo"))
            InvokeRepeating("SetLobbyInfo", 0.0f, 1.0f);
    }

    public void SetLobbyInfo()
    {
        // Reads Config.USERINFO_ME on each tick, so changes to gems, coins or pro card time show
        // within a second on both the cash and MTT headers.
        labelGem_InCashGame.text = Utils.ConvertUlongToString(Config.USERINFO_ME.gems, 7);
        labelCoin_InCashGame.text = Utils.ConvertUlongToString(Config.USERINFO_ME.coins, 11);
        labelGem_InMtt.text = Utils.ConvertUlongToString(Config.USERINFO_ME.gems, 7);
        labelCoin_InMtt.text = Utils.ConvertUlongToString(Config.USERINFO_ME.coins, 7);
        // Any positive proCardRemainedTime shows the pro icon and the time label. Zero shows the
        // inactive icon and the localized inactive text.
        if (Config.USERINFO_ME.proCardRemainedTime > 0)
        {
            spriteCard_InCashGame.spriteName = "icon_card_pro";
            spriteCard_InMtt.spriteName = "icon_card_pro";

            labelProCardTime_InCashGame.text = Utils.GetProCardRemainedTime(true);
            labelProCardTime_InMtt.text = Utils.GetProCardRemainedTime(true);

            labelProCardTime_InCashGame.gameObject.SetActive(true);
            labelProCardTime_InMtt.gameObject.SetActive(true);
            labelProCardInactivated_InCashGame.gameObject.SetActive(false);
            labelProCardInactivated_InMtt.gameObject.SetActive(false);
        }
        else
        {
            spriteCard_InCashGame.spriteName = "icon_card_inactivate";
            spriteCard_InMtt.spriteName = "icon_card_inactivate";

            labelProCardTime_InCashGame.gameObject.SetActive(false);
            labelProCardTime_InMtt.gameObject.SetActive(false);
            labelProCardInactivated_InCashGame.gameObject.SetActive(true);
            labelProCardInactivated_InMtt.gameObject.SetActive(true);
            labelProCardInactivated_InCashGame.text = Localization.Get("Text_Inactivated");
            labelProCardInactivated_InMtt.text = Localization.Get("Text_Inactivated");
        }
    }

    /// <summary>
    /// 몬슬리 리더보드 UI 셋팅
    /// </summary>
    public void SetMonthlyLeaders(Action<string> evt, JsonClass.LeadersList leadersList)
    {
        // Formatting with en-US culture gives an English abbreviated month name and a four-digit
        // year, whatever the device locale is.
        var myCulture = new System.Globalization.CultureInfo("en-US");
        DateTime time = DateTime.Now;
        labelRankingMonth.text = time.ToString("MMM", myCulture) + " " + time.ToString("yyyy", myCulture);
        // Removes the rows left from the previous call before new rows are built, so calling this
        // again does not duplicate the list.
        Utils.ClearChildrenList(tableRanking);
        for (int i = 0; i < leadersList.monthlyLeaders.Length; i++)
        {
            // The first leader fills the fixed myMonthlyRanking item, and the rest are created as
            // rows in tableRanking. With an empty monthlyLeaders array, myMonthlyRanking keeps its
            // old content but the timer still starts.
            if (i == 0)
            {
                string accessId = leadersList.monthlyLeaders[i].accessId;
                myMonthlyRanking.SetItem(leadersList.monthlyLeaders[i]);
                myMonthlyRanking.GetComponent<UIEventTrigger>().onClick.Clear();
                myMonthlyRanking.GetComponent<UIEventTrigger>().onClick.Add(
                    new EventDelegate(() => { evt(accessId); })
                    );
            }
            else
            {
                string accessId = leadersList.monthlyLeaders[i].accessId;
                GameObject item = NGUITools.AddChild(tableRanking, Resources.Load<GameObject>("Prefabs/Items/ItemElrinorLeaders"));
                item.GetComponent<ItemElrinorLeaders>().SetItem(leadersList.monthlyLeaders[i]);
                item.GetComponent<ItemElrinorLeaders>().GetComponent<UIEventTrigger>().onClick.Clear();
                item.GetComponent<ItemElrinorLeaders>().GetComponent<UIEventTrigger>().onClick.Add(
                    new EventDelegate(() => { evt(accessId); })
                    );
            }
        }
        // Starts the countdown that Update decrements each frame. A repeated call restarts it from
        // the new server value.
        monthlyRankingTime = leadersList.monthlyRemainedTime;
        isRankingTimerOn = true;
        tableRanking.GetComponent<UITable>().Reposition();
    }

    public void RefreshMonthlyLeaderboardTimer()
    {
        // At zero or below the labels are left as they were, so the last drawn time stays on
        // screen. The bold styling below is still applied.
        if (monthlyLeaderboardTotalSecond <= 0)
        {
        }
        else
        {
            // Example for 90061 seconds: day = 90061 / 86400 = 1, hour = 3661 / 3600 = 1, minute =
            // 61 / 60 = 1, second = 1. The labels read "1 " plus the localized day word, and
            // "01:01:01".
            monthlyLeaderboardDay = monthlyLeaderboardTotalSecond / (60 * 60 * 24);
            monthlyLeaderboardHour = (monthlyLeaderboardTotalSecond - monthlyLeaderboardDay * (60 * 60 * 24)) / (60 * 60);
            monthlyLeaderboardMinute = (monthlyLeaderboardTotalSecond - monthlyLeaderboardDay * (60 * 60 * 24) - monthlyLeaderboardHour * (60 * 60)) / 60;
            monthlyLeaderboardSecond = monthlyLeaderboardTotalSecond - monthlyLeaderboardDay * (60 * 60 * 24) - monthlyLeaderboardHour * (60 * 60) - monthlyLeaderboardMinute * 60;

            labelRankingTimer1.text = monthlyLeaderboardDay + " " + Localization.Get("Text_Day");
            labelRankingTimer2.text = Utils.GetTwoPositionInteger(monthlyLeaderboardHour) + ":"
                                                + Utils.GetTwoPositionInteger(monthlyLeaderboardMinute) + ":"
                                                + Utils.GetTwoPositionInteger(monthlyLeaderboardSecond);
        }
        // The bold style is applied even in the branch that leaves the text unchanged.
        Utils.SetLabelBold(labelRankingTimer1);
        Utils.SetLabelBold(labelRankingTimer2);
    }

    /// <summary>
    /// 캐시게임 방 카테고리(네임스페이스) 리스트 생성
    /// </summary>
    public void CreateCashGameCategoryList(Action<string> evt, JsonClass.GameRoomInfo[] roomList)
    {
        panelCashTableCategory.SetActive(true);
        panelGameListUI.SetActive(false);
        Utils.ClearChildrenList(tableCashTableCategory);

        // Collapses roomList into one entry per group. Each entry's capacity and userCnt are the
        // sums over the rooms merged into it.
        List<JsonClass.GameRoomInfo> newRoomList = new List<JsonClass.GameRoomInfo>();

        for (int i = 0; i < roomList.Length; i++)
        {
            bool isExist = false;
            // isExist is reassigned on every pass, so only the comparison with the last entry of
            // newRoomList counts. For groups A, A, B, A this gives three categories: A (the first
            // two summed), B and A.
            for (int j = 0; j < newRoomList.Count; j++)
                isExist = roomList[i].groupId.Equals(newRoomList[j].groupId);

            if (isExist && newRoomList.Count > 0)
            {
                // The sums go into the entry returned by Clone, not into roomList[i]. The caller's
                // array keeps each room's own figures.
                newRoomList[newRoomList.Count - 1].capacity += roomList[i].capacity;
                newRoomList[newRoomList.Count - 1].userCnt += roomList[i].userCnt;
            }
            else
                newRoomList.Add((JsonClass.GameRoomInfo)roomList[i].Clone());
        }

        for (int i = 0; i < newRoomList.Count; i++)
        {
            GameObject item = NGUITools.AddChild(tableCashTableCategory, Resources.Load<GameObject>("Prefabs/Items/ItemGameRoom_CashCategoryInLobby"));
            item.GetComponent<ItemGameRoom_CashCategoryInLobby>().SetItem(panelLobbyMain, i, newRoomList[i]);
            // The groupId is captured per item, so a click passes the group that the caller later
            // hands to CreateCashGameRoomList.
            string groupId = newRoomList[i].groupId;
            item.GetComponent<UIEventTrigger>().onClick.Clear();
            item.GetComponent<UIEventTrigger>().onClick.Add(
                new EventDelegate(() => { evt(groupId); }));
        }
        tableCashTableCategory.GetComponent<UITable>().Reposition();
    }

    /// <summary>
    /// 캐시게임 방 리스트 생성
    /// </summary>
    public void CreateCashGameRoomList(Action<string> evtSelect, Action<string> evtOpen, JsonClass.GameRoomInfo[] roomList, string groupId)
    {
        // Switches from the category view to the room view. The back button lets the user return,
        // and OnClickNavigator or CreateCashGameCategoryList brings the categories back.
        objBtnBackToCategory.SetActive(true);
        panelCashTableCategory.SetActive(false);
        panelGameListUI.SetActive(true);
        Utils.ClearChildrenList(tableGameListTable);
        // The list is cleared along with the table so that SetCashGameRoomDetail never finds items
        // from a previous group.
        listGameRoom_Cash.Clear();

        for (int i = 0; i < roomList.Length; i++)
        {
            if (roomList[i].groupId.Equals(groupId))
            {
                GameObject item = NGUITools.AddChild(tableGameListTable, Resources.Load<GameObject>("Prefabs/Items/Item_GameRoom_Cash_InLobby"));
                // i is the room's index in the full roomList, not its position within the group,
                // so the indexes passed to SetItem can skip numbers.
                item.GetComponent<ItemGameRoom_CashInLobby>().SetItem(panelLobbyMain, i, roomList[i]);
                string roomId = roomList[i].roomId;
                item.GetComponent<UIEventTrigger>().onClick.Clear();
                // Each item has three handlers. Clicking the item calls evtSelect, the open button
                // calls evtOpen, and the background plays the collapse tween and clears the item
                // locally without any callback.
                item.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => { evtSelect(roomId); }));
                item.GetComponent<ItemGameRoom_CashInLobby>().objBtnOpen.GetComponent<UIEventTrigger>().onClick.Clear();
                item.GetComponent<ItemGameRoom_CashInLobby>().objBtnOpen.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => { evtOpen(roomId); }));
                item.GetComponent<ItemGameRoom_CashInLobby>().objBtnBg.GetComponent<UIEventTrigger>().onClick.Clear();
                item.GetComponent<ItemGameRoom_CashInLobby>().objBtnBg.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
                {
                    item.GetComponent<UIPlayTween>().Play(false);
                    item.GetComponent<ItemGameRoom_CashInLobby>().ClearItem();
                }));
                listGameRoom_Cash.Add(item.GetComponent<ItemGameRoom_CashInLobby>());
            }
        }
        tableGameListTable.GetComponent<UITable>().Reposition();
    }

    /// <summary>
    /// Mtt방 리스트 생성
    /// </summary>
    public void CreateMttRoomList(Action<string, string, int> evt, JsonClass.MttRoomInfo[] roomList)
    {
        // Hides the MTT loading icon as soon as data arrives, even when roomList is empty.
        objMttLoadingIcon.SetActive(false);
        Utils.ClearChildrenList(tableMttListTable);
        listGameRoom_Mtt.Clear();

        for (int i = 0; i < roomList.Length; i++)
        {
            GameObject item = NGUITools.AddChild(tableMttListTable, Resources.Load<GameObject>("Prefabs/Items/ItemGameRoom_Mtt_InLobby"));
            item.GetComponent<ItemGameRoom_MttInLobby>().SetItem(panelLobbyMain, i, roomList[i]);
            string tidx = roomList[i].tidx;
            string roomId = roomList[i].roomId;
            // i is copied so that each click passes its own list position to evt.
            int index = i;
            item.GetComponent<UIEventTrigger>().onClick.Clear();
            item.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => { evt(tidx, roomId, index); }));
            listGameRoom_Mtt.Add(item.GetComponent<ItemGameRoom_MttInLobby>());
        }
        tableMttListTable.GetComponent<UITable>().Reposition();
        // Timers start only after every item exists. With an empty roomList this loops over
        // nothing.
        SetMttTimer(true);
    }

    public void SetMttTimer(bool isOn)
    {
        for (int i = 0; i < listGameRoom_Mtt.Count; i++)
        {
            listGameRoom_Mtt[i].SetTimer(isOn);
        }
    }

    #region Menu
    /// <summary>
    /// 메뉴 펼치기
    /// </summary>
    public void OpenMenu()
    {
        // The group is activated before the tweens start, so the buttons are visible while they
        // grow to full scale and slide to their open positions.
        objGroupMenu.SetActive(true);
        Vector3 newScale = new Vector3(1, 1, 1);
        Utils.TweenScaleBegin(objBtnRankings, Config.TIME.BUTTON_SCALE_DURATION, newScale);
        Utils.TweenScaleBegin(objBtnMissions, Config.TIME.BUTTON_SCALE_DURATION, newScale);
        Utils.TweenScaleBegin(objBtnFriends, Config.TIME.BUTTON_SCALE_DURATION, newScale);
        Utils.TweenScaleBegin(objBtnMiniGames, Config.TIME.BUTTON_SCALE_DURATION, newScale);
        Utils.TweenPosBegin(objBtnProfile, Config.TIME.BUTTON_POS_DURATION, Config.POSITION_OTHER.LOBBY_MENU_PROFILE_ENABLE);
        Utils.TweenPosBegin(objBtnStore, Config.TIME.BUTTON_POS_DURATION, Config.POSITION_OTHER.LOBBY_MENU_STORE_ENABLE);
        Utils.TweenPosBegin(objBtnMessages, Config.TIME.BUTTON_POS_DURATION, Config.POSITION_OTHER.LOBBY_MENU_MESSAGES_ENABLE);
        Utils.TweenPosBegin(objBtnSettings, Config.TIME.BUTTON_POS_DURATION, Config.POSITION_OTHER.LOBBY_MENU_SETTINGS_ENABLE);
    }

    /// <summary>
    /// 메뉴 접기
    /// </summary>
    public void CloseMenu(EventDelegate.Callback evt)
    {
        // The four buttons shrink to zero scale and the other four slide to one shared hidden
        // position. objGroupMenu stays active here.
        Vector3 newScale = new Vector3(0, 0, 0);
        Utils.TweenScaleBegin(objBtnRankings, Config.TIME.BUTTON_SCALE_DURATION, newScale);
        Utils.TweenScaleBegin(objBtnMissions, Config.TIME.BUTTON_SCALE_DURATION, newScale);
        Utils.TweenScaleBegin(objBtnFriends, Config.TIME.BUTTON_SCALE_DURATION, newScale);
        Utils.TweenScaleBegin(objBtnMiniGames, Config.TIME.BUTTON_SCALE_DURATION, newScale);
        Utils.TweenPosBegin(objBtnProfile, Config.TIME.BUTTON_POS_DURATION, Config.POSITION_OTHER.LOBBY_MENU_COMMON_DISABLE);
        Utils.TweenPosBegin(objBtnStore, Config.TIME.BUTTON_POS_DURATION, Config.POSITION_OTHER.LOBBY_MENU_COMMON_DISABLE);
        Utils.TweenPosBegin(objBtnMessages, Config.TIME.BUTTON_POS_DURATION, Config.POSITION_OTHER.LOBBY_MENU_COMMON_DISABLE);
        // evt goes only to the settings button's position tween, so the caller's callback is tied
        // to that one button's tween.
        Utils.TweenPosBegin(objBtnSettings, Config.TIME.BUTTON_POS_DURATION, Config.POSITION_OTHER.LOBBY_MENU_COMMON_DISABLE, evt: () =>
        {
            evt();
        });
    }
    #endregion

    #region Popup
    /// <summary>
    /// 공지 팝업 열기
    /// </summary>
    public void OpenNotice(string noticeImgUrl, string noticeUrl)
    {
        // The notice opens only once while Config.IS_FIRST_LOADED is false, and only with a
        // non-empty image URL. A null or empty URL leaves the flag unset, so a later call can
        // still show it.
        if (!Config.IS_FIRST_LOADED && noticeImgUrl != null && !noticeImgUrl.Equals(string.Empty))
        {
            // The flag is set before the popup opens, so any later call in the same session does
            // nothing.
            Config.IS_FIRST_LOADED = true;
            objPopupNotice.SetActive(true);
            // The image loads in a coroutine on this component, so the popup can appear before its
            // texture is filled.
            StartCoroutine(Utils.SetCommImage(noticeImgUrl, textureNotice));
            if (noticeUrl != null && !noticeUrl.Equals(string.Empty))
            {
                // The old handler is always cleared first. A notice without a link therefore never
                // keeps the link from an earlier one.
                textureNotice.gameObject.GetComponent<UIEventTrigger>().onClick.Clear();
                textureNotice.gameObject.GetComponent<UIEventTrigger>().onClick.Add(
                    new EventDelegate(() =>
                    {
                        GameSystem.Instance.OpenWebView(noticeUrl, null);
                    })
                    );
            }
            else
            {
                textureNotice.gameObject.GetComponent<UIEventTrigger>().onClick.Clear();
            }
        }
    }

    /// <summary>
    /// 공지 팝업 닫기
    /// </summary>
    public void CloseNotice()
    {
        objPopupNotice.SetActive(false);
    }

    /// <summary>
    /// 데일리 보너스 팝업 열기
    /// </summary>
    public void OpenDailyBonus(JsonClass.DailyBonus[] dailyBonus)
    {
        int idx = 0;
        // listDailyBonusLabel and listDailyBonusCheck must be at least as long as dailyBonus. idx ends
        // at the last received day. If no day is received, idx is 0.
        for (int i = 0; i < dailyBonus.Length; i++)
        {
            // Each day's coin amount is written and set to bold whether or not it has been
            // received.
            listDailyBonusLabel[i].text = Utils.ConvertUlongToString(dailyBonus[i].coins, 4);
            Utils.SetLabelBold(listDailyBonusLabel[i]);
            if (dailyBonus[i].isRcv)
            {
                listDailyBonusCheck[i].SetActive(true);
                idx = i;
            }
            else
            {
                listDailyBonusCheck[i].SetActive(false);
            }
        }
        // Starts the sprite animation on one check mark only. When no day is received, the first
        // check mark is animated even though it stays inactive.
        listDailyBonusCheck[idx].GetComponent<UISpriteAnimation>().enabled = true;

        objPopupDailyBonus.SetActive(true);
    }

    /// <summary>
    /// 데일리 보너스 팝업 닫기
    /// </summary>
    public void CloseDailyBonus()
    {
        objPopupDailyBonus.SetActive(false);
    }
    #endregion

    // 알림 표시 관련
    public void OnClickDoNotShow()
    {
        // The check mark's current state decides the new one, so each click toggles it. The
        // preference and Config.SETTINGS are written together so that the stored value and the
        // in-memory value match.
        if (objNoticeCheck.activeSelf)
        {
            // "0/0/0" is the value written when the box is unchecked.
            AvoEx.EncryptPrefs.SetString("SETTING_NOTIFICATION_TIME", "0/0/0");
            Config.SETTINGS.NOTIFICATION_TIME = "0/0/0";
            objNoticeCheck.SetActive(false);
        }
        else
        {
            // The date is written as year/month/day with no zero padding, so the 7th of March has
            // month 3 and day 7.
            string currentTime = DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day;
            AvoEx.EncryptPrefs.SetString("SETTING_NOTIFICATION_TIME", currentTime);
            Config.SETTINGS.NOTIFICATION_TIME = currentTime;
            objNoticeCheck.SetActive(true);
        }
    }
}

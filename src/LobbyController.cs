/*
 * Builds and runs the lobby screen: it creates the lobby UI, binds its buttons, fetches server
 * data and sends the player into popups or a game table. OnEnable runs SetData, SetBtn and
 * SetEvent in that order. SetData copies the shared menu objects from GameSystem into the UI
 * before SetBtn binds handlers to them, then starts network requests whose callbacks fill the UI
 * whenever they return. Top-tab state lives in two static strings, so it outlives this controller
 * and is replayed through OnClickTopBtn once common info arrives. Cash-table joins check the
 * joined-room list in PopupFullTablesController: with four or more joined rooms, a join goes
 * through the full-tables popup instead of a direct request.
 */
using UnityEngine;
using System;
using JsonClass;

public class LobbyController : BaseController
{
    /// <summary>
    /// The lobby UI component. OnLoad creates it and OnUnload destroys it, and every other method
    /// uses it without a null check.
    /// </summary>
    UILobby _uiLobby;
    /// <summary>
    /// Last value returned by UILobby.OnClickNavigator. It decides whether the center tab comes
    /// back as "HOME" or "TABLE" when no earlier choice is recorded.
    /// </summary>
    bool isHome;

    /// <summary>
    /// Last command passed to OnClickTopBtn ("PRIVATE", "CENTER", "HOME" or "MTT"). It is static,
    /// so it survives this controller being recreated, and SetData replays it when common info
    /// returns.
    /// </summary>
    public static string currentLobbyDisplayed = "CENTER";
    /// <summary>
    /// Holds "HOME", "TABLE" or empty. Empty makes the "CENTER" command rebuild the center panel
    /// from isHome; the navigator button empties it before each press.
    /// </summary>
    public static string lastLobbyCenterDisplayed = string.Empty;
    
    public LobbyController ()
    {

    }

    /// <summary>
    /// Creates the UILobby prefab under the system root only when none exists yet, so loading again
    /// does not add a second copy.
    /// </summary>
    public override void OnLoad ()
    {
        Config.CURRENT_SCENE = "LOBBY";

        if (_uiLobby == null)
        {
            _uiLobby = NGUITools.AddChild(GameSystem.Instance.ParentRoot, Resources.Load<GameObject>("Prefabs/UILobby")).GetComponent<UILobby> ();
        }

        base.OnLoad ();
    }

    public override void OnEnable ()
    {
        // SetBtn binds handlers to menu objects that SetData first copies in from GameSystem, so
        // SetData has to run before it.
        SetData ();
        SetBtn ();
        SetEvent ();
        base.OnEnable ();
    }

    public override void OnUnload ()
    {
        // The group menu is the object held by GameSystem (assigned in SetData), so it is hidden
        // here explicitly.
        _uiLobby.objGroupMenu.SetActive (false);

        // The object goes at the end of the frame; its repeating lobby info must not run after a
        // logout has cleared the user.
        _uiLobby.CancelInvoke ("SetLobbyInfo");
        GameObject.Destroy (_uiLobby.gameObject);

        base.OnUnload ();
    }

    public override void OnDisable ()
    {
        base.OnDisable ();
    }

    #region Init Data Functions
    /// <summary>
    /// Starts several independent network requests whose callbacks fill the UI in whatever order
    /// replies arrive. Nothing here waits for them, so the menu references and SetLobbyInfo are set
    /// immediately.
    /// </summary>
    public void SetData ()
    {
        // After user info is refreshed, the UI starts its repeating lobby-info update, which
        // OnUnload cancels.
        GameSystem.Instance.GetUserInfo(() => {
            _uiLobby.SetLobbyInfoInvoke();
        });
        
        // These fields point at objects held by GameSystem. SetBtn and the menu handlers reach
        // those objects only through these fields.
        _uiLobby.objBgMenu = GameSystem.Instance.objBgMenu;
        _uiLobby.objGroupMenu = GameSystem.Instance.objGroupMenu;
        _uiLobby.objBtnMenuClose = GameSystem.Instance.objBtnMenuClose;
        _uiLobby.objBtnRankings = GameSystem.Instance.objBtnRankings;
        _uiLobby.objBtnMissions = GameSystem.Instance.objBtnMissions;
        _uiLobby.objMissionsAlert = GameSystem.Instance.objMissionsAlert;
        _uiLobby.objBtnFriends = GameSystem.Instance.objBtnFriends;
        _uiLobby.objFriendsAlert = GameSystem.Instance.objFriendsAlert;
        _uiLobby.objBtnMiniGames = GameSystem.Instance.objBtnMiniGames;
        _uiLobby.objBtnProfile = GameSystem.Instance.objBtnProfile;
        _uiLobby.objBtnStore = GameSystem.Instance.objBtnStore;
        _uiLobby.objBtnMessages = GameSystem.Instance.objBtnMessages;
        _uiLobby.objMessagesAlert = GameSystem.Instance.objMessagesAlert;
        _uiLobby.objBtnSettings = GameSystem.Instance.objBtnSettings;

        // The MTT structure is fetched once and cached in Config; later loads skip the request
        // while it is non-null.
        if (Config.MTT_STRUCTURE == null)
        {
            DataNetworkModel.Instance.GetMttStructure((MttStructure structure) => {
                Config.MTT_STRUCTURE = structure;
            });
        }

        // The room list is stored globally first, then the callback picks a featured table from
        // it, but only when the player's info is already loaded.
        DataNetworkModel.Instance.GetCashRoomList((GameRoomInfo[] roomList) => {
            Config.CASH_ROOMINFO = roomList;

            // Check featured cash table
            if (Config.USERINFO_ME != null)
            {
                // Walks from the last room to the first and features the first one the player can
                // afford that also has a free seat. Each room skipped on the way disables the
                // button, so if none qualify the button ends disabled, and an empty list leaves
                // its earlier state. Example: buy-ins 100, 500, 1000 with 600 coins: index 2 fails
                // and disables, then index 1 passes, is featured and ends the loop.
                for (int i = Config.CASH_ROOMINFO.Length - 1; i >= 0; i --)
                {
                    if (Config.CASH_ROOMINFO[i].buyIn <= Config.USERINFO_ME.coins
                        && Config.CASH_ROOMINFO[i].capacity > Config.CASH_ROOMINFO[i].userCnt)
                    {
                        _uiLobby.objBtnFeaturedTable.GetComponent<BoxCollider>().enabled = true;

                        _uiLobby.objGroupFeaturedTableInfo.GetComponent<ItemGameRoom_CashInLobby>().SetItem (null, 0, Config.CASH_ROOMINFO[i]);

                        // Copied into a local so the click handler keeps this room's id after the
                        // loop moves on.
                        string featuredRoomId = Config.CASH_ROOMINFO[i].roomId;

                        // Clearing first keeps a single handler on the button each time the list
                        // is fetched again.
                        _uiLobby.objBtnFeaturedTable.GetComponent<UIEventTrigger>().onClick.Clear();
                        _uiLobby.objBtnFeaturedTable.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
                            GameSystem.Instance.SoundsManager.PlayAudioBtn();

                            // With more than three joined rooms (fullRoomList, filled by
                            // GetJoinedGameRooms), the featured room is queued for the full-tables
                            // popup instead of being joined directly.
                            if (PopupFullTablesController.fullRoomList.Length > 3)
                            {
                                PopupFullTablesController.joinRoomList = new System.Collections.Generic.List<string>();
                                PopupFullTablesController.joinRoomList.Add(featuredRoomId);

                                GameSystem.Instance.Transition_GhostMode<PopupFullTablesController>(this);
                            }
                            else
                            {
                                // Moves to the game only when the join succeeds; on failure the
                                // lobby stays as it is.
                                GameRoomModel.Instance.ReqJoinGameRoom(delegate (bool isJoined) { if (isJoined) { GameSystem.Instance.Transition<GameController> (this); }}, featuredRoomId);
                            }
                        }));
                        
                        break;
                    }
                    else
                    {
                        _uiLobby.objBtnFeaturedTable.GetComponent<BoxCollider>().enabled = false;
                    }
                }
            }
        });
      
                // Records the rooms the player has already joined and resets minRemoveCnt to 1;
                // the MTT alarm handler raises that count when more rooms would be joined. The
                // back-to-table button shows only when the list has entries.
                GameRoomModel.Instance.GetJoinedGameRooms(delegate(string[] joinedRoomIds)
           {
               PopupFullTablesController.minRemoveCnt = 1;
               PopupFullTablesController.fullRoomList = joinedRoomIds;
               if (joinedRoomIds.Length > 0)
               {
                   _uiLobby.objBtnBackToTable.SetActive(true);
               }
               else
               {
                   _uiLobby.objBtnBackToTable.SetActive(false);
               }
           });

        // Fills the lobby info right away rather than waiting for the user-info callback above.
        _uiLobby.SetLobbyInfo();

        DataNetworkModel.Instance.GetCommonInfo((CommonInfo commonInfo) => {
            Config.SERVER_ENV = commonInfo.env;

            Config.GIFT_LIST = commonInfo.giftList;
            Config.STORE_INFO = commonInfo.storeInfo;

            // A new list is built each time, so repeated loads do not duplicate tagged users.
            Config.TAGGED_USERLIST  = new System.Collections.Generic.List<TagInfo>();

            for (int i = 0; i < commonInfo.taggedUserList.Length; i ++)
            {
                Config.TAGGED_USERLIST.Add(commonInfo.taggedUserList[i]);
            }

            // Check notification time
            if (Config.SETTINGS.NOTIFICATION_TIME.Equals ("0/0/0"))
            {
                // "0/0/0" means no date is stored, so the notice always opens.
                _uiLobby.OpenNotice (commonInfo.noticeImgUrl, commonInfo.noticeUrl);
            }
            else
            {
                // The stored value is split into year, month and day parts and compared with today
                // in cascade. The notice opens if the year is earlier; otherwise if the month is
                // earlier; otherwise if the day is earlier. A non-numeric part makes
                // Convert.ToInt32 throw, and fewer than three parts cause an index error; either
                // one ends this callback before the buttons below are bound.
                string[] dateParts = Config.SETTINGS.NOTIFICATION_TIME.Split ('/');

                if (Convert.ToInt32 (dateParts [0]) < DateTime.Now.Year) {
                    _uiLobby.OpenNotice (commonInfo.noticeImgUrl, commonInfo.noticeUrl);
                }
                else if (Convert.ToInt32 (dateParts [1]) < DateTime.Now.Month) {
                    _uiLobby.OpenNotice (commonInfo.noticeImgUrl, commonInfo.noticeUrl);
                }
                else if (Convert.ToInt32 (dateParts [2]) < DateTime.Now.Day) {
                    _uiLobby.OpenNotice (commonInfo.noticeImgUrl, commonInfo.noticeUrl);
                }
            }

            // Set btn broadcast
            _uiLobby.objBtnNews.GetComponent<UIEventTrigger>().onClick.Clear ();
            _uiLobby.objBtnNews.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
                GameSystem.Instance.SoundsManager.PlayAudioBtn();
                GameSystem.Instance.OpenWebView(Config.URL_LIST.NEWS, null);
            }));

            // Set btn tip
            _uiLobby.objBtnTip.GetComponent<UIEventTrigger>().onClick.Clear ();
            _uiLobby.objBtnTip.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
                GameSystem.Instance.SoundsManager.PlayAudioBtn();
                GameSystem.Instance.OpenWebView(Config.URL_LIST.TIP, null);
            }));

            // Replays the last top tab now that common info is in, so the lobby reopens on the tab
            // shown before.
            OnClickTopBtn (currentLobbyDisplayed);

            // upadte check
            if (new Version(commonInfo.latestClientVersion) > new Version(Config.APP_VERSION))
            {
                // When the server reports a newer client version than this app, a common popup
                // opens whose confirm action opens the update URL. A malformed version string
                // makes the Version constructor throw.
                GameSystem.Instance.OpenCommonPopup(8, null, delegate()
                    {
                        Application.OpenURL(Config.URL_LIST.UPDATE_ANDROID);
                }, null, string.Empty, string.Empty);
            }
            
            // DailyBonus
            if (commonInfo.dailyBonus.Length > 0)
            {
                // The daily bonus opens only when the server sends at least one entry.
                _uiLobby.OpenDailyBonus (commonInfo.dailyBonus);
            }

            // Tapping a monthly leader stores that player's access id and opens the profile popup.
            _uiLobby.SetMonthlyLeaders(delegate(string accessId) {
                PopupProfileController.currentAccessId = accessId;

                GameSystem.Instance.Transition_GhostMode<PopupProfileController> (null);
            }, commonInfo.monthlyLeaderList);
        });

        // Any message turns on both the message alert and the menu alert. An empty list turns off
        // only the message alert, so a menu alert turned on earlier (for example by missions)
        // stays on.
        DataNetworkModel.Instance.GetMessageList ((Message[] messages) => {
            if (messages.Length > 0)
            {
                _uiLobby.objMessagesAlert.SetActive (true);
                _uiLobby.objMenuAlert.SetActive (true);
            }
            else
            {
                _uiLobby.objMessagesAlert.SetActive (false);
            }
        });

        // A mission counts as pending when isRcv is false and its min has reached its max; one
        // pending mission is enough to turn on the missions and menu alerts. Example: min 5, max
        // 5, isRcv false gives an alert.
        DataNetworkModel.Instance.GetMissionInfo((Mission[] missions) => {
            bool isMission = false;

            for (int i = 0; i < missions.Length; i ++)
            {
                if (!missions[i].isRcv &&missions[i].min >= missions[i].max)
                {
                    isMission = true;
                }
            }

            if (isMission)
            {
                _uiLobby.objMissionsAlert.SetActive (true);
                _uiLobby.objMenuAlert.SetActive (true);
            }
            else
            {
                _uiLobby.objMissionsAlert.SetActive (false);
            }
        });
    }

    /// <summary>
    /// Switches the top tab for the given command and always records the command in
    /// currentLobbyDisplayed at the end. An unknown command changes nothing else but is still
    /// recorded.
    /// </summary>
    public void OnClickTopBtn (string cmd)
    {
        switch (cmd)
        {
        case "PRIVATE":
            _uiLobby.SelectTopMenu (0);

            break;
        case "CENTER":
            // With no recorded choice, the center is rebuilt from isHome and the choice is
            // recorded. With a recorded "HOME", SetLobbyCenter(false) is called, and any other
            // recorded value calls SetLobbyCenter(true); in both cases the recorded value stays
            // unchanged.
            if (lastLobbyCenterDisplayed == string.Empty)
            {
                SetLobbyCenter (isHome);

                if (isHome)
                {
                    lastLobbyCenterDisplayed = "HOME";
                }
                else
                {
                    lastLobbyCenterDisplayed = "TABLE";
                }
            }
            else
            {
                if (lastLobbyCenterDisplayed.Equals ("HOME"))
                {
                    SetLobbyCenter (false);
                }
                else
                {
                    SetLobbyCenter (true);
                }
            }
            
            break;
        case "HOME":
            // If neither center panel is showing, OnClickNavigator(false, null) is called only to
            // get a fresh isHome, with no completion callback.
            if (!(_uiLobby.objMainLobby_Home.activeSelf || _uiLobby.objMainLobby_Table.activeSelf))
            {
                isHome = _uiLobby.OnClickNavigator (false, null);
            }
            
            _uiLobby.SelectTopMenu (1);
            
            currentLobbyDisplayed = "CENTER";

            if (isHome)
            {
                lastLobbyCenterDisplayed = "HOME";
            }
            else
            {
                lastLobbyCenterDisplayed = "TABLE";
            }

            break;
        case "MTT":
            // The MTT loading icon is turned on before the tab switches to index 2.
            _uiLobby.objMttLoadingIcon.SetActive(true);

            _uiLobby.SelectTopMenu (2);

            break;
        }

        currentLobbyDisplayed = cmd;
    }

    /// <summary>
    /// Asks the UI to show the home or table panel and stores the returned flag in isHome. The
    /// callback passed in runs the cash-table flow: fetch the room list, hide the loading icon and
    /// build the categories. Picking a category builds its room list with two handlers, one that
    /// shows room details and one that joins.
    /// </summary>
    public void SetLobbyCenter (bool _isHome)
    {
        isHome = _uiLobby.OnClickNavigator(_isHome, delegate()
            {
                DataNetworkModel.Instance.GetCashRoomList((GameRoomInfo[] roomList) => {
                    _uiLobby.objCashTableLoadingIcon.SetActive (false);

                    _uiLobby.CreateCashGameCategoryList (delegate(string groupId)
                        {
                            GameSystem.Instance.SoundsManager.PlayAudioBtn();

                            _uiLobby.CreateCashGameRoomList(delegate (string roomId)
                                {
                                    GameSystem.Instance.SoundsManager.PlayAudioBtn();

                                    // The detail handler fetches the users seated in that room and
                                    // shows them; tapping a user opens their profile.
                                    DataNetworkModel.Instance.GetCashRoomUserList (delegate(GameRoomUserInfo[] userList)
                                        {
                                            _uiLobby.SetCashGameRoomDetail (delegate(string accessId) {
                                                PopupProfileController.currentAccessId = accessId;

                                                GameSystem.Instance.Transition_GhostMode<PopupProfileController>(null);
                                            }, roomId, userList);
                                        }, roomId);
                                }, delegate (string roomId) {
                                    GameSystem.Instance.SoundsManager.PlayAudioBtn();

                                    // The join handler: with more than three joined rooms, a room
                                    // already in fullRoomList goes straight to the game and any
                                    // other room is queued for the full-tables popup. With three
                                    // or fewer, it sends a direct join request and moves to the
                                    // game only on success.
                                    if (PopupFullTablesController.fullRoomList.Length > 3)
                                    {
                                        bool isAlreadyJoined = false;

                                        // Scans the whole joined list; a match anywhere sets the
                                        // flag.
                                        for (int i = 0; i < PopupFullTablesController.fullRoomList.Length; i ++)
                                        {
                                            if (roomId.Equals(PopupFullTablesController.fullRoomList[i]))
                                            {
                                                isAlreadyJoined = true;
                                            }
                                        }

                                        if(isAlreadyJoined)
                                        {
                                            GameSystem.Instance.Transition<GameController> (this);
                                        }
                                        else
                                        {
                                            PopupFullTablesController.joinRoomList = new System.Collections.Generic.List<string>();
                                            PopupFullTablesController.joinRoomList.Add(roomId);
                                            
                                            GameSystem.Instance.Transition_GhostMode<PopupFullTablesController>(this);
                                        }
                                    }
                                    else
                                    {
                                        GameRoomModel.Instance.ReqJoinGameRoom(delegate (bool isJoined) { if(isJoined){ GameSystem.Instance.Transition<GameController> (this); }}, roomId);
                                    }
                                }, roomList, groupId);
                        }, roomList);
                });
            });
    }

    /// <summary>
    /// Called when the tab carousel settles. Only "MTT" does any work; the other cases are empty.
    /// </summary>
    public void OnSetLobby (string cmd)
    {
        switch (cmd)
        {
        case "PRIVATE":
            
            break;
        case "CENTER":
            
            break;
        case "HOME":
            
            break;
        case "MTT":
            // Fetches the MTT rooms (passing an empty string) and rebuilds the list. Tapping an
            // entry stores its tidx, room id and room info in PopupMttDetailController statics,
            // marks the info as not opened from a table, and opens the detail popup.
            DataNetworkModel.Instance.GetMttRoomList ((MttRoomInfo[] mttRoomList) => {
                _uiLobby.CreateMttRoomList (delegate(string tidx, string roomId, int idx) {
                    PopupMttDetailController.currentTidx = tidx;
                    PopupMttDetailController.currentRoomId = roomId;
                    // The room info comes from the UI's own list entry at idx, not from
                    // mttRoomList.
                    PopupMttDetailController.mttRoomInfo_InDetail = _uiLobby.listGameRoom_Mtt[idx].mttRoomInfo;
                    PopupMttDetailController.mttRoomInfo_InDetail.isFromTable = false;
                    GameSystem.Instance.Transition_GhostMode<PopupMttDetailController> (null);
                }, mttRoomList);
        
                // When a detail is already selected, its statics are refreshed from the matching
                // fresh entry; if nothing matches they keep their earlier values.
                if (PopupMttDetailController.currentTidx != string.Empty)
                {
                    for (int i = 0; i < mttRoomList.Length; i ++)
                    {
                        if (mttRoomList [i].tidx.Equals (PopupMttDetailController.currentTidx))
                        {
                            PopupMttDetailController.currentTidx = mttRoomList[i].tidx;
                            PopupMttDetailController.currentRoomId = mttRoomList[i].roomId;
                            PopupMttDetailController.mttRoomInfo_InDetail = mttRoomList [i];
                            PopupMttDetailController.mttRoomInfo_InDetail.isFromTable = false;
                        }
                    }
                }
            }, string.Empty);
            break;
        }
    }

    /// <summary>
    /// Turns the blur on and opens the menu. The menu button stays hidden until CloseMenu's
    /// callback shows it again.
    /// </summary>
    public void OpenMenu ()
    {
        GameSystem.Instance.SetBlur (true);
        
        _uiLobby.OpenMenu ();
        
        _uiLobby.objBtnMenu.SetActive (false);
    }

    public void CloseMenu ()
    {
        // The blur, the group hide and the menu-button restore all run in the callback, so they
        // wait until UILobby.CloseMenu invokes it.
        _uiLobby.CloseMenu (delegate () {
            GameSystem.Instance.SetBlur (false);
            
            _uiLobby.objGroupMenu.SetActive (false);
            
            _uiLobby.objBtnMenu.SetActive (true);
        });
    }
#endregion

    #region SetBtn

    /// <summary>
    /// Each binding clears the trigger's onClick before adding, so running SetBtn on every OnEnable
    /// leaves one handler per button.
    /// </summary>
    public void SetBtn ()
    {
        // Categoriy Btn
        _uiLobby.objBtnPrivateRoom.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLobby.objBtnNavigator.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLobby.objBtnHome.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLobby.objBtnMtt.GetComponent<UIEventTrigger>().onClick.Clear();

        _uiLobby.objBtnPrivateRoom.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            OnClickTopBtn ("PRIVATE");
        }));

        _uiLobby.objBtnNavigator.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            // Empties the recorded center choice, so "CENTER" rebuilds from isHome instead of
            // switching to the opposite panel.
            lastLobbyCenterDisplayed = string.Empty;
            OnClickTopBtn ("CENTER");
        }));

        _uiLobby.objBtnHome.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            OnClickTopBtn ("HOME");
        }));

        _uiLobby.objBtnMtt.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            OnClickTopBtn ("MTT");
        }));

        _uiLobby.objBtnBackToCategory.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLobby.objBtnBackToCategory.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            
            // The back-to-category button hides itself and rebuilds the center with
            // SetLobbyCenter(true).
            _uiLobby.objBtnBackToCategory.SetActive (false);
            
            SetLobbyCenter (true);
        }));

        // Ticket Exchange
        _uiLobby.objBtnTicketExchange.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLobby.objBtnTicketExchange.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            
            GameSystem.Instance.Transition_GhostMode<PopupTicketExchangeController>(null);
        }));

        // Menu btn
        _uiLobby.objBtnMenu.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLobby.objBgMenu.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLobby.objBtnMenuClose.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLobby.objBtnRankings.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLobby.objBtnMissions.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLobby.objBtnFriends.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLobby.objBtnMiniGames.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLobby.objBtnProfile.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLobby.objBtnStore.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLobby.objBtnMessages.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLobby.objBtnSettings.GetComponent<UIEventTrigger>().onClick.Clear();

        _uiLobby.objBtnMenu.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            OpenMenu();
        }));

        // Tapping the menu backdrop turns off the menu alert, then requests messages and missions
        // again; their replies turn it back on if anything is pending. CloseMenu runs at once and
        // does not wait for those replies.
        _uiLobby.objBgMenu.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            _uiLobby.objMenuAlert.SetActive (false);

            DataNetworkModel.Instance.GetMessageList ((Message[] messages) => {
                if (messages.Length > 0)
                {
                    _uiLobby.objMessagesAlert.SetActive (true);
                    _uiLobby.objMenuAlert.SetActive (true);
                }
                else
                {
                    _uiLobby.objMessagesAlert.SetActive (false);
                }
            });

            DataNetworkModel.Instance.GetMissionInfo((Mission[] missions) => {
                bool isMission = false;

                for (int i = 0; i < missions.Length; i ++)
                {
                    if (!missions[i].isRcv &&missions[i].min >= missions[i].max)
                    {
                        isMission = true;
                    }
                }

                if (isMission)
                {
                    _uiLobby.objMissionsAlert.SetActive (true);
                    _uiLobby.objMenuAlert.SetActive (true);
                }
                else
                {
                    _uiLobby.objMissionsAlert.SetActive (false);
                }
            });
            
            CloseMenu();
        }));
        // The close button does the same alert refresh and close as the backdrop.
        _uiLobby.objBtnMenuClose.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            _uiLobby.objMenuAlert.SetActive (false);

            DataNetworkModel.Instance.GetMessageList ((Message[] messages) => {
                if (messages.Length > 0)
                {
                    _uiLobby.objMessagesAlert.SetActive (true);
                    _uiLobby.objMenuAlert.SetActive (true);
                }
                else
                {
                    _uiLobby.objMessagesAlert.SetActive (false);
                }
            });
            
            DataNetworkModel.Instance.GetMissionInfo((Mission[] missions) => {
                bool isMission = false;
                
                for (int i = 0; i < missions.Length; i ++)
                {
                    if (!missions[i].isRcv &&missions[i].min >= missions[i].max)
                    {
                        isMission = true;
                    }
                }
                
                if (isMission)
                {
                    _uiLobby.objMissionsAlert.SetActive (true);
                    _uiLobby.objMenuAlert.SetActive (true);
                }
                else
                {
                    _uiLobby.objMissionsAlert.SetActive (false);
                }
            });
            
            CloseMenu();
        }));

        // Rankings, profile, store and messages open without the button sound that the other menu
        // buttons play.
        _uiLobby.objBtnRankings.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            GameSystem.Instance.Transition_GhostMode<PopupLeaderboardsController> (null);
        }));
        _uiLobby.objBtnMissions.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            _uiLobby.objMissionsAlert.SetActive (false);

            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            GameSystem.Instance.Transition_GhostMode<PopupMissionsController> (null);
        }));
        _uiLobby.objBtnFriends.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            GameSystem.Instance.Transition_GhostMode<PopupFriendsController> (null);
        }));
        // The mini-games button only plays the button sound.
        _uiLobby.objBtnMiniGames.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
        }));
        _uiLobby.objBtnProfile.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            // Opens the profile of the logged-in user, which requires Config.USERINFO_ME to be
            // set.
            PopupProfileController.currentAccessId = Config.USERINFO_ME.accessId;
            
            GameSystem.Instance.Transition_GhostMode<PopupProfileController> (null);
        }));
        _uiLobby.objBtnStore.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            GameSystem.Instance.Transition_GhostMode<PopupStoreController>(null);
        }));
        _uiLobby.objBtnMessages.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            _uiLobby.objMessagesAlert.SetActive (false);
            
            GameSystem.Instance.Transition_GhostMode<PopupMessagesController> (null);
        }));
        _uiLobby.objBtnSettings.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            GameSystem.Instance.Transition_GhostMode<PopupSettingsController>(null);
        }));

        _uiLobby.objBtnBackToTable.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLobby.objBtnBackToTable.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            GameSystem.Instance.Transition <GameController>(this);
        }));

        // my event tickets
        _uiLobby.objBtnMyTickets.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLobby.objBtnMyTickets.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            GameSystem.Instance.Transition_GhostMode<PopupMyTicketsController> (null);
        }));

        // Notice close btn
        _uiLobby.objBtnNoticeClose.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLobby.objBtnNoticeClose.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            _uiLobby.CloseNotice ();
        }));

        // Notice - do not show again btn
        _uiLobby.objBtnDoNotShow.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLobby.objBtnDoNotShow.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            _uiLobby.OnClickDoNotShow ();
        }));

        // Back to table btn - Mtt
        _uiLobby.objBtnBackToTable.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLobby.objBtnBackToTable.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            GameSystem.Instance.Transition <GameController>(this);
        }));

        // Close daily bonus btn
        _uiLobby.objBtnDailyBonusClose.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLobby.objBtnDailyBonusClose.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            // Closing the daily bonus vibrates instead of playing the button sound.
            Utils.Vibrate();
            _uiLobby.CloseDailyBonus ();
        }));
    }
    #endregion

    public void SetEvent ()
    {
        // Assigned with "=", so it replaces any earlier handler. The centered child's sibling
        // index maps 0, 1 and 2 to "PRIVATE", "HOME" and "MTT"; any other index is ignored.
        _uiLobby.tableLobbyList.GetComponent<UICenterOnChild>().onFinished = delegate() {

            switch (_uiLobby.tableLobbyList.GetComponent<UICenterOnChild>().centeredObject.transform.GetSiblingIndex())
            {
            case 0:
                OnSetLobby("PRIVATE");
                break;
            case 1:
                OnSetLobby("HOME");
                break;
            case 2:
                OnSetLobby("MTT");
                break;
            }
        };

        // Mtt Alarm
        ConnectionModel.Instance.SetEvt_StartedMtt ((MttAlarmInfo[] alarmList) => {
            // A non-empty currentTidx means an MTT detail is selected. In that case no popup opens
            // and only the detail's room id may be updated.
            bool isDetailSelected = PopupMttDetailController.currentTidx != string.Empty;

            if (!isDetailSelected)
            {
                GameSystem.Instance.objMttAlarm.GetComponent<UIPopupMttAlarm>().OpenPopup (alarmList);

                GameSystem.Instance.objMttAlarm.GetComponent<UIPopupMttAlarm>().objBtnIgnore.GetComponent<UIEventTrigger>().onClick.Clear();
                GameSystem.Instance.objMttAlarm.GetComponent<UIPopupMttAlarm>().objBtnIgnore.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
                    GameSystem.Instance.SoundsManager.PlayAudioBtn();
                    GameSystem.Instance.objMttAlarm.GetComponent<UIPopupMttAlarm>().ClosePopup ();
                }));

                // The open button is cleared here and gets a new handler only in the branches
                // below, so with an empty alarm list and few joined rooms it does nothing.
                GameSystem.Instance.objMttAlarm.GetComponent<UIPopupMttAlarm>().objBtnOpen.GetComponent<UIEventTrigger>().onClick.Clear();

                // Counts the alarmed rooms plus the joined rooms; above four, minRemoveCnt is set
                // to the excess and every alarmed room is queued. Example: 2 alarms with 3 joined
                // rooms gives 5, so minRemoveCnt becomes 1 and both alarm rooms go into
                // joinRoomList.
                int curRoomLen = alarmList.Length + PopupFullTablesController.fullRoomList.Length;

                if(curRoomLen > 4)
                {
                    PopupFullTablesController.minRemoveCnt = curRoomLen - 4;

                    PopupFullTablesController.joinRoomList = new System.Collections.Generic.List<string>();

                    for (int i = 0; i < alarmList.Length; i ++)
                    {
                        PopupFullTablesController.joinRoomList.Add(alarmList[i].roomId);
                    }
                    
                    GameSystem.Instance.objMttAlarm.GetComponent<UIPopupMttAlarm>().objBtnOpen.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
                        GameSystem.Instance.SoundsManager.PlayAudioBtn();
                        GameSystem.Instance.objMttAlarm.GetComponent<UIPopupMttAlarm>().ClosePopup ();
                        GameSystem.Instance.Transition_GhostMode<PopupFullTablesController>(this);
                    }));
                }
                else
                {
                    if (alarmList.Length > 0)
                    {
                        // Only the first started tournament is joined; once it is, the alarm
                        // closes and the game opens.
                        string roomId = alarmList[0].roomId;
                        string tidx = alarmList[0].tidx;

                        GameSystem.Instance.objMttAlarm.GetComponent<UIPopupMttAlarm>().objBtnOpen.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
                            GameSystem.Instance.SoundsManager.PlayAudioBtn();
                            
                            GameRoomModel.Instance.ReqJoinGameRoom(delegate(bool isJoined){
                                if(isJoined)
                                {
                                    GameSystem.Instance.objMttAlarm.GetComponent<UIPopupMttAlarm>().ClosePopup ();
                                    GameSystem.Instance.Transition <GameController>(this);
                                }
                            }, roomId);
                        }));

                        // Is there open joinable tables?
                        for (int i = 0; i < _uiLobby.listGameRoom_Mtt.Count; i ++)
                        {
                            // Gives every listed MTT entry with the alarm's tidx the started room
                            // id.
                            if (tidx.Equals(_uiLobby.listGameRoom_Mtt[i].mttRoomInfo.tidx))
                            {
                                _uiLobby.listGameRoom_Mtt[i].mttRoomInfo.roomId = roomId;
                            }
                        }
                    }
                }
            }
            else
            {
                if (alarmList.Length > 0)
                {
                    string roomId = alarmList [0].roomId;

                    // Only the first alarm is checked, and the room id is updated only when its
                    // tidx matches the selected detail.
                    if (PopupMttDetailController.currentTidx.Equals (alarmList[0].tidx))
                    {
                        PopupMttDetailController.currentRoomId = roomId;
                    }
                }
            }
        });
    }
}

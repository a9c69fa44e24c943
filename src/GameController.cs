/*
 * Runs the multi-table game screen, where the user plays several joined rooms side by side. OnLoad
 * builds the UIGame view once. Each OnEnable collapses any open menu or log panel, fetches the
 * joined rooms (in admin mode it first joins every admin tournament room), refreshes user data and
 * rebinds buttons and socket handlers. GetJoinedRoom matches the server's joined-room ids against
 * listGameRoomController, then creates, removes and selects per-room controllers. Socket events
 * carry a room id and go to each controller with that id; many handlers also use the same index i
 * on _uiGame.listMultiRoom, so both lists must stay in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameController : BaseController
{
    /// <summary>
    /// The single view instance. OnLoad creates it and OnUnload destroys it, and nearly every
    /// method dereferences it, so those methods only work between the two calls.
    /// </summary>
    private UIGame _uiGame;

    /// <summary>
    /// One controller per joined room, appended in creation order. Event handlers and selection
    /// code use a position here as a slot index into _uiGame.listMultiRoom as well.
    /// </summary>
    public List<IGameRoomController> listGameRoomController = new List<IGameRoomController>();
    /// <summary>
    /// The latest id array from GetJoinedGameRooms. The lobby and exit-all buttons read its length
    /// to decide whether they must send a server request before leaving. It is only assigned inside
    /// the GetJoinedRoom response.
    /// </summary>
    public string[] currentJoinedRoomIdList;

    /// <summary>
    /// Index of the room the user is viewing. It is used for both listGameRoomController and
    /// _uiGame.listMultiRoom, so it must be a valid index in both when a handler reads it.
    /// </summary>
    public int currentSelectedRoomIdx;
    /// <summary>
    /// Id of the viewed room, kept in step with SoundsManager.currentSelectedRoomId. The keyboard,
    /// sit-out, exit-table and log actions send it.
    /// </summary>
    public string currentSelectedRoomId = string.Empty;

    /// <summary>
    /// Set by the menu button and cleared by the menu close handlers. OnEnable reads it to collapse
    /// a menu that was left open.
    /// </summary>
    private bool isMenuOpened;
    /// <summary>
    /// Set by the log button and cleared by its close button. OnEnable reads it to collapse a log
    /// panel that was left open.
    /// </summary>
    private bool isLogOpened;

    /// <summary>
    /// Marks the current scene as "GAME" and builds the view only when none exists. After OnUnload
    /// destroys it, Unity's overloaded == reports the destroyed object as null, so the next load
    /// builds a fresh one.
    /// </summary>
    public override void OnLoad()
    {
        Config.CURRENT_SCENE = "GAME";

        if (_uiGame == null)
        {
            // NGUITools.AddChild instantiates the UIGame prefab as a child of the shared parent
            // root, and the UIGame component is taken from that instance.
            _uiGame = NGUITools.AddChild(GameSystem.Instance.ParentRoot, Resources.Load<GameObject>("Prefabs/UIGame")).GetComponent<UIGame>();

            // Admin layout: hides the admin-scene button, widens the list panel's clip region to
            // 1920x1080, raises the room table to y 512 and sets its column count to 0. It also
            // turns off centering, so in this mode scrolling does not trigger the centered-room
            // selection bound in SetBtn.
            if (Config.IS_ADMIN_MODE)
            {
                GameSystem.Instance.objBtnAdminScene.SetActive(false);
                _uiGame.panelGameListUI.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 1920, 1080);
                _uiGame.tableGameListTable.transform.localPosition = new Vector3(_uiGame.tableGameListTable.transform.localPosition.x, 512f, _uiGame.tableGameListTable.transform.localPosition.z);
                _uiGame.tableGameListTable.GetComponent<UITable>().columns = 0;
                _uiGame.tableGameListTable.GetComponent<UICenterOnChild>().enabled = false;
            }
        }

        // The base class runs only after the view exists.
        base.OnLoad();
    }

    /// <summary>
    /// Restores a clean panel state, then starts the asynchronous room fetch. SetData, SetBtn and
    /// SetEvent run right away, before the joined-room response arrives.
    /// </summary>
    public override void OnEnable()
    {
        if (_uiGame != null)
        {
            // A collapsed panel is kept at scale zero rather than deactivated. The Log and Menu
            // buttons are shown again so the user can reopen either panel.
            if (isMenuOpened)
            {
                isMenuOpened = false;
                _uiGame.btnLog.SetActive(true);
                _uiGame.btnMenu.SetActive(true);
                _uiGame.objGroupMenu.transform.localScale = new Vector3(0f, 0f, 0f);
            }

            if (isLogOpened)
            {
                isLogOpened = false;
                _uiGame.btnLog.SetActive(true);
                _uiGame.btnMenu.SetActive(true);
                _uiGame.objGroupLog.transform.localScale = new Vector3(0f, 0f, 0f);
            }

            // Re-enables the view with index 0.
            _uiGame.SetEnable(true, 0);
        }

        // In admin mode SetAdmin calls GetJoinedRoom after its joins finish. In every other mode
        // the joined rooms are fetched at once.
        if (Config.IS_ADMIN_MODE)
            SetAdmin();
        else
            GetJoinedRoom();

        SetData();
        SetBtn();
        SetEvent();

        base.OnEnable();
    }

    /// <summary>
    /// Clears the sound manager's selected room and destroys the view's GameObject, which also
    /// removes the room UIs created under it.
    /// </summary>
    public override void OnUnload()
    {
        SoundsManager.currentSelectedRoomId = string.Empty;
        GameObject.Destroy(_uiGame.gameObject);
        base.OnUnload();
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    /// <summary>
    /// Requests user info with no callback, then applies the stored settings to the view.
    /// </summary>
    public void SetData()
    {
        GameSystem.Instance.GetUserInfo(null);
        _uiGame.SetSettings();
    }

    /// <summary>
    /// Creates a controller of any type that has a parameterless constructor. It builds its UI
    /// under the view's root for the given room and is appended last, so its list index is the
    /// count before the call. The view's room table is not repositioned here.
    /// </summary>
    public void OnCreateGameRoom<T>(string roomId) where T : IGameRoomController, new()
    {
        T controller = new T();
        controller.Create(_uiGame.gameObject, roomId);
        listGameRoomController.Add(controller);
    }

    /// <summary>
    /// Always creates the cash-room controller type. Reposition then makes the NGUI table lay out
    /// the new child.
    /// </summary>
    public void CreateGameRoom(string roomId)
    {
        OnCreateGameRoom<GameRoomController_Cash>(roomId);
        _uiGame.tableGameListTable.GetComponent<UITable>().Reposition();
    }

    /// <summary>
    /// Destroys and removes each controller whose roomId equals the argument. It then enables the
    /// TweenScale component on every child still in the room table.
    /// </summary>
    public void RemoveGameRoom(string roomId)
    {
        for (int i = 0; i < listGameRoomController.Count; i++)
        {
            if (listGameRoomController[i].roomId.Equals(roomId))
            {
                listGameRoomController[i].Destroy();
                listGameRoomController.Remove(listGameRoomController[i]);
            }
        }

        for (int i = 0; i < _uiGame.tableGameListTable.transform.childCount; i++)
        {
            _uiGame.tableGameListTable.transform.GetChild(i).gameObject.GetComponent<TweenScale>().enabled = true;
        }
    }

    /// <summary>
    /// Handles a tap on a slot in the room strip. The id "END" marks the add-room slot: it disables
    /// the view at that index and opens the add-room popup without changing the selection. Any
    /// other id is stored as the selection in three places, highlights only that slot, asks the
    /// room's controller to show its log, and enables the Sit Out menu entry only when that slot is
    /// seated.
    /// </summary>
    public void SelectMultiRoomItem(int _idx, string roomId)
    {
        if (roomId.Equals("END"))
        {
            _uiGame.SetEnable(false, _idx);
            GameSystem.Instance.Transition<PopupAddGameRoomController>(null);
        }
        else
        {
            SoundsManager.currentSelectedRoomId = roomId;
            currentSelectedRoomIdx = _idx;
            currentSelectedRoomId = roomId;

            // Tells the view to move to the chosen room. SelectMultiRoomItemFromCallBack leaves
            // this step out.
            _uiGame.SelectMultiRoom(_idx);

            for (int i = 0; i < _uiGame.listMultiRoom.Count; i++)
            {
                _uiGame.listMultiRoom[i].SetEnable(_idx.Equals(i));
            }

            // The index must be within listGameRoomController. Sending "LOG" with the room id
            // makes that controller refresh its log for the newly selected room.
            if (listGameRoomController[currentSelectedRoomIdx] != null)
                listGameRoomController[currentSelectedRoomIdx].EvtMsg("LOG", currentSelectedRoomId);

            // Sit Out is usable only while the user is seated in the selected room. In that case
            // its sprite, label and collider are enabled together; otherwise all three are greyed
            // or disabled.
            if (_uiGame.listMultiRoom[currentSelectedRoomIdx].multiRoomState.isSit)
            {
                _uiGame.spriteSitOut.color = Config.COLOR.MENU_ENABLE;
                _uiGame.labelSitOut.color = Config.COLOR.MENU_ENABLE;
                _uiGame.btnMenuSitOut.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                _uiGame.spriteSitOut.color = Config.COLOR.MENU_DISABLE;
                _uiGame.labelSitOut.color = Config.COLOR.MENU_DISABLE;
                _uiGame.btnMenuSitOut.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Same steps as SelectMultiRoomItem, except that it does not call _uiGame.SelectMultiRoom. It
    /// is used by the table's centering callback, where the room has already been centered.
    /// </summary>
    public void SelectMultiRoomItemFromCallBack(int _idx, string roomId)
    {
        if (roomId.Equals("END"))
        {
            _uiGame.SetEnable(false, _idx);
            GameSystem.Instance.Transition<PopupAddGameRoomController>(null);
        }
        else
        {
            SoundsManager.currentSelectedRoomId = roomId;
            currentSelectedRoomIdx = _idx;
            currentSelectedRoomId = roomId;

            for (int i = 0; i < _uiGame.listMultiRoom.Count; i++)
            {
                _uiGame.listMultiRoom[i].SetEnable(_idx.Equals(i));
            }

            if (listGameRoomController[currentSelectedRoomIdx] != null)
                listGameRoomController[currentSelectedRoomIdx].EvtMsg("LOG", currentSelectedRoomId);

            if (_uiGame.listMultiRoom[currentSelectedRoomIdx].multiRoomState.isSit)
            {
                _uiGame.spriteSitOut.color = Config.COLOR.MENU_ENABLE;
                _uiGame.labelSitOut.color = Config.COLOR.MENU_ENABLE;
                _uiGame.btnMenuSitOut.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                _uiGame.spriteSitOut.color = Config.COLOR.MENU_DISABLE;
                _uiGame.labelSitOut.color = Config.COLOR.MENU_DISABLE;
                _uiGame.btnMenuSitOut.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Fetches the admin tournament room ids and sends a join request for each. Only the callback
    /// for the last index calls GetJoinedRoom, and only if that join succeeds. Example: with 3 ids,
    /// only a true result for roomIds[2] triggers the fetch. An empty id array sends no joins, so
    /// GetJoinedRoom is not called.
    /// </summary>
    public void SetAdmin()
    {
        DataNetworkModel.Instance.GetMttRoomListOnlyAdmin(roomIds =>
        {
            for (int i = 0; i < roomIds.Length; i++)
            {
                var roomId = roomIds[i];
                // count and idx are copied into locals for each iteration, so every join callback
                // compares its own position against the array length.
                int count = roomIds.Length;
                int idx = i;
                GameRoomModel.Instance.ReqJoinGameRoom(tf =>
                {
                    if (tf && idx.Equals(count - 1))
                    {
                        GetJoinedRoom();
                    }
                }, roomId);
            }
        });
    }

    /// <summary>
    /// Fetches the joined room ids and brings listGameRoomController and the room strip into line
    /// with them. An empty result leaves the game screen. With no controllers yet, one controller
    /// is built per id. Otherwise the branch depends on whether the server lists more, fewer or the
    /// same number of rooms as there are controllers.
    /// </summary>
    public void GetJoinedRoom()
    {
        GameRoomModel.Instance.GetJoinedGameRooms(serverList =>
        {
            currentJoinedRoomIdList = serverList;

            // Zero joined rooms means there is nothing to show, so the empty branch below clears
            // socket events and goes back to the lobby.
            if (serverList.Length > 0)
            {
                // First fill: creates a controller for each id in server order. It builds the
                // strip with the first-build flag true, requests info for each room with an empty
                // callback, and selects slot 0.
                if (serverList.Length > 0 && listGameRoomController.Count.Equals(0))
                {
                    for (int i = 0; i < serverList.Length; i++)
                    {
                        CreateGameRoom(serverList[i]);
                    }

                    _uiGame.SetMultiRoomList((_idx, _roomId) =>
                    {
                        SelectMultiRoomItem(_idx, _roomId);
                    }, serverList, true);

                    for (int i = 0; i < serverList.Length; i++)
                    {
                        GameRoomModel.Instance.GetRoomInfo(_roomInfo =>
                        {
                        }, serverList[i]);
                    }

                    SelectMultiRoomItem(0, serverList[0]);
                }
                else
                {
                    // createCount counts controllers added in this pass.
                    var createCount = 0;

                    // Growth assumes the existing controllers match the first ids of the list.
                    // Example: 2 controllers and 4 ids create controllers for serverList[2] and
                    // serverList[3], so createCount is 2.
                    if (serverList.Length > listGameRoomController.Count)
                    {
                        for (int i = listGameRoomController.Count; i < serverList.Length; i++)
                        {
                            CreateGameRoom(serverList[i]);
                            createCount++;
                        }

                        // The strip is rebuilt with the flag false before the new rooms are
                        // selected.
                        _uiGame.SetMultiRoomList((_idx, _roomId) =>
                        {
                            SelectMultiRoomItem(_idx, _roomId);
                        }, serverList, false);

                        // Room info is requested for the rooms created above, from the old count onward.
                        for (int i = serverList.Length - createCount; i < serverList.Length; i++)
                        {
                            GameRoomModel.Instance.GetRoomInfo(_roomInfo =>
                            {
                            }, serverList[i]);
                        }

                        // Selects the last slot, i.e. the most recently listed room. Example: with
                        // 4 ids this selects index 3.
                        SelectMultiRoomItem((serverList.Length - 1), serverList[serverList.Length - 1]);
                    }
                    else if (serverList.Length < listGameRoomController.Count)
                    {
                        _uiGame.SetMultiRoomList((_idx, _roomId) =>
                        {
                            SelectMultiRoomItem(_idx, _roomId);
                        }, serverList, false);

                        int idx = 0;

                        for (int i = 0; i < listGameRoomController.Count; i++)
                        {
                            var isCheck = false;
                            for (int j = 0; j < serverList.Length; j++)
                            {
                                if (listGameRoomController[i].roomId.Equals(serverList[j]))
                                {
                                    isCheck = true;
                                }
                            }
                            if (isCheck == false)
                            {
                                idx = i;
                                RemoveGameRoom(listGameRoomController[i].roomId);
                                // The next controller has moved into slot i, so it is checked next.
                                i--;
                            }
                        }

                        // Moves the selection to the slot before the last removed position, or to
                        // 0. Example: controllers [A,B,C] with ids [A,C] remove B at 1, so slot 0
                        // is selected. Removing C at 2 selects slot 1, and removing A at 0 selects
                        // slot 0. This branch does not send "LOG" or update the Sit Out entry.
                        if (idx > 0)
                        {
                            _uiGame.SelectMultiRoom((idx - 1));
                            currentSelectedRoomIdx = idx - 1;
                        }
                        else
                        {
                            _uiGame.SelectMultiRoom(0);
                            currentSelectedRoomIdx = 0;
                        }

                        // Highlights the selected slot and takes the selected room id from it.
                        for (int i = 0; i < _uiGame.listMultiRoom.Count; i++)
                        {
                            _uiGame.listMultiRoom[i].SetEnable(currentSelectedRoomIdx.Equals(i));

                            if (currentSelectedRoomIdx.Equals(i))
                            {
                                SoundsManager.currentSelectedRoomId = _uiGame.listMultiRoom[i].multiRoomState.roomId;
                                currentSelectedRoomId = _uiGame.listMultiRoom[i].multiRoomState.roomId;
                            }
                        }
                    }
                    else
                    {
                        // Equal counts: controllers are left as they are. Only the strip is
                        // rebuilt and room info is requested again for every id.
                        _uiGame.SetMultiRoomList((_idx, _roomId) =>
                        {
                            SelectMultiRoomItem(_idx, _roomId);
                        }, serverList, false);

                        for (int i = 0; i < serverList.Length; i++)
                        {
                            GameRoomModel.Instance.GetRoomInfo(_roomInfo =>
                            {
                            }, serverList[i]);
                        }
                    }
                }
            }
            else
            {
                // Socket handlers are cleared before moving to the lobby controller.
                NetworkManager.socket.ClearEvent();
                GameSystem.Instance.Transition<LobbyController>(this);
            }
        });
    }

    /// <summary>
    /// Registers handlers for each room socket event. Most find every controller whose roomId
    /// matches the event's room id and forward the data to it. Some also update the slot at the
    /// same index in _uiGame.listMultiRoom. The loops read the list when the event arrives, so
    /// rooms added or removed later are covered.
    /// </summary>
    public void SetEvent()
    {
        GameRoomModel.Instance.SetEvt_RoomInfo((roomId, data) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtRoomInfo(data);
                }
            }
        });

        // A sit event only marks the slot as seated; the controller is not notified.
        GameRoomModel.Instance.SetEvt_Sit(roomId =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    _uiGame.listMultiRoom[i].SetSitAndOut(true);
                }
            }
        });

        // A sit-out event sends "SITOUT" to the controller and marks the slot as not seated. The
        // Sit Out menu entry reads that slot state the next time it is refreshed.
        GameRoomModel.Instance.SetEvt_SitOut(roomId =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtMsg("SITOUT", string.Empty);
                    _uiGame.listMultiRoom[i].SetSitAndOut(false);
                }
            }
        });

        GameRoomModel.Instance.SetEvt_Msg((roomId, cmd, msg) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtMsg(cmd, msg);
                }
            }
        });

        // Clearing a table also tells the matching slot to collect its cards.
        GameRoomModel.Instance.SetEvt_TableClear((roomId, data) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtTableClear(data);
                    _uiGame.listMultiRoom[i].CollectedCards();
                }
            }
        });

        GameRoomModel.Instance.SetEvt_RoundBetted((roomId, data) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtRoundBetted(data);
                }
            }
        });

        // A start-bet event always goes to the controller. The slot shows an alert only when the
        // event's accessId is the local user's, as stored in Config.USERINFO_ME.
        GameRoomModel.Instance.SetEvt_StartBet((roomId, data) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtStartBet(data);

                    if (data.accessId.Equals(Config.USERINFO_ME.accessId))
                    {
                        _uiGame.listMultiRoom[i].SetAlert();
                    }
                }
            }
        });

        GameRoomModel.Instance.SetEvt_OnTable((roomId, data) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtTable(data);
                }
            }
        });

        // Dealt user cards go to the controller and are also shown on the slot.
        GameRoomModel.Instance.SetEvt_UCard((roomId, data) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtUCard(data);
                    _uiGame.listMultiRoom[i].DealedCards(data);
                }
            }
        });

        GameRoomModel.Instance.SetEvt_Round((roomId, data) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtRound(data);
                }
            }
        });

        GameRoomModel.Instance.SetEvt_CCard((roomId, data) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtCCard(data);
                }
            }
        });

        GameRoomModel.Instance.SetEvt_OpenCard((roomId, data) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtOpenCard(data);
                }
            }
        });

        GameRoomModel.Instance.SetEvt_Showdown((roomId, data) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtShowdown(data);
                }
            }
        });

        // After the controller handles a bet, the slot collects its cards only when the bettor is
        // the local user and cmd equals "F".
        GameRoomModel.Instance.SetEvt_Betted((roomId, data) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtBetted(data);

                    if (data.accessId.Equals(Config.USERINFO_ME.accessId) && data.cmd.Equals("F"))
                    {
                        _uiGame.listMultiRoom[i].CollectedCards();
                    }
                }
            }
        });

        GameRoomModel.Instance.SetEvt_UserList((roomId, data) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtUserList(data);
                }
            }
        });

        GameRoomModel.Instance.SetEvt_Chat((roomId, data) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtChat(data);
                }
            }
        });

        GameRoomModel.Instance.SetEvt_Gift((roomId, data) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtGift(data);
                }
            }
        });

        // After the controller handles the event, the joined rooms are fetched again, so the strip
        // and controller list may change in response.
        GameRoomModel.Instance.SetEvt_Trans((roomId, data) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtTrans(data);
                    GetJoinedRoom();
                }
            }
        });

        GameRoomModel.Instance.SetEvt_Rebuy((roomId, data) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtRebuy(data);
                }
            }
        });

        GameRoomModel.Instance.SetEvt_AddOn((roomId, data) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtAddOn(data);
                }
            }
        });

        GameRoomModel.Instance.SetEvt_StartRebuy((roomId, data) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtStartRebuy(data);
                }
            }
        });

        GameRoomModel.Instance.SetEvt_EndRebuy((roomId) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtEndRebuy();
                }
            }
        });

        GameRoomModel.Instance.SetEvt_Blind((roomId, data) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtBlind(data);
                }
            }
        });

        // The controller is given a callback that fetches the joined rooms again when it is
        // invoked.
        GameRoomModel.Instance.SetEvt_MttWinner((roomId, data) =>
        {
            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                if (listGameRoomController[i].roomId.Equals(roomId))
                {
                    listGameRoomController[i].EvtMttWinner(data, (a) =>
                    {
                        GetJoinedRoom();
                    });
                }
            }
        });

        // Shows the started-tournament alarm. Ignore is rebound to play the click sound and close
        // the popup. The Open button's handlers are replaced only when the joined-room response
        // arrives, so until then it keeps whatever was bound before.
        ConnectionModel.Instance.SetEvt_StartedMtt(startedMtts =>
        {
            GameSystem.Instance.objMttAlarm.GetComponent<UIPopupMttAlarm>().OpenPopup(startedMtts);

            GameSystem.Instance.objMttAlarm.GetComponent<UIPopupMttAlarm>().objBtnIgnore.GetComponent<UIEventTrigger>().onClick.Clear();
            GameSystem.Instance.objMttAlarm.GetComponent<UIPopupMttAlarm>().objBtnIgnore.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
            {
                GameSystem.Instance.SoundsManager.PlayAudioBtn();
                GameSystem.Instance.objMttAlarm.GetComponent<UIPopupMttAlarm>().ClosePopup();
            }));

            GameRoomModel.Instance.GetJoinedGameRooms(joinList =>
            {
                GameSystem.Instance.objMttAlarm.GetComponent<UIPopupMttAlarm>().objBtnOpen.GetComponent<UIEventTrigger>().onClick.Clear();

                // Four rooms is the limit checked here. Example: 2 started plus 3 joined gives 5,
                // so minRemoveCnt is 1. The full-tables popup receives the started ids to join and
                // the joined ids to choose from, and Open brings it up in ghost mode.
                var joinCount = startedMtts.Length + joinList.Length;

                if (joinCount > 4)
                {
                    PopupFullTablesController.minRemoveCnt = (joinCount - 4);
                    PopupFullTablesController.joinRoomList = new List<string>();
                    for (int i = 0; i < startedMtts.Length; i++)
                    {
                        PopupFullTablesController.joinRoomList.Add(startedMtts[i].roomId);
                    }
                    PopupFullTablesController.fullRoomList = joinList;

                    GameSystem.Instance.objMttAlarm.GetComponent<UIPopupMttAlarm>().objBtnOpen.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
                    {
                        GameSystem.Instance.SoundsManager.PlayAudioBtn();
                        GameSystem.Instance.objMttAlarm.GetComponent<UIPopupMttAlarm>().ClosePopup();
                        GameSystem.Instance.Transition_GhostMode<PopupFullTablesController>(this);
                    }));
                }
                else
                {
                    // At four or fewer, one delegate per started room is added, so a single Open
                    // click requests a join for every one. Only a successful join for the last
                    // index closes the alarm and reloads the controller.
                    for (int i = 0; i < startedMtts.Length; i++)
                    {
                        // idx and roomId are per-iteration copies, so each delegate joins its own
                        // room and checks its own position.
                        var idx = i;
                        var roomId = startedMtts[i].roomId;

                        GameSystem.Instance.objMttAlarm.GetComponent<UIPopupMttAlarm>().objBtnOpen.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
                        {
                            GameRoomModel.Instance.ReqJoinGameRoom(tf =>
                            {
                                if (tf && idx.Equals(startedMtts.Length - 1))
                                {
                                    GameSystem.Instance.objMttAlarm.GetComponent<UIPopupMttAlarm>().ClosePopup();
                                    GameSystem.Instance.ReloadController();
                                }
                            }, roomId);
                        }));
                    }
                }
            });
        });

        // A mission event vibrates the device and opens the mission alarm with the received list.
        GameRoomModel.Instance.SetEvt_Mission((missionList) =>
        {
            Utils.Vibrate();
            _uiGame.OpenMissionAlarm(missionList);
        });
    }
    /// <summary>
    /// Binds every button. Each binding clears the trigger's list before adding, so calling SetBtn
    /// on every OnEnable leaves exactly one handler per button.
    /// </summary>
    public void SetBtn()
    {
        // When the table finishes centering on a child, the child's sibling index is used as the
        // slot index and its room id is read from its UI_GameRoom_Cash component. This relies on
        // sibling order matching listGameRoomController. A null centered object selects nothing.
        _uiGame.tableGameListTable.GetComponent<UICenterOnChild>().onFinished = () =>
        {
            if (_uiGame.tableGameListTable.GetComponent<UICenterOnChild>().centeredObject != null)
            {
                var idx = _uiGame.tableGameListTable.GetComponent<UICenterOnChild>().centeredObject.transform.GetSiblingIndex();
                var roomId = _uiGame.tableGameListTable.GetComponent<UICenterOnChild>().centeredObject.GetComponent<UI_GameRoom_Cash>().roomId;
                SelectMultiRoomItemFromCallBack(idx, roomId);
            }
        };


        _uiGame.btnLog.GetComponent<UIEventTrigger>().onClick.Clear();
        // Opens the log at full scale and hides both toggle buttons and every "END" slot. It then
        // asks the selected room's controller for its log, which requires currentSelectedRoomIdx
        // to be a valid controller index.
        _uiGame.btnLog.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            isLogOpened = true;
            _uiGame.btnMenu.SetActive(false);
            _uiGame.btnLog.SetActive(false);
            _uiGame.objGroupLog.transform.localScale = new Vector3(1f, 1f, 1f);

            for (int i = 0; i < _uiGame.listMultiRoom.Count; i++)
            {
                if (_uiGame.listMultiRoom[i].multiRoomState.roomId.Equals("END"))
                    _uiGame.listMultiRoom[i].gameObject.SetActive(false);
            }

            if (listGameRoomController[currentSelectedRoomIdx] != null)
                listGameRoomController[currentSelectedRoomIdx].EvtMsg("LOG", currentSelectedRoomId);
        }));

        _uiGame.btnLogX.GetComponent<UIEventTrigger>().onClick.Clear();
        // Closes the log by scaling it to zero. isCheck makes sure at most one "END" slot, the
        // first found, is reactivated.
        _uiGame.btnLogX.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            isLogOpened = false;
            _uiGame.btnLog.SetActive(true);
            _uiGame.btnMenu.SetActive(true);
            _uiGame.objGroupLog.transform.localScale = new Vector3(0f, 0f, 0f);

            bool isCheck = false;
            for (int i = 0; i < _uiGame.listMultiRoom.Count; i++)
            {
                if (_uiGame.listMultiRoom[i].multiRoomState.roomId.Equals("END"))
                {
                    if (isCheck == false)
                    {
                        isCheck = true;
                        _uiGame.listMultiRoom[i].gameObject.SetActive(true);
                    }
                }
            }
        }));

        _uiGame.btnKeyboard.GetComponent<UIEventTrigger>().onClick.Clear();
        // Passes the selected room id to the view's keyboard handler.
        _uiGame.btnKeyboard.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            _uiGame.OnClickKeyboard(currentSelectedRoomId);
        }));

        _uiGame.btnMenu.GetComponent<UIEventTrigger>().onClick.Clear();
        // Opens the menu. The Sit Out entry is recomputed from the selected slot's seated flag,
        // and "END" slots are hidden while the menu is up.
        _uiGame.btnMenu.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            isMenuOpened = true;
            _uiGame.btnLog.SetActive(false);
            _uiGame.btnMenu.SetActive(false);
            _uiGame.objGroupMenu.transform.localScale = new Vector3(1f, 1f, 1f);


            if (_uiGame.listMultiRoom[currentSelectedRoomIdx].multiRoomState.isSit)
            {
                _uiGame.spriteSitOut.color = Config.COLOR.MENU_ENABLE;
                _uiGame.labelSitOut.color = Config.COLOR.MENU_ENABLE;
                _uiGame.btnMenuSitOut.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                _uiGame.spriteSitOut.color = Config.COLOR.MENU_DISABLE;
                _uiGame.labelSitOut.color = Config.COLOR.MENU_DISABLE;
                _uiGame.btnMenuSitOut.GetComponent<BoxCollider>().enabled = false;
            }

            for (int i = 0; i < _uiGame.listMultiRoom.Count; i++)
            {
                if (_uiGame.listMultiRoom[i].multiRoomState.roomId.Equals("END"))
                    _uiGame.listMultiRoom[i].gameObject.SetActive(false);
            }
        }));

        _uiGame.btnMenuSitOut.GetComponent<UIEventTrigger>().onClick.Clear();
        // Requests sit-out for the selected room. The response callback does nothing; the UI
        // changes here only through the SitOut event handler registered in SetEvent.
        _uiGame.btnMenuSitOut.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameRoomModel.Instance.ReqSitOutGameRoom(obj =>
            {
            }, currentSelectedRoomId);
        }));

        _uiGame.btnMenuLobby.GetComponent<UIEventTrigger>().onClick.Clear();
        // With joined rooms, the lobby is entered only if the request to sit out of all rooms
        // succeeds; a false result keeps the user here. With none, socket events are cleared and
        // the lobby opens at once.
        _uiGame.btnMenuLobby.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            if (currentJoinedRoomIdList.Length > 0)
            {
                GameRoomModel.Instance.ReqSittingOutAllGameRoom(result =>
                {
                    if (result)
                    {
                        NetworkManager.socket.ClearEvent();
                        GameSystem.Instance.Transition<LobbyController>(this);
                    }

                });
            }
            else
            {
                NetworkManager.socket.ClearEvent();
                GameSystem.Instance.Transition<LobbyController>(this);
            }
        }));

        _uiGame.btnExitTable.GetComponent<UIEventTrigger>().onClick.Clear();
        // Opens common popup 0, whose confirm callback leaves the selected room. On success
        // GetJoinedRoom runs again: its shrink branch drops the room, or the empty branch returns
        // to the lobby when it was the last one.
        _uiGame.btnExitTable.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            GameSystem.Instance.OpenCommonPopup(0, null, new EventDelegate.Callback(() =>
            {
                GameSystem.Instance.SoundsManager.PlayAudioBtn();

                GameRoomModel.Instance.ReqLeaveGameRoom(result =>
                {
                    if (result)
                    {
                        GetJoinedRoom();
                    }
                }, currentSelectedRoomId);
            }), null, string.Empty, string.Empty);
        }));

        _uiGame.btnExitAllTable.GetComponent<UIEventTrigger>().onClick.Clear();
        // Opens common popup 1. Its confirm callback clears socket events before anything else.
        // The exit-all request is sent only when rooms are joined, and the lobby opens only if it
        // succeeds.
        _uiGame.btnExitAllTable.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            GameSystem.Instance.OpenCommonPopup(1, null, new EventDelegate.Callback(() =>
            {
                GameSystem.Instance.SoundsManager.PlayAudioBtn();
                NetworkManager.socket.ClearEvent();

                if (currentJoinedRoomIdList.Length > 0)
                {
                    GameRoomModel.Instance.ReqExitAllTable(tf =>
                    {
                        if (tf)
                            GameSystem.Instance.Transition<LobbyController>(this);
                    });
                }
                else
                {
                    GameSystem.Instance.Transition<LobbyController>(this);
                }
            }), null, string.Empty, string.Empty);
        }));


        // The sound, vibrate and four-colour toggles are bound to onPress rather than onClick.
        _uiGame.objBtnSounds.GetComponent<UIEventTrigger>().onPress.Clear();
        _uiGame.objBtnSounds.GetComponent<UIEventTrigger>().onPress.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            _uiGame.OnClickSounds();
        }));

        _uiGame.objBtnVibrate.GetComponent<UIEventTrigger>().onPress.Clear();
        _uiGame.objBtnVibrate.GetComponent<UIEventTrigger>().onPress.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            _uiGame.OnClickVibrate();
        }));

        _uiGame.objBtnFourColorDeck.GetComponent<UIEventTrigger>().onPress.Clear();
        // After the view flips the deck setting, every room controller redraws its cards with the
        // new colours.
        _uiGame.objBtnFourColorDeck.GetComponent<UIEventTrigger>().onPress.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            _uiGame.OnClickFourColorDeck();

            for (int i = 0; i < listGameRoomController.Count; i++)
            {
                listGameRoomController[i].ChangeCardColor();
            }
        }));


        _uiGame.btnMenuClose.GetComponent<UIEventTrigger>().onClick.Clear();
        // Closes the menu the same way as the log close: scale to zero, toggle buttons back, and
        // the first "END" slot reactivated.
        _uiGame.btnMenuClose.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            isMenuOpened = false;
            _uiGame.btnLog.SetActive(true);
            _uiGame.btnMenu.SetActive(true);
            _uiGame.objGroupMenu.transform.localScale = new Vector3(0f, 0f, 0f);

            bool isCheck = false;
            for (int i = 0; i < _uiGame.listMultiRoom.Count; i++)
            {
                if (_uiGame.listMultiRoom[i].multiRoomState.roomId.Equals("END"))
                {
                    if (isCheck == false)
                    {
                        isCheck = true;
                        _uiGame.listMultiRoom[i].gameObject.SetActive(true);
                    }
                }
            }
        }));

        _uiGame.btnMenuX.GetComponent<UIEventTrigger>().onClick.Clear();
        // Same close behaviour as the Close entry, for the X button.
        _uiGame.btnMenuX.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            isMenuOpened = false;
            _uiGame.btnLog.SetActive(true);
            _uiGame.btnMenu.SetActive(true);
            _uiGame.objGroupMenu.transform.localScale = new Vector3(0f, 0f, 0f);

            bool isCheck = false;
            for (int i = 0; i < _uiGame.listMultiRoom.Count; i++)
            {
                if (_uiGame.listMultiRoom[i].multiRoomState.roomId.Equals("END"))
                {
                    if (isCheck == false)
                    {
                        isCheck = true;
                        _uiGame.listMultiRoom[i].gameObject.SetActive(true);
                    }
                }
            }
        }));

        _uiGame.btnMenuBg.GetComponent<UIEventTrigger>().onClick.Clear();
        // Same close behaviour again, for a tap on the menu background.
        _uiGame.btnMenuBg.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            isMenuOpened = false;
            _uiGame.btnLog.SetActive(true);
            _uiGame.btnMenu.SetActive(true);
            _uiGame.objGroupMenu.transform.localScale = new Vector3(0f, 0f, 0f);

            bool isCheck = false;
            for (int i = 0; i < _uiGame.listMultiRoom.Count; i++)
            {
                if (_uiGame.listMultiRoom[i].multiRoomState.roomId.Equals("END"))
                {
                    if (isCheck == false)
                    {
                        isCheck = true;
                        _uiGame.listMultiRoom[i].gameObject.SetActive(true);
                    }
                }
            }
        }));

        _uiGame.btnAddGameRoom.GetComponent<UIEventTrigger>().onClick.Clear();
        // The add-room button's old handlers are cleared and an empty one is added, so clicking it
        // does nothing.
        _uiGame.btnAddGameRoom.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
        }));

        _uiGame.btnConnectGame.GetComponent<UIEventTrigger>().onClick.Clear();
        // Makes the room table lay out its children again.
        _uiGame.btnConnectGame.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            _uiGame.tableGameListTable.GetComponent<UITable>().Reposition();
        }));



        _uiGame.btnBack.GetComponent<UIEventTrigger>().onClick.Clear();
        // Goes to the lobby directly. It does not clear socket events or sit out of rooms as the
        // menu's lobby entry does.
        _uiGame.btnBack.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.Transition<LobbyController>(this);
        }));

        _uiGame.objPopupMissionAlarm.GetComponent<UIEventTrigger>().onClick.Clear();
        // Tapping the mission alarm closes it.
        _uiGame.objPopupMissionAlarm.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            _uiGame.CloseMissionAlarm();
        }));
    }
}

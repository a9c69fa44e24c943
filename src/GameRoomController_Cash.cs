/*
 * Runs one poker table view for both cash games and tournament ("mtt") rooms. Server events arrive
 * through the Evt* overrides, update the fields here and call into the UI_GameRoom_Cash component,
 * while the button handlers wired in SetBtn send requests through GameRoomModel. Create must run
 * first, because it builds the UI that every other method touches. EvtUserList does nothing until
 * EvtRoomInfo has stored roomInfo, and the turn logic reads tableInfo, which only EvtTable sets.
 * Reservations picked while others act are stored as flags and spent on this player's next
 * EvtStartBet, which compares against PREV_MAX_CALL_AMT to see whether the price to call rose.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class GameRoomController_Cash : BaseGameRoomController
{
    /// <summary>
    /// Holds the UIGame component that hosts this table, and is passed to the log and chat writers.
    /// </summary>
    private GameObject objParent;
    private UI_GameRoom_Cash _uiGameRoomCash;
    /// <summary>
    /// Null until EvtRoomInfo runs. While it is null EvtUserList returns early, because it needs
    /// capacity and gameType.
    /// </summary>
    public JsonClass.OnRoomInfo roomInfo;
    /// <summary>
    /// Set by EvtTable each hand. EvtStartBet reads its big blind id and OnManualBtn reads its
    /// minChips and stake, so EvtTable must arrive before this player's first turn.
    /// </summary>
    public JsonClass.OnTable tableInfo;
    /// <summary>
    /// Seat object index from which EvtUserList starts handing out seat numbers, which rotates the
    /// table around this player. It is 0 when not seated and SetTrans resets it to 0.
    /// </summary>
    public int firstUserSeatObjNum;

    /// <summary>
    /// Slot i mirrors entry i of the last server user list: null for an empty seat, objMe for this
    /// player, otherwise a spawned user item. GetUserObject and every event handler search this
    /// list.
    /// </summary>
    public List<ItemTableUser> inGameUserList = new List<ItemTableUser>();
    /// <summary>
    /// Rebuilt by LineUpCardDealingUserList on every EvtTable, in the order cards are dealt.
    /// </summary>
    public List<ItemTableUser> cardDealingUserList = new List<ItemTableUser>();

    /// <summary>
    /// Set by EvtRoomInfo, EvtUserList and the take-seat reply, and cleared by SetTrans and when
    /// this player's slot empties. It decides which personal buttons EvtUserList shows.
    /// </summary>
    public bool isMeSit;
    public int meSitNum;
    /// <summary>
    /// Street name returned by DealingCommunityCards, only ever compared with "PREFLOP" here. Only
    /// InitFlags(false) on table clear resets it, so it survives the round resets from EvtRound.
    /// </summary>
    public string CURRENT_COMMUNITY_STATE = "PREFLOP";

    /// <summary>
    /// Actions chosen in advance for this player's next turn. OnClickReserveBtn keeps at most one
    /// of them true, and EvtStartBet tests them in declaration order and then clears them all.
    /// </summary>
    public bool isReserveFold;                // 대기예약_폴드
    public bool isReserveCheckAndFold;        // 대기예약_체크or폴드
    public bool isReserveCheck;               // 대기예약_체크
    public bool isReserveCall;                // 대기예약_콜
    public bool isReserveCallAny;                // 대기예약_콜어니
    /// <summary>
    /// maxCallAmt from the previous StartBet event, used to tell whether the price to call rose
    /// since a reservation was made. Each new round and each table clear set it back to 0.
    /// </summary>
    public ulong PREV_MAX_CALL_AMT = 0;
    /// <summary>
    /// raiseAmt from this player's latest StartBet, sent with every action that OnClickBettingBtn
    /// submits.
    /// </summary>
    public ulong RAISE_AMT = 0;

    /// <summary>
    /// Set once this player has acted in the current round with any own command except "D". After
    /// that, EvtStartBet offers new reservations only when the call amount rises.
    /// </summary>
    public bool IS_ME_BETTED = false;
    /// <summary>
    /// Forced true throughout preflop and set by "D" and "R" actions. It is passed to the UI for
    /// bet display, manual buttons and custom raise, and the round reset clears it.
    /// </summary>
    public bool IS_FIRST_RAISE = false;
    /// <summary>
    /// Set by "R" and "A" actions, passed to the custom raise calculation, and cleared with the
    /// other round flags.
    /// </summary>
    public bool IS_FIRST_BETTED = false;

    /// <summary>
    /// Buy-in method picked in the rebuy popup: 0 or 1 after the ticket or coin button is accepted,
    /// -1 when none is selected. OnClickRebuy sends it as it stands.
    /// </summary>
    private int rebuyMethod = -1;
    /// <summary>
    /// This player's entry from the newest user list, or null when absent. EvtUserList nulls it
    /// before every rescan, so readers between updates see the last list.
    /// </summary>
    public JsonClass.PokerUser POKERUSER_ME;

    /// <summary>
    /// Builds the table UI under the host's table list and wires every button. The UI must exist
    /// before SetBtn, which reads its buttons, and the base class is created last.
    /// </summary>
    public override void Create(GameObject parent, string _roomId)
    {
        objParent = parent;
        roomId = _roomId;

        GameObject itemRoomObject = NGUITools.AddChild(objParent.GetComponent<UIGame>().tableGameListTable, Resources.Load<GameObject>("Prefabs/UI_GameRooms/UI_GameRoom_Cash"));
        _uiGameRoomCash = itemRoomObject.GetComponent<UI_GameRoom_Cash>();
        _uiGameRoomCash.roomId = roomId;
        // The background is chosen from the room id alone.
        _uiGameRoomCash.SetBg(Utils.CheckRoomType(roomId));

        firstUserSeatObjNum = 0;

        SetBtn();

        base.Create(parent, _roomId);
    }

    public override void Destroy()
    {
        if (_uiGameRoomCash.gameObject != null)
        {
            UnityEngine.Object.Destroy(_uiGameRoomCash.gameObject);
        }

        base.Destroy();
    }

    /// <summary>
    /// Configures the room from the server's room description. Tournament rooms treat the player as
    /// always seated and show the tournament buttons. Other rooms use isSitting and show the fixed
    /// stake as the blind.
    /// </summary>
    public override void EvtRoomInfo(JsonClass.OnRoomInfo _roomInfo)
    {
        roomInfo = _roomInfo;

        if (roomInfo.gameType.Equals("mtt"))
        {
            isMeSit = true;

            // The reply callback runs later and reads POKERUSER_ME at that moment, so a user list
            // arriving in between decides the outcome. Deal Me In shows only for a known player
            // who is sitting out when the reply succeeds.
            GameRoomModel.Instance.ReqJoined((result) =>
            {
                if (POKERUSER_ME != null && result)         // 소프트리부팅 후 자리가 재배치 되지 않은 경우
                {
                    if (POKERUSER_ME.status.Equals((int)Config.TABLE_USER_STATUS.SITTING_OUT))
                    {
                        _uiGameRoomCash.DisableAllBtn();
                        _uiGameRoomCash.objBtnDealMeIn.SetActive(true);
                    }
                    else
                    {
                        _uiGameRoomCash.objBtnDealMeIn.SetActive(false);
                    }
                }
                else
                {
                    _uiGameRoomCash.objBtnDealMeIn.SetActive(false);
                }
            }, roomId);

            // In a tournament the player does not pick a seat, so every take-seat button is
            // hidden.
            for (int i = 0; i < _uiGameRoomCash.objTakeSeatBtnList.Length; i++)
            {
                _uiGameRoomCash.objTakeSeatBtnList[i].SetActive(false);
            }

            _uiGameRoomCash.objGroupBlind.SetActive(true);
            _uiGameRoomCash.objGroupAnte.SetActive(true);
            _uiGameRoomCash.objBtnStraddle.SetActive(false);
            _uiGameRoomCash.objBtnMttInfo.SetActive(true);
            _uiGameRoomCash.objBtnMttRanking.SetActive(true);

            string mttType = string.Empty;
            // matchType 0, 2 and 1 pick the localized normal, fast and deep labels. Any other
            // value leaves the label empty, so the title ends in a space.
            switch (_roomInfo.matchType)
            {
                case 0: mttType = Localization.Get("Text_Normal"); break;
                case 2: mttType = Localization.Get("Text_Fast"); break;
                case 1: mttType = Localization.Get("Text_Deep"); break;
            }
            // For example, level 3 with matchType 2 gives the Mtt text, then " Lv3 ", then the
            // fast label.
            _uiGameRoomCash.labelTitle.text = Localization.Get("Text_Mtt") + " Lv" + _roomInfo.level + " " + mttType;
        }
        else
        {
            // Unlike the tournament branch, only a player the server reports as seated gets the
            // rejoin check and has the take-seat buttons hidden.
            isMeSit = _roomInfo.isSitting;
            if (isMeSit)
            {
                GameRoomModel.Instance.ReqJoined((result) =>
                {
                    if (POKERUSER_ME != null && result)     // 소프트리부팅 후 자리가 재배치 되지 않은 경우
                    {
                        if (POKERUSER_ME.status.Equals((int)Config.TABLE_USER_STATUS.SITTING_OUT))
                        {
                            _uiGameRoomCash.DisableAllBtn();
                            _uiGameRoomCash.objBtnDealMeIn.SetActive(true);
                        }
                        else
                        {
                            _uiGameRoomCash.objBtnDealMeIn.SetActive(false);
                        }
                    }
                    else
                    {
                        _uiGameRoomCash.objBtnDealMeIn.SetActive(false);
                    }

                }, roomId);

                for (int i = 0; i < _uiGameRoomCash.objTakeSeatBtnList.Length; i++)
                {
                    _uiGameRoomCash.objTakeSeatBtnList[i].SetActive(false);
                }
            }

            // A cash table has no blind schedule. The code builds a blind record marked as started
            // and not on break, carrying the fixed stake, so it can reuse the tournament blind
            // display.
            JsonClass.BlindInfo blindInfo = new JsonClass.BlindInfo();
            blindInfo.isStarted = true;
            blindInfo.isBreakTime = false;
            blindInfo.stake = _roomInfo.stake;

            _uiGameRoomCash.SetBlindAndAnte(blindInfo);

            _uiGameRoomCash.objGroupAnte.SetActive(true);
            _uiGameRoomCash.objBtnMttInfo.SetActive(false);
            // Cash tables are titled with their raw room id.
            _uiGameRoomCash.labelTitle.text = roomId;
        }
    }

    public override void SetRoomInfo(JsonClass.OnRoomInfo _roomInfo)
    {
    }

    /// <summary>
    /// Searches the seat slots one by one for the access id, skipping empty slots, and returns the
    /// first match or null. Handlers often call it several times per event, and each call scans the
    /// list again.
    /// </summary>
    public ItemTableUser GetUserObject(string _accessId)
    {
        for (int i = 0; i < inGameUserList.Count; i++)
        {
            if (inGameUserList[i] != null)
            {
                if (inGameUserList[i].userInfo.accessId.Equals(_accessId))
                { 
                    return inGameUserList[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Orders in-game players so dealing starts with the first one after the dealer and ends on the
    /// dealer. Example: in-game slots 0, 2, 3, 5 with the dealer at 2 give 3 and 5 from the first
    /// pass, then 0 and 2 from the second, so 3, 5, 0, 2. If the dealer id matches nobody, the
    /// first pass adds no one and the second adds everyone in slot order.
    /// </summary>
    public void LineUpCardDealingUserList(JsonClass.OnTable data)
    {
        cardDealingUserList = new List<ItemTableUser>();
        // Until the dealer is met, no one is added: the first pass takes only those after the dealer.
        int dealerUserIdx = inGameUserList.Count;

        for (int i = 0; i < inGameUserList.Count; i++)
        {
            // Empty slots, slots without an access id and players not in this hand are never dealt
            // to.
            if (inGameUserList[i] != null && inGameUserList[i].userInfo.accessId != null && inGameUserList[i].userInfo.isInGame)
            {
                if (inGameUserList[i].userInfo.accessId.Equals(data.dealerId))
                {
                    dealerUserIdx = i;
                }
                else
                {
                    if (i > dealerUserIdx)
                    {
                        cardDealingUserList.Add(inGameUserList[i]);
                    }
                }
            }
        }

        if (inGameUserList.Count > 0)
        {
            // The Count bound matters when no dealer was found, since dealerUserIdx then equals
            // Count.
            for (int j = 0; j <= dealerUserIdx && j < inGameUserList.Count; j++)
            {
                if (inGameUserList[j] != null && inGameUserList[j].userInfo.accessId != null && inGameUserList[j].userInfo.isInGame)
                {
                    cardDealingUserList.Add(inGameUserList[j]);
                }
            }
        }
    }

    /// <summary>
    /// Both paths clear the betting amounts and round flags. Only the full reset (isIng false, from
    /// EvtTableClear) also returns the street to PREFLOP; EvtRound passes true to keep the street.
    /// </summary>
    public void InitFlags(bool isIng)
    {
        if (isIng)
        {
            PREV_MAX_CALL_AMT = 0;
            RAISE_AMT = 0;
            IS_ME_BETTED = false;
            IS_FIRST_RAISE = false;
            IS_FIRST_BETTED = false;
        }
        else
        {
            PREV_MAX_CALL_AMT = 0;
            RAISE_AMT = 0;
            IS_ME_BETTED = false;
            IS_FIRST_RAISE = false;
            IS_FIRST_BETTED = false;
            CURRENT_COMMUNITY_STATE = "PREFLOP";
        }
    }

    /// <summary>
    /// Handles plain server messages by command name. Commands other than SITOUT and LOG are
    /// ignored.
    /// </summary>
    public override void EvtMsg(string cmd, string msg)
    {
        switch (cmd)
        {
            case "SITOUT":
                // After a sit-out notice, no action buttons and no Deal Me In button remain. A
                // later user list can bring Deal Me In back.
                _uiGameRoomCash.DisableAllBtn();
                _uiGameRoomCash.objBtnDealMeIn.SetActive(false);
                break;

            case "LOG":
                _uiGameRoomCash.SetAllLogAndChat(objParent, msg);
                break;
        }
    }

    /// <summary>
    /// Ends the hand: clears the table UI and every seated user's display, hides the action buttons
    /// and resets all round state, including the street, so the next hand starts at PREFLOP.
    /// </summary>
    public override void EvtTableClear(JsonClass.OnTableClear data)
    {
        _uiGameRoomCash.OnTableClear(data.isAni);

        for (int i = 0; i < inGameUserList.Count; i++)
        {
            if (inGameUserList[i] != null && inGameUserList[i].userInfo.accessId != null)
            {
                inGameUserList[i].ClearUser(true, data.isAni);
            }
        }

        _uiGameRoomCash.DisableAllBtn();
        InitFlags(false);
    }

    public override void EvtRoundBetted(JsonClass.OnRoundBetted data)
    {
        _uiGameRoomCash.SetRoundBetted(data, inGameUserList);
    }

    /// <summary>
    /// Marks whose turn it is. On this player's turn it spends a stored reservation; on another
    /// player's turn it refreshes the reservation buttons. Events for players not found in the
    /// slots are ignored entirely, including the PREV_MAX_CALL_AMT update.
    /// </summary>
    public override void EvtStartBet(JsonClass.OnStartBet data)
    {
        if (GetUserObject(data.accessId) != null)
        {
            GetUserObject(data.accessId).SetBettingTime(true, data.betTime, data.leftTime);

            // Looked up before branching, because the other-player branch needs to know whether
            // this player can still act.
            ItemTableUser itemTableUserMe = GetUserObject(Config.USERINFO_ME.accessId);
            if (data.accessId.Equals(Config.USERINFO_ME.accessId))
            {
                RAISE_AMT = data.raiseAmt;

                // Reservations are tested in a fixed order and the first one set decides the
                // action. With none set, the manual buttons appear.
                if (isReserveFold)
                {
                    OnClickBettingBtn("FOLD");
                }
                else if (isReserveCheckAndFold)
                {
                    if (data.showCheck)
                    {
                        OnClickBettingBtn("CHECK");
                    }
                    else
                    {
                        OnClickBettingBtn("FOLD");
                    }
                }
                else if (isReserveCheck)
                {
                    // A check reservation never becomes a call. When check is not offered, the
                    // player chooses by hand.
                    if (data.showCheck)
                    {
                        OnClickBettingBtn("CHECK");
                    }
                    else
                    {
                        OnManualBtn(data);
                    }
                }
                else if (isReserveCall)
                {
                    // A call reservation is honoured as it stands while the price has not risen
                    // since the previous turn event. After a rise it still calls when chips plus
                    // bet could not exceed the old maximum anyway. Example: coins 100, bet 50, old
                    // max 200, new max 300 gives 150 ≤ 200, so it calls. With coins 500 the same
                    // rise needs a manual choice.
                    if (data.maxCallAmt > PREV_MAX_CALL_AMT)
                    {
                        if (POKERUSER_ME.coins + data.myBettedAmt <= PREV_MAX_CALL_AMT)
                        {
                            OnClickBettingBtn("CALL");
                        }
                        else
                        {
                            OnManualBtn(data);
                        }
                    }
                    else
                    {
                        OnClickBettingBtn("CALL");
                    }
                }
                else if (isReserveCallAny)
                {
                    // Call-any tries check, then all-in when an all-in amount is offered, then
                    // call. When showCheck is false and both amounts are 0, no request is sent and
                    // no manual buttons appear.
                    if (data.showCheck)
                    {
                        OnClickBettingBtn("CHECK");
                    }
                    else if (!data.allInAmt.Equals(0))
                    {
                        OnClickBettingBtn("ALLIN");
                    }
                    else if (!data.callAmt.Equals(0))
                    {
                        OnClickBettingBtn("CALL");
                    }
                }
                else
                {
                    OnManualBtn(data);
                }

                // Stored only after the decision, because the call reservation above compares
                // against the previous value.
                PREV_MAX_CALL_AMT = data.maxCallAmt;
                // Each reservation covers one turn only.
                InitReserveBtn();
            }
            else
            {
                // On another player's turn, the reservation buttons are reconsidered only while
                // this player is still live: in the hand, not folded and not all-in.
                if(IS_ME_BETTED)
                {
                    if (itemTableUserMe != null && itemTableUserMe.userInfo.isInGame && !itemTableUserMe.userInfo.isFold && !itemTableUserMe.userInfo.isAllIn)
                    {
                        if (data.maxCallAmt.Equals(0) || data.myBettedAmt.Equals(data.maxCallAmt))            // 1. 이번 라운드에 체크가 통했거나, 2. 콜해서 나의 베팅액과 최대 콜액이 같은 경우 
                        {
                            // Nothing is owed, so no reservation is offered.
                            _uiGameRoomCash.DisableAllBtn();
                        }
                        else
                        {
                            // If the price did not rise, the buttons from the previous turn event
                            // stay as they were.
                            if (data.maxCallAmt > PREV_MAX_CALL_AMT)    // 직전보다 최대 콜 액이 높아진 경우
                            {
                               
                                if((isReserveCall) && (POKERUSER_ME.coins + data.myBettedAmt) > PREV_MAX_CALL_AMT)      // 이미 예약되어있고, 새로운 맥스콜은 자신의 베팅금액 포함 자신의 소유금보다 초과일 경우
                                {
                                    InitReserveBtn();                                   // 예약해제
                                }

                                // When chips plus bet exactly equal the maximum, control reaches
                                // the else branch, where the all-in amount equals maxCallAmt minus
                                // myBettedAmt anyway. Example: coins 300, bet 100, max 250 gives
                                // 400 > 250, so a call of 150 is offered.
                                if(POKERUSER_ME.coins + data.myBettedAmt > data.maxCallAmt)     // 자신의 소유금보다 높지 않은 경우
                                {
                                    OnReserveBtn(false, data.maxCallAmt - data.myBettedAmt);    // 콜 예약할 수 있도록
                                }
                                else                                                            // 초과하는 경우
                                {
                                    if (data.myBettedAmt.Equals(data.maxCallAmt))               // 나의 베팅액과 최대 콜액의 같은 경우
                                    {
                                        OnReserveBtn(true, 0);                                  // 체크 예약할 수 있도록
                                    }
                                    else                                                        // 나의 베팅액과 최대 콜액의 차이가 있는 경우
                                    {
                                        OnReserveBtn(false, POKERUSER_ME.coins);                // 올인 예약할 수 있도록
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (itemTableUserMe != null && itemTableUserMe.userInfo.isInGame && !itemTableUserMe.userInfo.isFold && !itemTableUserMe.userInfo.isAllIn)
                    {
                        // Covers a player who has not acted yet this round. Preflop is handled
                        // apart because the big blind may already match the price.
                        if (CURRENT_COMMUNITY_STATE.Equals("PREFLOP"))       // 프리플랍에서 나의 베팅이 잡히지 않은 경우
                        {
                            // Needs tableInfo from EvtTable.
                            if (tableInfo.bigBlinderId != null && tableInfo.bigBlinderId.Equals(POKERUSER_ME.accessId))  // BB인 경우
                            {
                                // Matching the price means only a check can be reserved. If the
                                // price did not rise, the big blind's reservations stay untouched.
                                if (data.myBettedAmt.Equals(data.maxCallAmt))               // 나의 베팅액과 최대 콜액의 같은 경우
                                {
                                    OnReserveBtn(true, 0);                                  // 체크 예약할 수 있도록
                                }
                                else
                                {
                                    // A rise clears the big blind's check, call and check-or-fold
                                    // reservations, and then offers the new price or the whole
                                    // stack. Example: coins 80, bet 20, max 150 gives 100 < 150,
                                    // so all-in for 80 is offered.
                                    if (data.maxCallAmt > PREV_MAX_CALL_AMT)                // 직전보다 최대 콜 액이 높아진 경우
                                    {
                                        if (isReserveCheck)                                 // 체크가 예약되어 있던 경우
                                        {
                                            InitReserveBtn();                               // 예약해제
                                        }

                                        if (isReserveCall && (POKERUSER_ME.coins + data.myBettedAmt) > PREV_MAX_CALL_AMT) // 예약되어 있으나 콜인 경우
                                        {
                                            InitReserveBtn();                               // 예약해제
                                        }

                                        if(isReserveCheckAndFold)                           // 체크앤폴드 예약되어있는 경우
                                        {
                                            InitReserveBtn();                               // 예약해제
                                        }

                                        if (POKERUSER_ME.coins + data.myBettedAmt < data.maxCallAmt)        // 초과하는 경우
                                        {
                                            OnReserveBtn(false, POKERUSER_ME.coins);            // 올인 예약할 수 있도록
                                        }
                                        else
                                        {
                                            OnReserveBtn(false, data.maxCallAmt - data.myBettedAmt);    // 콜 예약할 수 있도록
                                        }
                                    }
                                }
                            }
                            else                                                            // BB가 아닌 경우
                            {
                                // A player who is not the big blind loses a call reservation only
                                // when the price rose and their chips plus bet exceed the old
                                // maximum. A check-or-fold reservation is always dropped.
                                if(data.maxCallAmt > PREV_MAX_CALL_AMT && isReserveCall && (POKERUSER_ME.coins + data.myBettedAmt) > PREV_MAX_CALL_AMT)            // 예약되어 있으나 콜인 경우
                                {
                                    InitReserveBtn();                                   // 예약해제
                                }
                                
                                if(isReserveCheckAndFold)                               // 체크앤폴드 예약되어있는 경우
                                {
                                    InitReserveBtn();
                                }

                                // The test is strict, so a stack exactly equal to the price is
                                // offered a call of maxCallAmt minus myBettedAmt, which is the
                                // same number.
                                if (POKERUSER_ME.coins + data.myBettedAmt < data.maxCallAmt)            // 초과하는 경우
                                {
                                    OnReserveBtn(false, POKERUSER_ME.coins);                // 올인 예약할 수 있도록
                                }
                                else
                                {
                                    if(data.myBettedAmt.Equals(data.maxCallAmt))            // 나의 베팅액과 최대 콜액의 같은 경우
                                    {
                                        OnReserveBtn(true, 0);                              // 체크 예약할 수 있도록
                                    }
                                    else
                                    {
                                        OnReserveBtn(false, data.maxCallAmt - data.myBettedAmt);    // 콜 예약할 수 있도록
                                    }                                    
                                }
                            }
                        }
                        else                                                                    // 프리플랍 이후 베팅
                        {
                            // After preflop, a zero maximum offers only a check reservation and
                            // leaves other reservations untouched.
                            if (data.maxCallAmt.Equals(0))                                      // 0이면 체크
                            {
                                OnReserveBtn(true, 0);                                          // 체크 예약할 수 있도록
                            }
                            else                                                                // 콜어나운드
                            {
                                // Uses the same drop rules as the preflop case for a player who is
                                // not the big blind, then offers all-in or a call for the
                                // difference.
                                if(data.maxCallAmt > PREV_MAX_CALL_AMT && isReserveCall && (POKERUSER_ME.coins + data.myBettedAmt) > PREV_MAX_CALL_AMT)                    // 예약되어 있으나 콜인 경우
                                {
                                    InitReserveBtn();                                           // 예약해제
                                }

                                if (isReserveCheckAndFold)                               // 체크앤폴드 예약되어있는 경우
                                {
                                    InitReserveBtn();
                                }

                                if (POKERUSER_ME.coins + data.myBettedAmt < data.maxCallAmt)                    // 초과하는 경우 
                                {
                                    OnReserveBtn(false, POKERUSER_ME.coins);                    // 올인 예약할 수 있도록 
                                }
                                else
                                {
                                    OnReserveBtn(false, data.maxCallAmt - data.myBettedAmt);    // 콜 예약할 수 있도록
                                }
                            }
                        }
                    }
                }

                // Stored for the next turn event whichever branch ran, including when this player
                // is out of the hand.
                PREV_MAX_CALL_AMT = data.maxCallAmt;
            }
        }
    }

    /// <summary>
    /// Sets up a hand's layout: stores the table for the turn logic, badges the dealer and blinds,
    /// then deals. Ids that name no seated user are skipped. The dealing order must be rebuilt
    /// before DealingUserCards reads it.
    /// </summary>
    public override void EvtTable(JsonClass.OnTable data)
    {
        tableInfo = data;
        
        if (data.dealerId != null && GetUserObject(data.dealerId) != null)
        {
            GetUserObject(data.dealerId).SetDealer(true);
        }
        if (data.smallBlinderId != null && GetUserObject(data.smallBlinderId) != null)
        {
            GetUserObject(data.smallBlinderId).SetMark("SMB");
        }
        if (data.bigBlinderId != null && GetUserObject(data.bigBlinderId) != null)
        {
            GetUserObject(data.bigBlinderId).SetMark("BB");
        }
        if (data.straddlerId != null && GetUserObject(data.straddlerId) != null)
        {
            GetUserObject(data.straddlerId).SetMark("STR");
        }
        LineUpCardDealingUserList(data);
        _uiGameRoomCash.DealingUserCards(data.isAni, cardDealingUserList);
        _uiGameRoomCash.SetAnte(data);
    }

    public override void EvtUCard(string[] data)
    {
        _uiGameRoomCash.SetUserCards(data);
    }

    /// <summary>
    /// A new betting round clears the per-round display of players in the hand and zeros
    /// PREV_MAX_CALL_AMT. Any positive maximum in the next turn event then counts as a rise. The
    /// street is kept.
    /// </summary>
    public override void EvtRound(JsonClass.OnRound data)
    {
        for (int i = 0; i < inGameUserList.Count; i++)
        {
            if (inGameUserList[i] != null && inGameUserList[i].userInfo.isInGame)
            {
                inGameUserList[i].ClearUser(false, true);
            }
        }

        InitFlags(true);
    }

    public override void EvtCCard(JsonClass.OnCCard data)
    {
        // The UI works out the street from the dealt cards, and its return value becomes
        // CURRENT_COMMUNITY_STATE.
        CURRENT_COMMUNITY_STATE = _uiGameRoomCash.DealingCommunityCards(data);
    }

    /// <summary>
    /// Reveals cards only for listed players still present in a slot.
    /// </summary>
    public override void EvtOpenCard(JsonClass.OnOpenCard[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            if (GetUserObject(data[i].accessId) != null)
            {
                GetUserObject(data[i].accessId).SetOpenCards(data[i].cards);
            }
        }
    }

    /// <summary>
    /// Settles the hand: winners get the winner effect and their pot shares, others have their
    /// cards opened, and everyone listed gets a hand description. The UI then shows the result and
    /// writes one log line.
    /// </summary>
    public override void EvtShowdown(JsonClass.OnShowdown data)
    {
        _uiGameRoomCash.DisableAllBtn();

        for (int i = 0; i < data.resultCards.Length; i++)
        {
            if (data.resultCards[i].isWinner)
            {
                if (GetUserObject(data.resultCards[i].accessId) != null)
                {
                    GetUserObject(data.resultCards[i].accessId).SetWinner(data.resultCards[i], roomId);
                }

                // A winner gains once per pot entry carrying their id, so shares from several pots
                // add up. Example: 100 from one pot and 40 from another make two AddCoin calls
                // totalling 140.
                for (int j = 0; j < data.potList.Count; j++)
                {
                    for (int k = 0; k < data.potList[j].Length; k++)
                    {
                        if (data.potList[j][k].accessId.Equals(data.resultCards[i].accessId) && GetUserObject(data.resultCards[i].accessId) != null)
                        {
                            GetUserObject(data.resultCards[i].accessId).AddCoin(data.potList[j][k].gainAmt);
                        }
                    }
                }
            }
            else
            {
                if (GetUserObject(data.resultCards[i].accessId) != null)
                {
                    GetUserObject(data.resultCards[i].accessId).SetOpenCards(data.resultCards[i].cards);
                }
            }

            if (GetUserObject(data.resultCards[i].accessId) != null)
            {
                GetUserObject(data.resultCards[i].accessId).SetDescription(true, data.resultCards[i].description);
            }
        }

        _uiGameRoomCash.SetShowdown(data, inGameUserList);
        _uiGameRoomCash.SetOneLog(objParent, data, roomId);
    }

    /// <summary>
    /// Flag updates from this action's command come after SetBetting, so they change how the next
    /// action is shown, not this one. Preflop is the exception, because IS_FIRST_RAISE is set
    /// before drawing.
    /// </summary>
    public override void EvtBetted(JsonClass.OnBetted data)
    {
        if(CURRENT_COMMUNITY_STATE.Equals("PREFLOP"))
        {
            IS_FIRST_RAISE = true;
        }

        ItemTableUser itemBettedUser = GetUserObject(data.accessId);
        if (itemBettedUser != null)
        {
            itemBettedUser.SetBettingTime(false, 0, 0);
            itemBettedUser.SetBetting(true, IS_FIRST_RAISE, data);
        }

        if (data.accessId.Equals(Config.USERINFO_ME.accessId))  // 해당 베팅액이 내 액션액이라면
        {
            _uiGameRoomCash.DisableAllBtn();

            // This player's own all-in and fold are recorded on the slot. EvtStartBet reads them
            // to stop offering reservations.
            ItemTableUser itemBettedUserMe = GetUserObject(Config.USERINFO_ME.accessId);
            if (data.cmd.Equals("A"))
            {
                itemBettedUserMe.userInfo.isAllIn = true;
            }
            if (data.cmd.Equals("F"))
            {
                itemBettedUserMe.userInfo.isFold = true;
                _uiGameRoomCash.objGroupMyDescription.SetActive(false);
            }

            // Every own action except "D" counts as having acted this round.
            if (!data.cmd.Equals("D"))
            {
                IS_ME_BETTED = true;
            }
        }

        if (data.cmd.Equals("D"))
        {
            IS_FIRST_RAISE = true;
        }
        if (data.cmd.Equals("R"))
        {
            IS_FIRST_RAISE = true;
            IS_FIRST_BETTED = true;
        }
        if (data.cmd.Equals("A"))
        {
            IS_FIRST_BETTED = true;
        }

        // "F" and "C" each have their own sound, and every other command plays the chip sound.
        if (data.cmd.Equals("F"))
        {
            GameSystem.Instance.SoundsManager.PlayAudioNext(roomId);
        }
        else if (data.cmd.Equals("C"))
        {
            GameSystem.Instance.SoundsManager.PlayAudioCheck(roomId);
        }
        else
        {
            GameSystem.Instance.SoundsManager.PlayAudioChip(roomId);
        }
    }

    /// <summary>
    /// Reconciles the seat slots with the server's full user list and lays them out around this
    /// player. A first build, with an empty list, spawns one object per entry; later calls update
    /// slots in place. Both paths then rotate seat numbers from firstUserSeatObjNum and finally
    /// wire gift taps and the personal buttons.
    /// </summary>
    public override void EvtUserList(JsonClass.PokerUser[] userList)
    {
        if (roomInfo == null)
        {
            return;
        }

        // If this player's seat number moved, every spawned user is destroyed and the list
        // emptied, so the rest of this call rebuilds from scratch.
        if (CheckChangedMyPosition(userList))
        {
            SetTrans();
        }

        // Found again below, and stays null if this player is not in the list.
        POKERUSER_ME = null;
        GameObject itemUserObject;
        if (inGameUserList.Count > 0)
        {
            // Indexes inGameUserList by user list position, so the new list must have no more
            // entries than the slots built earlier.
            for (int i = 0; i < userList.Length; i++)
            {
                if (userList[i].accessId != null)
                {
                    if (inGameUserList[i] != null)
                    {
                        if (userList[i].accessId.Equals(Config.USERINFO_ME.accessId)) // 본인
                        {
                            // This player's slot index decides where the rotation starts, while
                            // objMe always sits at position 0.
                            firstUserSeatObjNum = Utils.GetSetObjNum(roomInfo.capacity, i);

                            isMeSit = true;
                            POKERUSER_ME = userList[i];
                            _uiGameRoomCash.objMe.gameObject.SetActive(true);
                            _uiGameRoomCash.objMe.SetUserInfo(POKERUSER_ME, true);
                            _uiGameRoomCash.objMe.SetUserPosition(0, _uiGameRoomCash.objMe.gameObject);

                            inGameUserList[i] = _uiGameRoomCash.objMe;
                        }
                        else
                        {
                            inGameUserList[i].SetUserInfo(userList[i], false);
                        }
                    }
                    else
                    {
                        if (userList[i].accessId.Equals(Config.USERINFO_ME.accessId))    // 본인
                        {
                            firstUserSeatObjNum = Utils.GetSetObjNum(roomInfo.capacity, i);

                            isMeSit = true;
                            POKERUSER_ME = userList[i];

                            _uiGameRoomCash.objMe.gameObject.SetActive(true);
                            // A newly seated self reuses objMe, which is set up at position 0
                            // before its info is applied.
                            _uiGameRoomCash.objMe.InitUser(_uiGameRoomCash.objMe.gameObject, 0, true);
                            _uiGameRoomCash.objMe.SetUserInfo(POKERUSER_ME, true);
                            _uiGameRoomCash.objMe.SetUserPosition(0, _uiGameRoomCash.objMe.gameObject);

                            inGameUserList[i] = _uiGameRoomCash.objMe;
                        }
                        else
                        {
                            int dstIdx = 0;
                            for (int j = 0; j < userList.Length; j++)
                            {
                                if (userList[i].accessId != null && userList[i].accessId.Equals(Config.USERINFO_ME.accessId))
                                {
                                    dstIdx = 1;
                                }
                            }
                            // A newcomer's object goes under the seat whose take-seat button
                            // carries their seat number. If no button matches, the slot stays
                            // null.
                            for (int j = dstIdx; j < _uiGameRoomCash.objSeatList.Length; j++)
                            {
                                if (_uiGameRoomCash.objTakeSeatBtnList[j].GetComponent<ItemSeat>().GetSeatNum() == userList[i].seatNum)
                                {
                                    itemUserObject = NGUITools.AddChild(_uiGameRoomCash.objSeatList[j].gameObject, Resources.Load<GameObject>("Prefabs/Items/Item_GameRoom_User"));
                                    itemUserObject.GetComponent<ItemTableUser>().InitUser(_uiGameRoomCash.objSeatList[j].gameObject, j, false);
                                    itemUserObject.GetComponent<ItemTableUser>().SetUserInfo(userList[i], false);
                                    inGameUserList[i] = itemUserObject.GetComponent<ItemTableUser>();
                                }
                            }
                        }
                    }
                }
                else
                {
                    // For a vacated slot, this player's own avatar is only hidden and cleared for
                    // reuse, while other users' objects are destroyed.
                    if (inGameUserList[i] != null)
                    {
                        if (inGameUserList[i].userInfo.accessId.Equals(Config.USERINFO_ME.accessId))     // 본인
                        {
                            isMeSit = false;
                            _uiGameRoomCash.objMe.gameObject.SetActive(false);
                            _uiGameRoomCash.objMe.ClearUser(true, false);
                        }
                        else
                        {
                            inGameUserList[i].DestroyUser();
                        }

                        inGameUserList[i] = null;
                    }
                }
            }

            if (roomInfo != null)
            {
                if (roomInfo.gameType.Equals("mtt") == false)
                {
                    // Take-seat button 0 shares the position of this player's avatar, so it shows
                    // only at a cash table while the player is unseated.
                    _uiGameRoomCash.objTakeSeatBtnList[0].SetActive(!isMeSit);
                }
            }

            // Walks seat objects from firstUserSeatObjNum to the end, then wraps to the start,
            // giving each the next seat number and moving the user in slot seatNum into it. With
            // firstUserSeatObjNum 0 and this player unseated, object i gets seat i. At this
            // player's own seat, the number goes to button 0 and that step fills no object. It
            // treats slot index as seat number and needs at least as many slots as seat objects.
            int seatNum = 0;
            for (int i = firstUserSeatObjNum; i < _uiGameRoomCash.objSeatList.Length; i++)
            {
                if (POKERUSER_ME != null && seatNum.Equals(POKERUSER_ME.seatNum))
                {
                    _uiGameRoomCash.objTakeSeatBtnList[0].GetComponent<ItemSeat>().SetSeatNum(seatNum);
                    seatNum++;
                }
                else
                {
                    if (inGameUserList[seatNum] != null)
                    {
                        inGameUserList[seatNum].SetUserPosition(i, _uiGameRoomCash.objSeatList[i]);
                        _uiGameRoomCash.objTakeSeatBtnList[i].SetActive(false);
                    }
                    else
                    {
                        if (roomInfo != null)
                        {
                            if (roomInfo.gameType.Equals("mtt") == false)
                            {
                                _uiGameRoomCash.objTakeSeatBtnList[i].SetActive(true);
                            }
                        }
                    }
                    _uiGameRoomCash.objTakeSeatBtnList[i].GetComponent<ItemSeat>().SetSeatNum(seatNum);
                    seatNum++;
                }
            }

            // The wrap-around half of the same walk, with seatNum continuing from where the first
            // loop stopped.
            for (int i = 0; i < firstUserSeatObjNum; i++)
            {
                if (POKERUSER_ME != null && seatNum.Equals(POKERUSER_ME.seatNum))
                {
                    _uiGameRoomCash.objTakeSeatBtnList[0].GetComponent<ItemSeat>().SetSeatNum(seatNum);
                    seatNum++;
                }
                else
                {
                    if (inGameUserList[seatNum] != null)
                    {
                        inGameUserList[seatNum].SetUserPosition(i, _uiGameRoomCash.objSeatList[i]);
                        _uiGameRoomCash.objTakeSeatBtnList[i].SetActive(false);
                    }
                    else
                    {
                        if (roomInfo != null)
                        {
                            if (roomInfo.gameType.Equals("mtt") == false)
                            {
                                _uiGameRoomCash.objTakeSeatBtnList[i].SetActive(true);
                            }
                        }
                    }
                    _uiGameRoomCash.objTakeSeatBtnList[i].GetComponent<ItemSeat>().SetSeatNum(seatNum);
                    seatNum++;
                }
            }
        }
        else
        {
            // First build: one slot per user entry, in order, so slot index matches list position
            // from now on.
            for (int i = 0; i < userList.Length; i++)
            {
                if (userList[i].accessId != null)
                {
                    if (userList[i].accessId.Equals(Config.USERINFO_ME.accessId))    // 본인
                    {
                        firstUserSeatObjNum = Utils.GetSetObjNum(roomInfo.capacity, i);

                        isMeSit = true;
                        POKERUSER_ME = userList[i];

                        _uiGameRoomCash.objMe.gameObject.SetActive(true);
                        _uiGameRoomCash.objMe.InitUser(_uiGameRoomCash.objMe.gameObject, 0, true);
                        _uiGameRoomCash.objMe.SetUserInfo(POKERUSER_ME, true);
                        _uiGameRoomCash.objMe.SetUserPosition(0, _uiGameRoomCash.objMe.gameObject);

                        inGameUserList.Add(_uiGameRoomCash.objMe);
                    }
                    else
                    {
                        itemUserObject = NGUITools.AddChild(_uiGameRoomCash.objSeatList[i].gameObject, Resources.Load<GameObject>("Prefabs/Items/Item_GameRoom_User"));
                        itemUserObject.GetComponent<ItemTableUser>().InitUser(_uiGameRoomCash.objSeatList[i].gameObject, i, false);
                        itemUserObject.GetComponent<ItemTableUser>().SetUserInfo(userList[i], false);

                        inGameUserList.Add(itemUserObject.GetComponent<ItemTableUser>());
                        _uiGameRoomCash.objTakeSeatBtnList[i].SetActive(false);
                    }
                }
                else
                {
                    inGameUserList.Add(null);

                    if (roomInfo != null)
                    {
                        if (roomInfo.gameType.Equals("mtt") == false)
                        {
                            _uiGameRoomCash.objTakeSeatBtnList[i].SetActive(true);
                        }
                    }
                }

                // Provisional numbering by list position, which the rotation below overwrites.
                _uiGameRoomCash.objTakeSeatBtnList[i].GetComponent<ItemSeat>().SetSeatNum(i);
            }

            // Same rotation as in the update path.
            int seatNum = 0;
            for (int i = firstUserSeatObjNum; i < _uiGameRoomCash.objSeatList.Length; i++)
            {
                if (POKERUSER_ME != null && seatNum.Equals(POKERUSER_ME.seatNum))
                {
                    _uiGameRoomCash.objTakeSeatBtnList[0].GetComponent<ItemSeat>().SetSeatNum(seatNum);
                    seatNum++;
                }
                else
                {
                    if (inGameUserList[seatNum] != null)
                    {
                        inGameUserList[seatNum].SetUserPosition(i, _uiGameRoomCash.objSeatList[i]);
                        _uiGameRoomCash.objTakeSeatBtnList[i].SetActive(false);
                    }
                    else
                    {
                        if (roomInfo != null)
                        {
                            if (roomInfo.gameType.Equals("mtt") == false)
                            {
                                _uiGameRoomCash.objTakeSeatBtnList[i].SetActive(true);
                            }
                        }
                    }
                    _uiGameRoomCash.objTakeSeatBtnList[i].GetComponent<ItemSeat>().SetSeatNum(seatNum);
                    seatNum++;
                }
            }

            for (int i = 0; i < firstUserSeatObjNum; i++)
            {
                if (POKERUSER_ME != null && seatNum.Equals(POKERUSER_ME.seatNum))
                {
                    _uiGameRoomCash.objTakeSeatBtnList[0].GetComponent<ItemSeat>().SetSeatNum(seatNum);
                    seatNum++;
                }
                else
                {
                    if (inGameUserList[seatNum] != null)
                    {
                        inGameUserList[seatNum].SetUserPosition(i, _uiGameRoomCash.objSeatList[i]);
                        _uiGameRoomCash.objTakeSeatBtnList[i].SetActive(false);
                    }
                    else
                    {
                        if (roomInfo != null)
                        {
                            if (roomInfo.gameType.Equals("mtt") == false)
                            {
                                _uiGameRoomCash.objTakeSeatBtnList[i].SetActive(true);
                            }
                        }
                    }
                    _uiGameRoomCash.objTakeSeatBtnList[i].GetComponent<ItemSeat>().SetSeatNum(seatNum);
                    seatNum++;
                }
            }
        }

        // A seated player cannot take another seat, so this overrides every button the loops just
        // showed.
        if (POKERUSER_ME != null)
        {
            for (int i = 0; i < _uiGameRoomCash.objTakeSeatBtnList.Length; i++)
            {
                _uiGameRoomCash.objTakeSeatBtnList[i].SetActive(false);
            }
        }

        // Gift taps are rewired on every list update. Clearing first keeps one handler per avatar.
        for (int i = 0; i < inGameUserList.Count; i++)
        {
            if (inGameUserList[i] != null)
            {
                Utils.SetUserTag(inGameUserList[i]);

                // A copy of the loop index, so each delegate keeps its own slot instead of the
                // final loop value.
                int idx = i;
                inGameUserList[i].spriteGift.gameObject.GetComponent<UIEventTrigger>().onClick.Clear();
                inGameUserList[i].spriteGift.gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
                {
                    // Read at the tap: the list may change before the balance arrives.
                    string accessId = inGameUserList[idx].userInfo.accessId;
                    DataNetworkModel.Instance.GetUserBalance((getCoins) =>
                    {
                        // The fetched balance replaces the global copy of this player's coins
                        // before the shop opens.
                        Config.USERINFO_ME.coins = getCoins;

                        // The shop receives the recipient and the number of occupied slots.
                        _uiGameRoomCash._uiPopupInGame_GiftShop.OpenPopup(accessId, inGameUserList.FindAll(u => u != null).Count);
                        _uiGameRoomCash._uiPopupInGame_GiftShop.objBtnBuy.GetComponent<UIEventTrigger>().onClick.Clear();
                        _uiGameRoomCash._uiPopupInGame_GiftShop.objBtnBuy.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
                        {
                            // Sends the gift to the recipient the popup holds at purchase time,
                            // with the selected gift index. The popup closes only on success.
                            GameRoomModel.Instance.ReqSendGift((bool tf) =>
                            {
                                if (tf == true)
                                {
                                    _uiGameRoomCash._uiPopupInGame_GiftShop.ClosePopup();
                                }
                            }, roomId, _uiGameRoomCash._uiPopupInGame_GiftShop.accessId, _uiGameRoomCash._uiPopupInGame_GiftShop.selectedIdx);
                        }));

                        _uiGameRoomCash._uiPopupInGame_GiftShop.objBtnBuyForTable.GetComponent<UIEventTrigger>().onClick.Clear();
                        _uiGameRoomCash._uiPopupInGame_GiftShop.objBtnBuyForTable.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
                        {
                            // A null recipient sends the gift for the whole table.
                            GameRoomModel.Instance.ReqSendGift((bool tf) =>
                            {
                                if (tf == true)
                                {
                                    _uiGameRoomCash._uiPopupInGame_GiftShop.ClosePopup();
                                }
                            }, roomId, null, _uiGameRoomCash._uiPopupInGame_GiftShop.selectedIdx);
                        }));

                        _uiGameRoomCash._uiPopupInGame_GiftShop.objTabEntertainment.GetComponent<UIEventTrigger>().onClick.Clear();
                        _uiGameRoomCash._uiPopupInGame_GiftShop.objTabEntertainment.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
                        {
                            _uiGameRoomCash._uiPopupInGame_GiftShop.SetTabPointer(0);
                        }));

                        _uiGameRoomCash._uiPopupInGame_GiftShop.objTabFoodAndDrinks.GetComponent<UIEventTrigger>().onClick.Clear();
                        _uiGameRoomCash._uiPopupInGame_GiftShop.objTabFoodAndDrinks.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
                        {
                            _uiGameRoomCash._uiPopupInGame_GiftShop.SetTabPointer(1);
                        }));

                        _uiGameRoomCash._uiPopupInGame_GiftShop.objBtnClose.GetComponent<UIEventTrigger>().onClick.Clear();
                        _uiGameRoomCash._uiPopupInGame_GiftShop.objBtnClose.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
                        {
                            _uiGameRoomCash._uiPopupInGame_GiftShop.ClosePopup();
                        }));
                    });
                }));
            }
        }

        // Seated players get emoticons and, at cash tables, the straddle toggle set from
        // roomInfo.isStraddle. Deal Me In shows only when the server lists the player as sitting
        // out.
        if (isMeSit)
        {
            _uiGameRoomCash.objBtnEmoticon.SetActive(true);
            if (roomInfo != null)
            {
                if (roomInfo.gameType.Equals("mtt"))
                {
                    _uiGameRoomCash.objBtnStraddle.SetActive(false);
                }
                else
                {
                    _uiGameRoomCash.objBtnStraddle.SetActive(true);
                    _uiGameRoomCash.OnClickStraddle(roomInfo.isStraddle);
                }
            }

            if (POKERUSER_ME != null && POKERUSER_ME.status.Equals((int)Config.TABLE_USER_STATUS.SITTING_OUT))
            {
                _uiGameRoomCash.DisableAllBtn();
                _uiGameRoomCash.objBtnDealMeIn.SetActive(true);
            }
            else
            {
                _uiGameRoomCash.objBtnDealMeIn.SetActive(false);
            }
            
        }
        else
        {
            _uiGameRoomCash.objBtnEmoticon.SetActive(false);
            _uiGameRoomCash.objBtnStraddle.SetActive(false);
            _uiGameRoomCash.objBtnDealMeIn.SetActive(false);
        }
    }

    /// <summary>
    /// Only chat types "C" (text) and "E" (emoticon) are handled. Text is stored with an en-US
    /// HH:mm stamp such as 14:05, written to the chat log and shown over the sender when seated.
    /// </summary>
    public override void EvtChat(JsonClass.OnChat data)
    {
        if (data.chatType.Equals("C"))
        {
            _uiGameRoomCash.chatList.Add(data);
            CultureInfo enUS = new CultureInfo("en-US");
            _uiGameRoomCash.chatTimeList.Add(DateTime.Now.ToString("HH:mm", enUS));

            _uiGameRoomCash.SetOneChat(objParent, DateTime.Now.ToString("HH:mm", enUS), data, roomId);

            if (GetUserObject(data.src) != null)
            {
                GetUserObject(data.src).SetOnChat(data.msg);
            }
        }
        else if (data.chatType.Equals("E"))
        {
            if (GetUserObject(data.src) != null)
            {
                GetUserObject(data.src).SetOnEmoticon(data.msg);
            }
        }
    }

    /// <summary>
    /// The gift animation needs both sender and receiver at the table; otherwise the event is
    /// dropped.
    /// </summary>
    public override void EvtGift(JsonClass.OnGift data)
    {
        ItemTableUser itemTableUserSrc = GetUserObject(data.src);
        ItemTableUser itemTableUserDst = GetUserObject(data.dst);

        if (itemTableUserSrc != null && itemTableUserDst != null)
        {
            _uiGameRoomCash.SendGift(itemTableUserSrc, itemTableUserDst, data);
        }
    }

    /// <summary>
    /// The room moved to a new id. If this table was selected in the sound manager, the selection
    /// follows it. The ids switch, all spawned users are cleared and the buttons are rewired, and
    /// the next user list rebuilds the seats.
    /// </summary>
    public override void EvtTrans(string data)
    {
        if (roomId.Equals(SoundsManager.currentSelectedRoomId))
        {
            SoundsManager.currentSelectedRoomId = data;
        }
        roomId = data;
        _uiGameRoomCash.roomId = data;
        SetTrans();
        SetBtn();
    }

    public override void EvtRebuy(JsonClass.MttRebuy data)
    {
        _uiGameRoomCash._uiPopupInGame_Rebuy.OpenPopup(data);
    }

    public override void EvtAddOn(JsonClass.MttAddOn data)
    {
        _uiGameRoomCash._uiPopupInGame_AddOn.OpenPopup(data);
    }

    public override void EvtStartRebuy(JsonClass.StartMttRebuy data)
    {
        _uiGameRoomCash.SetStartRebuy(data);
    }

    public override void EvtEndRebuy()
    {
        _uiGameRoomCash._uiPopupInGame_Rebuy.ClosePopup();
    }

    /// <summary>
    /// Tournament blind updates go to the same display that the cash branch of EvtRoomInfo fills
    /// once.
    /// </summary>
    public override void EvtBlind(JsonClass.BlindInfo data)
    {
        _uiGameRoomCash.SetBlindAndAnte(data);
    }

    /// <summary>
    /// Shows the tournament result popup. For grade 0, the close button is replaced so it also
    /// leaves the room, and cb(true) runs only after a successful leave; cb is never called
    /// otherwise. For other grades the close button keeps the handler last assigned to it.
    /// </summary>
    public override void EvtMttWinner(JsonClass.MttWinner data, Action<bool> cb)
    {
        if (data.grade == 0) // 탈락시
        {
            _uiGameRoomCash._uiPopupInGame_MttWin.objBtnClose.GetComponent<UIEventTrigger>().onClick.Clear();
            _uiGameRoomCash._uiPopupInGame_MttWin.objBtnClose.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
            {
                GameSystem.Instance.SoundsManager.PlayAudioBtn();

                _uiGameRoomCash._uiPopupInGame_MttWin.ClosePopup();
                GameRoomModel.Instance.ReqLeaveGameRoom((result) =>
                {
                    if (result)
                    {
                        cb(result);
                    }
                }, roomId);
            }));
        }
        _uiGameRoomCash._uiPopupInGame_MttWin.OpenPopup(data);
    }

    /// <summary>
    /// Reapplies the card colour setting to the community cards, every seated user's cards and this
    /// player's avatar.
    /// </summary>
    public override void ChangeCardColor()
    {
        for (int i = 0; i < _uiGameRoomCash.communityCardList.Length; i++)
        {
            Utils.CheckCardColor(_uiGameRoomCash.communityCardList[i].spriteCard);
        }

        for (int i = 0; i < inGameUserList.Count; i++)
        {
            if (inGameUserList[i] != null)
            {
                for (int j = 0; j < inGameUserList[i].listCard.Length; j++)
                {
                    Utils.CheckCardColor(inGameUserList[i].listCard[j].spriteCard);
                }
            }
        }

        for (int i = 0; i < _uiGameRoomCash.objMe.GetComponent<ItemTableUser>().listCard.Length; i++)
        {
            Utils.CheckCardColor(_uiGameRoomCash.objMe.GetComponent<ItemTableUser>().listCard[i].spriteCard);
        }
    }

    /// <summary>
    /// Returns true only when this player was known before and appears in the new list with a
    /// different seat number. Absence from the list returns false.
    /// </summary>
    public bool CheckChangedMyPosition(JsonClass.PokerUser[] userList)
    {
        bool chk = false;

        if (POKERUSER_ME != null)
        {
            for (int i = 0; i < userList.Length; i++)
            {
                if (userList[i].accessId != null)
                {
                    if (userList[i].accessId.Equals(POKERUSER_ME.accessId))
                    {
                        if (userList[i].seatNum != POKERUSER_ME.seatNum)
                        {
                            chk = true;
                        }
                    }
                }
            }
        }

        return chk;
    }

    public void CheckDoubleUserAdded()
    {

    }

    /// <summary>
    /// Removes spawned user objects and the slot list, so the next EvtUserList takes the
    /// first-build path. The seat offset is reset to 0 first, so the scan below covers every seat.
    /// </summary>
    public void SetTrans()
    {
        firstUserSeatObjNum = 0;
        isMeSit = false;

        List<GameObject> itemObjList = new List<GameObject>();
        
        for (int i = firstUserSeatObjNum; i < _uiGameRoomCash.objSeatList.Length; i++)
        {
            // Only seats with more than one child are scanned, and only children named like
            // instances of the Item_GameRoom_User prefab are collected.
            if (_uiGameRoomCash.objSeatList[i].transform.childCount > 1)
            {
                for (int j = 0; j < _uiGameRoomCash.objSeatList[i].transform.childCount; j++)
                {
                    if (_uiGameRoomCash.objSeatList[i].transform.GetChild(j).gameObject.name.Equals("Item_GameRoom_User(Clone)"))
                    {
                        itemObjList.Add(_uiGameRoomCash.objSeatList[i].transform.GetChild(j).gameObject);
                    }
                }
            }
        }

        for (int i = 0; i < itemObjList.Count; i++)
        {
            itemObjList[i].GetComponent<ItemTableUser>().DestroyUser();
        }

        inGameUserList.Clear();
    }

    /// <summary>
    /// Shows the manual action buttons for this player's turn. It needs tableInfo and POKERUSER_ME,
    /// whose coins go to the custom raise setup.
    /// </summary>
    public void OnManualBtn(JsonClass.OnStartBet data)
    {
        GameSystem.Instance.SoundsManager.PlayAudioMyturn(roomId);
        _uiGameRoomCash.SetManualBtn(data, IS_FIRST_RAISE, CURRENT_COMMUNITY_STATE);
        _uiGameRoomCash.SetCustomRaise(tableInfo.minChips, (ulong)tableInfo.stake.bb, POKERUSER_ME.coins, data);
    }

    /// <summary>
    /// Reservation buttons are offered only while Deal Me In is hidden.
    /// </summary>
    public void OnReserveBtn(bool isMyCheckAble, ulong callAmt)
    {
        if (_uiGameRoomCash.objBtnDealMeIn.activeSelf == false)       // 소프트리부팅 후 미접속 항목인 경우 예약할 수 없도록
        {
            _uiGameRoomCash.SetReserveBtn(isMyCheckAble, callAmt);
        }
    }

    /// <summary>
    /// Maps a button name to a one-letter server command: F fold, C check, L call, A all-in, R bet
    /// or raise. Unknown names send an empty command. RAISE_AMT from the last turn event goes with
    /// every action. The reply callback is empty, so the screen changes only through server events
    /// such as EvtBetted.
    /// </summary>
    public void OnClickBettingBtn(string _cmd)
    {
        string cmd = string.Empty;
        switch (_cmd)
        {
            case "FOLD": cmd = "F"; break;
            case "CHECK": cmd = "C"; break;
            case "CALL": cmd = "L"; break;
            case "ALLIN": cmd = "A"; break;
            case "BET": cmd = "R"; break;
            case "RAISE": cmd = "R"; break;
        }

        GameRoomModel.Instance.ReqBetting((_obj) =>
        {
        }, roomId, cmd, RAISE_AMT);
    }

    /// <summary>
    /// The UI computes an amount for every custom raise command, but only CONFIRM sends it: as
    /// check "C" when the amount is 0, otherwise as raise "R" with that amount.
    /// </summary>
    public void OnClickCustomRaise(string cmd)
    {
        ulong raiseAmt = _uiGameRoomCash.OnClickCustomRaise(cmd, IS_FIRST_RAISE, IS_FIRST_BETTED, CURRENT_COMMUNITY_STATE);
        switch (cmd)
        {
            case "CONFIRM":
                if (raiseAmt.Equals(0))
                {
                    GameRoomModel.Instance.ReqBetting((_obj) =>
                    {
                    }, roomId, "C", 0);
                }
                else
                {
                    GameRoomModel.Instance.ReqBetting((_obj) =>
                    {
                    }, roomId, "R", raiseAmt);
                }
                break;
        }
    }

    /// <summary>
    /// Works like a radio group: the tapped reservation toggles and the other four are switched
    /// off. Each flag is assigned what SetReserve returns.
    /// </summary>
    public void OnClickReserveBtn(string cmd)
    {
        GameSystem.Instance.SoundsManager.PlayAudioBtn();

        switch (cmd)
        {
            case "FOLD":
                isReserveFold = _uiGameRoomCash.objReserveFold.SetReserve(!isReserveFold);
                isReserveCheckAndFold = _uiGameRoomCash.objReserveCheckAndFold.SetReserve(false);
                isReserveCheck = _uiGameRoomCash.objReserveCheck.SetReserve(false);
                isReserveCall = _uiGameRoomCash.objReserveCall.SetReserve(false);
                isReserveCallAny = _uiGameRoomCash.objReserveCallAny.SetReserve(false);
                break;

            case "CHECKANDFOLD":
                isReserveFold = _uiGameRoomCash.objReserveFold.SetReserve(false);
                isReserveCheckAndFold = _uiGameRoomCash.objReserveCheckAndFold.SetReserve(!isReserveCheckAndFold);
                isReserveCheck = _uiGameRoomCash.objReserveCheck.SetReserve(false);
                isReserveCall = _uiGameRoomCash.objReserveCall.SetReserve(false);
                isReserveCallAny = _uiGameRoomCash.objReserveCallAny.SetReserve(false);
                break;

            case "CHECK":
                isReserveFold = _uiGameRoomCash.objReserveFold.SetReserve(false);
                isReserveCheckAndFold = _uiGameRoomCash.objReserveCheckAndFold.SetReserve(false);
                isReserveCheck = _uiGameRoomCash.objReserveCheck.SetReserve(!isReserveCheck);
                isReserveCall = _uiGameRoomCash.objReserveCall.SetReserve(false);
                isReserveCallAny = _uiGameRoomCash.objReserveCallAny.SetReserve(false);
                break;

            case "CALL":
                isReserveFold = _uiGameRoomCash.objReserveFold.SetReserve(false);
                isReserveCheckAndFold = _uiGameRoomCash.objReserveCheckAndFold.SetReserve(false);
                isReserveCheck = _uiGameRoomCash.objReserveCheck.SetReserve(false);
                isReserveCall = _uiGameRoomCash.objReserveCall.SetReserve(!isReserveCall);
                isReserveCallAny = _uiGameRoomCash.objReserveCallAny.SetReserve(false);
                break;

            case "CALLANY":
                isReserveFold = _uiGameRoomCash.objReserveFold.SetReserve(false);
                isReserveCheckAndFold = _uiGameRoomCash.objReserveCheckAndFold.SetReserve(false);
                isReserveCheck = _uiGameRoomCash.objReserveCheck.SetReserve(false);
                isReserveCall = _uiGameRoomCash.objReserveCall.SetReserve(false);
                isReserveCallAny = _uiGameRoomCash.objReserveCallAny.SetReserve(!isReserveCallAny);
                break;
        }
    }

    /// <summary>
    /// Clears all five reservations. It runs after a turn is taken and when a rise invalidates a
    /// reservation.
    /// </summary>
    public void InitReserveBtn()
    {
        isReserveFold = _uiGameRoomCash.objReserveFold.SetReserve(false);
        isReserveCheck = _uiGameRoomCash.objReserveCheck.SetReserve(false);
        isReserveCheckAndFold = _uiGameRoomCash.objReserveCheckAndFold.SetReserve(false);
        isReserveCall = _uiGameRoomCash.objReserveCall.SetReserve(false);
        isReserveCallAny = _uiGameRoomCash.objReserveCallAny.SetReserve(false);
    }

    /// <summary>
    /// Uses the tournament id the UI already holds. Otherwise it fetches the tournament room list
    /// and opens the ranking for the entry whose room id matches this room.
    /// </summary>
    public void OnClickMttRanking()
    {
        GameSystem.Instance.SoundsManager.PlayAudioBtn();
        
        if (_uiGameRoomCash.tidx == string.Empty)
        {
            DataNetworkModel.Instance.GetMttRoomList((mttRoomList) =>
            {
                for (int i = 0; i < mttRoomList.Length; i++)
                {
                    if (mttRoomList[i].roomId != null && mttRoomList[i].roomId.Equals(roomId))
                    {
                        _uiGameRoomCash.OnClickMttRanking(mttRoomList[i].tidx);
                    }
                }
            }, roomId);
        }
        else
        {
            GameSystem.Instance.CloseLoading();
            _uiGameRoomCash.OnClickMttRanking(_uiGameRoomCash.tidx);
        }
    }

    /// <summary>
    /// Requests the opposite of what the straddle bubble shows, and stores the server's answer in
    /// both roomInfo and the UI.
    /// </summary>
    public void OnClickStraddle()
    {
        GameSystem.Instance.SoundsManager.PlayAudioBtn();

        GameRoomModel.Instance.ReqStraddle((isStraddle) =>
        {
            roomInfo.isStraddle = isStraddle;
            _uiGameRoomCash.OnClickStraddle(isStraddle);
        }, roomId, !_uiGameRoomCash.objBubbleStraddle.activeSelf);
    }

    /// <summary>
    /// Finds this room in the tournament list and hands it to the detail popup through static
    /// fields, flagged as opened from a table, before switching to it. The loading indicator closes
    /// when the list arrives.
    /// </summary>
    public void OnClickMttInfo()
    {
        GameSystem.Instance.OpenLoading();
        DataNetworkModel.Instance.GetMttRoomList((mttRoomList) =>
        {
            GameSystem.Instance.CloseLoading();
            for (int i = 0; i < mttRoomList.Length; i++)
            {
                if (mttRoomList[i].roomId != null && mttRoomList[i].roomId.Equals(roomId))
                {
                    PopupMttDetailController.currentTidx = mttRoomList[i].tidx;
                    PopupMttDetailController.currentRoomId = roomId;
                    PopupMttDetailController.mttRoomInfo_InDetail = mttRoomList[i];
                    PopupMttDetailController.mttRoomInfo_InDetail.isFromTable = true;
                    GameSystem.Instance.Transition_GhostMode<PopupMttDetailController>(null);
                }
            }
        }, roomId);
    }
    public void OnClickEmoticon()
    {
        GameSystem.Instance.SoundsManager.PlayAudioBtn();
        _uiGameRoomCash.OnClickEmoticon();
    }

    /// <summary>
    /// Emoticons are sent as chat of type "E" with the index as text, which EvtChat shows over the
    /// sender. OnClickEmoticon is then called, just as the picker buttons do.
    /// </summary>
    public void SetEmoticon(int idx)
    {
        GameRoomModel.Instance.ReqChat(roomId, "E", idx.ToString());
        OnClickEmoticon();
    }

    /// <summary>
    /// Sends the choice with the selected buy-in method. Declining closes the popup at once;
    /// accepting waits for the reply, whose callback closes it whatever the result.
    /// </summary>
    public void OnClickRebuy(bool tf)
    {
        GameRoomModel.Instance.ReqRebuy((_obj) =>
        {
            _uiGameRoomCash._uiPopupInGame_Rebuy.ClosePopup();

        }, roomId, tf, rebuyMethod);
        if (!tf)
        {
            _uiGameRoomCash._uiPopupInGame_Rebuy.ClosePopup();
        }
    }

    /// <summary>
    /// Follows the same pattern as OnClickRebuy, but without a method.
    /// </summary>
    public void OnClickAddOn(bool tf)
    {
        GameRoomModel.Instance.ReqAddOn((_obj) =>
        {
            _uiGameRoomCash._uiPopupInGame_AddOn.ClosePopup();

        }, roomId, tf);
        if (!tf)
        {
            _uiGameRoomCash._uiPopupInGame_AddOn.ClosePopup();
        }
    }

    /// <summary>
    /// Wires every button of the room UI. Each handler list is cleared before adding, so calling
    /// this again after a room id change leaves one handler per button.
    /// </summary>
    public void SetBtn()
    {
        // 빈자리 선택
        for (int i = 0; i < _uiGameRoomCash.objTakeSeatBtnList.Length; i++)
        {
            // A copy of the loop index for the delegate.
            int idx = i;
            _uiGameRoomCash.objTakeSeatBtnList[i].GetComponent<UIEventTrigger>().onClick.Clear();
            _uiGameRoomCash.objTakeSeatBtnList[i].GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
            {
                Utils.Vibrate();
                // The seat number is read from the button at tap time, so EvtUserList's
                // renumbering counts. On success the rotation offset comes from this button's
                // index and the join is confirmed; isMeSit takes the result either way. Error code
                // "601" opens common popup 6, and other failures show nothing.
                GameRoomModel.Instance.ReqSitGameRoom((result, errorCode) =>
                {
                    isMeSit = result;

                    if (result)
                    {
                        firstUserSeatObjNum = Utils.GetSetObjNum(roomInfo.capacity, idx);

                        GameRoomModel.Instance.ReqJoined((__obj) =>
                        {
                            // do nothing
                        }, roomId);
                    }
                    else
                    {
                        switch (errorCode)
                        {
                            case "601":
                                GameSystem.Instance.OpenCommonPopup(6, null, null, null, string.Empty, string.Empty);
                                break;
                        }
                    }
                }, roomId, _uiGameRoomCash.objTakeSeatBtnList[idx].GetComponent<ItemSeat>().GetSeatNum());
            }));
        }

        // 베팅 버튼_폴드
        _uiGameRoomCash.objBtnFold.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtnFold.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickBettingBtn("FOLD");
        }));

        // 베팅 버튼_체크
        _uiGameRoomCash.objBtnCheck.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtnCheck.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickBettingBtn("CHECK");
        }));

        // 베팅 버튼_콜
        _uiGameRoomCash.objBtnCall.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtnCall.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickBettingBtn("CALL");
        }));

        // 베팅 버튼_올인
        _uiGameRoomCash.objBtnAllIn.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtnAllIn.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickBettingBtn("ALLIN");
        }));

        // 베팅 버튼_베팅
        _uiGameRoomCash.objBtnBet.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtnBet.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickBettingBtn("BET");
        }));

        // 베팅 버튼_레이즈
        _uiGameRoomCash.objBtnRaise.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtnRaise.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickBettingBtn("RAISE");
        }));

        // 바이인 합류
        _uiGameRoomCash.objBtnDealMeIn.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtnDealMeIn.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            GameRoomModel.Instance.ReqDealMeIn((result) =>
            {
                if (result)
                {
                    _uiGameRoomCash.objBtnDealMeIn.SetActive(false);
                }
            }, roomId);
        }));

        // 커스텀 레이즈 팝업 오픈
        _uiGameRoomCash.objBtnCustomRaise.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtnCustomRaise.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickCustomRaise("OPEN");
        }));

        // 커스텀 레이즈 버튼_50%
        _uiGameRoomCash.objBtn50P.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtn50P.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickCustomRaise("50P");
        }));

        // 커스텀 레이즈 버튼_75%
        _uiGameRoomCash.objBtn75P.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtn75P.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickCustomRaise("75P");
        }));

        // 커스텀 레이즈 버튼_BBx3
        _uiGameRoomCash.objBtnBBx3.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtnBBx3.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickCustomRaise("BBx3");
        }));

        // 커스텀 레이즈 버튼_BBx4
        _uiGameRoomCash.objBtnBBx4.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtnBBx4.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickCustomRaise("BBx4");
        }));

        // 커스텀 레이즈 버튼_100%
        _uiGameRoomCash.objBtn100P.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtn100P.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickCustomRaise("100P");
        }));

        // 커스텀 레이즈 버튼_PLUS
        _uiGameRoomCash.objBtnPlus.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtnPlus.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickCustomRaise("PLUS");
        }));

        // 커스텀 레이즈 버튼_MINUS
        _uiGameRoomCash.objBtnMinus.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtnMinus.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickCustomRaise("MINUS");
        }));

        // 커스텀 레이즈 버튼_ALLIN
        _uiGameRoomCash.objBtnCustomAllIn.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtnCustomAllIn.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickCustomRaise("ALLIN");
        }));

        // 커스텀 레이즈 버튼_CONFIRM
        _uiGameRoomCash.objBtnConfirm.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtnConfirm.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickCustomRaise("CONFIRM");
        }));

        // 커스텀 레이즈 버튼_CHANGE
        _uiGameRoomCash.sliderCustomRaise.onChange.Clear();
        _uiGameRoomCash.sliderCustomRaise.onChange.Add(new EventDelegate(delegate ()
        {
            OnClickCustomRaise("CHANGE");
        }));

        // 폴드 버튼
        _uiGameRoomCash.objReserveFold.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objReserveFold.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickReserveBtn("FOLD");
        }));

        // 체크앤폴드 버튼 
        _uiGameRoomCash.objReserveCheckAndFold.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objReserveCheckAndFold.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickReserveBtn("CHECKANDFOLD");
        }));

        // 체크 버튼 
        _uiGameRoomCash.objReserveCheck.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objReserveCheck.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickReserveBtn("CHECK");
        }));

        // 콜 버튼 
        _uiGameRoomCash.objReserveCall.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objReserveCall.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickReserveBtn("CALL");
        }));

        // 콜어니운드 버튼 
        _uiGameRoomCash.objReserveCallAny.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objReserveCallAny.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickReserveBtn("CALLANY");
        }));

        // 스트래들 버튼
        _uiGameRoomCash.objBtnStraddle.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtnStraddle.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickStraddle();
        }));

        // mtt 결과 버튼
        _uiGameRoomCash.objBtnMttRanking.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtnMttRanking.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickMttRanking();
        }));

        // mtt 결과 버튼
        _uiGameRoomCash.objBtnXMttRanking.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtnXMttRanking.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickMttRanking();
        }));

        // mtt 정보 버튼
        _uiGameRoomCash.objBtnMttInfo.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtnMttInfo.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickMttInfo();
        }));

        // 이모티콘 버튼
        _uiGameRoomCash.objBtnEmoticon.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtnEmoticon.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickEmoticon();
        }));

        // 이모티콘 X 버튼
        _uiGameRoomCash.objBtnXEmoticon.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash.objBtnXEmoticon.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickEmoticon();
        }));

        // 이모티콘 선택버튼
        for (int i = 0; i < _uiGameRoomCash.objEmoticonList.Length; i++)
        {
            int idx = i;
            _uiGameRoomCash.objEmoticonList[idx].GetComponent<UIEventTrigger>().onClick.Clear();
            _uiGameRoomCash.objEmoticonList[idx].GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
            {
                GameSystem.Instance.SoundsManager.PlayAudioBtn();
                SetEmoticon(idx);
            }));
        }

        // 리바이 버튼
        _uiGameRoomCash._uiPopupInGame_Rebuy.objBtnClose.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash._uiPopupInGame_Rebuy.objBtnCancel.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash._uiPopupInGame_Rebuy.objBtnConfirm.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash._uiPopupInGame_Rebuy.objBtnClose.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            _uiGameRoomCash._uiPopupInGame_Rebuy.ClosePopup();
        }));
        _uiGameRoomCash._uiPopupInGame_Rebuy.objBtnCancel.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickRebuy(false);
        }));
        _uiGameRoomCash._uiPopupInGame_Rebuy.objBtnConfirm.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickRebuy(true);
        }));
        // The ticket and coin buttons set rebuyMethod to 0 or 1 only when the popup accepts the
        // choice; otherwise it goes back to -1.
        _uiGameRoomCash._uiPopupInGame_Rebuy.objBtnTicket.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash._uiPopupInGame_Rebuy.objBtnTicket.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            if(_uiGameRoomCash._uiPopupInGame_Rebuy.OnClickBuyInMethod(0))
            {
                rebuyMethod = 0;
            }
            else
            {
                rebuyMethod = -1;
            }
        }));
        _uiGameRoomCash._uiPopupInGame_Rebuy.objBtnCoin.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash._uiPopupInGame_Rebuy.objBtnCoin.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            if (_uiGameRoomCash._uiPopupInGame_Rebuy.OnClickBuyInMethod(1))
            {
                rebuyMethod = 1;
            }
            else
            {
                rebuyMethod = -1;
            }
        }));

        // 애드온 버튼
        _uiGameRoomCash._uiPopupInGame_AddOn.objBtnClose.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash._uiPopupInGame_AddOn.objBtnCancle.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash._uiPopupInGame_AddOn.objBtnOk.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiGameRoomCash._uiPopupInGame_AddOn.objBtnClose.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            _uiGameRoomCash._uiPopupInGame_AddOn.ClosePopup();
        }));
        _uiGameRoomCash._uiPopupInGame_AddOn.objBtnCancle.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickAddOn(false);
        }));
        _uiGameRoomCash._uiPopupInGame_AddOn.objBtnOk.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            OnClickAddOn(true);
        }));

        // MTT 승리
        _uiGameRoomCash._uiPopupInGame_MttWin.objBtnClose.GetComponent<UIEventTrigger>().onClick.Clear();
        // Closes the popup only. EvtMttWinner replaces this handler for grade 0 results.
        _uiGameRoomCash._uiPopupInGame_MttWin.objBtnClose.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate ()
        {
            _uiGameRoomCash._uiPopupInGame_MttWin.ClosePopup();
        }));
    }
}

/*
 * Drives one poker table's view in a Unity NGUI scene. It switches the table art between cash and
 * tournament layouts, deals and collects community and hole cards with staggered tweens and
 * delayed sounds, shows pot, blinds, ante and a countdown, and chooses which action or pre-action
 * buttons are visible. A custom raise slider maps its 0..1 value onto chip amounts through three
 * bands fixed by SetCustomRaise; OnChangeCustomRaiseBar turns the slider position into
 * currentSettedCustomRaiseAmt, which the CONFIRM command returns. Showdown and chat records are
 * kept in lists so the log and chat panels can be rebuilt, and Update ticks both timers every
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// The methods dereference the Inspector references below without null checks, so each one a called
/// method touches must be assigned on the prefab.
/// </summary>
public class UI_GameRoom_Cash
    : MonoBehaviour
{
    //////////////////////////////////////////////////////////////////////////////////////////

    [Space(10)][Header("Public Variables")][Space (10)]

    // Interface

    public UIPanel panelParent;

    /// <summary>
    /// SetBg shows spriteBgCash for cash tables and hides the left and right halves; for
    /// tournaments it is the other way round.
    /// </summary>
    public UISprite spriteBgCash;
    public UISprite spriteBgL;
    public UISprite spriteBgR;
    public UISprite spriteTableL;
    public UISprite spriteTableR;
    public UISprite spriteLogo;

    public GameObject objGroupMyDescription;
    public UILabel labelMyDescription;

    /// <summary>
    /// The local player's seat: SetUserCards writes into its listCard by index, and
    /// DealingCommunityCards reads its userInfo to decide whether the hand description is shown.
    /// </summary>
    public ItemTableUser objMe;

    public GameObject[] objSeatList;

    public GameObject[] objTakeSeatBtnList;

    /// <summary>
    /// Indexed in step with the cards array of each community card message, so it needs at least as
    /// many slots as the longest array passed to DealingCommunityCards.
    /// </summary>
    public ItemTableCommunityCard[] communityCardList;

    /// <summary>
    /// SetAnte writes the hand number here with a "# " prefix, e.g. hand 42 shows "# 42".
    /// </summary>
    public UILabel labelHandNumber;
    public GameObject objGroupBlind;
    public GameObject objGroupAnte;

    public UILabel labelTitle;

    public UILabel labelBlinds;
    public UILabel labelBlindsRemainedTime;
    public UILabel labelAnte;

    public GameObject objGroupTableTimer;
    public UISlider sliderTableTimer;
    public UILabel labelTimerContext;
    public UILabel labelTime;

    public GameObject objGroupPot;
    public UILabel labelPot;

    public GameObject objGroupCoinPot;

    public UILabel labelLowestValuedCoin;

    public GameObject objBtnFold;

    public GameObject objBtnCheck;
    public GameObject objBtnCall;
    public GameObject objBtnAllIn;
    public GameObject objBtnBet;
    public GameObject objBtnRaise;
    public GameObject objBtnConfirm;
    public GameObject objBtnCustomRaise;

    public GameObject objBtnDealMeIn;

    public UILabel labelCallAmt;
    public UILabel labelBetAmt;
    public UILabel labelRaiseAmt;

    public UISprite spriteCustomRaiseSymbol;

    /// <summary>
    /// Opened and closed two ways: SetActive from the OPEN command and DisableAllBtn, or a scale
    /// tween from SetOnOffCustomRiase.
    /// </summary>
    public GameObject objGroupCustomRaise;

    public GameObject objBtnCustomAllIn;

    public GameObject objBtn100P;
    public GameObject objBtn75P;
    public GameObject objBtn50P;

    public GameObject objBtnBBx4;
    public GameObject objBtnBBx3;

    public GameObject objBtnPlus;
    public GameObject objBtnMinus;

    public UISlider sliderCustomRaise;
    public UILabel labelCustomRaiseAmt;

    /// <summary>
    /// The reserve (pre-action) buttons are shown by SetReserveBtn and hidden again by
    /// DisableAllBtn.
    /// </summary>
    public ItemBtnReserve objReserveFold;

    public ItemBtnReserve objReserveCheckAndFold;
    public ItemBtnReserve objReserveCheck;

    public ItemBtnReserve objReserveCall;
    public ItemBtnReserve objReserveCallAny;

    public UILabel labelReserveCallAmt;

    public GameObject objBtnStraddle;
    public GameObject objBubbleStraddle;

    public GameObject objBtnMttInfo;
    public GameObject objBtnMttRanking;

    public GameObject objBtnEmoticon;
    public GameObject objGroupEmoticon;
    public GameObject objBtnXEmoticon;
    public GameObject[] objEmoticonList;

    public GameObject objGroupMttRanking;
    public GameObject objBtnXMttRanking;
    public UILabel labelMttRanking_PlayersCnt;
    public UILabel labelMttRanking_TablesCnt;
    public GameObject gridMttRanking;

    // Popups

    public UIPopupInGame_MttWin _uiPopupInGame_MttWin;
    public UIPopupInGame_Rebuy _uiPopupInGame_Rebuy;
    public UIPopupInGame_AddOn _uiPopupInGame_AddOn;
    public UIPopupGiftShop _uiPopupInGame_GiftShop;

    // parameters

    public List<JsonClass.OnShowdown> showdownList = new List<JsonClass.OnShowdown> ();
    /// <summary>
    /// chatList and chatTimeList are read pairwise by the same index in SetAllLogAndChat, so they
    /// must always be kept the same length.
    /// </summary>
    public List<JsonClass.OnChat> chatList = new List<JsonClass.OnChat> ();
    public List<string> chatTimeList = new List<string>();

    /// <summary>
    /// The latest hole and community cards, kept so Utils.GetHandDescription can be re-run whenever
    /// either side changes; OnTableClear sets both back to null.
    /// </summary>
    private string[] deckListUCard;        // User's deckList
    private string[] deckListCCard;        // CommunityCard's deckList

    //

    [HideInInspector]
    public string roomId = string.Empty;

    //

    public ulong currentAnteAmt = 0;
    public ulong currentPotAmt = 0;

    /// <summary>
    /// The amount picked on the custom raise slider; OnChangeCustomRaiseBar writes it and
    /// OnClickCustomRaise returns it for CONFIRM.
    /// </summary>
    public ulong currentSettedCustomRaiseAmt = 0;

    /// <summary>
    /// stepValue, minValue, maxValue, totalPot and bb are written together by SetCustomRaise and
    /// read by both slider methods; stepValue is the divisor of unsigned integer divisions there,
    /// so a zero step throws DivideByZeroException.
    /// </summary>
    public ulong stepValue = 0;
    public ulong minValue = 0;
    public ulong maxValue = 0;
    public ulong totalPot = 0;
    public ulong bb = 0;

    /// <summary>
    /// Slider bands in order along the bar: BOT covers minValue..totalPot, MID covers
    /// totalPot..2*totalPot, TOP covers 2*totalPot..maxValue. With the defaults these are 0..0.4,
    /// 0.4..0.7 and 0.7..1.0, and they sum to 1 to fill the slider.
    /// </summary>
    public float RATIO_CUSTOMRAISE_TOP = 0.3f;
    public float RATIO_CUSTOMRAISE_MID = 0.3f;
    public float RATIO_CUSTOMRAISE_BOT = 0.4f;

    /// <summary>
    /// The value passed to GetMttInfo by SetMttRanking; OnClickMttRanking overwrites it on every
    /// click, including the click that closes the panel.
    /// </summary>
    public string tidx = string.Empty;

    //////////////////////////////////////////////////////////////////////////////////////////

    [Space(20)][Header("Private Variables")][Space (10)]

    // parameters

    bool isTableTimerOn = false;
    /// <summary>
    /// timerTime is the seconds left, shown on the label; sliderTime is the full span, so each
    /// frame removes deltaTime/sliderTime and the bar empties exactly as the time runs out.
    /// </summary>
    float timerTime = 0f;
    float sliderTime = 0f;

    /// <summary>
    /// blindsRemainedTime counts down in Update only while isBlindsTimerOn is true;
    /// SetBlindsRemainedTime switches it off at zero.
    /// </summary>
    bool isBlindsTimerOn = false;
    float blindsRemainedTime = 0f;

    /// <summary>
    /// The amount from the previous slider change, compared against so the progress sound plays
    /// only when the amount actually moves.
    /// </summary>
    ulong lastCustomRaiseAmt = 0;

    //////////////////////////////////////////////////////////////////////////////////////////

    private void Update ()
    {
        // Table Timer
        if (isTableTimerOn)
        {
            // Example: started with 10 seconds at 60 frames per second, each frame takes about
            // 0.0167/10 = 0.00167 off the bar, so 1.0 drains in ten seconds.
            sliderTableTimer.value -= Time.deltaTime/sliderTime;
            timerTime -= Time.deltaTime;
            
            if (timerTime > 0)
            {
                isTableTimerOn = true;
                // The int cast truncates, so 9.7 seconds left shows as "9".
                labelTime.text = ((int)timerTime).ToString();
                Utils.SetLabelBold(labelTime);
            }
            else
            {
                // When the time is used up the timer group hides and the bar is refilled to 1 for
                // the next countdown.
                objGroupTableTimer.SetActive(false);
                sliderTableTimer.value = 1f;
            }
        }

        // Blinds Timer
        if (isBlindsTimerOn == true)
        {
            // SetBlindsRemainedTime redraws the label every frame and turns this timer off once
            // the value reaches zero or below.
            blindsRemainedTime -= Time.deltaTime;
            SetBlindsRemainedTime(blindsRemainedTime);
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////////// Interface

    public void SetBg (string gameType)
    {
        // Only "CASH" and "MTT" are handled; any other string leaves every sprite as it was.
        switch (gameType)
        {
            case "CASH":
                {
                    spriteBgCash.gameObject.SetActive(true);
                    spriteBgL.gameObject.SetActive(false);
                    spriteBgR.gameObject.SetActive(false);

                    // Utils.SetTableBg receives roomId, so roomId should hold this room's id
                    // before SetBg runs.
                    Utils.SetTableBg (roomId, spriteTableL, spriteTableR, spriteLogo);
                    break;
                }
            case "MTT":
                {
                    spriteBgCash.gameObject.SetActive(false);
                    spriteBgL.gameObject.SetActive(true);
                    spriteBgR.gameObject.SetActive(true);

                    // Each of the four sprites takes the UIAtlas from the same "Atlases/Bg Atlas2"
                    // prefab; both background halves use "bg_bg2" and both table halves use
                    // "bg_table5".
                    spriteBgL.atlas = Resources.Load <GameObject> ("Atlases/Bg Atlas2").GetComponent <UIAtlas>();
                    spriteBgL.spriteName = "bg_bg2";
                    spriteBgR.atlas = Resources.Load <GameObject> ("Atlases/Bg Atlas2").GetComponent <UIAtlas>();
                    spriteBgR.spriteName = "bg_bg2";
                    spriteTableL.atlas = Resources.Load <GameObject> ("Atlases/Bg Atlas2").GetComponent <UIAtlas>();
                    spriteTableL.spriteName = "bg_table5";
                    spriteTableR.atlas = Resources.Load <GameObject> ("Atlases/Bg Atlas2").GetComponent <UIAtlas>();
                    spriteTableR.spriteName = "bg_table5";
                    spriteLogo.color = Config.COLOR.LOGO_TABLE_MTT;
                    break;
                }
        }
    }

    /// <summary>
    /// Puts the table back to the state before a hand: community cards face down and collected,
    /// coin stacks removed, hand description hidden, stored decks dropped, and pot and ante zeroed.
    /// </summary>
    public void OnTableClear (bool isAni)
    {
        float duration = 0f;

        for (int idx = 0; idx < communityCardList.Length; idx ++)
        {
            // The face is set to the back before the collect starts, so every card leaves the
            // table face down.
            communityCardList[idx].SetCard ("card_back");

            if (isAni == true)
            {
                // The collect sound is started only for cards that were dealt, but the delay below
                // still grows for undealt slots, so sounds stay on the same timeline as the
                // tweens.
                if (communityCardList[idx].isDealed == true)
                {
                    // card collect sounds
                    StartCoroutine (SetDealing1Sounds (duration));
                }
                
                communityCardList[idx].CollectCard (Config.TIME.COMMUNITY_CARD_COLLECT_DURATION, duration);
                // Example: with a gap g, card 0 starts collecting at 0, card 1 at g and card 4 at
                // 4g.
                duration += Config.TIME.COMMUNITY_CARD_COLLECT_GAP;
            }
            else
            {
                // Without animation every card uses the ISANI_FALSE duration and no delay.
                communityCardList[idx].CollectCard (Config.TIME.ISANI_FALSE, 0f);
            }
        }

        Utils.ClearChildrenList (objGroupCoinPot);
        objGroupMyDescription.SetActive (false);

        // With both decks null, the next GetHandDescription call starts from no known cards.
        deckListCCard = null;
        deckListUCard = null;

        objGroupPot.SetActive (false);
        labelPot.text = "0";
        Utils.SetLabelBold(labelPot);

        currentPotAmt = 0;
        currentAnteAmt = 0;
    }

    /// <summary>
    /// Shows the countdown group in place of the blind and ante groups; state is a
    /// Config.TABLE_TIME_STATE value and time is in seconds.
    /// </summary>
    public void SetTableTimer (int state, int time)
    {
        objGroupTableTimer.SetActive (true);

        objGroupBlind.SetActive (false);
        objGroupAnte.SetActive (false);

        // Set before the switch because REBUY_TIME and BREAK_TIME rely on them; MTT_START puts
        // them back to zero.
        sliderTime = time;
        timerTime = time;
        sliderTableTimer.value = 1f;

        // A state outside the three cases keeps the previous isTableTimerOn and leaves the context
        // label unchanged.
        switch (state)
        {
            case (int)Config.TABLE_TIME_STATE.MTT_START:
                {
                    // The tournament-start wait shows only a text with an empty bar and no number;
                    // with the timer off, Update leaves it alone.
                    sliderTime = 0;
                    timerTime = 0;
                    labelTimerContext.text = Localization.Get ("Text_MttWait_B");
                    labelTime.text = string.Empty;
                    isTableTimerOn = false;
                    sliderTableTimer.value = 0f;
                    break;
                }
            // Rebuy and break both run the countdown in Update from the time set above.
            case (int)Config.TABLE_TIME_STATE.REBUY_TIME:
                {
                    labelTimerContext.text = Localization.Get ("Text_MttRebuyText_B");
                    isTableTimerOn = true;
                    break;
                }
            case (int)Config.TABLE_TIME_STATE.BREAK_TIME:
                {
                    labelTimerContext.text = Localization.Get ("Text_BreakTime_B");
                    isTableTimerOn = true;
                    break;
                }
        }
    }

    public void SetAnte (JsonClass.OnTable data)
    {
        // The ante label stays empty when the ante is zero and otherwise replaces "%n" in the
        // localized text with the converted amount.
        labelHandNumber.text = "# " + data.handNumber.ToString ();
        if (data.stake.ante.Equals (0))
        {
            labelAnte.text = string.Empty;
        }
        else
        {
            labelAnte.text = Localization.Get ("Text_AnteInTable").Replace ("%n", Utils.ConvertUlongToString ((ulong)data.stake.ante, 7));
        }

        // The lowest coin value goes through the same "%n" replacement in its own localized text.
        labelLowestValuedCoin.text = Localization.Get ("Text_LowestCoin").Replace ("%n", Utils.ConvertUlongToString (data.minChips, 7));
    }

    /// <summary>
    /// Decision order: a tournament not yet started gets the wait screen; a break comes before
    /// waiting, so a break wins when both flags are set; waiting gets the rebuy countdown; only
    /// otherwise are blinds and ante shown with the blinds countdown.
    /// </summary>
    public void SetBlindAndAnte (JsonClass.BlindInfo blindInfo)
    {
        if (blindInfo.isStarted == true)
        {
            if (blindInfo.isBreakTime == true)
            {
                SetTableTimer ((int)Config.TABLE_TIME_STATE.BREAK_TIME, blindInfo.time);
            }
            else
            {
                if (blindInfo.isWaiting == true)
                {
                    SetTableTimer ((int)Config.TABLE_TIME_STATE.REBUY_TIME, blindInfo.time);
                }
                else
                {
                    // Example: sb 50 and bb 100 show "50 / 100". The ante here uses plain
                    // ToString, while SetAnte formats it through ConvertUlongToString.
                    labelBlinds.text = blindInfo.stake.sb + " / " + blindInfo.stake.bb;
                    Utils.SetLabelBold(labelBlinds);
                    if (blindInfo.stake.ante.Equals (0))
                    {
                        labelAnte.text = string.Empty;
                    }
                    else
                    {
                        labelAnte.text = Localization.Get ("Text_AnteInTable").Replace ("%n", blindInfo.stake.ante.ToString ());
                    }

                    objGroupTableTimer.SetActive (false);
                    objGroupBlind.SetActive (true);
                    objGroupAnte.SetActive (true);

                    // Update decrements this by frame time from now on, and SetBlindsRemainedTime
                    // redraws it each frame.
                    blindsRemainedTime = blindInfo.time;
                    isBlindsTimerOn = true;
                }
            }
        }
        else
        {
            SetTableTimer ((int)Config.TABLE_TIME_STATE.MTT_START, blindInfo.time);
        }
    }

    /// <summary>
    /// Shows the time left until the blinds change as minutes and seconds, or the next-hand text
    /// once it has run out.
    /// </summary>
    public void SetBlindsRemainedTime (float time)
    {
        if (time > 0f)
        {
            // Only the Minutes and Seconds components are used, so hours are dropped: 3700 seconds
            // is 1 h 1 min 40 s and shows as minutes 1 and seconds 40, each passed through
            // GetTwoPositionInteger.
            TimeSpan ts = TimeSpan.FromSeconds (time);
            labelBlindsRemainedTime.text = Localization.Get ("Text_BlindsRemainedTime").Replace ("%n", Utils.GetTwoPositionInteger (ts.Minutes) + ":" + Utils.GetTwoPositionInteger (ts.Seconds));

            labelBlindsRemainedTime.gameObject.SetActive (true);
        }
        else
        {
            // At or below zero the label switches to the next-hand text and the timer stops; the
            // label stays visible.
            labelBlindsRemainedTime.text = Localization.Get ("Text_BlindsRemainedTime").Replace ("%n", Localization.Get ("Text_NextHand"));

            isBlindsTimerOn = false;
        }
    }

    /// <summary>
    /// A rebuy start only starts the rebuy countdown with the time from the message.
    /// </summary>
    public void SetStartRebuy (JsonClass.StartMttRebuy data)
    {
        SetTableTimer ((int)Config.TABLE_TIME_STATE.REBUY_TIME, data.time);
    }

    /// <summary>
    /// The same raiseAmt fills both the bet and the raise labels, and the call amount fills both
    /// the call button and the reserve call label.
    /// </summary>
    public void SetStartBet (JsonClass.OnStartBet data)
    {
        labelCallAmt.text = Utils.ConvertUlongToString (data.callAmt, 9);
        labelBetAmt.text = Utils.ConvertUlongToString (data.raiseAmt, 9);
        labelRaiseAmt.text = Utils.ConvertUlongToString (data.raiseAmt, 9);

        labelReserveCallAmt.text = Utils.ConvertUlongToString (data.callAmt, 9);
    }

    /// <summary>
    /// Every non-null seat that is in the hand tweens its bet coins into the pot; the pot label,
    /// currentPotAmt and pot visibility then follow data.amt.
    /// </summary>
    public void SetRoundBetted (JsonClass.OnRoundBetted data, List<ItemTableUser> userList)
    {
        for (int idx = 0; idx < userList.Count; idx ++)
        {
            if (userList[idx] != null)
            {
                if (userList[idx].userInfo.isInGame == true)
                {
                    userList[idx].CollectCoinInPot (data.isAni);
                }
            }
        }

        labelPot.text = Utils.ConvertUlongToString (data.amt, 11);
        Utils.SetLabelBold(labelPot);
        currentPotAmt = data.amt;
        objGroupPot.SetActive (true);

        if (data.isAnte == true)
        {
            // An ante round stores the whole pot amount at that moment, not one player's ante, so
            // SetCustomRaise can take it out of the pot later.
            currentAnteAmt = data.amt;
        }
    }

    /// <summary>
    /// Hides every action and reserve button and closes the custom raise panel; SetManualBtn and
    /// SetReserveBtn call it first and then show only their own buttons.
    /// </summary>
    public void DisableAllBtn ()
    {
        objBtnFold.SetActive (false);

        objBtnCheck.SetActive (false);
        objBtnCall.SetActive (false);
        objBtnAllIn.SetActive (false);
        objBtnBet.SetActive (false);
        objBtnRaise.SetActive (false);
        objBtnCustomRaise.SetActive (false);

        objReserveFold.gameObject.SetActive (false);

        objReserveCheckAndFold.gameObject.SetActive (false);
        objReserveCheck.gameObject.SetActive (false);

        objReserveCall.gameObject.SetActive (false);
        objReserveCallAny.gameObject.SetActive (false);

        // Hiding the confirm button also marks the panel as closed, because the OPEN command
        // decides open or closed from objBtnConfirm.activeSelf.
        objBtnConfirm.SetActive (false);
        spriteCustomRaiseSymbol.color = Config.COLOR.CUSTOMRAISE_CLOSED;
        spriteCustomRaiseSymbol.flip = UIBasicSprite.Flip.Nothing;
        objGroupCustomRaise.SetActive (false);
    }

    /// <summary>
    /// Rebuilds the log and chat panels from showdownList and chatList; objParent must carry a
    /// UIGame component, which is looked up for every access.
    /// </summary>
    public void SetAllLogAndChat (GameObject objParent, string currentSelectedRoomId)
    {
        Utils.ClearChildrenList (objParent.GetComponent <UIGame>().tableLog);
        Utils.ClearChildrenList (objParent.GetComponent <UIGame>().tableChat);

        // One log item is made for each pair of pot winner entry and result card entry that share
        // an accessId, across every showdown and every pot, so a player who wins two pots gets two
        // items.
        for (int idx = 0; idx < showdownList.Count; idx ++)
        {
            for (int idx2 = 0; idx2 < showdownList[idx].potList.Count; idx2 ++)
            {
                for (int idx3 = 0; idx3 < showdownList[idx].potList[idx2].Length; idx3 ++)
                {
                    for (int idx4 = 0; idx4 < showdownList[idx].resultCards.Length; idx4 ++)
                    {
                        if (showdownList[idx].potList [idx2][idx3].accessId.Equals (showdownList[idx].resultCards [idx4].accessId) == true)
                        {
                            GameObject objItemLog = NGUITools.AddChild (objParent.GetComponent <UIGame>().tableLog, Resources.Load <GameObject> ("Prefabs/Items/ItemLog"));
                            objItemLog.GetComponent <ItemLog>().SetLog (showdownList[idx].handNumber, showdownList[idx].potList.Count, idx2, showdownList[idx].resultCards [idx4], showdownList[idx].potList [idx2][idx3], showdownList[idx].rake);
                        }
                    }
                }
            }
        }
        // The table is laid out first, then RepositionLog scrolls the panel from the estimated
        // height.
        objParent.GetComponent <UIGame>().tableLog.GetComponent <UITable>().Reposition();
        RepositionLog (objParent);

        for (int idx = 0; idx < chatList.Count; idx ++)
        {
            GameObject objItemChat = NGUITools.AddChild (objParent.GetComponent <UIGame>().tableChat, Resources.Load <GameObject> ("Prefabs/Items/ItemChat"));
            // chatTimeList[idx] supplies the time shown for chatList[idx].
            objItemChat.GetComponent <ItemChat>().SetChat (chatTimeList[idx], chatList [idx]);
        }
        objParent.GetComponent <UIGame>().tableChat.GetComponent <UITable>().Reposition();
        RepositionChat (objParent);
    }

    /// <summary>
    /// Estimates the log height with the same matching as the log builder: 198 per entry whose
    /// result shows cards and 102 per entry without cards.
    /// </summary>
    public void RepositionLog (GameObject objParent)
    {
        float height = 0f;

        for (int idx = 0; idx < showdownList.Count; idx ++)
        {
            for (int idx2 = 0; idx2 < showdownList[idx].potList.Count; idx2 ++)
            {
                for (int idx3 = 0; idx3 < showdownList[idx].potList[idx2].Length; idx3 ++)
                {
                    for (int idx4 = 0; idx4 < showdownList[idx].resultCards.Length; idx4 ++)
                    {
                        if (showdownList[idx].potList [idx2][idx3].accessId.Equals (showdownList[idx].resultCards [idx4].accessId) == true)
                        {
                            if (showdownList[idx].resultCards[idx4].cards.Length > 0)
                            {
                                height += 198f;
                            }
                            else
                            {
                                height += 102f;
                            }
                        }
                    }
                }
            }
        }

        // Up to 380 the content fits and the panel is left as it is.
        if (height > 380f)
        {
            // Example: three entries with cards give 594, so the spring target is y = 594 - 380 +
            // 252 = 466 at x = -140.
            float heightTemp = height - 380f + 252f;
            objParent.GetComponent <UIGame>().panelLog.GetComponent <SpringPanel>().target = new Vector3 (-140f, heightTemp, 0f);
            objParent.GetComponent <UIGame>().panelLog.GetComponent <SpringPanel>().strength = 12f;
            objParent.GetComponent <UIGame>().panelLog.GetComponent <SpringPanel>().enabled = true;
        }
    }

    /// <summary>
    /// Chat rows are counted at 84 each; once there are more than four, the panel springs to the
    /// newest rows.
    /// </summary>
    public void RepositionChat (GameObject objParent)
    {
        if (chatList.Count > 4)
        {
            // Example: 5 messages give y = 289, and 8 give 289 + 84 * 3 = 541.
            float heightTemp = 289f + 84f * (chatList.Count - 5);
            objParent.GetComponent <UIGame>().panelChat.GetComponent <SpringPanel>().target = new Vector3 (144f, heightTemp, 0f);
            objParent.GetComponent <UIGame>().panelChat.GetComponent <SpringPanel>().strength = 12f;
            objParent.GetComponent <UIGame>().panelChat.GetComponent <SpringPanel>().enabled = true;
        }
    }

    /////////////////////////////////////////////// Socket.Reives

    public void SetOneLog (GameObject objParent, JsonClass.OnShowdown data, string currentSelectedRoomId)
    {
        // Items are added only when SoundsManager's selected room matches the given id.
        // RepositionLog counts showdownList, not data, so the new entry affects the scroll only if
        // SetShowdown has already added it.
        if (SoundsManager.currentSelectedRoomId.Equals (currentSelectedRoomId))
        {
            for (int idx2 = 0; idx2 < data.potList.Count; idx2 ++)
            {
                for (int idx3 = 0; idx3 < data.potList[idx2].Length; idx3 ++)
                {
                    for (int idx4 = 0; idx4 < data.resultCards.Length; idx4 ++)
                    {
                        if (data.potList [idx2][idx3].accessId.Equals (data.resultCards [idx4].accessId) == true)
                        {
                            GameObject objItemLog = NGUITools.AddChild (objParent.GetComponent <UIGame>().tableLog, Resources.Load <GameObject> ("Prefabs/Items/ItemLog"));
                            objItemLog.GetComponent <ItemLog>().SetLog (data.handNumber, data.potList.Count, idx2, data.resultCards [idx4], data.potList [idx2][idx3], data.rake);
                        }
                    }
                }
            }

            objParent.GetComponent <UIGame>().tableLog.GetComponent <UITable>().Reposition();
            RepositionLog (objParent);
        }
    }

    public void SetOneChat (GameObject objParent, string chatTime, JsonClass.OnChat data, string currentSelectedRoomId)
    {
        // As with logs, only the selected room gets the item, and RepositionChat counts chatList,
        // so the message counts toward scrolling only if it is already in that list.
        if (SoundsManager.currentSelectedRoomId.Equals (currentSelectedRoomId))
        {
            GameObject objItemChat = NGUITools.AddChild (objParent.GetComponent <UIGame>().tableChat, Resources.Load <GameObject> ("Prefabs/Items/ItemChat"));
            objItemChat.GetComponent <ItemChat>().SetChat (chatTime, data);
            objParent.GetComponent <UIGame>().tableChat.GetComponent <UITable>().Reposition();
            RepositionChat (objParent);
        }
    }
    
    /// <summary>
    /// The gift item is created under the sender's gift container, set to the gift index, and then
    /// moved from the sender to the receiver.
    /// </summary>
    public void SendGift (ItemTableUser src, ItemTableUser dst, JsonClass.OnGift evtGift)
    {
        GameObject objGift = NGUITools.AddChild (src.objGiftList, Resources.Load<GameObject> ("Prefabs/Items/ItemGiftInTable"));

        objGift.GetComponent <ItemGiftInTable>().SetItem (evtGift.idx);
        objGift.GetComponent <ItemGiftInTable>().Move (src, dst);
    }

    /// <summary>
    /// Records the showdown for later log rebuilds, then sends one coin stack from the pot to each
    /// in-game seat named as a winner of each pot.
    /// </summary>
    public void SetShowdown (JsonClass.OnShowdown _showdown, List<ItemTableUser> _inGameUserList)
    {
        showdownList.Add (_showdown);

        float duration = 0f;

        Vector3 v3CoinPotTarget;
        GameObject objCoinPot;

        for (int idx = 0; idx < _showdown.potList.Count; idx ++)
        {
            for (int idx2 = 0; idx2 < _showdown.potList[idx].Length; idx2 ++)
            {
                for (int idx3 = 0; idx3 < _inGameUserList.Count; idx3 ++)
                {
                    // Null seats are skipped, and a winner entry with no matching in-game seat
                    // produces no coin stack.
                    if (_inGameUserList[idx3] != null && _showdown.potList [idx][idx2].accessId.Equals (_inGameUserList [idx3].userInfo.accessId) == true)
                    {
                        // The local seat object named "GroupMe" is positioned by its own
                        // transform, and other seats by their parent's; both aim 83 right and 33
                        // below that point.
                        if (_inGameUserList[idx3].gameObject.name.Equals ("GroupMe") == true)
                        {
                            v3CoinPotTarget = new Vector3 (_inGameUserList [idx3].gameObject.transform.localPosition.x + 83f, _inGameUserList [idx3].gameObject.transform.localPosition.y - 33f, _inGameUserList [idx3].gameObject.transform.localPosition.z);
                        }
                        else
                        {
                            v3CoinPotTarget = new Vector3 (_inGameUserList [idx3].gameObject.transform.parent.localPosition.x + 83f, _inGameUserList [idx3].gameObject.transform.parent.localPosition.y - 33f, _inGameUserList [idx3].gameObject.transform.parent.localPosition.z);
                        }

                        objCoinPot = NGUITools.AddChild (objGroupCoinPot, Resources.Load <GameObject> ("Prefabs/Items/ItemCoinPot"));
                        
                        Utils.TweenPosBegin (objCoinPot, Config.TIME.COIN_SHOWDOWN_DURATION, v3CoinPotTarget, duration, false);
                    }
                }
            }

            // All winners of one pot start together, and each later pot waits one more gap: pots
            // 0, 1 and 2 start at 0, g and 2g.
            duration += Config.TIME.COIN_SHOWDOWN_GAP;
        }
    }

    ////

    public ulong OnClickCustomRaise (string cmd, bool isFirstRaise, bool isFirstBetted, string currentCommunityState)
    {
        // Handles the custom raise panel commands. Every command except CONFIRM returns 0, and
        // CONFIRM returns the stored amount. The preset commands only move the slider; the chip
        // amount is recomputed by OnChangeCustomRaiseBar, which this method reaches through
        // CHANGE.
        ulong returnStack = 0;
        int amountCnt = 0;
        float valueAmount = 0;
        
        // Each band's per-step slider fraction is its ratio divided by its step count. Example:
        // minValue 200, totalPot 1000, stepValue 100 give 8 bottom steps and 0.4/8 = 0.05 per
        // step.
        float stepCntBot = (float)((totalPot - minValue) / stepValue);
        float divideStepSliderBot = RATIO_CUSTOMRAISE_BOT / stepCntBot;

        // totalPot * 2 - totalPot equals totalPot, so the middle band always spans one pot: with
        // the numbers above, 10 steps and 0.3/10 = 0.03 each.
        float stepCntMid = (float)((totalPot * 2ul - totalPot) / stepValue);
        float divideStepSliderMid = RATIO_CUSTOMRAISE_MID / stepCntMid;

        // With maxValue 5000 the top band has (5000 - 2000)/100 = 30 steps and 0.3/30 = 0.01 per
        // step.
        float stepCntTop = (float)((maxValue - totalPot * 2ul) / stepValue);
        float divideStepSliderTop = RATIO_CUSTOMRAISE_TOP / stepCntTop;

        ulong raiseAmount = 0;


        switch (cmd)
        {
            case "OPEN":
                {
                    // A visible confirm button means the panel is open, so "OPEN" acts as a
                    // toggle. Closing the panel brings back the raise or bet button, picked as
                    // SetManualBtn picks it: raise preflop or on a first raise.
                    if (objBtnConfirm.activeSelf)
                    {
                        if (isFirstRaise || currentCommunityState.Equals("PREFLOP"))
                        {
                            objBtnRaise.SetActive (true);
                        }
                        else
                        {
                            objBtnBet.SetActive (true);
                        }
                        objBtnConfirm.SetActive (false);
                        spriteCustomRaiseSymbol.color = Config.COLOR.CUSTOMRAISE_CLOSED;
                        spriteCustomRaiseSymbol.flip = UIBasicSprite.Flip.Nothing;
                        objGroupCustomRaise.SetActive (false);
                    }
                    else
                    {
                        //

                        if (currentCommunityState.Equals("PREFLOP") && !isFirstBetted)
                        {
                            objBtn50P.SetActive(false);
                            objBtn75P.SetActive(false);
                            objBtnBBx4.SetActive(true);
                            objBtnBBx3.SetActive(true);
                        }
                        else
                        {
                            objBtn50P.SetActive(true);
                            objBtn75P.SetActive(true);
                            objBtnBBx4.SetActive(false);
                            objBtnBBx3.SetActive(false);
                        }

                        //

                        objBtnRaise.SetActive (false);
                        objBtnBet.SetActive (false);
                        objBtnConfirm.SetActive (true);
                        spriteCustomRaiseSymbol.color = Config.COLOR.CUSTOMRAISE_OPENED;
                        spriteCustomRaiseSymbol.flip = UIBasicSprite.Flip.Vertically;
                        objGroupCustomRaise.SetActive (true);
                        // RESET
                        sliderCustomRaise.value = 0f;
                    }
                    break;
                }
            case "50P":
                {
                    // Halfway along the bottom band, which is halfway between minValue and
                    // totalPot: with the example numbers 0.2 is 4 steps, so 200 + 400 = 600.
                    sliderCustomRaise.value = RATIO_CUSTOMRAISE_BOT / 2f;
                    break;
                }
            case "75P":
                {
                    // Three quarters along the bottom band: 0.3 is 6 steps with the example
                    // numbers, so 800.
                    sliderCustomRaise.value = RATIO_CUSTOMRAISE_BOT * 3f / 4f;
                    break;
                }
            case "BBx3":
                {
                    // Picks the band by comparing the raise with totalPot and twice the pot,
                    // counts whole steps from that band's start until they cover the rest, then
                    // places the slider at that many step fractions past the band's start.
                    raiseAmount = bb * 3;
                    bool stop = true;

                    if (raiseAmount <= totalPot)
                    {
                        raiseAmount = raiseAmount - minValue;
                        while (stop)
                        {
                            // Both sides are cast to int before the comparison, and the count
                            // stops at the first step count that covers the amount, rounding up to
                            // a whole step.
                            if ((int)stepValue * amountCnt >= (int)raiseAmount)
                            {
                                stop = false;
                            }
                            else
                            {
                                amountCnt++;
                            }
                        }

                        // Example: bb 100 gives 300; 300 - 200 = 100 needs 1 step, so the slider
                        // goes to 0.05, which OnChangeCustomRaiseBar maps back to 300.
                        valueAmount = amountCnt * divideStepSliderBot;
                    }
                    else if (raiseAmount > totalPot && raiseAmount <= totalPot * 2)
                    {
                        raiseAmount = raiseAmount - totalPot;
                        while (stop)
                        {
                            if ((int)stepValue * amountCnt >= (int)raiseAmount)
                            {
                                stop = false;
                            }
                            else
                            {
                                amountCnt++;
                            }
                        }

                        // Middle band positions are offset by the bottom ratio: a 1300 raise with
                        // the example numbers needs 3 steps past 1000, so 0.4 + 0.09 = 0.49.
                        valueAmount = amountCnt * divideStepSliderMid + RATIO_CUSTOMRAISE_BOT;
                    }
                    else
                    {
                        raiseAmount = raiseAmount - (totalPot * 2);
                        while (stop)
                        {
                            if ((int)stepValue * amountCnt >= (int)raiseAmount)
                            {
                                stop = false;
                            }
                            else
                            {
                                amountCnt++;
                            }
                        }
                        
                        valueAmount = amountCnt * divideStepSliderTop + (RATIO_CUSTOMRAISE_BOT + RATIO_CUSTOMRAISE_MID);
                    }

                    sliderCustomRaise.value = valueAmount;
                    
                    break;
                }
            case "BBx4":
                {
                    // Same walk as BBx3 with four big blinds: bb 100 gives 400, 2 steps past 200,
                    // so the slider goes to 0.1.
                    raiseAmount = bb * 4;
                    bool stop = true;
                    
                    if (raiseAmount <= totalPot)
                    {
                        raiseAmount = raiseAmount - minValue;
                        while (stop)
                        {
                            if ((int)stepValue * amountCnt >= (int)raiseAmount)
                            {
                                stop = false;
                            }
                            else
                            {
                                amountCnt++;
                            }
                        }
                        
                        valueAmount = amountCnt * divideStepSliderBot;
                    }
                    else if (raiseAmount > totalPot && raiseAmount <= totalPot * 2)
                    {
                        raiseAmount = raiseAmount - totalPot;
                        while (stop)
                        {
                            if ((int)stepValue * amountCnt >= (int)raiseAmount)
                            {
                                stop = false;
                            }
                            else
                            {
                                amountCnt++;
                            }
                        }
                        
                        valueAmount = amountCnt * divideStepSliderMid + RATIO_CUSTOMRAISE_BOT;
                    }
                    else
                    {
                        raiseAmount = raiseAmount - (totalPot * 2);
                        while (stop)
                        {
                            if ((int)stepValue * amountCnt >= (int)raiseAmount)
                            {
                                stop = false;
                            }
                            else
                            {
                                amountCnt++;
                            }
                        }
                        
                        valueAmount = amountCnt * divideStepSliderTop + (RATIO_CUSTOMRAISE_BOT + RATIO_CUSTOMRAISE_MID);
                    }
                    
                    sliderCustomRaise.value = valueAmount;
                    
                    break;
                }
            case "100P":
                {
                    // The bottom and middle boundary, which OnChangeCustomRaiseBar maps to exactly
                    // totalPot: with the example numbers 8 steps of 0.05 reach 0.4, giving 800 +
                    // 200 = 1000.
                    sliderCustomRaise.value = RATIO_CUSTOMRAISE_BOT;
                    break;
                }
            case "PLUS":
                {
                    // Moves one step of the band being entered. At exactly the bottom boundary
                    // PLUS uses the middle step, while MINUS at the same point uses the bottom
                    // step.
                    if (sliderCustomRaise.value < RATIO_CUSTOMRAISE_BOT)
                    {
                        sliderCustomRaise.value = sliderCustomRaise.value + divideStepSliderBot;
                    }
                    else if (sliderCustomRaise.value >= RATIO_CUSTOMRAISE_BOT && sliderCustomRaise.value < (RATIO_CUSTOMRAISE_BOT + RATIO_CUSTOMRAISE_MID))
                    {
                        sliderCustomRaise.value = sliderCustomRaise.value + divideStepSliderMid;
                    }
                    else
                    {
                        sliderCustomRaise.value = sliderCustomRaise.value + divideStepSliderTop;
                    }
                    break;
                }
            case "MINUS":
                {
                    if (sliderCustomRaise.value <= RATIO_CUSTOMRAISE_BOT)
                    {
                        sliderCustomRaise.value = sliderCustomRaise.value - divideStepSliderBot;
                    }
                    else if (sliderCustomRaise.value > RATIO_CUSTOMRAISE_BOT && sliderCustomRaise.value <= (RATIO_CUSTOMRAISE_BOT + RATIO_CUSTOMRAISE_MID))
                    {
                        sliderCustomRaise.value = sliderCustomRaise.value - divideStepSliderMid;
                    }
                    else
                    {
                        sliderCustomRaise.value = sliderCustomRaise.value - divideStepSliderTop;
                    }
                    break;
                }
            case "ALLIN":
                {
                    // The slider's top end, which OnChangeCustomRaiseBar treats as all-in at
                    // maxValue.
                    sliderCustomRaise.value = 1f;
                    break;
                }
            case "CONFIRM":
                {
                    returnStack = currentSettedCustomRaiseAmt;
                    break;
                }
            case "CHANGE":
                {
                    // CHANGE recomputes the chip amount from the current slider value.
                    OnChangeCustomRaiseBar();
                    break;
                }
        }

        return returnStack;
    }

    /// <summary>
    /// Fold is always offered. The check case is tried first, then a nonzero all-in amount, then a
    /// nonzero call. Where a raise is offered, preflop or a first raise shows the raise button, and
    /// otherwise the bet button, each with raiseAmt in its own label.
    /// </summary>
    public void SetManualBtn (JsonClass.OnStartBet data, bool isFirstRaise, string currentCommunityState)
    {
        // DisableAllBtn.

        DisableAllBtn ();

        //

        objBtnFold.SetActive (true);

        //

        if (data.showCheck == true)
        {
            objBtnCheck.SetActive (true);
            // When checking is allowed and allInAmt is nonzero, all-in is the only raising choice,
            // and the custom raise button stays hidden.
            if (data.allInAmt.Equals (0ul) == false)
            {
                objBtnAllIn.SetActive (true);

                objBtnCustomRaise.SetActive (false);
            }
            else if (data.raiseAmt.Equals (0ul) == false)
            {
                //
                if (currentCommunityState.Equals("PREFLOP"))
                {
                    labelRaiseAmt.text = Utils.ConvertUlongToString (data.raiseAmt, 9);
                    objBtnRaise.SetActive (true);
                }
                else
                {
                    if (isFirstRaise)
                    {
                        labelRaiseAmt.text = Utils.ConvertUlongToString (data.raiseAmt, 9);
                        objBtnRaise.SetActive (true);
                    }
                    else
                    {
                        labelBetAmt.text = Utils.ConvertUlongToString (data.raiseAmt, 9);
                        objBtnBet.SetActive (true);
                    }
                }

                objBtnCustomRaise.SetActive (true);
            }
        }
        else if (data.allInAmt.Equals (0ul) == false)
        {
            objBtnAllIn.SetActive (true);

            objBtnCustomRaise.SetActive (false);

            if (data.callAmt.Equals (0ul) == false)
            {
                labelCallAmt.text = Utils.ConvertUlongToString (data.callAmt, 9);
                objBtnCall.SetActive (true);

                objBtnCustomRaise.SetActive (true);
            }
        }
        else if (data.callAmt.Equals (0ul) == false)
        {
            labelCallAmt.text = Utils.ConvertUlongToString (data.callAmt, 9);
            objBtnCall.SetActive (true);

            objBtnCustomRaise.SetActive (true);

            if (data.raiseAmt.Equals (0ul) == false)
            {
                //
                if (currentCommunityState.Equals("PREFLOP"))
                {
                    labelRaiseAmt.text = Utils.ConvertUlongToString (data.raiseAmt, 9);
                    objBtnRaise.SetActive (true);
                }
                else
                {
                    if (isFirstRaise)
                    {
                        labelRaiseAmt.text = Utils.ConvertUlongToString (data.raiseAmt, 9);
                        objBtnRaise.SetActive (true);
                    }
                    else
                    {
                        labelBetAmt.text = Utils.ConvertUlongToString (data.raiseAmt, 9);
                        objBtnBet.SetActive (true);
                    }
                }

                objBtnCustomRaise.SetActive (true);
            }
        }

        // All three amount labels are bolded whether or not their buttons are visible.
        Utils.SetLabelBold(labelCallAmt);
        Utils.SetLabelBold(labelBetAmt);
        Utils.SetLabelBold(labelRaiseAmt);
    }
        

    /// <summary>
    /// Shows pre-action buttons while waiting for the turn: check/fold and check when checking is
    /// possible, otherwise fold and call; call-any is always shown.
    /// </summary>
    public void SetReserveBtn (bool isMyCheckAble, ulong callAmt)
    {
        // DisableAllBtn.
        DisableAllBtn ();

        ///

        if (isMyCheckAble == true)
        {
            objReserveCheckAndFold.gameObject.SetActive (true);
            objReserveCheck.gameObject.SetActive (true);
        }
        else
        {
            objReserveFold.gameObject.SetActive (true);

            objReserveCall.gameObject.SetActive (true);
            // A zero call amount leaves the reserve call label blank instead of showing "0".
            if (callAmt.Equals (0ul))
            {
                labelReserveCallAmt.text = string.Empty;
            }
            else
            {
                labelReserveCallAmt.text = Utils.ConvertUlongToString (callAmt, 9);
            }
        }
        objReserveCallAny.gameObject.SetActive (true);

        Utils.SetLabelBold(labelReserveCallAmt);
    }

    /// <summary>
    /// Prepares the custom raise slider for a new decision: stores the band limits, puts the slider
    /// at its minimum and makes minValue the chosen amount.
    /// </summary>
    public void SetCustomRaise (ulong _stepValue, ulong _bb, ulong _maxValue, JsonClass.OnStartBet _startBet)
    {
        stepValue = _stepValue;
        maxValue = _maxValue;
        // The minimum raise from the bet message is the slider's bottom value and the amount shown
        // before the slider is moved.
        minValue = _startBet.raiseAmt;
        // The ante already collected this hand is taken out, so the slider's pot bands are
        // measured without it. This relies on currentAnteAmt having been set by SetRoundBetted
        // before this call. A pot below the minimum raise (after a short big blind) counts as the
        // minimum raise, so the bottom band is empty and never runs below minValue.
        totalPot = Math.Max (_startBet.totalPot - currentAnteAmt, minValue);
        bb = _bb;

        // New SliderBar.
        sliderCustomRaise.numberOfSteps = 10001;
        sliderCustomRaise.value = 0f;

        currentSettedCustomRaiseAmt = minValue;

        // A zero minimum shows the localized check text instead of an amount.
        if (minValue == 0ul)
        {
            labelCustomRaiseAmt.text = Localization.Get("Text_Check_B");
        }
        else
        {
            labelCustomRaiseAmt.text = Utils.ConvertUlongToString (currentSettedCustomRaiseAmt, 6);
        }

        Utils.SetLabelBold(labelCustomRaiseAmt);
    }

    ///

    public void OnChangeCustomRaiseBar ()
    {
        // The ends are exact: 1 gives maxValue with a vibration and the max-raise sound, and 0
        // gives minValue. Between them the value is placed in a band, and steps are counted until
        // their fractions reach it.
        if (sliderCustomRaise.value == 1f)
        {
            Utils.Vibrate ();
            GameSystem.Instance.SoundsManager.PlayAudioRaiseMax (roomId);
            // AllIn
            currentSettedCustomRaiseAmt = maxValue;
            labelCustomRaiseAmt.text = Localization.Get ("Text_AllIn_B");
        }
        else if (sliderCustomRaise.value == 0f)
        {
            currentSettedCustomRaiseAmt = minValue;
            // Check.
            if (minValue == 0ul)
            {
                labelCustomRaiseAmt.text = Localization.Get("Text_Check_B");
            }
            else
            {
                labelCustomRaiseAmt.text = Utils.ConvertUlongToString (currentSettedCustomRaiseAmt, 6);
            }
        }
        else
        {
            bool stop = true;
            int amountCnt = 0;

            // These are unsigned subtractions and integer divisions. SetCustomRaise keeps totalPot
            // at or above minValue. If the gap is smaller than stepValue, the step count is 0 and
            // the per-step fraction becomes infinity.
            float stepCntBot = (float)((totalPot - minValue) / stepValue);
            float divideStepSliderBot = RATIO_CUSTOMRAISE_BOT / stepCntBot;

            float stepCntMid = (float)((totalPot * 2ul - totalPot) / stepValue);
            float divideStepSliderMid = RATIO_CUSTOMRAISE_MID / stepCntMid;

            float stepCntTop = 0;
            float divideStepSliderTop = 0;

            bool isMaxslider = false;

            // The top band exists only when maxValue reaches twice the pot; otherwise any value
            // past the middle band goes straight to all-in.
            if (maxValue >= totalPot * 2ul)
            {
                isMaxslider = false;
                stepCntTop = (float)((maxValue - totalPot * 2ul) / stepValue);
                divideStepSliderTop = RATIO_CUSTOMRAISE_TOP / stepCntTop;
            }
            else
            {
                isMaxslider = true;
            }

            // Bottom band example with 0.05 per step: a value of 0.23 needs 5 steps (0.25 is the
            // first to reach it), so the amount is 5 * 100 + 200 = 700, always rounding up to the
            // next step.
            if (float.Parse (sliderCustomRaise.value.ToString ()) <= float.Parse (RATIO_CUSTOMRAISE_BOT.ToString ()))
            {
                while (stop)
                {
                    if (float.Parse ((divideStepSliderBot * amountCnt).ToString ()) >= float.Parse (sliderCustomRaise.value.ToString ()))
                    {
                        stop = false;
                    }
                    else
                    {
                        amountCnt++;
                    }
                }

                currentSettedCustomRaiseAmt = (ulong)amountCnt * stepValue + minValue;
            }
            else
            {
                // Middle band example with 0.03 per step: 0.5 is 0.1 past the boundary, 4 steps
                // (0.12) reach it, so the amount is 400 + 1000 = 1400.
                if (float.Parse (sliderCustomRaise.value.ToString ()) > float.Parse (RATIO_CUSTOMRAISE_BOT.ToString()) && float.Parse (sliderCustomRaise.value.ToString()) <= (float.Parse (RATIO_CUSTOMRAISE_BOT.ToString()) + float.Parse (RATIO_CUSTOMRAISE_MID.ToString())))
                {
                    while (stop)
                    {
                        if (float.Parse ((divideStepSliderMid * amountCnt).ToString ()) >= float.Parse ((sliderCustomRaise.value - RATIO_CUSTOMRAISE_BOT).ToString ()))
                        {
                            stop = false;
                        }
                        else
                        {
                            amountCnt++;
                        }
                    }
                    
                    currentSettedCustomRaiseAmt = (ulong)amountCnt * stepValue + totalPot;
                }
                else
                {
                    // With no top band, values above the middle band give the whole stack.
                    if (isMaxslider == true)
                    {
                        currentSettedCustomRaiseAmt = maxValue;
                    }
                    else
                    {
                        while (stop)
                        {
                            // Top band example with 0.01 per step: 0.8 is 0.1 past 0.7, 10 steps
                            // reach it, so the amount is 1000 + 2000 = 3000.
                            if (float.Parse ((divideStepSliderTop * amountCnt).ToString ()) >= float.Parse ((sliderCustomRaise.value - (RATIO_CUSTOMRAISE_BOT + RATIO_CUSTOMRAISE_MID)).ToString ()))
                            {
                                stop = false;
                            }
                            else
                            {
                                amountCnt++;
                            }
                        }

                        currentSettedCustomRaiseAmt = (ulong)amountCnt * stepValue + (totalPot * 2ul);
                    }
                }
            }

            // Rounding up to whole steps can pass maxValue, so the amount is capped there and
            // labelled as all-in.
            if (currentSettedCustomRaiseAmt >= maxValue)
            {
                currentSettedCustomRaiseAmt = maxValue;
                labelCustomRaiseAmt.text = Localization.Get ("Text_AllIn_B");
            }
            else
            {
                labelCustomRaiseAmt.text = Utils.ConvertUlongToString (currentSettedCustomRaiseAmt, 6);
            }

            // The progress sound plays only when the rounded amount changes, not on every small
            // slider move inside one step.
            if (currentSettedCustomRaiseAmt != lastCustomRaiseAmt)
            {
                GameSystem.Instance.SoundsManager.PlayAudioProgress (roomId);
            }
            
            lastCustomRaiseAmt = currentSettedCustomRaiseAmt;
        }
        Utils.SetLabelBold(labelCustomRaiseAmt);
    }

    /// <summary>
    /// Opens or closes the custom raise group by tweening its scale; an x scale of exactly 0 counts
    /// as closed. This does not change objBtnConfirm, which the OPEN command reads.
    /// </summary>
    public void SetOnOffCustomRiase ()
    {
        if (objGroupCustomRaise.transform.localScale.x.Equals (0f))
        {
            Utils.TweenScaleBegin (objGroupCustomRaise, Config.TIME.POPUP_SCALE_DURATION, new Vector3 (1f, 1f, 1f), 0f);
            spriteCustomRaiseSymbol.flip = UIBasicSprite.Flip.Vertically;
        }
        else
        {
            Utils.TweenScaleBegin (objGroupCustomRaise, Config.TIME.POPUP_SCALE_DURATION, new Vector3 (0f, 0f, 0f), 0f);
            spriteCustomRaiseSymbol.flip = UIBasicSprite.Flip.Nothing;
        }
    }

    /// <summary>
    /// Shows the local player's hole cards, keeps them for the hand description and always shows
    /// that description; cards may not be longer than objMe.listCard.
    /// </summary>
    public void SetUserCards (string[] cards)
    {
        for (int idx = 0; idx < cards.Length; idx ++)
        {
            objMe.listCard[idx].SetCard("card_back");
            objMe.listCard[idx].SetCard(cards[idx]);
        }
        deckListUCard = cards;

        labelMyDescription.text = Utils.GetHandDescription (deckListCCard, deckListUCard);
        Utils.SetLabelBold(labelMyDescription);
        objGroupMyDescription.SetActive (true);
    }

    /// <summary>
    /// Deals in two rounds on one timeline: every listed player's first card, then every player's
    /// second card.
    /// </summary>
    public void DealingUserCards (bool isAni, List<ItemTableUser> cardDealingUserList)
    {
        if (isAni)
        {
            float duration = 0f;

            for(int i = 0; i < cardDealingUserList.Count; i++)
            {
                StartCoroutine (SetDealing1Sounds (duration));

                cardDealingUserList [i].DealingCard1 (Config.TIME.USER_CARD_DEALING_DURATION, duration);
                // Example: three players with gap g get first cards at 0, g and 2g and second
                // cards at 3g, 4g and 5g.
                duration += Config.TIME.USER_CARD_DEALING_GAP;
            }

            for(int i = 0; i < cardDealingUserList.Count; i++)
            {
                StartCoroutine (SetDealing2Sounds (duration));

                cardDealingUserList [i].DealingCard2 (Config.TIME.USER_CARD_DEALING_DURATION, duration);
                duration += Config.TIME.USER_CARD_DEALING_GAP;
            }
        }
        else
        {
            for (int idx = 0; idx < cardDealingUserList.Count; idx ++)
            {
                // Without animation both cards appear at once for each player using the
                // ISANI_FALSE duration.
                cardDealingUserList [idx].DealingCard1 (Config.TIME.ISANI_FALSE, 0f);
                cardDealingUserList [idx].DealingCard2 (Config.TIME.ISANI_FALSE, 0f);
            }
        }
    }

    /// <summary>
    /// Waits the given delay before the sound so it starts with the card tween scheduled at the
    /// same delay; deactivating or destroying this object stops pending sounds.
    /// </summary>
    IEnumerator SetDealing1Sounds (float delay)
    {
        yield return new WaitForSeconds(delay);

        GameSystem.Instance.SoundsManager.PlayAudioDealing1 (roomId);
    }

    IEnumerator SetDealing2Sounds (float delay)
    {
        yield return new WaitForSeconds(delay);

        GameSystem.Instance.SoundsManager.PlayAudioDealing2 (roomId);
    }

    /// <summary>
    /// Reveals the community cards from the message and returns the street name from their count: 3
    /// is FLOP, 4 TURN, 5 RIVER, and any other count PREFLOP.
    /// </summary>
    public string DealingCommunityCards (JsonClass.OnCCard cCardInfo)
    {
        if (cCardInfo.isAni)
        {
            float duration = 0f;
            
            for(int i = 0; i < cCardInfo.cards.Length; i++)
            {
                // A fresh idx per pass gives each callback its own index; the for loop's i is one
                // shared variable and would already equal cards.Length by the time the callbacks
                // run.
                int idx = i;

                // Slots already dealt are skipped, so on the turn only the fourth card animates
                // and the delays start from 0 for it.
                if (communityCardList[idx].isDealed == false)
                {
                    StartCoroutine (SetDealing1Sounds (duration));

                    // The face is set in the callback, so each card shows its value only after its
                    // deal tween ends.
                    communityCardList[idx].DealingCard(Config.TIME.COMMUNITY_CARD_DEALING_DURATION, duration, delegate ()
                                                       {
                                                           communityCardList[idx].SetCard(cCardInfo.cards[idx]);
                                                       });
                    duration += Config.TIME.COMMUNITY_CARD_DEALING_GAP;
                }
            }
        }
        else
        {
            for(int i = 0; i < cCardInfo.cards.Length; i++)
            {
                int idx = i;
                // Without animation every card in the message is dealt again instantly, including
                // cards already on the table.
                communityCardList[idx].DealingCard(Config.TIME.ISANI_FALSE, 0f, delegate ()
                                                   {
                                                       communityCardList[idx].SetCard(cCardInfo.cards[idx]);
                                                   });
            }
        }

        deckListCCard = cCardInfo.cards;
        
        labelMyDescription.text = Utils.GetHandDescription (deckListCCard, deckListUCard);
        Utils.SetLabelBold(labelMyDescription);
        // The description is shown only while the local seat is active, not folded and in the
        // hand.
        if (objMe.gameObject.activeSelf == true && objMe.userInfo.isFold == false && objMe.userInfo.isInGame == true)
        {
            objGroupMyDescription.SetActive (true);
        }
        else
        {
            objGroupMyDescription.SetActive (false);
        }

        int length = cCardInfo.cards.Length;

        if (length.Equals (3))
        {
            return "FLOP";
        }
        else if (length.Equals (4))
        {
            return "TURN";
        }
        else if (length.Equals (5))
        {
            return "RIVER";
        }
        return "PREFLOP";
    }

    /////////////////////////////////////////////// Evt.Click.

    public void OnClickMttRanking (string _tidx)
    {
        // Flips the ranking panel; while it is open, SetMttRanking runs now and then every 5
        // seconds, and closing it cancels the repeat.
        objGroupMttRanking.SetActive (!objGroupMttRanking.activeSelf);
        tidx = _tidx;
        if (objGroupMttRanking.activeSelf)
        {
            // InvokeRepeating finds the method by its name string, so renaming SetMttRanking stops
            // the refresh without a compile error.
            InvokeRepeating ("SetMttRanking", 0f, 5f);
        }
        else
        {
            CancelInvoke ("SetMttRanking");
        }
    }

    public void SetMttRanking ()
    {
        // The reply arrives in a callback; each reply clears and rebuilds the whole grid, using
        // whatever tidx held when this request was made.
        DataNetworkModel.Instance.GetMttInfo ((JsonClass.MttInfo mttInfo) =>
        {
            labelMttRanking_PlayersCnt.text = mttInfo.aliveUserCnt.ToString ();
            Utils.SetLabelBold(labelMttRanking_PlayersCnt);
            labelMttRanking_TablesCnt.text = mttInfo.tableCnt.ToString ();
            Utils.SetLabelBold(labelMttRanking_TablesCnt);
            
            Utils.ClearChildrenList (gridMttRanking);
            
            GameObject objItemMttRanking;
            for (int idx = 0; idx < mttInfo.players.Length; idx ++)
            {
                // The first loop adds the local player's own row, flagged true, at the top; the
                // second adds every player flagged false, so the local player also appears again
                // in the full list.
                if (mttInfo.players [idx].accessId.Equals (Config.USERINFO_ME.accessId) == true)
                {
                    objItemMttRanking = NGUITools.AddChild (gridMttRanking, Resources.Load <GameObject> ("Prefabs/Items/ItemMttRanking"));
                    objItemMttRanking.GetComponent <ItemMttRanking>().SetItem (mttInfo.players [idx], true);
                }
            }
            
            for (int idx = 0; idx < mttInfo.players.Length; idx ++)
            {
                objItemMttRanking = NGUITools.AddChild (gridMttRanking, Resources.Load <GameObject> ("Prefabs/Items/ItemMttRanking"));
                objItemMttRanking.GetComponent <ItemMttRanking>().SetItem (mttInfo.players [idx], false);
            }
            
            gridMttRanking.GetComponent <UIGrid>().Reposition();
        }, tidx);
    }

    /// <summary>
    /// Only changes the bubble and button colour for the given state; nothing is sent from here.
    /// </summary>
    public void OnClickStraddle (bool isSet)
    {
        if (isSet == false)
        {
            objBubbleStraddle.SetActive (false);
            objBtnStraddle.GetComponent <UISprite>().color = Config.COLOR.STRADDLE_DISABLE;
        }
        else
        {
            objBubbleStraddle.SetActive (true);
            objBtnStraddle.GetComponent <UISprite>().color = Config.COLOR.STRADDLE_ENABLE;
        }
    }

	public void OnClickEmoticon ()
	{
        // Each call flips the emoticon group between shown and hidden.
        objGroupEmoticon.SetActive (!objGroupEmoticon.activeSelf);
	}

	public void SetMomentumPanel ()
	{
	}
}

/*
 * Drives a tournament detail popup. SetInfo, SetPrizes and SetBlinds fill the fixed tabs from
 * PopupMttDetailController.mttRoomInfo_InDetail and the matchType schedule, and SetRealTimeInfo
 * fills live counts, rank and player rows from the data passed in. Once SetPolling turns polling
 * on, Update counts remainedTime down every frame and passes whole seconds to SetTime. SetTime
 * sets isStarted and isLateReg and works out the current blind level and the next break. A
 * coroutine calls the parent's Polling and then SetBtn once a second, and SetBtn reads those flags
 * and the latest live data to choose which action buttons show.
 */
using UnityEngine;
using System;
using System.Collections;

public class UIPopupMttDetail : MonoBehaviour {
	/// <summary>
	/// Set on every SetPolling call and used by the polling coroutine, so it is in place before the
	/// coroutine's first pass.
	/// </summary>
	private PopupMttDetailController parent;
	
	public UIPopupMttRegister _uiPopupMttRegister;
	
	public GameObject objBtnClose;
	public ItemCommonTab objTabInfo;
	public ItemCommonTab objTabPrizes;
	public ItemCommonTab objTabBlinds;
	public ItemCommonTab objTabPlayers;
	
	public GameObject objBtnRegisterDisable;
	public GameObject objBtnRegister;
	public GameObject objBtnUnRegister;
	public GameObject objBtnOpenTable;
	public GameObject objBtnBackToTable;

    public GameObject panelInfo;
	public GameObject panelPrizes;
	public GameObject panelBlinds;
	public GameObject panelPlayers;

	public GameObject tablePrizes;
	public GameObject tableBlinds;
	public GameObject tablePlayers;
	
	public UISprite spriteMttImg;

	public GameObject objRegistered;
	public GameObject objRegFinished;
	public GameObject objRegPlaying;
	
	public GameObject objTypeNormal;
	public GameObject objTypeFast;
	public GameObject objTypeDeep;
	public GameObject objTypeLucky;
	
	public UILabel labelRegState;
    public UILabel labelRegMid;
	public UILabel labelRegRemainedTime;
	public UILabel labelPrize;
	public UILabel labelStartTime;
	public UILabel labelBuyIn;
	
	public UILabel labelCurrentAlive;
	public UILabel labelCurrentRegistered;
    public UILabel labelCurrentRegisteredEmpty;
	public UILabel labelCurrentMyRank;
    public UILabel labelCurrentAlive2;
    public UILabel labelCurrentMyRankEmpty;
	public UILabel labelCurrentMyStack;
	public UILabel labelCurrentBlinds;
	public UILabel labelCurrentLevel;
	public UILabel labelCurrentAnte;
	public UILabel labelCurrentTimeLeft;
	public UILabel labelNextBreak;
	public UILabel labelLargest;
	public UILabel labelAverage;
	public UILabel labelSmallest;
	
	public UILabel labelGameType;
	public UILabel labelNumberOfPlayersPerTable;
	public UILabel labelStartingChips;
	public UILabel labelGuaranteedPrizes;
	public UILabel labelLateReg;
	public UILabel labelRebuys;
	public UILabel labelAddOn;
	public UILabel labelMinPlayers;
	public UILabel labelMaxPlayers;
	public UILabel labelBreakTime;
	
	public UILabel labelPrizePool;
	public UILabel labelPlacesPaid;
	
	public UILabel labelStartChips;
	
	public UILabel labelPlayersCnt;
	public UILabel labelTablesCnt;
	
	/// <summary>
	/// Blind schedule and chip settings for this tournament; SetInfo, SetBlinds and SetTime all
	/// read it, so it must be assigned before they run.
	/// </summary>
	public JsonClass.MttMatchType matchType;

	/// <summary>
	/// Index of the open tab (0 info, 1 prizes, 2 blinds, 3 players); SetRealTimeInfo redraws
	/// content only when this is 0 or 3.
	/// </summary>
	private int currentTabNo;

	/// <summary>
	/// Latest live data from SetRealTimeInfo; it stays null until the first call, and while it is
	/// null SetBtn never shows the open-table button.
	/// </summary>
	private JsonClass.MttInfo realTimeMttInfo;

	/// <summary>
	/// Both flags are written only by SetTime and read by SetBtn and SetRealTimeInfo, so they
	/// reflect the last countdown tick.
	/// </summary>
	private bool isStarted;
	private bool isLateReg;
	/// <summary>
	/// Seconds until the start, counted down by Update; after the start it goes negative, and its
	/// size is then the elapsed time.
	/// </summary>
	private float remainedTime;

	private bool isPollingOn;
	private Coroutine pollingRoutine;

	/// <summary>
	/// Wall-clock moment of the last pause, used on resume to deduct the paused span from
	/// remainedTime.
	/// </summary>
	private DateTime pauseTime;

	/// <summary>
	/// Highlights only the tab that matches idx; an idx outside 0–3 is still stored but leaves
	/// every tab as it was.
	/// </summary>
	public void SetTabPointer(int idx) {
		currentTabNo = idx;

		switch(idx) {
		case 0:
			objTabInfo.SetPopupTab(true);
			objTabPrizes.SetPopupTab(false);
			objTabBlinds.SetPopupTab(false);
			objTabPlayers.SetPopupTab(false);
			break;
		case 1:
			objTabInfo.SetPopupTab(false);
			objTabPrizes.SetPopupTab(true);
			objTabBlinds.SetPopupTab(false);
			objTabPlayers.SetPopupTab(false);
			break;
		case 2:
			objTabInfo.SetPopupTab(false);
			objTabPrizes.SetPopupTab(false);
			objTabBlinds.SetPopupTab(true);
			objTabPlayers.SetPopupTab(false);
			break;
		case 3:
			objTabInfo.SetPopupTab(false);
			objTabPrizes.SetPopupTab(false);
			objTabBlinds.SetPopupTab(false);
			objTabPlayers.SetPopupTab(true);
			break;
		default:
			break;
		}
	}

	public void SetBtn() {
		#region 나의 상태에 따른 버튼 셋팅
		
		// When opened from a table, only the back-to-table button shows, and the registration
		// markers are left as they were.
		if(PopupMttDetailController.mttRoomInfo_InDetail.isFromTable) {
			objBtnClose.SetActive(false);
			objBtnBackToTable.SetActive(true);

			objBtnRegisterDisable.SetActive(false);
			objBtnRegister.SetActive(false);
			objBtnUnRegister.SetActive(false);
			objBtnOpenTable.SetActive(false);
		} else {
			switch(PopupMttDetailController.mttRoomInfo_InDetail.myStatus) {
			case Config.MtsUserStatus.observe:
				objBtnRegisterDisable.SetActive(false);
				objBtnRegister.SetActive(false);
				objBtnUnRegister.SetActive(false);
				objBtnOpenTable.SetActive(false);
				objBtnBackToTable.SetActive(false);
				
				// After the start, registering is possible only during late registration; before
				// the start the register button always shows.
				if(isStarted) {
					objBtnRegisterDisable.SetActive(!isLateReg);
					objBtnRegister.SetActive(isLateReg);
				} else {
					objBtnRegisterDisable.SetActive(isStarted);
					objBtnRegister.SetActive(!isStarted);
				}
				
				objRegistered.SetActive(false);
				objRegFinished.SetActive(false);
				objRegPlaying.SetActive(false);
				
				break;
			case Config.MtsUserStatus.waiting:
				objBtnRegisterDisable.SetActive(false);
				objBtnRegister.SetActive(false);
				objBtnUnRegister.SetActive(true);
				objBtnOpenTable.SetActive(false);
				objBtnBackToTable.SetActive(false);

				// The open-table button replaces unregister only after live data has arrived and
				// the controller holds a room id.
				if(realTimeMttInfo != null) {
					if(PopupMttDetailController.currentRoomId != string.Empty) {
						objBtnUnRegister.SetActive(false);
						objBtnOpenTable.SetActive(true);
					}
				}
				
				objRegistered.SetActive(true);
				objRegFinished.SetActive(false);
				objRegPlaying.SetActive(false);

				break;
			case Config.MtsUserStatus.playing:
				objBtnRegisterDisable.SetActive(true);
				objBtnRegister.SetActive(false);
				objBtnUnRegister.SetActive(false);
				objBtnOpenTable.SetActive(false);
				objBtnBackToTable.SetActive(false);

				if(realTimeMttInfo != null) {
					if(PopupMttDetailController.currentRoomId != string.Empty) {
						// While playing, the table can be opened only if the grade is nonzero as
						// well as the room id being known; otherwise the disabled register button
						// stays.
						if(realTimeMttInfo.grade != 0) {
							objBtnRegisterDisable.SetActive(false);
							objBtnOpenTable.SetActive(true);
						}
					}
				}
				
				objRegistered.SetActive(false);
				objRegFinished.SetActive(false);
				objRegPlaying.SetActive(true);
				
				break;
			case Config.MtsUserStatus.retire:
				objBtnRegisterDisable.SetActive(true);
				objBtnRegister.SetActive(false);
				objBtnUnRegister.SetActive(false);
				objBtnOpenTable.SetActive(false);
				objBtnBackToTable.SetActive(false);
				
				objRegistered.SetActive(false);
				objRegFinished.SetActive(true);
				objRegPlaying.SetActive(false);
				
				break;
			default:
				break;
			}
		}

		#endregion
	}

	/// <summary>
	/// Stores the live data for SetBtn and then redraws only the open tab. Tab 0 gets counts, rank,
	/// stack and chip stats, tab 3 gets the player list, and tabs 1 and 2 are left alone. evt is
	/// passed on to the player buttons and receives a room id.
	/// </summary>
	public void SetRealTimeInfo(JsonClass.MttInfo mttInfo, Action<string> evt) {
		realTimeMttInfo = mttInfo;

		if(currentTabNo.Equals(0)) {
			// isStarted comes from the last SetTime call, so this layout appears only once the
			// countdown has reached zero or below.
			if(isStarted) {
				labelCurrentAlive.gameObject.SetActive(true);
				labelCurrentRegistered.gameObject.SetActive(true);
				labelCurrentRegisteredEmpty.gameObject.SetActive(false);

				labelCurrentAlive.text = mttInfo.aliveUserCnt.ToString();
				Utils.SetLabelBold(labelCurrentAlive);

				labelCurrentRegistered.text = "/ " + mttInfo.totalRegUserCnt.ToString();
				Utils.SetLabelBold(labelCurrentRegistered);

				// A grade of 0 swaps the rank and alive pair for the empty rank label.
				if(mttInfo.grade == 0) {
					labelCurrentMyRank.gameObject.SetActive(false);
					labelCurrentAlive2.gameObject.SetActive(false);
					labelCurrentMyRankEmpty.gameObject.SetActive(true);
				} else {
					labelCurrentMyRank.gameObject.SetActive(true);
					labelCurrentAlive2.gameObject.SetActive(true);
					labelCurrentMyRankEmpty.gameObject.SetActive(false);

					labelCurrentMyRank.text = Utils.ChangeOrdinalNumber(mttInfo.grade.ToString());
					Utils.SetLabelBold(labelCurrentMyRank);

					labelCurrentAlive2.text = "/ " + mttInfo.aliveUserCnt.ToString();
					Utils.SetLabelBold(labelCurrentAlive2);
				}

				labelCurrentMyStack.text = Utils.ConvertUlongToString(mttInfo.buyInCoins, 5);
				Utils.SetLabelBold(labelCurrentMyStack);

				labelLargest.text = Utils.ConvertUlongToString(mttInfo.largest, 5);
				labelAverage.text = Utils.ConvertUlongToString(mttInfo.average, 5);
				labelSmallest.text = Utils.ConvertUlongToString(mttInfo.smallest, 5);

				Utils.SetLabelBold(labelLargest);
				Utils.SetLabelBold(labelAverage);
				Utils.SetLabelBold(labelSmallest);

			} else {
				// Before the start only the registered count is shown. Every live figure gets the
				// same fixed placeholder text, and the level label keeps its localized wording
				// with the %n slot removed.
				labelCurrentAlive.gameObject.SetActive(false);
				labelCurrentRegistered.gameObject.SetActive(false);
				labelCurrentRegisteredEmpty.gameObject.SetActive(true);

				// A registered count of zero also shows the placeholder instead of 0.
				if(mttInfo.totalRegUserCnt > 0) {
					labelCurrentRegisteredEmpty.text = mttInfo.totalRegUserCnt.ToString();
					Utils.SetLabelBold(labelCurrentRegisteredEmpty);
				} else {
					labelCurrentRegisteredEmpty.text = System.Text.RegularExpressions.Regex.Unescape("\\u005bb\\u005d-\\u005b-\\u005d");
				}

				labelCurrentMyRank.gameObject.SetActive(false);
				labelCurrentAlive2.gameObject.SetActive(false);
				labelCurrentMyRankEmpty.gameObject.SetActive(true);
				labelCurrentMyRankEmpty.text = System.Text.RegularExpressions.Regex.Unescape("\\u005bb\\u005d-\\u005b-\\u005d");

				labelCurrentMyStack.text = System.Text.RegularExpressions.Regex.Unescape("\\u005bb\\u005d-\\u005b-\\u005d");
				labelCurrentLevel.text = Localization.Get("Text_LevelAmt").Replace("%n", string.Empty);
				labelCurrentBlinds.text = System.Text.RegularExpressions.Regex.Unescape("\\u005bb\\u005d-\\u005b-\\u005d");
				labelCurrentAnte.text = System.Text.RegularExpressions.Regex.Unescape("\\u005bb\\u005d-\\u005b-\\u005d");
				labelCurrentTimeLeft.text = System.Text.RegularExpressions.Regex.Unescape("\\u005bb\\u005d-\\u005b-\\u005d");
				labelNextBreak.text = System.Text.RegularExpressions.Regex.Unescape("\\u005bb\\u005d-\\u005b-\\u005d");

				labelLargest.text = System.Text.RegularExpressions.Regex.Unescape("\\u005bb\\u005d-\\u005b-\\u005d");
				labelAverage.text = System.Text.RegularExpressions.Regex.Unescape("\\u005bb\\u005d-\\u005b-\\u005d");
				labelSmallest.text = System.Text.RegularExpressions.Regex.Unescape("\\u005bb\\u005d-\\u005b-\\u005d");
			}
		} else if(currentTabNo.Equals(3)) {
			SetPlayers(mttInfo, evt);
		}
	}

	public void SetInfo() {
		// The banner sprite name is built from the room level, so level 3 selects img_mtt_l3.
		spriteMttImg.spriteName = "img_mtt_l" + PopupMttDetailController.mttRoomInfo_InDetail.level;

		// Markers are cleared first so that at most one shows for the current status, and none
		// shows for observe.
		objRegistered.SetActive(false);
		objRegFinished.SetActive(false);
		objRegPlaying.SetActive(false);

		switch(PopupMttDetailController.mttRoomInfo_InDetail.myStatus) {
		case Config.MtsUserStatus.observe:
			break;
		case Config.MtsUserStatus.waiting:
			objRegistered.SetActive(true);
			break;
		case Config.MtsUserStatus.playing:
			objRegPlaying.SetActive(true);
			break;
		case Config.MtsUserStatus.retire:
			objRegFinished.SetActive(true);
			break;
		default:
			break;
		}

		// Match type codes map 0 to normal, 1 to deep, 2 to fast and 3 to lucky; any other code
		// shows no type badge.
		switch(PopupMttDetailController.mttRoomInfo_InDetail.matchType) {
		case 0:
			objTypeNormal.SetActive(true);
			break;
		case 2:
			objTypeFast.SetActive(true);
			break;
		case 1:
			objTypeDeep.SetActive(true);
			break;
		case 3:
			objTypeLucky.SetActive(true);
			break;
		default:
			break;
		}

		labelPrize.text = Utils.ConvertUlongToString(PopupMttDetailController.mttRoomInfo_InDetail.prizeCoins, 14);

		// The start timestamp is converted to local time and then formatted with en-US month names
		// and a 24-hour clock, whatever the device culture is.
		DateTime dt = Utils.ConvertTimeStampToDatetime((ulong)PopupMttDetailController.mttRoomInfo_InDetail.startingTime).ToLocalTime();
		System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");
		labelStartTime.text = dt.ToString("MMM d", culture) + ", " + dt.ToString("HH:mm", culture);

		// Buy-in text takes three forms: tickets only when the coin price is 0, coins or tickets
		// when both are set, and coins only when there are no tickets. In ticket names L becomes
		// Lv, so L2 with quantity 3 reads Lv2 x 3.
		if(PopupMttDetailController.mttRoomInfo_InDetail.buyInTicketQuantity > 0) {
			if(PopupMttDetailController.mttRoomInfo_InDetail.buyInCoins == 0) {
				labelBuyIn.text = PopupMttDetailController.mttRoomInfo_InDetail.buyInTicket.Replace("L", "Lv") + " x " + PopupMttDetailController.mttRoomInfo_InDetail.buyInTicketQuantity;
			} else {
				labelBuyIn.text = Utils.ConvertUlongToString(PopupMttDetailController.mttRoomInfo_InDetail.buyInCoins, 5) + " " + Localization.Get("Text_Coins") + " " + Localization.Get("Text_Or") + " " + PopupMttDetailController.mttRoomInfo_InDetail.buyInTicket.Replace("L", "Lv") + " x " + PopupMttDetailController.mttRoomInfo_InDetail.buyInTicketQuantity;
			}
		} else {
			labelBuyIn.text = Utils.ConvertUlongToString(PopupMttDetailController.mttRoomInfo_InDetail.buyInCoins, 5) + Localization.Get("Text_Coins");
		}

		#region Bold
		Utils.SetLabelBold(labelPrize);
		Utils.SetLabelBold(labelStartTime);
		Utils.SetLabelBold(labelBuyIn);
		#endregion

		labelGameType.text = matchType.type;
		labelNumberOfPlayersPerTable.text = 9.ToString();
		labelStartingChips.text = Utils.ConvertUlongToString((ulong)matchType.startingCoins, 14);
		labelGuaranteedPrizes.text = Utils.ConvertUlongToString(PopupMttDetailController.mttRoomInfo_InDetail.prizeCoins, 14);
		// Shown as the raw lateRegisterExpire number, which SetTime treats as minutes.
		labelLateReg.text = PopupMttDetailController.mttRoomInfo_InDetail.lateRegisterExpire.ToString();

		if(PopupMttDetailController.mttRoomInfo_InDetail.rebuyTimes > 0) {
			labelRebuys.text = Localization.Get("Text_Available") + " (" + Localization.Get("Text_MaxPerPlayer").Replace("%n", PopupMttDetailController.mttRoomInfo_InDetail.rebuyTimes.ToString()) + ")";
		} else {
			labelRebuys.text = Localization.Get("Text_NotAvailable");
		}
		
		// Add-ons show the matchType.addonCoins amount, not the number of add-ons allowed.
		if(PopupMttDetailController.mttRoomInfo_InDetail.addOnTimes > 0) {
			labelAddOn.text = Localization.Get("Text_Available") + " (" + Utils.ConvertUlongToString(matchType.addonCoins, 14) + System.Text.RegularExpressions.Regex.Unescape("\\u0020") + Localization.Get("Text_Coins") + ")";
		} else {
			labelAddOn.text = Localization.Get("Text_NotAvailable");
		}

		labelMinPlayers.text = Utils.ConvertUlongToString((ulong)PopupMttDetailController.mttRoomInfo_InDetail.minPlayers, 14);
		labelMaxPlayers.text = Utils.ConvertUlongToString((ulong)PopupMttDetailController.mttRoomInfo_InDetail.maxPlayers, 14);
		// A dash is shown here until SetTime fills this label after the start.
		labelBreakTime.text = "-";
	}

	/// <summary>
	/// Finds the payout structure whose name equals the room's rewardCode and builds the prize rows
	/// from its table. With no match the labels and rows stay as they were, and if several entries
	/// match, the last one wins.
	/// </summary>
	public void SetPrizes() {
		for(int i = 0; i < Config.MTT_STRUCTURE.payout.Length; i++) {
			if(Config.MTT_STRUCTURE.payout[i].name.Equals(PopupMttDetailController.mttRoomInfo_InDetail.rewardCode)) {
				labelPrizePool.text = Utils.ConvertUlongToString(Config.MTT_STRUCTURE.payout[i].prizePool, 15);
				labelPlacesPaid.text = Utils.ConvertUlongToString((ulong)Config.MTT_STRUCTURE.payout[i].placesPaid, 6);

				#region Bold
				Utils.SetLabelBold(labelPrizePool);
				Utils.SetLabelBold(labelPlacesPaid);
				#endregion

				// Old rows are removed before new ones are added, so calling this again does not
				// duplicate the list.
				Utils.ClearChildrenList(tablePrizes);

				for(int j = 0; j < Config.MTT_STRUCTURE.payout[i].table.Length; j++) {
					GameObject item = NGUITools.AddChild(tablePrizes, Resources.Load<GameObject>("Prefabs/Items/ItemMttPrize"));
					// Each row gets its zero-based position j together with its payout entry.
					item.GetComponent<ItemMttPrize>().SetItem(j, Config.MTT_STRUCTURE.payout[i].table[j]);
				}
				
				tablePrizes.GetComponent<UITable>().Reposition();
			}
		}
	}

	/// <summary>
	/// Rebuilds the blind rows from matchType.blindLevel and passes the room's rebuy and add-on
	/// counts to every row.
	/// </summary>
	public void SetBlinds() {
		labelStartChips.text = Utils.ConvertUlongToString((ulong)matchType.startingCoins, 6);

		#region Bold
		Utils.SetLabelBold(labelStartChips);
		#endregion

		Utils.ClearChildrenList(tableBlinds);
		
		// Breaks do not advance the level number. With level, level, break, level the rows get 0,
		// 1, 1, 2, because breakCount is raised before a break row is numbered.
		int breakCount = 0;
		for(int i = 0; i < matchType.blindLevel.Length; i++) {
			if(matchType.blindLevel[i].isBreakTime) {
				breakCount += 1;
			}

			GameObject item = NGUITools.AddChild(tableBlinds, Resources.Load<GameObject>("Prefabs/Items/ItemMttBlind"));
			item.GetComponent<ItemMttBlind>().SetItem(i - breakCount, matchType.blindLevel[i], PopupMttDetailController.mttRoomInfo_InDetail.rebuyTimes, PopupMttDetailController.mttRoomInfo_InDetail.addOnTimes);
		}

		tableBlinds.GetComponent<UITable>().Reposition();
	}

	/// <summary>
	/// Shows the alive and table counts, then rebuilds one row per player; with a null players
	/// array the list is left empty and is not repositioned.
	/// </summary>
	public void SetPlayers(JsonClass.MttInfo mttInfo, Action<string> evt) {
		labelPlayersCnt.text = mttInfo.aliveUserCnt.ToString();
		labelTablesCnt.text = mttInfo.tableCnt.ToString();

		#region Bold
		Utils.SetLabelBold(labelPlayersCnt);
		Utils.SetLabelBold(labelTablesCnt);
		#endregion

		Utils.ClearChildrenList(tablePlayers);

		if(mttInfo.players != null) {
			for(int i = 0; i < mttInfo.players.Length; i++) {
				GameObject item = NGUITools.AddChild(tablePlayers, Resources.Load<GameObject>("Prefabs/Items/ItemMttPlayer"));
				item.GetComponent<ItemMttPlayer>().SetItem(mttInfo.players[i]);

				// Copying i gives each click handler its own index. Capturing i directly would
				// leave every button reading the loop variable's final value, which is past the
				// end of the array.
				int index = i;
				// Handlers already on the prefab's button are cleared before adding the one that
				// plays the button sound and passes that player's roomId to evt.
				item.GetComponent<ItemMttPlayer>().objBtnOpen.GetComponent<UIEventTrigger>().onClick.Clear();
				item.GetComponent<ItemMttPlayer>().objBtnOpen.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
					GameSystem.Instance.SoundsManager.PlayAudioBtn();
					evt(mttInfo.players[index].roomId);
				}));
			}

			tablePlayers.GetComponent<UITable>().Reposition();
		}
	}

	/// <summary>
	/// A positive _remainedTime means registration is still open. Zero or negative means the
	/// tournament has started, and the absolute value is the elapsed seconds. After the start this
	/// method also sets the current level, blinds, ante and both countdowns.
	/// </summary>
	public void SetTime(int _remainedTime) {
		TimeSpan timeSpan = TimeSpan.FromSeconds(_remainedTime);

		if(_remainedTime > 0) {
			isStarted = false;
			isLateReg = false;

			labelRegState.color = Config.COLOR.MTT_REGISTERING;
			labelRegState.text = Localization.Get("Text_Registering_B");

			labelRegMid.text = Localization.Get("Text_StartsIn");

			labelRegRemainedTime.color = Config.COLOR.MTT_REGISTERING;

			// Only the two largest units are shown: 90061 s gives 1d 1h, 3725 s gives 1h 2m, and
			// 125 s gives 2m 5s.
			if(timeSpan.Days > 0) {
				labelRegRemainedTime.text = timeSpan.Days + "d " + timeSpan.Hours + "h";
			} else if(timeSpan.Hours > 0) {
				labelRegRemainedTime.text = timeSpan.Hours + "h " + timeSpan.Minutes + "m";
			} else {
				labelRegRemainedTime.text = timeSpan.Minutes + "m " + timeSpan.Seconds + "s";
			}
		} else {
			isStarted = true;
			_remainedTime *= -1;

			// lateRegisterExpire is in minutes. With 30 minutes and 600 s elapsed, the window is
			// still open and closes in 1200 s, shown as 20m 0s.
			if(_remainedTime < PopupMttDetailController.mttRoomInfo_InDetail.lateRegisterExpire * 60) {
				isLateReg = true;

				labelRegState.color = Config.COLOR.MTT_LATEREG;
				labelRegState.text = Localization.Get("Text_LateReg_B");

				labelRegMid.text = Localization.Get("Text_ClosesIn");

				labelRegRemainedTime.color = Config.COLOR.MTT_LATEREG;

				TimeSpan closesIn = TimeSpan.FromSeconds(PopupMttDetailController.mttRoomInfo_InDetail.lateRegisterExpire * 60 - _remainedTime);

				if(closesIn.Hours > 0) {
					labelRegRemainedTime.text = closesIn.Hours + "h " + closesIn.Minutes + "m";
				} else {
					labelRegRemainedTime.text = closesIn.Minutes + "m " + closesIn.Seconds + "s";
				}
			} else {
				isLateReg = false;

				// Once late registration has ended, the label shows the time since the start, so
				// 4000 s elapsed gives 1h 6m.
				TimeSpan runningFor = TimeSpan.FromSeconds(_remainedTime);

				labelRegState.color = Config.COLOR.MTT_RUNNING;
				labelRegState.text = Localization.Get("Text_Running_B");

				labelRegMid.text = Localization.Get("Text_For");

				labelRegRemainedTime.color = Config.COLOR.MTT_RUNNING;

				if(runningFor.Hours > 0) {
					labelRegRemainedTime.text = runningFor.Hours + "h " + runningFor.Minutes + "m";
				} else {
					labelRegRemainedTime.text = runningFor.Minutes + "m " + runningFor.Seconds + "s";
				}
			}

			#region Current Level
			int currentLevel = 0;

			TimeSpan timeLeft = TimeSpan.FromSeconds(0);
			TimeSpan timeInBreak = TimeSpan.FromSeconds(0);

			int breaksSoFar = 0;
			int breaksPassed = 0;

			int breakCount = 0;

			int totalTime = 0;

			// blindLevel[i].time is in minutes and totalTime is the start of entry i. Every entry
			// that has started by now is counted. For example, with levels 10, 10, break 5, 10 and
			// 1300 s elapsed, entries 0–2 have started. That gives currentLevel = 3 - 1 = 2,
			// breaksPassed = 1 and timeLeft = 25 min.
			for(int i = 0; i < matchType.blindLevel.Length; i++) {
				if(matchType.blindLevel[i].isBreakTime) {
					breaksSoFar += 1;
				}

				if(totalTime * 60 < _remainedTime) {
					currentLevel = i + 1 - breaksSoFar;

					timeLeft = TimeSpan.FromSeconds(timeLeft.TotalSeconds + (matchType.blindLevel[i].time * 60));

					if(matchType.blindLevel[i].isBreakTime) {
						breaksPassed += 1;
					}
				}
				
				// totalTime is advanced after the test, so each entry is checked against its own
				// start time.
				totalTime += matchType.blindLevel[i].time;
			}

			// Adds up entry lengths until the first break that has not yet begun, which gives the
			// start of the next break; if there is no later break, the sum runs to the end of the
			// schedule. In the example above the only break has begun, so all entries are summed,
			// giving 2100 s.
			for(int i = 0; i < matchType.blindLevel.Length; i++) {
				if(matchType.blindLevel[i].isBreakTime) {
					if(breakCount == breaksPassed) {
						break;
					}

					breakCount += 1;
					timeInBreak = TimeSpan.FromSeconds(timeInBreak.TotalSeconds + (matchType.blindLevel[i].time * 60));
				} else {
					timeInBreak = TimeSpan.FromSeconds(timeInBreak.TotalSeconds + (matchType.blindLevel[i].time * 60));
				}
			}
			#endregion

			// currentLevel - 1 + breaksPassed is the index of the latest started entry, 2 in the
			// example, which is the break. At 0 s elapsed no entry counts, so currentLevel stays 0
			// and these labels keep their previous text.
			if(currentLevel > 0) {
				if(matchType.blindLevel[currentLevel - 1 + breaksPassed].isBreakTime) {
					labelCurrentLevel.text = Localization.Get("Text_BreakTime");
					labelCurrentBlinds.text = Localization.Get("Text_BreakTime");
					labelCurrentAnte.text = Localization.Get("Text_BreakTime");
				} else {
					labelCurrentLevel.text = Localization.Get("Text_LevelAmt").Replace("%n", currentLevel.ToString());
					labelCurrentBlinds.text = Utils.ConvertUlongToString((ulong)matchType.blindLevel[currentLevel - 1 + breaksPassed].stake.sb, 5) + " / " + Utils.ConvertUlongToString((ulong)matchType.blindLevel[currentLevel - 1 + breaksPassed].stake.bb, 5);
					labelCurrentAnte.text = Utils.ConvertUlongToString((ulong)matchType.blindLevel[currentLevel - 1 + breaksPassed].stake.ante, 5);
				}
			}

			// Both countdowns subtract the elapsed seconds from the computed end points. In the
			// example 1500 − 1300 gives 03:20 until the level ends and 2100 − 1300 gives 13:20
			// until the next break. Hours are shown only when at least one hour is left.
			TimeSpan timeLeftReal = TimeSpan.FromSeconds(timeLeft.TotalSeconds - _remainedTime);
			TimeSpan timeInBreakReal = TimeSpan.FromSeconds(timeInBreak.TotalSeconds - _remainedTime);

			if(timeLeftReal.Hours > 0) {
				labelCurrentTimeLeft.text = Utils.GetTwoPositionInteger(timeLeftReal.Hours) + ":" + Utils.GetTwoPositionInteger(timeLeftReal.Minutes) + ":" + Utils.GetTwoPositionInteger(timeLeftReal.Seconds);
			} else {
				labelCurrentTimeLeft.text = Utils.GetTwoPositionInteger(timeLeftReal.Minutes) + ":" + Utils.GetTwoPositionInteger(timeLeftReal.Seconds);
			}

			if(timeInBreakReal.Hours > 0) {
				labelNextBreak.text = Utils.GetTwoPositionInteger(timeInBreakReal.Hours) + ":" + Utils.GetTwoPositionInteger(timeInBreakReal.Minutes) + ":" + Utils.GetTwoPositionInteger(timeInBreakReal.Seconds);
			} else {
				labelNextBreak.text = Utils.GetTwoPositionInteger(timeInBreakReal.Minutes) + ":" + Utils.GetTwoPositionInteger(timeInBreakReal.Seconds);
			}

			// The break guide reuses the next-break text through its %n slot.
			labelBreakTime.text = Localization.Get("Text_BreakTimeGuide").Replace("%n", labelNextBreak.text);
		}

		#region Bold
		Utils.SetLabelBold(labelRegState);
		Utils.SetLabelBold(labelRegRemainedTime);
		#endregion
	}

	void Update () {
		if(isPollingOn) {
			remainedTime -= Time.deltaTime;
			
			// The int cast truncates toward zero, so 5.9 s becomes 5, and −0.5 s becomes 0, which
			// SetTime treats as started.
			int remainedSeconds = (int)TimeSpan.FromSeconds(remainedTime).TotalSeconds;

			SetTime(remainedSeconds);

			// When opened from a table, the countdown is written back so the shared room info
			// carries the current value.
			if(PopupMttDetailController.mttRoomInfo_InDetail.isFromTable) {
				PopupMttDetailController.mttRoomInfo_InDetail.remainedTime = remainedSeconds;
			}
		}
	}

	/// <summary>
	/// Turning on seeds remainedTime from the shared room info and starts the coroutine only if
	/// polling is off, so repeated calls do not stack coroutines. Turning off stops both the Update
	/// countdown and the coroutine.
	/// </summary>
	public void SetPolling(bool isOn, PopupMttDetailController _parent) {
		parent = _parent;

		if(isOn && !isPollingOn) {
			remainedTime = PopupMttDetailController.mttRoomInfo_InDetail.remainedTime;

			isPollingOn = true;
			pollingRoutine = StartCoroutine(Polling());
		} else if(!isOn) {
			isPollingOn = false;
			if(pollingRoutine != null) {
				StopCoroutine(pollingRoutine);
				pollingRoutine = null;
			}
		}
	}
	
	/// <summary>
	/// StartCoroutine runs the first pass at once, so the parent polls and the buttons refresh
	/// immediately, then again once a second until the coroutine is stopped.
	/// </summary>
	IEnumerator Polling() {
		while(true) {
			parent.Polling();
			SetBtn();
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Time.deltaTime in Update does not cover time spent paused, so on resume the wall-clock
	/// length of the pause is deducted to keep the countdown in step.
	/// </summary>
	void OnApplicationPause(bool isPause) {
		if(isPause) {
			pauseTime = DateTime.Now;
		} else {
			remainedTime -= (float)(DateTime.Now - pauseTime).TotalSeconds;
		}
	}
}

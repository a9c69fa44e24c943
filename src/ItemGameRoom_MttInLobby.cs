/*
 * Shows one tournament in the lobby and keeps its registration countdown running. SetItem fills
 * the fixed parts: level image, the player's status badge, match type marker, prize, start time,
 * buy-in and registration counts. SetTimer copies mttRoomInfo.remainedTime into a float, and
 * Update lowers it each frame, writes it back as whole seconds and draws it through SetTime.
 * OnApplicationPause subtracts the time spent paused.
 */
using UnityEngine;
using System;

public class ItemGameRoom_MttInLobby : MonoBehaviour
{
	public JsonClass.MttRoomInfo mttRoomInfo;
	public UISprite spriteImg;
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
	public UILabel labelUserCnt;

	float remainedTime;
	bool isTimerOn;
	DateTime pauseTime;

	public void SetItem( GameObject parentPanel, int _idx, JsonClass.MttRoomInfo _roomInfo ) 
	{
		mttRoomInfo = _roomInfo;
		spriteImg.spriteName = "img_mtt_l" + _roomInfo.level;

		// All three badges are hidden first, so observe leaves none shown.
		objRegistered.SetActive(false);
		objRegFinished.SetActive(false);
		objRegPlaying.SetActive(false);
		switch(mttRoomInfo.myStatus) {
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
		}

		// Only the marker for the current matchType is activated; none are deactivated here.
		switch(mttRoomInfo.matchType) {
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
		}
		labelPrize.text = Utils.ConvertUlongToString(mttRoomInfo.prizeCoins, 14);
		DateTime dt = Utils.ConvertTimeStampToDatetime((ulong)mttRoomInfo.startingTime).ToLocalTime();
		System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");
		// The start time is shown in local time with en-US month abbreviations, whatever the
		// device culture.
		labelStartTime.text = dt.ToString("MMM d", culture) + ", " + dt.ToString("HH:mm", culture);
		// A ticket only is shown when tickets are required and the coin price is 0; coins or a
		// ticket when both are set; coins only when no ticket is needed.
		if(mttRoomInfo.buyInTicketQuantity > 0) {
			if(mttRoomInfo.buyInCoins == 0) {
				labelBuyIn.text = mttRoomInfo.buyInTicket.Replace("L", "Lv") + " x " + mttRoomInfo.buyInTicketQuantity;
			} else {
				labelBuyIn.text = Utils.ConvertUlongToString(mttRoomInfo.buyInCoins, 5) + " " + Localization.Get("Text_Coins") + " " + Localization.Get("Text_Or") + " " + mttRoomInfo.buyInTicket.Replace("L", "Lv") + " x " + mttRoomInfo.buyInTicketQuantity;
			}
		} else {
			labelBuyIn.text = Utils.ConvertUlongToString(mttRoomInfo.buyInCoins, 5) + Localization.Get("Text_Coins");
		}
		labelUserCnt.text = Utils.ConvertUlongToString((ulong)mttRoomInfo.registeredUserCnt, 3) + " / " + Utils.ConvertUlongToString((ulong)mttRoomInfo.maxPlayers, 3);


		Utils.SetLabelBold(labelPrize);
		Utils.SetLabelBold(labelStartTime);
		Utils.SetLabelBold(labelBuyIn);
		Utils.SetLabelBold(labelUserCnt);
	}
	public void OnClickedItem()
	{
	}
	/// <summary>
	/// A positive value counts down to the start, for example 3725 seconds gives "1h 2m". Zero or
	/// below means the tournament has started; the value is negated and compared with
	/// lateRegisterExpire, which is in minutes.
	/// </summary>
	public void SetTime(int _remainedTime)
	{
		TimeSpan timeSpan = TimeSpan.FromSeconds(_remainedTime);
		if(_remainedTime > 0) {
			labelRegState.color = Config.COLOR.MTT_REGISTERING;
			labelRegState.text = Localization.Get("Text_Registering_B");
			labelRegMid.text =  Localization.Get("Text_StartsIn");
			labelRegRemainedTime.color = Config.COLOR.MTT_REGISTERING;
			if(timeSpan.Days > 0) {
				labelRegRemainedTime.text = timeSpan.Days + "d " + timeSpan.Hours + "h";
			} else if(timeSpan.Hours > 0) {
				labelRegRemainedTime.text = timeSpan.Hours + "h " + timeSpan.Minutes + "m";
			} else {
				labelRegRemainedTime.text = timeSpan.Minutes + "m " + timeSpan.Seconds + "s";
			}
		} else {
			_remainedTime = -_remainedTime;
			// For example, lateRegisterExpire 30 gives an 1800-second window. At 600 seconds after
			// the start, the row shows late registration closing in "20m 0s"; from 1800 seconds
			// on, it shows the running time.
			if(_remainedTime < (mttRoomInfo.lateRegisterExpire*60)) {
				labelRegState.color = Config.COLOR.MTT_LATEREG;
				labelRegState.text = Localization.Get("Text_LateReg_B");
				labelRegMid.text =  Localization.Get("Text_ClosesIn");
				labelRegRemainedTime.color = Config.COLOR.MTT_LATEREG;

				TimeSpan closesIn = TimeSpan.FromSeconds((mttRoomInfo.lateRegisterExpire*60) - _remainedTime);
				if(closesIn.Hours > 0) {
					labelRegRemainedTime.text = closesIn.Hours + "h " + closesIn.Minutes + "m";
				} else {
					labelRegRemainedTime.text = closesIn.Minutes + "m " + closesIn.Seconds + "s";
				}
			} else {
				TimeSpan runningFor = TimeSpan.FromSeconds(_remainedTime);

				labelRegState.color = Config.COLOR.MTT_RUNNING;
				labelRegState.text = Localization.Get("Text_Running_B");
				labelRegMid.text =  Localization.Get("Text_For");
				labelRegRemainedTime.color = Config.COLOR.MTT_RUNNING;

				if(runningFor.Hours > 0) {
					labelRegRemainedTime.text = runningFor.Hours + "h " + runningFor.Minutes + "m";
				} else {
					labelRegRemainedTime.text = runningFor.Minutes + "m " + runningFor.Seconds + "s";
				}
			}
		}
		Utils.SetLabelBold(labelRegState);
		Utils.SetLabelBold(labelRegRemainedTime);
	}
	void Update()
	{
		if(isTimerOn == true) {
			remainedTime -= Time.deltaTime;
			// The cast truncates toward zero: 12.7 becomes 12 and -0.4 becomes 0, which SetTime
			// treats as started.
			var totalSeconds = (int)TimeSpan.FromSeconds(remainedTime).TotalSeconds;
			mttRoomInfo.remainedTime = totalSeconds;
			SetTime(totalSeconds);
		}
	}
	public void SetTimer(bool isOn)
	{
		// The count is seeded only when the timer was off, so repeated calls with true do not
		// reset a running countdown.
		if(isOn == true && isTimerOn == false) {
			remainedTime = mttRoomInfo.remainedTime;
			isTimerOn = true;
		} else if(isOn == false) {
			isTimerOn = false;
		}
	}
	/// <summary>
	/// Stores the clock time on pause and subtracts the paused span on resume, so time spent paused
	/// still counts down.
	/// </summary>
	void OnApplicationPause(bool isPause)
	{
		if(isPause == true) {
			pauseTime = DateTime.Now;
		} else {
			remainedTime -= (float)(DateTime.Now - pauseTime).TotalSeconds;
		}
	}
}

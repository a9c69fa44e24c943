/*
 * Fills a profile popup for either the local user or another user. SetPopup stores the given
 * UserInfo, compares its accessId with Config.USERINFO_ME to choose between edit controls and
 * friend/tag controls, and fills the common labels and the record page from userStat.normal.
 * OnClickTab later reads that stored userInfo to fill the shared career page, so SetPopup must run
 * first. Text entry works in two steps: OnClickKeyboard opens the on-screen keyboard and records
 * which field and accessId it is for. Update then polls the keyboard every frame and passes its
 * text to InputKeyboard. Photo deletion is only recorded in the public isMotifyPicture and
 * texture2DUserImg fields.
 */
using UnityEngine;

public class UIPopupProfile : MonoBehaviour {
	// Common
	public GameObject objBtnClose;
	public UITexture textureUserImg;
	public UILabel labelNickName;
	public UILabel labelLevel;
	public UILabel labelCoins;

	// 내 프로필
	public GameObject objBtnUserImg;
	public GameObject objBtnChangePhoto;
	public GameObject objBtnDeletePhoto;
	public GameObject objBtnModifyNickName;
	public GameObject objBtnTickets;

	// 다른 사용자
	public GameObject objBtnAddFriend;
	public GameObject objAddFriendIcon;
	public GameObject objAddFriendLoading;
	public GameObject objAddedFriend;
	public GameObject objGroupTag;
	public GameObject[] objTagBtnList;			// 0~4 -> tag 1~5
	/// <summary>
	/// Check mark i is shown only when the tag color equals i + 1, so color 0 shows none.
	/// </summary>
	public GameObject[] objTagCheckMarkList;
	public GameObject objBtnComment;
	public UILabel labelComment;

	// Help
	public GameObject objBtnHelp;
	public GameObject objGroupHelp;
	public GameObject objBtnHelpClose;

	// Tabs
	public ItemCommonTab objTabRecord;
	public ItemCommonTab objTabCareer;
	public ItemCommonTab objTabCareerHoldem;
	public ItemCommonTab objTabCareerMtt;
	public GameObject objPageRecord;
	public GameObject objPageCareer;

	// Record (userStat.normal)
	public UILabel record_labelHandsCount;
	public UILabel record_labelAvgEarn;
	public UILabel record_labelBiggestEarn;
	public UILabel record_labelFlopSeen;
	public UILabel record_labelTournamentWins;
	public UILabel record_labelTournamentEarnCnt;
	public UILabel record_labelBestHand;

	// Career (userStat.cash / sng / mtt)
	public UILabel career_labelWinningRate;
	public UILabel career_labelVpip;
	public UILabel career_labelPfr;
	public UILabel career_labelWtsd;
	public UILabel career_labelWdsd;
	public UILabel career_labelThreeBet;
	public UILabel career_labelContiBet;

	/// <summary>
	/// Non-null only while an entry is open; Update polls it and clears it once the user finishes.
	/// </summary>
	TouchScreenKeyboard keyboard;
	string inputType = string.Empty;
	string inputAccessId = string.Empty;
	/// <summary>
	/// The field's text from before the keyboard opened, put back if the entry ends blank.
	/// </summary>
	string shownText = string.Empty;
	JsonClass.UserInfo userInfo;

	[HideInInspector] public string nickname = string.Empty;
	[HideInInspector] public bool isMotifyPicture = false;
	[HideInInspector] public Texture2D texture2DUserImg;

	void Update ()
	{
		if (keyboard != null)
		{
			if (keyboard.done)
			{
				// Only spaces are stripped, so an entry of just spaces counts as blank. For
				// example, "  " restores shownText and is never sent as finished.
				if (keyboard.text.Replace(" ", string.Empty) != string.Empty)
				{
					InputKeyboard(inputType, keyboard.text, true);
				}
				else
				{
					// isFinished is false here, so a blank entry sends no comment request.
					InputKeyboard(inputType, shownText, false);
				}
				// Clearing the keyboard stops the polling, so each opened keyboard reaches
				// InputKeyboard with isFinished true at most once.
				keyboard = null;
			}
			else
			{
				// While typing, the label mirrors the partial text on every frame, but nothing is
				// sent.
				InputKeyboard(inputType, keyboard.text, false);
			}
		}
	}

	/// <summary>
	/// 닉네임은 닫을 때 저장되고, 코멘트는 입력이 끝나면 바로 보낸다.
	/// </summary>
	public void InputKeyboard(string type, string input, bool isFinished)
	{
		switch (type) {
		case "NICKNAME":
			nickname = input;
			labelNickName.text = input;
			break;
		case "COMMENT":
			labelComment.text = input;
			if (isFinished) {
				// The result is ignored, so the label keeps the new text even if the request
				// fails.
				DataNetworkModel.Instance.ReqTagMemo(delegate(bool isSuccess) { }, inputAccessId, input);
			}
			break;
		}
	}

	public void OnClickKeyboard(string cmd, string accessId)
	{
		inputType = cmd;
		inputAccessId = accessId;
		// Any cmd other than "NICKNAME" takes its old text from the comment label.
		shownText = cmd == "NICKNAME" ? labelNickName.text : labelComment.text;

		// The keyboard opens empty, so the previous text survives only in shownText.
		keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.ASCIICapable, true, true, false, false, string.Empty);
	}

	/// <summary>
	/// 내 프로필이면 수정 버튼들을, 다른 사용자면 친구추가(친구가 아니고 신청할 수 있을 때만)와 태그/코멘트를 보인다.
	/// </summary>
	public void SetPopup(JsonClass.UserInfo _userInfo)
	{
		userInfo = _userInfo;
		bool isMe = userInfo.accessId.Equals(Config.USERINFO_ME.accessId);

		nickname = userInfo.nickName;
		// Resets the flag so a deletion made while showing an earlier profile does not carry over.
		isMotifyPicture = false;
		labelNickName.text = userInfo.nickName;
		labelLevel.text = userInfo.level.ToString();
		labelCoins.text = Utils.ConvertUlongToString(userInfo.coins, 11);

		if (userInfo.usePhoto) {
			StartCoroutine(Utils.SetImage(userInfo.accessId, textureUserImg));
		} else {
			textureUserImg.mainTexture = GameSystem.Instance.userDefaultImg;
		}

		objBtnUserImg.SetActive(isMe);
		objBtnModifyNickName.SetActive(isMe);
		objBtnTickets.SetActive(isMe);
		// The change and delete buttons always start hidden; OnClickProfilePhoto toggles them.
		objBtnChangePhoto.SetActive(false);
		objBtnDeletePhoto.SetActive(false);

		// Exactly one friend state shows for another user: the add button (not a friend, can
		// request), the loading marker (not a friend, cannot request) or the added marker (already
		// a friend). For the local user all three stay hidden.
		objBtnAddFriend.SetActive(!isMe && !userInfo.isFriend && userInfo.canFriendReq);
		objAddFriendIcon.SetActive(true);
		objAddFriendLoading.SetActive(!isMe && !userInfo.isFriend && !userInfo.canFriendReq);
		objAddedFriend.SetActive(!isMe && userInfo.isFriend);

		objGroupTag.SetActive(!isMe);
		// A missing tagInfo counts as color 0. For example, color 3 turns on only check mark index
		// 2.
		int color = userInfo.tagInfo == null ? 0 : userInfo.tagInfo.color;
		for (int i = 0; i < objTagCheckMarkList.Length; i++) {
			objTagCheckMarkList[i].SetActive(color == i + 1);
		}
		string memo = userInfo.tagInfo == null ? null : userInfo.tagInfo.memo;
		labelComment.text = memo ?? string.Empty;

		JsonClass.UserInfoNormal normal = userInfo.userStat.normal;
		record_labelHandsCount.text = Utils.ConvertUlongToString(normal.handsCount, 11);
		record_labelAvgEarn.text = Utils.ConvertUlongToString(normal.avgEarn, 11);
		record_labelBiggestEarn.text = Utils.ConvertUlongToString(normal.biggestEarn, 11);
		record_labelFlopSeen.text = normal.flopSeen + "%";
		record_labelTournamentWins.text = normal.tournamentWins.ToString();
		record_labelTournamentEarnCnt.text = normal.tournamentEarnCnt.ToString();
		// A best hand needs at least five entries; a null or shorter array shows "-".
		record_labelBestHand.text = normal.bestHand != null && normal.bestHand.Length >= 5 ? Utils.GetHandDescription(normal.bestHand) : "-";

		// The help group is closed every time the popup is refilled.
		SetHelp(false);
	}

	/// <summary>
	/// 0 Record, 1 Career(cash), 2 Holdem(sng), 3 Mtt.
	/// </summary>
	public void OnClickTab(int idx)
	{
		objTabRecord.SetPopupTab(idx == 0);
		objTabCareer.SetPopupTab(idx == 1);
		objTabCareerHoldem.SetPopupTab(idx == 2);
		objTabCareerMtt.SetPopupTab(idx == 3);
		objPageRecord.SetActive(idx == 0);
		// Tabs 1 to 3 share one career page, and its labels are rewritten on each switch.
		objPageCareer.SetActive(idx != 0);

		if (idx == 0) {
			return;
		}
		// Any idx other than 0, 1 or 2 falls through to the mtt stats. For example, idx 5 shows
		// mtt numbers while every tab is drawn unselected.
		JsonClass.UserInfoHard stat = idx == 1 ? userInfo.userStat.cash : idx == 2 ? userInfo.userStat.sng : userInfo.userStat.mtt;
		career_labelWinningRate.text = stat.winningRate + "%";
		career_labelVpip.text = stat.vpip + "%";
		career_labelPfr.text = stat.pfr + "%";
		career_labelWtsd.text = stat.wtsd + "%";
		career_labelWdsd.text = stat.wdsd + "%";
		career_labelThreeBet.text = stat.threeBet + "%";
		career_labelContiBet.text = stat.contiBet + "%";
	}

	public void SetHelp(bool isOpen)
	{
		objGroupHelp.SetActive(isOpen);
	}

	// 사진을 누르면 변경/삭제 버튼을 열고 닫는다.
	public void OnClickProfilePhoto()
	{
		// The open state comes from the change button alone, and the delete button follows it, so
		// the pair always flips together.
		bool isOpen = !objBtnChangePhoto.activeSelf;
		objBtnChangePhoto.SetActive(isOpen);
		objBtnDeletePhoto.SetActive(isOpen);
	}

	// 카메라나 갤러리가 없어 가져올 사진이 없으므로 지금 사진을 그대로 둔다.
	public void OnClickChangePhoto()
	{
		// Only closes the button pair; the shown image and the flags stay unchanged.
		OnClickProfilePhoto();
	}

	// 사진 없이(null) 저장하면 서버에서 삭제된다.
	public void OnClickDeletePhoto()
	{
		// The flag plus a null texture record a deletion, and the shown image falls back to the
		// default.
		isMotifyPicture = true;
		texture2DUserImg = null;
		textureUserImg.mainTexture = GameSystem.Instance.userDefaultImg;
		// The buttons were open when this was clicked, so this call closes them.
		OnClickProfilePhoto();
	}
}

/*
 * Runs the user profile popup for the account id in the static currentAccessId, which has to be
 * set before the popup opens. Each enable requests that user's info, fills the view from the
 * response and selects tab 0, then rewires every button. Closing differs by account: for the
 * player's own account, changes are saved to the server first; for another user, the tag is
 * applied to the static currentUserObj. Both paths clear the two statics after closing. Tag
 * buttons toggle a single colour tag through a server request.
 */
using UnityEngine;
using System;

public class PopupProfileController : BaseController {

	private UIPopupProfile _uiPopupProfile;
	private JsonClass.UserInfo _userInfo;

	public static ItemTableUser currentUserObj;			// 태그 변경되면 반영해 주자.
	public static string currentAccessId = string.Empty;


	public override void OnLoad() {
		GameSystem.Instance.SetBlur (true);
		
		if (_uiPopupProfile == null) {
			GameObject root = NGUITools.AddChild (GameSystem.Instance.ParentRootSub, Resources.Load<GameObject> ("Prefabs/UI_Popups/UI_Popup_Profile[50]"));
			_uiPopupProfile = root.GetComponent<UIPopupProfile> ();
		}

		base.OnLoad ();
	}

	public override void OnEnable () {
		GetUserInfo ();
		SetBtn ();

		base.OnEnable ();
	}

	public override void OnUnload() {
		// The blur is left on when closing in the lobby scene and removed everywhere else.
		if (!Config.CURRENT_SCENE.Equals("LOBBY")) {
			GameSystem.Instance.SetBlur (false);
		}

		GameObject.Destroy (_uiPopupProfile.gameObject);
		base.OnUnload ();
	}

	public override void OnDisable() {
		base.OnDisable ();
	}

	public void OnClickTab(int tabNum) {
		GameSystem.Instance.SoundsManager.PlayAudioBtn ();
		_uiPopupProfile.OnClickTab (tabNum);
	}

	public void OnClickTag(int objNum) {
		// Maps button index 0 to 4 onto tag codes 1 to 5, which leaves 0 free as the remove code
		// sent to the server; for example objNum 2 sends 3.
		int tagNum = 0;
		switch (objNum) {
		case 0:
			tagNum = 1;	// red
			break;
		case 1:
			tagNum = 2;	// orange
			break;
		case 2:
			tagNum = 3;	// yellow
			break;
		case 3:
			tagNum = 4;	// green
			break;
		case 4:
			tagNum = 5;	// blue
			break;
		}

		// The current state is read before every mark is cleared, so at most one mark ends up lit
		// and clicking the lit tag removes it. If the request fails, all marks stay cleared.
		bool isTag = _uiPopupProfile.objTagCheckMarkList [objNum].activeSelf;
		for (int i = 0; i < _uiPopupProfile.objTagCheckMarkList.Length; i++) {
			_uiPopupProfile.objTagCheckMarkList [i].SetActive (false);
		}

		// 태그가 체크된 상태라면, 취소 요청을 보내자.
		if (isTag) {
			DataNetworkModel.Instance.ReqTagColor (delegate(bool isSuccess) {
				if (isSuccess) {
					// 요청 보내고, 응답 받으면 active false로 처리하고, 배열에 저장해 놓았던거 지 지워라.
					_uiPopupProfile.objTagCheckMarkList [objNum].SetActive (false);
					// The local tag store changes only after the server confirms, and a removed
					// tag is recorded as 0.
					Utils.AddUserTag (currentAccessId, 0);
				}
			}, currentAccessId, 0);	// 0은 삭제의미

		} else {			// 태그 걸자!
		
			DataNetworkModel.Instance.ReqTagColor (delegate(bool isSuccess) {
				if (isSuccess) {
					// 요청 보내고, 응답 받으면 active true로 처리하고, 배열에 넣자. accessId랑. color
					_uiPopupProfile.objTagCheckMarkList [objNum].SetActive (true);
					// Example: clicking unchecked button 3 sends 4, lights mark 3 and records this
					// user with tag 4.
					Utils.AddUserTag (currentAccessId, tagNum);
				}
			}, currentAccessId, tagNum);

		}
	}

	public void GetUserInfo() {
		
		// With no account id there is nothing to load, so the popup closes right away.
		if (currentAccessId != string.Empty) {
			DataNetworkModel.Instance.GetUserInfo (delegate(JsonClass.UserInfo userInfo) {
				_userInfo = userInfo;
				
				// The view is filled and tab 0 is selected only inside the response callback.
				_uiPopupProfile.SetPopup (_userInfo);
				OnClickTab(0);
			}, currentAccessId);
		} else {
			GameSystem.Instance.MoveBack_SilenceMode_FromGhostMode<PopupProfileController>(this);
		}
	}

	#region SetBtn 
	public void SetBtn() {

		// X
		_uiPopupProfile.objBtnClose.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupProfile.objBtnClose.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();

			// 이미지가 변경되었다면 저장해주자. (테이블은 no 해줌)
			// 내 계정인 경우에만 서버 데이터 체크하자.
			if (currentAccessId.Equals (Config.USERINFO_ME.accessId)) {

				// Sends the picture-changed flag, the image texture and the nickname, with -1 as
				// the last argument. The local nickname is copied only when the server accepts.
				ConnectionModel.Instance.ReqUpdateAccount (delegate(bool isSuccess) {
					if (isSuccess) {
						// 로컬 데이터는 갱신 해주자. - 내 정보 갱신해주자. (로비에 초기화 떄린다)
						Config.USERINFO_ME.nickName = _uiPopupProfile.nickname;		// 닉네임 변경
						GameSystem.Instance.MoveBack_SilenceMode_FromGhostMode<PopupProfileController> (this);
						// The account id is released only once the popup closes, so a failed save
						// leaves it open with the id kept for the next close.
						currentAccessId = string.Empty;
						currentUserObj = null;
					}
				}, _uiPopupProfile.isMotifyPicture, _uiPopupProfile.texture2DUserImg, _uiPopupProfile.nickname, -1);

			} else {		// 테이블에서 다른 사용자

				// Tag edits for another user are pushed into the table row object, when one was
				// given, before the popup closes.
				if (currentUserObj != null) {
					Utils.SetUserTag (currentUserObj);
				}
				GameSystem.Instance.MoveBack_SilenceMode_FromGhostMode<PopupProfileController> (this);		// 다른계정 닫기

				// 닫을 때 했던 약속들 다 풀어 주자.
				currentAccessId = string.Empty;
				currentUserObj = null;
			}
		}));

		// 내 티켓
		_uiPopupProfile.objBtnTickets.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupProfile.objBtnTickets.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			GameSystem.Instance.Transition_GhostMode<PopupMyTicketsController>(null);			// 반복으로 안됨...
		}));

		// 닉네임 키보드 보기
		_uiPopupProfile.objBtnModifyNickName.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupProfile.objBtnModifyNickName.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			_uiPopupProfile.OnClickKeyboard ("NICKNAME", currentAccessId);
		}));

		// 사진 젹용
		_uiPopupProfile.objBtnUserImg.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupProfile.objBtnUserImg.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			
			_uiPopupProfile.OnClickProfilePhoto();
		}));

		// 사진 변경하기
		_uiPopupProfile.objBtnChangePhoto.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupProfile.objBtnChangePhoto.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			
			_uiPopupProfile.OnClickChangePhoto();
		}));

		// 삭제
		_uiPopupProfile.objBtnDeletePhoto.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupProfile.objBtnDeletePhoto.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();

			_uiPopupProfile.OnClickDeletePhoto();
		}));

		// 친구추가
		_uiPopupProfile.objBtnAddFriend.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupProfile.objBtnAddFriend.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			
			DataNetworkModel.Instance.ReqFriend (delegate(bool isSuccess) {
				if(isSuccess) {
					// 기존 박스콜라이더 true인걸 끄고, 아이콘 inActive, 로딩 active
					_uiPopupProfile.objBtnAddFriend.GetComponent<BoxCollider>().enabled = false;
					_uiPopupProfile.objAddFriendIcon.SetActive(false);
					_uiPopupProfile.objAddedFriend.SetActive(false);
					
					// 로딩 표시(친구신청되었어요.)
					_uiPopupProfile.objAddFriendLoading.SetActive(true);
				}
			}, currentAccessId);
		}));

		// 탭
		_uiPopupProfile.objTabRecord.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupProfile.objTabRecord.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			OnClickTab(0);
		}));

		_uiPopupProfile.objTabCareer.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupProfile.objTabCareer.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			OnClickTab(1);
		}));

		_uiPopupProfile.objTabCareerHoldem.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupProfile.objTabCareerHoldem.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			OnClickTab(2);
		}));

		_uiPopupProfile.objTabCareerMtt.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupProfile.objTabCareerMtt.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			OnClickTab(3);
		}));

		// 도움말 열기 / 닫기
		_uiPopupProfile.objBtnHelp.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupProfile.objBtnHelp.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			
			_uiPopupProfile.SetHelp(true);		// 도움말 오픈
		}));

		_uiPopupProfile.objBtnHelpClose.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupProfile.objBtnHelpClose.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();

			_uiPopupProfile.SetHelp(false);		// 도움말 닫기
		}));

		// 태그				// 0~4 	->		1~5
		for (int i = 0; i < _uiPopupProfile.objTagBtnList.Length; i++) {
			// A fresh copy for each iteration, so each closure keeps its own index; capturing i
			// directly would give every handler the loop's final value.
			int idx = i;
			_uiPopupProfile.objTagBtnList [idx].GetComponent<UIEventTrigger> ().onClick.Clear ();
			_uiPopupProfile.objTagBtnList [idx].GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
				GameSystem.Instance.SoundsManager.PlayAudioBtn();

				OnClickTag(idx);
			}));
		}

		// 코멘트 추가하기
		_uiPopupProfile.objBtnComment.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupProfile.objBtnComment.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			_uiPopupProfile.OnClickKeyboard ("COMMENT", currentAccessId);
		}));
	}
	#endregion

}

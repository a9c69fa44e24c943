/*
 * Drives the tournament detail popup: it creates the popup prefab on load, wires every button and
 * tab each time it is enabled, and destroys the view on unload. The tournament shown comes from
 * the static mttRoomInfo_InDetail, which must be set before the popup opens. currentTidx and
 * currentRoomId are also static and are cleared on unload. Opening selects tab 0, and every tab
 * click switches polling on. Polling fetches live data every fifth call, keeps it in mttInfo for
 * the players tab, and closes the popup once the tournament is reported deleted.
 */
using UnityEngine;

public class PopupMttDetailController : BaseController {

	private UIPopupMttDetail _uiPopupMttDetail;

	private JsonClass.MttInfo mttInfo;

	public static JsonClass.MttRoomInfo mttRoomInfo_InDetail;		//	// 인자줘서 팝업 오픈시 처리
	public static string currentTidx = string.Empty;
	public static string currentRoomId = string.Empty;

	/// <summary>
	/// Starts at 5 so the very first Polling call fetches at once instead of waiting a full cycle.
	/// </summary>
	private int pollingCnt = 5;


	public override void OnLoad() {
		GameSystem.Instance.SetBlur (true);
		
		if (_uiPopupMttDetail == null) {
			// Created only when absent; the other methods use _uiPopupMttDetail without a null
			// check, so OnLoad must run before them.
			_uiPopupMttDetail = NGUITools.AddChild (GameSystem.Instance.ParentRootSub, Resources.Load<GameObject> ("Prefabs/UI_Popups/UI_Popup_MttDetail[50]")).GetComponent<UIPopupMttDetail> ();
		}

		base.OnLoad ();
	}

	public override void OnEnable () {
		// SetBtn rebuilds every handler on each enable, clearing the old ones first so they never
		// stack, and it resets the register popup's chosen buy method to none.
		SetBtn ();

		GetMttInfo ();		// 실시간정보는 폴링해서 정보 갱신

		base.OnEnable ();
	}

	public override void OnUnload() {
		currentTidx = string.Empty;			// 닫히면 리셋해 주자.
		currentRoomId = string.Empty;		// 닫히면 리셋해 주자.
		// Polling is switched off before the view is destroyed, so it stops together with the
		// popup.
		_uiPopupMttDetail.SetPolling (false, this);
		GameSystem.Instance.SetBlur (false);

		GameObject.Destroy (_uiPopupMttDetail.gameObject);
		base.OnUnload ();
	}

	public override void OnDisable () {
		base.OnDisable ();
	}

	public void GetMttInfo() {
		// Needs mttRoomInfo_InDetail to be set; its matchType value indexes the configured
		// matchType table.
		_uiPopupMttDetail.matchType = Config.MTT_STRUCTURE.matchType [mttRoomInfo_InDetail.matchType];
		OnClickTab (0);
	}

	public void OnClickTab(int tabNum) {
		GameSystem.Instance.SoundsManager.PlayAudioBtn ();

		_uiPopupMttDetail.SetTabPointer (tabNum);
		// Runs on every tab click, including the first one from GetMttInfo, so live polling stays
		// on whichever tab is shown.
		_uiPopupMttDetail.SetPolling (true, this);		// 탭 터치시 폴링 초기화 하자.

		switch (tabNum) {
		case 0:
			_uiPopupMttDetail.SetInfo ();
			break;
		case 1:
			_uiPopupMttDetail.SetPrizes ();
			break;
		case 2:
			_uiPopupMttDetail.SetBlinds ();
			break;
		// This tab draws only from the last Polling result, so while mttInfo is still null it
		// stays unfilled. The callback joins the chosen room and, on success, closes this popup
		// silently and switches to the game controller with a scale transition.
		case 3:			// 실시간 플레이어 현황
			if (mttInfo != null) {

				_uiPopupMttDetail.SetRealTimeInfo (mttInfo, delegate(string openRoomId) {
					GameRoomModel.Instance.ReqJoinGameRoom (delegate(bool isJoined) {
						if (isJoined) {
							GameSystem.Instance.MoveBack_SilenceMode_FromGhostMode<PopupMttDetailController>(this);
							GameSystem.Instance.ClearControllerAndTransition<GameController> ((int)Config.eTransitionType.Scale);
						}
					}, openRoomId);
				}); 
			}
			break;
		}
	}

	public void SetBtn() {

		// 테이블로 가기
		_uiPopupMttDetail.objBtnBackToTable.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupMttDetail.objBtnBackToTable.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			GameSystem.Instance.MoveBack_SilenceMode_FromGhostMode<PopupMttDetailController>(this);
		}));

		// 닫기
		_uiPopupMttDetail.objBtnClose.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupMttDetail.objBtnClose.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();

			if (!mttRoomInfo_InDetail.isFromTable) {
				GameSystem.Instance.MoveBack_FromGhostMode<PopupMttDetailController>(this);	// 다시 돌아가야 함.
			} else {
				GameSystem.Instance.MoveBack_SilenceMode_FromGhostMode<PopupMttDetailController>(this);
			}
		}));

		_uiPopupMttDetail.objTabInfo.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupMttDetail.objTabInfo.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			OnClickTab(0);
		}));

		_uiPopupMttDetail.objTabPrizes.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupMttDetail.objTabPrizes.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			OnClickTab(1);
		}));

		_uiPopupMttDetail.objTabBlinds.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupMttDetail.objTabBlinds.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			OnClickTab(2);
		}));

		_uiPopupMttDetail.objTabPlayers.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupMttDetail.objTabPlayers.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			OnClickTab(3);
		}));


		// 등록 관련 팝업
		int buyMethod = -1;

		_uiPopupMttDetail._uiPopupMttRegister.objBtnTicket.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupMttDetail._uiPopupMttRegister.objBtnTicket.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			
			if (_uiPopupMttDetail._uiPopupMttRegister.OnClickBuyInMethod(0)) {
				buyMethod = 0;
			}
		}));

		_uiPopupMttDetail._uiPopupMttRegister.objBtnCoin.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupMttDetail._uiPopupMttRegister.objBtnCoin.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			
			if(_uiPopupMttDetail._uiPopupMttRegister.OnClickBuyInMethod(1)) {		// 코인 구매
				buyMethod = 1;
			}
		}));

		// 등록 관련 팝업(토너먼트 등록)
		_uiPopupMttDetail._uiPopupMttRegister.objBtnClose.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupMttDetail._uiPopupMttRegister.objBtnClose.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			
			_uiPopupMttDetail._uiPopupMttRegister.ClosePopup();
		}));

		_uiPopupMttDetail._uiPopupMttRegister.objBtnCancel.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupMttDetail._uiPopupMttRegister.objBtnCancel.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();

			_uiPopupMttDetail._uiPopupMttRegister.ClosePopup();
		}));

		_uiPopupMttDetail._uiPopupMttRegister.objBtnConfirm.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupMttDetail._uiPopupMttRegister.objBtnConfirm.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			
			// Confirm does nothing until a method is chosen. After a successful registration the
			// local status becomes waiting before the register popup closes.
			if (buyMethod != -1) {
				DataNetworkModel.Instance.ReqMttRegister (delegate(bool isRegistered) {
					if (isRegistered) {
						mttRoomInfo_InDetail.myStatus = Config.MtsUserStatus.waiting;		//	등록상태
						_uiPopupMttDetail._uiPopupMttRegister.ClosePopup();
					}
				}, mttRoomInfo_InDetail.tidx, buyMethod);
			}
		}));

		// 등록
		_uiPopupMttDetail.objBtnRegister.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupMttDetail.objBtnRegister.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			
			_uiPopupMttDetail._uiPopupMttRegister.OpenPopup();
		}));

		// 등록취소
		_uiPopupMttDetail.objBtnUnRegister.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupMttDetail.objBtnUnRegister.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			
			// On success only the local status is changed; nothing in the view is redrawn here.
			DataNetworkModel.Instance.ReqMttUnRegister (delegate(bool isUnregistered) {
				if (isUnregistered) {
					mttRoomInfo_InDetail.myStatus = Config.MtsUserStatus.observe;		// 미등록상태
				}
			}, mttRoomInfo_InDetail.tidx);
		}));

		// 테이블 참여하기(실시간정보 ->> 클릭하면 대기중인테이블로 입장)
		_uiPopupMttDetail.objBtnOpenTable.GetComponent<UIEventTrigger> ().onClick.Clear ();
		// Joins the room whose id is in the static currentRoomId, which this class clears on
		// unload but never sets.
		_uiPopupMttDetail.objBtnOpenTable.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			
			GameRoomModel.Instance.ReqJoinGameRoom (delegate(bool isJoined) {
				if (isJoined) {
					GameSystem.Instance.MoveBack_SilenceMode_FromGhostMode<PopupMttDetailController>(this);
					GameSystem.Instance.ClearControllerAndTransition<GameController> ((int)Config.eTransitionType.Scale);
				}
			}, currentRoomId);
		}));
	}

	/// <summary>
	/// Fetches on calls 1, 6, 11 and so on. The first call sees 5, resets the counter to 0 and
	/// increments it to 1. Calls 2 to 5 raise it to 5, so call 6 fetches again.
	/// </summary>
	public void Polling() {		// 실시간정보 폴링하자.
		if (pollingCnt >= 5) {		// 폴링이 5와 같거나 큰 경우
			pollingCnt = 0;		// pollingCnt를 0으로 초기화한다.

			DataNetworkModel.Instance.GetMttInfo (delegate(JsonClass.MttInfo info) {
				mttInfo = info;

				// A deleted tournament closes the popup the same way the close button does: the
				// non-silent return unless the popup was opened from a table.
				if (mttInfo.isDeleted) {		// 삭제 되었다면 뒤로가기
					if (!mttRoomInfo_InDetail.isFromTable) {
						GameSystem.Instance.MoveBack_FromGhostMode<PopupMttDetailController>(this);	// 다시 돌아가야 함.
					} else {
						GameSystem.Instance.MoveBack_SilenceMode_FromGhostMode<PopupMttDetailController>(this);
					}
				} else {
					// An ended tournament still updates mttInfo, but the live view is not redrawn.
					if (info.isEnd == false) {			// 종료된 대회가 아님(진행중)
						_uiPopupMttDetail.SetRealTimeInfo (mttInfo, delegate(string openRoomId) {
							GameRoomModel.Instance.ReqJoinGameRoom (delegate(bool isJoined) {
								if (isJoined) {
									GameSystem.Instance.MoveBack_SilenceMode_FromGhostMode<PopupMttDetailController> (this);
									GameSystem.Instance.ClearControllerAndTransition<GameController> ((int)Config.eTransitionType.Scale);
								}
							}, openRoomId);
						}); 
					}
				}
			}, mttRoomInfo_InDetail.tidx);
		}
		pollingCnt++;
	}
}

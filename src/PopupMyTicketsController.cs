/*
 * Shows the player's ticket popup. The prefab is created once on load with the background blurred;
 * handlers are rebuilt and data refilled on every enable; unload removes the blur and destroys the
 * view.
 */
using UnityEngine;

public class PopupMyTicketsController : BaseController {

	private UIPopupMyTickets _uiPopupMyTickets;

	public static string[] joinRoomList;			// 전달 받았던 joinRoom 을 여기에 저장해 놓는다.
	public static string[] fullRoomList;			// 전달 받았던 joinRoomList INDEX 별로 fullRoom이면 0 아니면 1 이런식으로 배열을 만들어 준다.

	public System.Collections.Generic.List<string> exitTableList = new System.Collections.Generic.List<string>();

	public static int minRemoveCnt = 0;


	public override void OnLoad() {
		GameSystem.Instance.SetBlur (true);
		
		if (_uiPopupMyTickets == null) {
			_uiPopupMyTickets = NGUITools.AddChild (GameSystem.Instance.ParentRootSub, Resources.Load<GameObject> ("Prefabs/UI_Popups/UI_Popup_MyTickets[60]")).GetComponent<UIPopupMyTickets> ();
		}

		base.OnLoad ();
	}

	public override void OnEnable () {
		SetBtn ();
		SetData ();

		base.OnEnable ();
	}

	public override void OnUnload() {
		GameSystem.Instance.SetBlur (false);

		GameObject.Destroy (_uiPopupMyTickets.gameObject);
		base.OnUnload ();
	}

	public override void OnDisable() {
		base.OnDisable ();
	}

	public void SetData() {
		_uiPopupMyTickets.SetData ();
	}

	/// <summary>
	/// Close and OK do the same thing, a silent return from this popup. Each handler list is
	/// cleared first, so repeated enables never add duplicates.
	/// </summary>
	public void SetBtn() {

		// 닫기
		_uiPopupMyTickets.objBtnClose.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupMyTickets.objBtnClose.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			GameSystem.Instance.MoveBack_SilenceMode_FromGhostMode<PopupMyTicketsController>(this);
		}));

		// 확인
		_uiPopupMyTickets.objBtnOk.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupMyTickets.objBtnOk.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			GameSystem.Instance.MoveBack_SilenceMode_FromGhostMode<PopupMyTicketsController>(this);
		}));
	}
}

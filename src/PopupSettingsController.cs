/*
 * OnLoad creates the settings popup prefab once under GameSystem's ParentRootSub. OnEnable binds
 * every button through SetBtn and refreshes the displayed settings. OnUnload destroys the
 * instance. Most buttons forward straight to UIPopupSettings; only logout and the password change
 * call ConnectionModel.
 */
using UnityEngine;

/// <summary>
/// Settings popup: toggles, language, links and account info are handled by UIPopupSettings; this
/// controller wires them, and sends the password change and the logout.
/// </summary>
public class PopupSettingsController : BaseController {

	private UIPopupSettings _uiPopupSettings;

	public override void OnLoad() {
		// The null check keeps a repeated OnLoad from adding a second popup instance.
		if (_uiPopupSettings == null) {
			GameObject root = NGUITools.AddChild (GameSystem.Instance.ParentRootSub, Resources.Load<GameObject> (ResourceList.Prefabs.PREFAB_UI_POPUP_SETTINGS));
			_uiPopupSettings = root.GetComponent<UIPopupSettings> ();
		}

		base.OnLoad ();
	}

	public override void OnEnable () {
		SetBtn ();
		_uiPopupSettings.SetSettings ();

		base.OnEnable ();
	}

	public override void OnUnload() {
		GameObject.Destroy (_uiPopupSettings.gameObject);
		base.OnUnload ();
	}

	public void SetBtn() {
		UIPopupSettings ui = _uiPopupSettings;

		AddClick (ui.objBtnClose, () => GameSystem.Instance.MoveBack_SilenceMode_FromGhostMode<PopupSettingsController>(this));

		AddClick (ui.objBtnSounds.gameObject, ui.OnClickSounds);
		AddClick (ui.objBtnVibrate.gameObject, ui.OnClickVibrate);
		AddClick (ui.objBtnChat.gameObject, ui.OnClickChat);
		AddClick (ui.objBtnNotification.gameObject, ui.OnClickNotification);
		AddClick (ui.objBtnLanguage_Eng, () => ui.OnClickLanguage (0));
		AddClick (ui.objBtnLanguage_SimplCn, () => ui.OnClickLanguage (1));
		AddClick (ui.objBtnLanguage_CnTrd, () => ui.OnClickLanguage (2));
		AddClick (ui.objBtnTutorial, ui.OnClickTutorial);
		AddClick (ui.objBtnCommunity, ui.OnClickCommunity);
		AddClick (ui.objBtnContact, ui.OnClickContact);
		AddClick (ui.objBtnTermsAndPrivacy, ui.OnClickTermsAndPrivacy);

		// 로그아웃
		AddClick (ui.objBtnLogout, () => {
			// GameSystem logs out only when the server reports success; on failure the popup stays
			// as it is, and errorCode is not shown here.
			ConnectionModel.Instance.ReqLogout (delegate(bool isSuccess, string _errorCode) {
				if (isSuccess) {
					GameSystem.Instance.LogoutGame ();
				}
			});
		});

		// 비밀번호 변경 페이지
		AddClick (ui.objBtnChangePassword, () => {
			// Init("CHANGE") resets the password page before it is shown, and the settings page is
			// hidden in its place.
			ui.Init ("CHANGE");
			ui.objPageSettings.SetActive (false);
			ui.objPageChangePasswd.SetActive (true);
		});
		AddClick (ui.change_objBtnPassword, () => ui.OpenKeyboard ("CHANGE_PASSWD"));
		AddClick (ui.change_objBtnPasswordReEnter, () => ui.OpenKeyboard ("CHANGE_PASSWD_RE"));
		AddClick (ui.change_objBtnCancel, () => {
			ui.objPageChangePasswd.SetActive (false);
			ui.objPageSettings.SetActive (true);
		});
		AddClick (ui.change_objBtnNext, () => {
			// The request is sent only when OnClickChangePasswdNext accepts the input. The loading
			// overlay closes on every reply, but the page switches back to settings only on
			// success.
			if (ui.OnClickChangePasswdNext ()) {
				GameSystem.Instance.OpenLoading ();
				ConnectionModel.Instance.ReqChangePassword (delegate(bool isSuccess, string _errorCode) {
					GameSystem.Instance.CloseLoading ();
					if (isSuccess) {
						ui.objPageChangePasswd.SetActive (false);
						ui.objPageSettings.SetActive (true);
					}
				}, ui.change_passwd);
			}
		});
	}
}

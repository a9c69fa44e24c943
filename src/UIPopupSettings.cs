/*
 * Drives a settings popup. It mirrors the Config.SETTINGS toggles and the language choice onto
 * buttons, and writes each change to AvoEx.EncryptPrefs. It also runs a change-password page. Text
 * entry goes through one TouchScreenKeyboard: OpenKeyboard records an input type and opens the
 * keyboard, Update polls it each frame, and InputKeyboard routes the text by that type to masked
 * labels and the change_passwd fields. Init("CHANGE") has to run before the password page is used,
 * so the labels show their hints and Next starts disabled. OnClickChangePasswdNext then validates
 * the two entries.
 */
using UnityEngine;
using System;
using AvoEx;

public class UIPopupSettings : MonoBehaviour {
	// Common
	public GameObject objBtnClose;

	// Page Settings
	public ItemCommonToggle objBtnSounds;
	public ItemCommonToggle objBtnVibrate;
	public ItemCommonToggle objBtnChat;
	public ItemCommonToggle objBtnNotification;
	public GameObject objBtnLanguage_Eng;
	public GameObject objBtnLanguage_SimplCn;
	public GameObject objBtnLanguage_CnTrd;
	public UISprite spriteLanguage_Eng;
	public UISprite spriteLanguage_SimplCn;
	public UISprite spriteLanguage_CnTrd;
	public GameObject objBtnTutorial;
	public GameObject objBtnCommunity;
	public GameObject objBtnContact;
	public GameObject objBtnTermsAndPrivacy;
	public GameObject objBtnLogout;
	public UILabel labelAccessId;
	public GameObject objBtnChangePassword;
	public UILabel labelVersion;

	// Page Change
	public GameObject objPageSettings;
	public GameObject objPageChangePasswd;
	public GameObject change_objBtnPassword;
	public GameObject change_objBtnPasswordReEnter;
	public UILabel change_labelPassword;
	public UILabel change_labelPasswordReEnter;
	public UILabel change_labelCurrentState;

	public GameObject change_objBtnCancel;
	public GameObject change_objBtnNext;
	public GameObject change_objBtnNextDisable;

	/// <summary>
	/// Non-null only while a keyboard opened by OpenKeyboard is in use. Update sets it back to null
	/// once the user finishes, which stops the per-frame polling.
	/// </summary>
	TouchScreenKeyboard keyboard;

	/// <summary>
	/// Set by OpenKeyboard and read by Update, so InputKeyboard knows which field the typed text
	/// belongs to.
	/// </summary>
	string inputType = string.Empty;
	[HideInInspector] public string change_countryCode = string.Empty;
	[HideInInspector] public string change_mobileNum = string.Empty;
	[HideInInspector] public string change_passwd = string.Empty;
	[HideInInspector] public string change_passwd_re = string.Empty;
	[HideInInspector] public string verify_code = string.Empty;

	void Start ()
	{
	}

	void Update ()
	{
		if (keyboard != null) 
		{
			if (keyboard.done)
			{
				// Only ' ' is stripped before the comparison, so text made only of spaces counts
				// as empty and the field falls back to its hint; tabs or newlines are not removed.
				if (keyboard.text.Replace(" ", string.Empty) != string.Empty)
				{
					InputKeyboard(inputType, keyboard.text, true);
					keyboard = null;
				}
				else
				{
					InputKeyboard(inputType, string.Empty, true);
					keyboard = null;
				}
			}
			else
			{
				// While the user is still typing, each frame re-sends the whole current text as
				// unfinished, so labels update live without showing hints.
				InputKeyboard(inputType, keyboard.text, false);
			}
		}
	}

	/// <summary>
	/// Routes by input type. CHANGE_MOBILE and VERIF_CODE are accepted but change nothing here.
	/// </summary>
	public void InputKeyboard(string type, string input, bool isFinished)
	{
		switch(type)
		{
		case "CHANGE_MOBILE":
			break;
		case "CHANGE_PASSWD":
			// Any edit clears the previous validation message set by OnClickChangePasswdNext.
			change_labelCurrentState.text = string.Empty;

			SetPassword(change_labelPassword, input, isFinished);

			if (isFinished && change_labelPassword.text.Length > 0) {
				// The raw input is stored, not the filtered mask, so the length check in
				// OnClickChangePasswdNext counts every character typed.
				change_passwd = input;
			} else {
				change_passwd = input;
			}

			break;
		case "CHANGE_PASSWD_RE":
			change_labelCurrentState.text = string.Empty;

			SetPassword(change_labelPasswordReEnter, input, isFinished, true);

			// Next is enabled only when the re-entry is finished and both labels hold text; an
			// unfinished edit disables it again.
			if (isFinished && change_labelPassword.text.Length > 0 && change_labelPasswordReEnter.text.Length > 0) {
				change_objBtnNextDisable.SetActive(false);
				change_objBtnNext.SetActive(true);
				change_passwd_re = input;
			} else {
				change_passwd_re = input;
				change_objBtnNextDisable.SetActive(true);
				change_objBtnNext.SetActive(false);
			}

			break;
		case "VERIF_CODE":
			break;
		}
	}

	/// <summary>
	/// Only "CHANGE" does anything: it clears both entries, shows the hint texts by passing empty
	/// finished input, and starts with Next disabled.
	/// </summary>
	public void Init(string page)
	{
		switch (page) {
		case "CHANGE":
			change_labelCurrentState.text = string.Empty;

			SetPassword(change_labelPassword, string.Empty, true);
			change_passwd = string.Empty;

			SetPassword(change_labelPasswordReEnter, string.Empty, true, true);
			change_passwd_re = string.Empty;

			change_objBtnNextDisable.SetActive(true);
			change_objBtnNext.SetActive(false);
			break;
		case "VERIFY":
			break;
		}
	}

	/// <summary>
	/// Shows the text as typed, or the localized mobile-number hint when input finishes empty.
	/// </summary>
	private void SetMobileNumber(UILabel label, string text, bool isFinished)
	{
		label.text = text;
		if (isFinished && label.text.Length == 0) {
			label.text = Localization.Get("Text_MobileNo");
		}
	}

	/// <summary>
	/// Draws one ● per kept character. Characters outside '!'..'~' (printable ASCII without space)
	/// are dropped from the mask, so "ab c" shows three dots. A finished empty result shows the
	/// hint for either the first field or the re-entry field.
	/// </summary>
	private void SetPassword(UILabel label, string password, bool isFinished, bool isReEnter = false)
	{
		label.text = string.Empty;

		string kept = string.Empty;
		foreach (char c in password) {
			if (c >= '!' && c <= '~') {
				kept += c;
			} else if ( c >= 'A' && c <= 'Z') {
				kept += c;
			} else if (c >= 'a' && c <= 'z') {
				kept += c;
			}
		}
		password = kept;

		for (int i=0; i<password.Length; i++) {
			label.text += "●";
		}

		if (isFinished && label.text.Length == 0) {
			if (!isReEnter) {
				label.text = Localization.Get("Text_PasswordMent");
			} else {
				label.text = Localization.Get("Text_ReEnterPassword");
			}
		}
	}

	/// <summary>
	/// Checks equality first, then a length of 6 to 12 inclusive. "abc12" twice fails with the
	/// length message, "abc123" twice returns true, and differing entries show the not-same message
	/// whatever their length.
	/// </summary>
	public bool OnClickChangePasswdNext()
	{
		if (change_passwd.Equals(change_passwd_re)) {
			if (change_passwd.Length >= 6 && change_passwd.Length <= 12
				&& change_passwd_re.Length >= 6 && change_passwd_re.Length <= 12) {
				return true;
			} else {
				change_labelCurrentState.text = Localization.Get("Text_Exception_PasswdLength");
				return false;
			}
		} else {
			change_labelCurrentState.text = Localization.Get("Text_Exception_PasswdNotSame");
			return false;
		}
	}

	public bool OnClickVerifySubmit()
	{
		if (verify_code.Length > 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Refreshes toggles, language buttons, access id and version from Config before showing the
	/// settings page.
	/// </summary>
	public void SetSettings()
	{
		objBtnSounds.SetToggle(Config.SETTINGS.SOUNDS);
		objBtnVibrate.SetToggle(Config.SETTINGS.VIBRATE);
		objBtnChat.SetToggle(Config.SETTINGS.CHAT);
		objBtnNotification.SetToggle(Config.SETTINGS.NOTIFICATION);
		SetLanguageBtn();

		labelAccessId.text = Config.USERINFO_ME.accessId;
		labelVersion.text = Config.APP_VERSION;
		objPageSettings.SetActive(true);
	}

	public void OpenKeyboard(string cmd)
	{
		inputType = cmd;

		// Mobile and verification inputs get a phone pad, and all others get an ASCII keyboard.
		// secure is false in all three calls, so the only masking is what SetPassword draws on the
		// label.
		if (cmd.Contains("MOBILE")) {
			keyboard = TouchScreenKeyboard.Open(
				string.Empty,								//string text
				TouchScreenKeyboardType.PhonePad,			//TouchScreenKeyboardType keyboardType
				true,										//bool autocorrection
				true,										//bool multiline
				false,										//bool secure
				false,										//bool alert
				string.Empty								//string placeholder
			);
		} else if (cmd.Contains("VERIF")) {
			keyboard = TouchScreenKeyboard.Open(
				string.Empty,								//string text
				TouchScreenKeyboardType.PhonePad,			//TouchScreenKeyboardType keyboardType
				true,										//bool autocorrection
				true,										//bool multiline
				false,										//bool secure
				false,										//bool alert
				string.Empty								//string placeholder
			);
		} else {
			keyboard = TouchScreenKeyboard.Open(
				string.Empty,								//string text
				TouchScreenKeyboardType.ASCIICapable,		//TouchScreenKeyboardType keyboardType
				true,										//bool autocorrection
				true,										//bool multiline
				false,										//bool secure
				false,										//bool alert
				string.Empty								//string placeholder
			);
		}
	}

	public void OnClickSounds()
	{
		// The value returned by SetToggle is what gets stored in Config and prefs, and that value
		// is then applied to the sound manager's volume.
		Config.SETTINGS.SOUNDS = objBtnSounds.SetToggle(!Config.SETTINGS.SOUNDS);
		AvoEx.EncryptPrefs.SetBool("SETTING_SOUNDS", Config.SETTINGS.SOUNDS);
		GameSystem.Instance.SoundsManager.SetVolume(Config.SETTINGS.SOUNDS);
	}

	public void OnClickVibrate()
	{
		Config.SETTINGS.VIBRATE = objBtnVibrate.SetToggle(!Config.SETTINGS.VIBRATE);
		AvoEx.EncryptPrefs.SetBool("SETTING_VIBRATE", Config.SETTINGS.VIBRATE);
		Utils.Vibrate();
	}

	public void OnClickChat()
	{
		Config.SETTINGS.CHAT = objBtnChat.SetToggle(!Config.SETTINGS.CHAT);
		AvoEx.EncryptPrefs.SetBool("SETTING_CHAT", Config.SETTINGS.CHAT);
	}

	public void OnClickNotification()
	{
		Config.SETTINGS.NOTIFICATION = objBtnNotification.SetToggle(!Config.SETTINGS.NOTIFICATION);
		AvoEx.EncryptPrefs.SetBool("SETTING_NOTIFICATION", Config.SETTINGS.NOTIFICATION);

		// Enabling stores "0/0/0". Disabling stores today's date as year/month/day without zero
		// padding. Both branches write to prefs and to Config.
		if (Config.SETTINGS.NOTIFICATION) {
			AvoEx.EncryptPrefs.SetString("SETTING_NOTIFICATION_TIME", "0/0/0");
			Config.SETTINGS.NOTIFICATION_TIME = "0/0/0";
		} else {
			string today = System.DateTime.Now.Year + "/" + System.DateTime.Now.Month + "/" + System.DateTime.Now.Day;
			AvoEx.EncryptPrefs.SetString("SETTING_NOTIFICATION_TIME", today);
			Config.SETTINGS.NOTIFICATION_TIME = today;
		}

		// The Tapjoy push-disabled flag is set to the inverse of the notification toggle.
		TapjoyUnity.Tapjoy.SetPushNotificationDisabled(!Config.SETTINGS.NOTIFICATION);
	}

	public void OnClickLanguage(int languageNum)
	{
		// Marks that the user has picked a language, then applies it and re-highlights the
		// buttons.
		AvoEx.EncryptPrefs.SetBool("SETTING_IS_LANGUAGE_MODIF", true);

		Config.SETTINGS.LANGUAGE = languageNum;
		Utils.SetLanguage();

		SetLanguageBtn();
	}

	public void SetLanguageBtn()
	{
		// All three buttons are reset to the unselected look first. Then the one for LANGUAGE 0, 1
		// or 2 is highlighted; any other value leaves none highlighted.
		spriteLanguage_Eng.spriteName = "box_ellipse_stroke3";
		spriteLanguage_Eng.color = Config.COLOR.BUTTON_FRIEND_BG_ENABLE;

		spriteLanguage_SimplCn.spriteName = "box_ellipse_stroke3";
		spriteLanguage_SimplCn.color = Config.COLOR.BUTTON_FRIEND_BG_ENABLE;

		spriteLanguage_CnTrd.spriteName = "box_ellipse_stroke3";
		spriteLanguage_CnTrd.color = Config.COLOR.BUTTON_FRIEND_BG_ENABLE;

		switch (Config.SETTINGS.LANGUAGE) {
		case 0:
			spriteLanguage_Eng.spriteName = "box_ellipse4";
			spriteLanguage_Eng.color = Config.COLOR.TOGGLE_ON;
			break;
		case 1:
			spriteLanguage_SimplCn.spriteName = "box_ellipse4";
			spriteLanguage_SimplCn.color = Config.COLOR.TOGGLE_ON;
			break;
		case 2:
			spriteLanguage_CnTrd.spriteName = "box_ellipse4";
			spriteLanguage_CnTrd.color = Config.COLOR.TOGGLE_ON;
			break;
		}
	}

	/// <summary>
	/// Each link button opens its URL from Config.URL_LIST in the shared web view.
	/// </summary>
	public void OnClickTutorial()
	{
		GameSystem.Instance.OpenWebView(Config.URL_LIST.TUTORIAL, null);
	}

	public void OnClickCommunity()
	{
		GameSystem.Instance.OpenWebView(Config.URL_LIST.COMMUNITY, null);
	}

	public void OnClickContact()
	{
		GameSystem.Instance.OpenWebView(Config.URL_LIST.CONTACT, null);
	}

	public void OnClickTermsAndPrivacy()
	{
		GameSystem.Instance.OpenWebView(Config.URL_LIST.TERMSANDPRIVACY, null);
	}
}

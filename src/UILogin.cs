/*
 * Login screen view: holds the widgets of six pages and a country-code popup, collects on-screen
 * keyboard text into per-page fields, mirrors those fields onto labels and checks them before a
 * caller sends anything. The flow runs like this: OpenKeyboard picks a field, Update polls the
 * keyboard every frame, InputKeyboard stores the text, and SetLabels redraws all labels. The
 * OnClick* methods return whether a page's input passes, writing any failure message to that
 * page's state label. The class sends no requests itself.
 */
using System;
using UnityEngine;

public class UILogin : MonoBehaviour {
	// Pages
	public GameObject objPageStarting;
	public GameObject objPageLogin;
	public GameObject objPageRegister;
	public GameObject objPageResetPasswd;
	public GameObject objPageVerify;
	public GameObject objPageProfile;
	public GameObject objPopupCountryCode;

	// Page Starting
	public GameObject starting_objTable;
	public GameObject[] starting_objCircleList;
	public GameObject starting_objBtnRegister;
	public GameObject starting_objBtnLogin;

	// Page Login
	public GameObject login_objBtnCountry;
	public UILabel login_labelCountryCode;
	public GameObject login_objBtnMobileNumber;
	public UILabel login_labelMobileNumber;
	public GameObject login_objBtnPassword;
	public UILabel login_labelPassword;
	public GameObject login_objBtnresetpassword;
	public GameObject login_objBtnAgreed;
	public GameObject login_objAgreedCheck;
	public GameObject login_objBtnTermsAndPolicy;
	public GameObject login_objBtnLogin;
	public GameObject login_objBtnChineseLanguage;
	public GameObject login_objBtnEnglish;
	public GameObject login_objBtnRegister;
	public GameObject login_objBtnGuest;
	public UILabel login_labelCurrentState;

	// Page Register
	public GameObject register_objBtnCountry;
	public UILabel register_labelCountryCode;
	public GameObject register_objBtnMobileNumber;
	public UILabel register_labelMobileNumber;
	public GameObject register_objBtnPassword;
	public UILabel register_labelPassword;
	public GameObject register_objBtnPasswordReEnter;
	public UILabel register_labelPasswordReEnter;
	public GameObject register_objBtnCancel;
	public GameObject register_objBtnNext;
	public UILabel register_labelCurrentState;

	// Page ResetPasswd
	public GameObject reset_objBtnCountry;
	public UILabel reset_labelCountryCode;
	public GameObject reset_objBtnMobileNumber;
	public UILabel reset_labelMobileNumber;
	public GameObject reset_objBtnPassword;
	public UILabel reset_labelPassword;
	public GameObject reset_objBtnPasswordReEnter;
	public UILabel reset_labelPasswordReEnter;
	public GameObject reset_objBtnCancel;
	public GameObject reset_objBtnNext;
	public UILabel reset_labelCurrentState;

	// Page Verify
	public UILabel verify_labelMobileNumber;
	public GameObject verify_objBtnCode;
	public UILabel verify_labelCode;
	public GameObject verify_objBtnSubmit;
	public GameObject verify_objBtnResend;
	public GameObject verify_objBtnCancel;
	public UILabel verify_labelCurrentState;

	// Popup Country Code
	public GameObject country_grid;
	public GameObject country_objBtnClose;

	// Page Profile
	public GameObject profile_objBtnPhoto;
	public GameObject profile_objBtnUserName;
	public UILabel profile_labelUserName;
	public GameObject profile_objBtnGender;
	public GameObject profile_objGenderMale;
	public GameObject profile_objGenderFemale;
	public GameObject profile_objBtnSave;
	public GameObject profile_objBtnTakePhoto;
	public GameObject profile_objBtnChooseFromLib;
	public GameObject profile_objBtnCancel;

	/// <summary>
	/// Non-null while a keyboard is open; Update polls it every frame and drops it once it is done.
	/// </summary>
	TouchScreenKeyboard keyboard;

	/// <summary>
	/// Names the field the open keyboard writes to; set by OpenKeyboard and matched against
	/// InputKeyboard's cases.
	/// </summary>
	string inputType = string.Empty;
	// 국가 코드 기본값: 라벨은 "약칭 +코드", 요청에는 "+코드"
	const string DEFAULT_COUNTRY_LABEL = "CN +86";
	/// <summary>
	/// Each page keeps its own country code, all starting with the same code as
	/// DEFAULT_COUNTRY_LABEL; OpenCountryCode changes only the values of open pages.
	/// </summary>
	[HideInInspector] public string login_countryCode = "+86";
	[HideInInspector] public string login_mobileNum = string.Empty;
	[HideInInspector] public string login_passwd = string.Empty;
	[HideInInspector] public string register_countryCode = "+86";
	[HideInInspector] public string register_mobileNum = string.Empty;
	[HideInInspector] public string register_passwd = string.Empty;
	[HideInInspector] public string register_passwd_re = string.Empty;
	[HideInInspector] public string reset_countryCode = "+86";
	[HideInInspector] public string reset_mobileNum = string.Empty;
	[HideInInspector] public string reset_passwd = string.Empty;
	[HideInInspector] public string reset_passwd_re = string.Empty;
	[HideInInspector] public string verify_code = string.Empty;
	[HideInInspector] public string nickname = string.Empty;
	[HideInInspector] public int gender = 0;
	[HideInInspector] public bool isMotifyPicture = false;
	[HideInInspector] public Texture2D profile_texture2DUserImg;

	void Start ()
	{
		// Only the labels are set here; the matching *_countryCode fields already start at "+86".
		login_labelCountryCode.text = DEFAULT_COUNTRY_LABEL;
		register_labelCountryCode.text = DEFAULT_COUNTRY_LABEL;
		reset_labelCountryCode.text = DEFAULT_COUNTRY_LABEL;

		// 보이는 언어 버튼은 다른 언어로 바꾸는 버튼이다.
		login_objBtnChineseLanguage.SetActive(Config.SETTINGS.LANGUAGE == 0);
		// Exactly one of the two buttons is shown: LANGUAGE 0 shows the Chinese one, any other
		// value shows the English one.
		login_objBtnEnglish.SetActive(Config.SETTINGS.LANGUAGE != 0);
		SetLabels(null);
	}

	void Update ()
	{
		if (keyboard != null)
		{
			if (keyboard.done)
			{
				// Text made only of spaces counts as empty, so "   " is stored as "" and the
				// placeholder returns; any other text keeps its spaces.
				InputKeyboard(inputType, keyboard.text.Replace(" ", string.Empty) != string.Empty ? keyboard.text : string.Empty, true);
				keyboard = null;
			}
			else
			{
				// While typing, every frame copies the current text, so the fields and labels
				// update live.
				InputKeyboard(inputType, keyboard.text, false);
			}
		}
	}

	public void InputKeyboard(string type, string input, bool isFinished)
	{
		// An unknown type stores nothing, but the state labels are still cleared and redrawn.
		switch (type) {
		case "LOGIN_MOBILE":		login_mobileNum = input;		break;
		case "LOGIN_PASSWD":		login_passwd = input;			break;
		case "REG_MOBILE":			register_mobileNum = input;		break;
		case "REG_PASSWD":			register_passwd = input;		break;
		case "REG_PASSWD_RE":		register_passwd_re = input;		break;
		case "RESET_MOBILE":		reset_mobileNum = input;		break;
		case "RESET_PASSWD":		reset_passwd = input;			break;
		case "RESET_PASSWD_RE":		reset_passwd_re = input;		break;
		case "VERIF_CODE":			verify_code = input;			break;
		case "NICKNAME":			nickname = input;				break;
		}

		// Any keystroke clears the error messages on all four pages.
		login_labelCurrentState.text = string.Empty;
		register_labelCurrentState.text = string.Empty;
		reset_labelCurrentState.text = string.Empty;
		verify_labelCurrentState.text = string.Empty;
		// Passing null once typing is finished lets SetLabels show the placeholder if the field
		// ended up empty; while typing, the field stays blank instead.
		SetLabels(isFinished ? null : type);
	}

	/// <summary>
	/// 입력값을 라벨에 표시한다. 입력 중(typing)인 칸 외에는 빈 값이면 안내문구를 보인다.
	/// </summary>
	private void SetLabels(string typing)
	{
		SetMobileNumber(login_labelMobileNumber, login_mobileNum, typing != "LOGIN_MOBILE");
		SetPassword(login_labelPassword, login_passwd, typing != "LOGIN_PASSWD");
		SetMobileNumber(register_labelMobileNumber, register_mobileNum, typing != "REG_MOBILE");
		SetPassword(register_labelPassword, register_passwd, typing != "REG_PASSWD");
		// Re-enter fields use the re-enter placeholder instead of the password one.
		SetPassword(register_labelPasswordReEnter, register_passwd_re, typing != "REG_PASSWD_RE", true);
		SetMobileNumber(reset_labelMobileNumber, reset_mobileNum, typing != "RESET_MOBILE");
		SetPassword(reset_labelPassword, reset_passwd, typing != "RESET_PASSWD");
		SetPassword(reset_labelPasswordReEnter, reset_passwd_re, typing != "RESET_PASSWD_RE", true);
		verify_labelCode.text = verify_code;
		profile_labelUserName.text = nickname;
		// gender 0 shows only the male mark, and 1 shows only the female mark.
		profile_objGenderMale.SetActive(gender == 0);
		profile_objGenderFemale.SetActive(gender == 1);
	}

	public void Init(string page)
	{
		// An unknown page name clears nothing but still redraws the labels; country codes are
		// never reset here.
		switch (page) {
		case "LOGIN":
			login_mobileNum = string.Empty;
			login_passwd = string.Empty;
			login_labelCurrentState.text = string.Empty;
			break;
		case "REGISTER":
			register_mobileNum = string.Empty;
			register_passwd = string.Empty;
			register_passwd_re = string.Empty;
			register_labelCurrentState.text = string.Empty;
			break;
		case "RESET":
			reset_mobileNum = string.Empty;
			reset_passwd = string.Empty;
			reset_passwd_re = string.Empty;
			reset_labelCurrentState.text = string.Empty;
			break;
		case "VERIFY":
			verify_code = string.Empty;
			verify_labelCurrentState.text = string.Empty;
			break;
		}
		SetLabels(null);
	}

	public bool isOpenedPage()
	{
		// The country code popup is not counted.
		return objPageStarting.activeSelf || objPageLogin.activeSelf || objPageRegister.activeSelf
			|| objPageResetPasswd.activeSelf || objPageVerify.activeSelf || objPageProfile.activeSelf;
	}

	private void SetMobileNumber(UILabel label, string text, bool isFinished)
	{
		label.text = text;
		// The placeholder replaces only an empty number; spaces typed into the number are shown as
		// they are.
		if (isFinished && label.text.Length == 0) {
			label.text = Localization.Get("Text_MobileNo");
		}
	}

	/// <summary>
	/// UIPopupSettings와 같이 남는 글자마다 ●를 표시한다.
	/// </summary>
	private void SetPassword(UILabel label, string password, bool isFinished, bool isReEnter = false)
	{
		label.text = string.Empty;
		// Every character from '!' to '~' adds one dot, and spaces and characters outside that
		// range add none; for example, "ab c" shows three dots.
		foreach (char c in password) {
			if ((c >= '!' && c <= '~') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z')) {
				label.text += "●";
			}
		}

		// The placeholder check uses the dot count, so a finished password made only of spaces
		// also shows the placeholder.
		if (isFinished && label.text.Length == 0) {
			label.text = Localization.Get(isReEnter ? "Text_ReEnterPassword" : "Text_PasswordMent");
		}
	}

	public void OpenKeyboard(string cmd)
	{
		inputType = cmd;

		// Any cmd containing MOBILE or VERIF, such as LOGIN_MOBILE or VERIF_CODE, opens the phone
		// pad; all others get the ASCII keyboard. The keyboard always starts empty, so typing
		// replaces the earlier value.
		keyboard = TouchScreenKeyboard.Open(
			string.Empty,
			cmd.Contains("MOBILE") || cmd.Contains("VERIF") ? TouchScreenKeyboardType.PhonePad : TouchScreenKeyboardType.ASCIICapable,
			true, true, false, false, string.Empty);
	}

	/// <summary>
	/// passwdRe가 null이면(로그인) 빈 값만 본다. 아니면 UIPopupSettings처럼 일치를 먼저, 길이(6~12)를 다음에 본다.
	/// </summary>
	private bool CheckInput(UILabel labelCurrentState, string mobileNum, string passwd, string passwdRe)
	{
		string key = null;
		// Worked cases: a mobile number of "  " fails first, whatever the passwords are; register
		// with "abc123" and "abc124" fails as not the same; "abc12" entered twice fails on length
		// 5; login passes with any non-empty password.
		if (mobileNum.Replace(" ", string.Empty).Length == 0) {
			key = "Text_Exception_InvalidMobileNumber";
		} else if (passwdRe == null) {
			if (passwd.Length == 0) key = "Text_Exception_PasswdLength";
		} else if (!passwd.Equals(passwdRe)) {
			key = "Text_Exception_PasswdNotSame";
		} else if (passwd.Length < 6 || passwd.Length > 12) {
			key = "Text_Exception_PasswdLength";
		}

		// Only a failure writes the state label; a pass leaves the previous message in place.
		if (key != null) {
			labelCurrentState.text = Localization.Get(key);
		}
		return key == null;
	}

	public bool OnClickLogin()
	{
		return CheckInput(login_labelCurrentState, login_mobileNum, login_passwd, null);
	}

	public bool OnClickRegisterNext()
	{
		return CheckInput(register_labelCurrentState, register_mobileNum, register_passwd, register_passwd_re);
	}

	public bool OnClickResetPasswdNext()
	{
		return CheckInput(reset_labelCurrentState, reset_mobileNum, reset_passwd, reset_passwd_re);
	}

	public bool OnClickVerifySubmit()
	{
		// Any non-empty code passes here; the code itself is not compared.
		if (verify_code.Length > 0) {
			return true;
		}
		verify_labelCurrentState.text = Localization.Get("Text_Exception_VerifCodeNotMatched");
		return false;
	}

	// 새 코드가 발송되었으니 입력했던 코드와 메시지를 지운다.
	public void OnClickVerifyResend()
	{
		Init("VERIFY");
	}

	public bool CheckAgreed()
	{
		// The check mark's visibility is the agreement state, and OnClickAgreed flips it.
		return login_objAgreedCheck.activeSelf;
	}

	public void OnClickAgreed()
	{
		login_objAgreedCheck.SetActive(!login_objAgreedCheck.activeSelf);
	}

	public void OnClickTermsAndPolicy()
	{
		GameSystem.Instance.OpenWebView(Config.URL_LIST.TERMSANDPRIVACY, null);
	}

	public void OnClickLanguage()
	{
		// Redraws so that the placeholders are read again from Localization after the language
		// changes.
		SetLabels(null);
	}

	/// <summary>
	/// UIPopupTicketExchange와 같이 목록을 새로 만든다. 고른 코드는 열려 있는 페이지의 countryCode가 된다.
	/// </summary>
	public void OpenCountryCode(Action<int> evt)
	{
		Utils.ClearChildrenList(country_grid);
		for (int i=0; i< Config.COUNTRY_CODE_LIST.Count; i++) {
			GameObject item = NGUITools.AddChild(country_grid, Resources.Load<GameObject>(ResourceList.Prefabs.PREFAB_ITEM_COUNTRYCODE));
			item.name = Config.COUNTRY_CODE_LIST[i].sName;
			item.GetComponent<ItemCountryCode>().SetItem(Config.COUNTRY_CODE_LIST[i]);
			// Copied on each pass so that each item's delegate keeps its own index instead of
			// sharing the loop variable.
			int index = i;
			// Clearing first leaves exactly one click handler on the new item.
			item.GetComponent<UIEventTrigger>().onClick.Clear();
			item.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate(){
				string code = "+" + Config.COUNTRY_CODE_LIST[index].code;
				// Only pages that are active get the code, while evt always runs with the index.
				if (objPageLogin.activeSelf) login_countryCode = code;
				if (objPageRegister.activeSelf) register_countryCode = code;
				if (objPageResetPasswd.activeSelf) reset_countryCode = code;
				evt(index);
			}));
		}

		// Reposition lays out the newly added items in the grid.
		country_grid.GetComponent<UIGrid>().Reposition();
	}

	/// <summary>
	/// 가입 직후의 프로필: 닉네임은 번호 끝 4자리로 만든 기본값, 성별은 0(남).
	/// </summary>
	public void SetProfile()
	{
		string mobileNum = register_mobileNum.Replace(" ", string.Empty);
		// Example: "12 3456 7890" becomes "1234567890" and then "Player7890"; a number shorter
		// than four digits, such as "12", is used whole, giving "Player12".
		nickname = "Player" + mobileNum.Substring(Math.Max(0, mobileNum.Length - 4));
		gender = 0;
		isMotifyPicture = false;
		SetLabels(null);
	}

	public void OnClickGender()
	{
		// Flips between 0 and 1; any other value becomes 0.
		gender = gender == 0 ? 1 : 0;
		SetLabels(null);
	}

	// 카메라나 갤러리가 없어 가져올 사진이 없으므로 지금 사진을 그대로 둔다.
	public void OnClickProfilePhoto()
	{
		isMotifyPicture = false;
	}
}

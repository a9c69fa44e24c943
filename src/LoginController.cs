/*
 * Runs the login scene: it instantiates the UILogin prefab, wires the buttons on its starting,
 * login, register, reset-password, verify, country-code and profile pages, and then either logs in
 * silently with stored credentials or shows the right page. Server calls go through
 * ConnectionModel callbacks. A successful login or sign-up writes the user into
 * Config.USERINFO_ME, saves accessId and accessToken in EncryptPrefs for the next launch, and
 * hands control to LobbyController. OnLoad must run before OnEnable, because SetBtn and DoLogin
 * both use the view that OnLoad creates. The register and reset flows share the verify page and
 * rewire its Submit and Resend buttons each time they reach it.
 */
using System;
using AvoEx;
using UnityEngine;

/// <summary>
/// Scene controller built on the BaseController lifecycle overrides. Each override does its own
/// work and then calls the base method. All state lives in the single view reference plus the
/// shared Config, GameSystem and EncryptPrefs singletons.
/// </summary>
public class LoginController : BaseController
{
    /// <summary>
    /// The instantiated login view. It is created in OnLoad and destroyed in OnUnload. Every button
    /// handler added in SetBtn reads and writes it, so none of them may run after OnUnload.
    /// </summary>
    private UILogin _uiLogin;

    public override void OnLoad()
    {
        // The scene name is recorded before the view exists, so anything that checks CURRENT_SCENE
        // while the prefab is being set up already sees the login scene.
        Config.CURRENT_SCENE = "LOGIN";

        // OnUnload destroys the view but does not clear this field. Unity's overloaded equality
        // reports a destroyed object as null, so a later OnLoad instantiates a fresh view instead
        // of reusing the dead one.
        if (_uiLogin == null)
        {
            // The prefab is loaded from Resources and parented under GameSystem's root with
            // NGUITools.AddChild, which returns the new GameObject. The UILogin component is then
            // taken from that object.
            _uiLogin = NGUITools.AddChild(GameSystem.Instance.ParentRoot, Resources.Load<GameObject>("Prefabs/UILogin")).GetComponent<UILogin>();
        }

        base.OnLoad();
    }

    public override void OnEnable()
    {
        // Buttons are wired before DoLogin runs, so whichever page DoLogin opens is already
        // interactive. SetBtn clears each handler list before adding to it, so calling it on every
        // enable replaces the handlers instead of stacking duplicates.
        this.SetBtn();
        this.DoLogin();
        
        base.OnEnable();
    }
    public override void OnUnload()
    {
        // The whole prefab instance is destroyed, which removes every handler SetBtn attached to
        // its buttons.
        UnityEngine.Object.Destroy(_uiLogin.gameObject);
        base.OnUnload();
    }
    public override void OnDisable()
    {
        base.OnDisable();
    }


    /// <summary>
    /// Guest login stores the returned credentials in EncryptPrefs just as phone login does. The
    /// next DoLogin therefore takes the silent path for this guest account.
    /// </summary>
    public void DoGuestLogin()
    {
        // The callback runs when ConnectionModel answers. It writes Config.USERINFO_ME first and
        // then reads the credentials back from it.
        ConnectionModel.Instance.DoGuestLogin((userInfo) =>
        {
            Config.USERINFO_ME = userInfo;
            EncryptPrefs.SetString("accessId", Config.USERINFO_ME.accessId);
            EncryptPrefs.SetString("accessToken", Config.USERINFO_ME.accessToken);

            GameSystem.Instance.Transition<LobbyController>(this);
        });
    }
    /// <summary>
    /// Chooses the entry path from saved state. With no stored credentials it shows either the
    /// starting page or the login page. With credentials and no current user it logs in silently.
    /// If Config.USERINFO_ME is already set, nothing happens and the view stays as it is.
    /// </summary>
    public void DoLogin()
    {
        // An empty string is the default, so on a fresh install both values come back empty and
        // take the manual branch below.
        string accessId = EncryptPrefs.GetString("accessId", String.Empty);
        string accessToken = EncryptPrefs.GetString("accessToken", String.Empty);

        // Either value missing or empty sends the player to a manual page. For example, a stored
        // accessId with an empty accessToken still counts as logged out.
        if (accessId == null || accessId == String.Empty ||
            accessToken == null || accessToken == String.Empty)
        {
            // Defaults to true. Only the two starting-page buttons set it to false, so the
            // starting page is shown until the player leaves it once.
            bool isFirstExecute = EncryptPrefs.GetBool("isFirstExecute", true);
            // If UILogin reports that a page is already open, DoLogin leaves it alone rather than
            // layering another page on top.
            if (_uiLogin.isOpenedPage() == false)
            {
                if (isFirstExecute == true)
                {
                    _uiLogin.objPageStarting.SetActive(true);
                }
                else
                {
                    _uiLogin.objPageLogin.SetActive(true);
                }
            }
        }
        else
        {
            // The silent login runs only when no user is loaded yet. The stored credentials are
            // passed as the last two arguments below.
            if (Config.USERINFO_ME == null)
            {
                ConnectionModel.Instance.DoLogin((userInfo, errorCode) =>
                {
                    if (userInfo != null)
                    {
                        // The credentials are not saved again here, because they are the ones that
                        // were just read from EncryptPrefs.
                        Config.USERINFO_ME = userInfo;

                        GameSystem.Instance.Transition<LobbyController>(this);
                    }
                    else
                    {
                        // Any code but the two listed opens the login page, so the player can
                        // log in by hand.
                        switch (errorCode)
                        {
                            // Code 002 hands off to GameSystem.LogoutGame, and the login page is
                            // not opened here.
                            case "002":
                                GameSystem.Instance.LogoutGame();
                                break;
                            // Code 004 opens common popup 9. Its confirm callback plays the button
                            // sound and quits the application.
                            case "004":
                                GameSystem.Instance.OpenCommonPopup(9, null, null, () =>
                                {
                                    GameSystem.Instance.SoundsManager.PlayAudioBtn();
                                    Application.Quit();
                                }, String.Empty, String.Empty);
                                break;
                            default:
                                _uiLogin.objPageLogin.SetActive(true);
                                break;
                        }
                    }
                }, accessId, accessToken);
            }
        }
    }

    /// <summary>
    /// Wires every UI callback. Each button follows the same pattern: clear its UIEventTrigger
    /// onClick list, then add one delegate, so repeated calls leave exactly one handler per button.
    /// Most handlers play the button sound first.
    /// </summary>
    public void SetBtn()
    {
		// Assigned with =, so this replaces any earlier callback. It runs each time
		// UICenterOnChild finishes centring the starting-page table.
		_uiLogin.starting_objTable.GetComponent<UICenterOnChild>().onFinished = () => 
		{
			for (int i = 0 ; i < _uiLogin.starting_objCircleList.Length ; i++)
			{
			    // A circle is lit when its index equals the sibling index of the centred child.
			    // For example, with four circles and the third child centred (index 2), circle 2
			    // gets STARTING_ENABLE and circles 0, 1 and 3 get STARTING_DISABLE.
			    if ( i.Equals(_uiLogin.starting_objTable.GetComponent<UICenterOnChild>().centeredObject.transform.GetSiblingIndex()))
				{
				    _uiLogin.starting_objCircleList[i].GetComponent<UISprite>().color = Config.COLOR.STARTING_ENABLE;
				}
				else
				{
				    _uiLogin.starting_objCircleList[i].GetComponent<UISprite>().color = Config.COLOR.STARTING_DISABLE;
				}
			}
		};

        // [Starting Page] 가입하기 버튼
        _uiLogin.starting_objBtnRegister.GetComponent<UIEventTrigger>().onClick.Clear();
        // Goes straight from the starting page to registration, resetting the register form with
        // Init first. Clearing isFirstExecute means later logged-out launches open the login page
        // instead.
        _uiLogin.starting_objBtnRegister.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            _uiLogin.Init("REGISTER");
            _uiLogin.objPageStarting.SetActive(false);
            _uiLogin.objPageRegister.SetActive(true);

            EncryptPrefs.SetBool("isFirstExecute", false);
        }));

        // [Starting Page] 로그인 버튼
        _uiLogin.starting_objBtnLogin.GetComponent<UIEventTrigger>().onClick.Clear();
        // Like the register button, but it opens the login page. Both starting-page buttons clear
        // isFirstExecute.
        _uiLogin.starting_objBtnLogin.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            _uiLogin.objPageStarting.SetActive(false);
            _uiLogin.objPageLogin.SetActive(true);

            EncryptPrefs.SetBool("isFirstExecute", false);
        }));

        // [Login Page] Country 버튼
        _uiLogin.login_objBtnCountry.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.login_objBtnCountry.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            // The popup is shown before OpenCountryCode is given the selection callback. The
            // callback receives an index into Config.COUNTRY_CODE_LIST.
            _uiLogin.objPopupCountryCode.SetActive(true);
            _uiLogin.OpenCountryCode((idx) =>
            {
                // The label joins the entry's name and code with " +". For example, sName "AB" and
                // code "12" give "AB +12". The popup closes only after a choice is made.
                _uiLogin.login_labelCountryCode.text = Config.COUNTRY_CODE_LIST[idx].sName + " +" + Config.COUNTRY_CODE_LIST[idx].code;
                _uiLogin.objPopupCountryCode.SetActive(false);
            });
        }));

        // [Login Page] MobileNumber 버튼
        _uiLogin.login_objBtnMobileNumber.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.login_objBtnMobileNumber.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            // Each keyboard button passes a mode string to OpenKeyboard. The same method serves
            // every text field in the view, and the string selects which one.
            _uiLogin.OpenKeyboard("LOGIN_MOBILE");
        }));

        // [Login Page] Password 버튼
        _uiLogin.login_objBtnPassword.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.login_objBtnPassword.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            _uiLogin.OpenKeyboard("LOGIN_PASSWD");
        }));

        // [Login Page] ResetPassword 버튼
        _uiLogin.login_objBtnresetpassword.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.login_objBtnresetpassword.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            // Init("RESET") prepares the reset form before the login page is swapped for it.
            _uiLogin.Init("RESET");
            _uiLogin.objPageLogin.SetActive(false);
            _uiLogin.objPageResetPasswd.SetActive(true);
        }));

        // [Login Page] Agreed (동의) 버튼
        _uiLogin.login_objBtnAgreed.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.login_objBtnAgreed.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            // Agreement state is kept by UILogin. The Login button reads it back through
            // CheckAgreed.
            _uiLogin.OnClickAgreed();
        }));

        // [Login Page] TermsAndPolicy (이용약관, 개인정보정책) 버튼
        _uiLogin.login_objBtnTermsAndPolicy.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.login_objBtnTermsAndPolicy.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            _uiLogin.OnClickTermsAndPolicy();
        }));

        // [Login Page] Login 버튼
        _uiLogin.login_objBtnLogin.GetComponent<UIEventTrigger>().onClick.Clear();
        // OpenLoading comes first, and every branch below closes it again, either directly or
        // inside the request callback.
        _uiLogin.login_objBtnLogin.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.OpenLoading();
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            // In test mode the request uses GameSystem's test number and password and skips both
            // form validation and the agreement check.
            if (GameSystem.Instance.isTestMode == true)
            {
                ConnectionModel.Instance.ReqLoginByPhone((userInfo, errorCode) =>
                {
                    GameSystem.Instance.CloseLoading();

                    if (userInfo != null)
                    {
                        Config.USERINFO_ME = userInfo;
                        EncryptPrefs.SetString("accessId", Config.USERINFO_ME.accessId);
                        EncryptPrefs.SetString("accessToken", Config.USERINFO_ME.accessToken);
                        GameSystem.Instance.Transition<LobbyController>(this);
                    }
                    else
                    {
                        // Only 207 and 004 get a response. Any other code just leaves the closed
                        // loading overlay and the login page as they are.
                        switch (errorCode)
                        {
                            case "207":
                                // Code 207 shows the localised wrong-number-or-password text on
                                // the login page's status label.
                                _uiLogin.login_labelCurrentState.text = Localization.Get("Text_Exception_WrongNumberOrPasswd");
                                break;
                            case "004":
                                GameSystem.Instance.OpenCommonPopup(9, null, null, () =>
                                {
                                    GameSystem.Instance.SoundsManager.PlayAudioBtn();
                                    Application.Quit();
                                }, String.Empty, String.Empty);
                                break;
                        }
                    }
                }, GameSystem.Instance.testMobileNumber, GameSystem.Instance.testPasswd);
            }
            else
            {
                // OnClickLogin validates the form. On false only the loading overlay is closed
                // here, and no request is sent.
                bool isChecked = _uiLogin.OnClickLogin();
                if (isChecked == true)
                {
                    // The agreement check comes after validation, so a form that fails validation
                    // never reaches the agreement message.
                    bool isAgreed = _uiLogin.CheckAgreed();
                    if (isAgreed == true)
                    {
                        // Same handling as the test-mode branch, but with the number and password
                        // taken from the form.
                        ConnectionModel.Instance.ReqLoginByPhone((userInfo, errorCode) =>
                        {
                            GameSystem.Instance.CloseLoading();

                            if (userInfo != null)
                            {
                                Config.USERINFO_ME = userInfo;
                                EncryptPrefs.SetString("accessId", Config.USERINFO_ME.accessId);
                                EncryptPrefs.SetString("accessToken", Config.USERINFO_ME.accessToken);
                                GameSystem.Instance.Transition<LobbyController>(this);
                            }
                            else
                            {
                                switch (errorCode)
                                {
                                    case "207":
                                        _uiLogin.login_labelCurrentState.text = Localization.Get("Text_Exception_WrongNumberOrPasswd");
                                        break;
                                    case "004":
                                        GameSystem.Instance.OpenCommonPopup(9, null, null, () =>
                                        {
                                            GameSystem.Instance.SoundsManager.PlayAudioBtn();
                                            Application.Quit();
                                        }, String.Empty, String.Empty);
                                        break;
                                }
                            }
                        }, _uiLogin.login_countryCode + _uiLogin.login_mobileNum.Replace(" ", String.Empty), _uiLogin.login_passwd);
                    }
                    else
                    {
                        GameSystem.Instance.CloseLoading();
                        _uiLogin.login_labelCurrentState.text = Localization.Get("Text_Exception_Agreed");
                    }
                }
                else
                {
                    GameSystem.Instance.CloseLoading();
                }
            }

        }));

        // [Login Page] ChineseLanguage 버튼
        _uiLogin.login_objBtnChineseLanguage.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.login_objBtnChineseLanguage.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            _uiLogin.login_objBtnChineseLanguage.SetActive(false);
            _uiLogin.login_objBtnEnglish.SetActive(true);
            Config.SETTINGS.LANGUAGE = 1;
            Utils.SetLanguage();
            _uiLogin.OnClickLanguage();
        }));

        // [Login Page] English 버튼
        _uiLogin.login_objBtnEnglish.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.login_objBtnEnglish.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            _uiLogin.login_objBtnChineseLanguage.SetActive(true);
            _uiLogin.login_objBtnEnglish.SetActive(false);
            Config.SETTINGS.LANGUAGE = 0;
            Utils.SetLanguage();
            _uiLogin.OnClickLanguage();
        }));

        // [Login Page] Register 버튼
        _uiLogin.login_objBtnRegister.GetComponent<UIEventTrigger>().onClick.Clear();
        // Same switch as the starting page's register button, but isFirstExecute is not touched.
        _uiLogin.login_objBtnRegister.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            _uiLogin.Init("REGISTER");
            _uiLogin.objPageLogin.SetActive(false);
            _uiLogin.objPageRegister.SetActive(true);
        }));

        // [Login Page] Guest 버튼
        _uiLogin.login_objBtnGuest.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.login_objBtnGuest.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            // DoGuestLogin opens no loading overlay of its own.
            DoGuestLogin();
        }));

        // [Register Page] Country 버튼
        _uiLogin.register_objBtnCountry.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.register_objBtnCountry.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            // Same country popup as on the login page. The callback here writes the register label
            // instead.
            _uiLogin.objPopupCountryCode.SetActive(true);
            _uiLogin.OpenCountryCode((idx) =>
            {
                _uiLogin.register_labelCountryCode.text = Config.COUNTRY_CODE_LIST[idx].sName + " +" + Config.COUNTRY_CODE_LIST[idx].code;
                _uiLogin.objPopupCountryCode.SetActive(false);
            });
        }));

        // [Register Page] MobileNumber 버튼
        _uiLogin.register_objBtnMobileNumber.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.register_objBtnMobileNumber.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            _uiLogin.OpenKeyboard("REG_MOBILE");
        }));

        // [Register Page] Password 버튼
        _uiLogin.register_objBtnPassword.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.register_objBtnPassword.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            _uiLogin.OpenKeyboard("REG_PASSWD");
        }));

        // [Register Page] Password Re-Enter 버튼
        _uiLogin.register_objBtnPasswordReEnter.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.register_objBtnPasswordReEnter.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            _uiLogin.OpenKeyboard("REG_PASSWD_RE");
        }));

        // [Register Page] Cancel 버튼
        _uiLogin.register_objBtnCancel.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.register_objBtnCancel.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            _uiLogin.objPageRegister.SetActive(false);
            // Cancel returns to the login page without calling Init, so the register form keeps
            // whatever was typed.
            _uiLogin.objPageLogin.SetActive(true);
        }));

        // [Register Page] Next 버튼
        _uiLogin.register_objBtnNext.GetComponent<UIEventTrigger>().onClick.Clear();
        // Register step one. It validates the form, requests an SMS code, and on success moves to
        // the verify page and wires its buttons for account creation.
        _uiLogin.register_objBtnNext.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            GameSystem.Instance.OpenLoading();

            bool isChecked = _uiLogin.OnClickRegisterNext();
            // On success GameSystem.GlobalTime is reset to 90 before the SMS request, and again
            // before each resend. On failure only the loading overlay is closed.
            if (isChecked == true)
            {
                // 인증요청
                GameSystem.Instance.GlobalTime = 90;
                ConnectionModel.Instance.ReqVerificationSms((isSent, errorCode) =>
                {
                    GameSystem.Instance.CloseLoading();

                    // The verify page is reached only when the SMS was sent. Code 203 shows the
                    // invalid-number message, and other failures change nothing visible.
                    if (isSent == true)
                    {
                        _uiLogin.Init("VERIFY");
                        _uiLogin.objPageRegister.SetActive(false);
                        _uiLogin.objPageVerify.SetActive(true);

                        // The label shows the country code, a space and the mobile number as
                        // typed, spaces included. The requests use the stripped form instead.
                        _uiLogin.verify_labelMobileNumber.text = _uiLogin.register_countryCode + " " + _uiLogin.register_mobileNum;

                        // The verify page's Submit button is shared with the reset flow. It is
                        // rewired here, so Submit acts for whichever flow last reached the verify
                        // page.
                        _uiLogin.verify_objBtnSubmit.GetComponent<UIEventTrigger>().onClick.Clear();
                        _uiLogin.verify_objBtnSubmit.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
                        {
                            GameSystem.Instance.OpenLoading();

                            // OnClickVerifySubmit validates the entered code. On false the loading
                            // overlay is closed and nothing is sent.
                            bool isSubmit = _uiLogin.OnClickVerifySubmit();
                            if (isSubmit == true)
                            {
                                ConnectionModel.Instance.ReqVerificationCode((isVerified, verifyErrorCode) =>
                                {
                                    GameSystem.Instance.CloseLoading();

                                    // The code is checked on its own first. Account creation is
                                    // requested only after the server confirms it.
                                    if (isVerified == true)
                                    {
                                        // SetProfile runs before ReqCreateAccount, which then
                                        // reads nickname and gender from the view.
                                        _uiLogin.SetProfile();

                                        // Account creation receives the register password,
                                        // nickname and gender, but not the phone number. The
                                        // loading overlay was already closed above, so none is
                                        // shown during this request.
                                        ConnectionModel.Instance.ReqCreateAccount((userInfo, createErrorCode) =>
                                        {
                                            if (userInfo != null)
                                            {
                                                // On success the profile page opens and the new
                                                // credentials are saved. There is no move to the
                                                // lobby yet, because the profile Save button does
                                                // that.
                                                _uiLogin.objPageVerify.SetActive(false);
                                                _uiLogin.objPageProfile.SetActive(true);

                                                Config.USERINFO_ME = userInfo;
                                                EncryptPrefs.SetString("accessId", Config.USERINFO_ME.accessId);
                                                EncryptPrefs.SetString("accessToken", Config.USERINFO_ME.accessToken);
                                            }
                                            else
                                            {
                                                // Code 206 shows the already-registered text on the
                                                // verify page. Other codes change nothing visible.
                                                switch (createErrorCode)
                                                {
                                                    case "206":
                                                        _uiLogin.verify_labelCurrentState.text = Localization.Get("Text_Exception_AlreadyRegisterd");
                                                        break;
                                                }
                                            }
                                        }, _uiLogin.register_passwd, _uiLogin.nickname, _uiLogin.gender);
                                    }
                                    else
                                    {
                                        // Codes 201 and 202 show the expired and not-matched
                                        // messages on the verify page's status label.
                                        switch (verifyErrorCode)
                                        {
                                            case "201":
                                                _uiLogin.verify_labelCurrentState.text = Localization.Get("Text_Exception_VerifCodeExpired");
                                                break;
                                            case "202":
                                                _uiLogin.verify_labelCurrentState.text = Localization.Get("Text_Exception_VerifCodeNotMatched");
                                                break;
                                        }
                                    }

                                }, _uiLogin.verify_code);
                            }
                            else
                            {
                                GameSystem.Instance.CloseLoading();
                            }
                        }));
                    }
                    else
                    {
                        switch (errorCode)
                        {
                            case "203":
                                _uiLogin.register_labelCurrentState.text = Localization.Get("Text_Exception_InvalidMobileNumber");
                                break;
                        }
                    }
                }, _uiLogin.register_countryCode + _uiLogin.register_mobileNum.Replace(" ", String.Empty));

                // Resend is rewired as soon as the SMS request is issued, before its result is
                // known. It targets the register number.
                _uiLogin.verify_objBtnResend.GetComponent<UIEventTrigger>().onClick.Clear();
                _uiLogin.verify_objBtnResend.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
                {
                    GameSystem.Instance.OpenLoading();

                    // 인증재요청
                    GameSystem.Instance.GlobalTime = 90;
                    ConnectionModel.Instance.ReqVerificationSms((isSent, errorCode) =>
                    {
                        GameSystem.Instance.CloseLoading();
                        // The verify page is updated only when a new code was sent.
                        if (isSent == true)
                            _uiLogin.OnClickVerifyResend();

                    }, _uiLogin.register_countryCode + _uiLogin.register_mobileNum.Replace(" ", String.Empty));
                }));
            }
            else
            {
                GameSystem.Instance.CloseLoading();
            }
        }));

        // [ResetPasswd Page] Country 버튼
        _uiLogin.reset_objBtnCountry.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.reset_objBtnCountry.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            _uiLogin.objPopupCountryCode.SetActive(true);
            _uiLogin.OpenCountryCode((idx) =>
            {
                _uiLogin.reset_labelCountryCode.text = Config.COUNTRY_CODE_LIST[idx].sName + " +" + Config.COUNTRY_CODE_LIST[idx].code;
                _uiLogin.objPopupCountryCode.SetActive(false);
            });
        }));

        // [ResetPasswd Page] MobileNumber 버튼
        _uiLogin.reset_objBtnMobileNumber.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.reset_objBtnMobileNumber.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            _uiLogin.OpenKeyboard("RESET_MOBILE");
        }));

        // [ResetPasswd Page] Password 버튼
        _uiLogin.reset_objBtnPassword.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.reset_objBtnPassword.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            _uiLogin.OpenKeyboard("RESET_PASSWD");
        }));

        // [ResetPasswd Page] Password Re-Enter 버튼
        _uiLogin.reset_objBtnPasswordReEnter.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.reset_objBtnPasswordReEnter.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            _uiLogin.OpenKeyboard("RESET_PASSWD_RE");
        }));

        // [ResetPasswd Page] Cancel 버튼
        _uiLogin.reset_objBtnCancel.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.reset_objBtnCancel.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            _uiLogin.Init("LOGIN");
            _uiLogin.objPageResetPasswd.SetActive(false);
            _uiLogin.objPageLogin.SetActive(true);
        }));

        // [ResetPasswd Page] Next 버튼
        _uiLogin.reset_objBtnNext.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.reset_objBtnNext.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            GameSystem.Instance.OpenLoading();

            bool isChecked = _uiLogin.OnClickResetPasswdNext();
            if (isChecked == true)
            {
                // 인증요청
                GameSystem.Instance.GlobalTime = 90;
                // The reset flow repeats the register pattern up to the verify page, using the
                // reset page's number and its own status label.
                ConnectionModel.Instance.ReqVerificationSms((isSent, errorCode) =>
                {
                    GameSystem.Instance.CloseLoading();

                    if (isSent == true)
                    {
                        _uiLogin.Init("VERIFY");
                        _uiLogin.objPageResetPasswd.SetActive(false);
                        _uiLogin.objPageVerify.SetActive(true);

                        // As in registration, the label keeps the number as typed, while the
                        // requests use the stripped number.
                        _uiLogin.verify_labelMobileNumber.text = _uiLogin.reset_countryCode + " " + _uiLogin.reset_mobileNum;

                        // Submit is rewired for password reset. From now on the shared button
                        // sends ReqResetPassword instead of the account-creation chain.
                        _uiLogin.verify_objBtnSubmit.GetComponent<UIEventTrigger>().onClick.Clear();
                        _uiLogin.verify_objBtnSubmit.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
                        {
                            GameSystem.Instance.OpenLoading();

                            bool isSubmit = _uiLogin.OnClickVerifySubmit();
                            if (isSubmit == true)
                            {
                                // Unlike registration, no separate code check is made. The
                                // stripped number, the new password and the verify code all go in
                                // one request.
                                ConnectionModel.Instance.ReqResetPassword((isReset, resetErrorCode) =>
                                {
                                    GameSystem.Instance.CloseLoading();

                                    if (isReset == true)
                                    {
                                        // After a successful reset the login page is
                                        // re-initialised and shown. The player then logs in by
                                        // hand with the new password.
                                        _uiLogin.Init("LOGIN");
                                        _uiLogin.objPageVerify.SetActive(false);
                                        _uiLogin.objPageLogin.SetActive(true);
                                    }
                                    else
                                    {
                                        switch (resetErrorCode)
                                        {
                                            case "201":
                                                _uiLogin.verify_labelCurrentState.text = Localization.Get("Text_Exception_VerifCodeExpired");
                                                break;
                                            case "202":
                                                _uiLogin.verify_labelCurrentState.text = Localization.Get("Text_Exception_VerifCodeNotMatched");
                                                break;
                                        }
                                    }
                                }, _uiLogin.reset_countryCode + _uiLogin.reset_mobileNum.Replace(" ", String.Empty), _uiLogin.reset_passwd, _uiLogin.verify_code);
                            }
                            else
                            {
                                GameSystem.Instance.CloseLoading();
                            }
                        }));
                    }
                    else
                    {
                        switch (errorCode)
                        {
                            case "203":
                                _uiLogin.reset_labelCurrentState.text = Localization.Get("Text_Exception_InvalidMobileNumber");
                                break;
                        }
                    }
                }, _uiLogin.reset_countryCode + _uiLogin.reset_mobileNum.Replace(" ", String.Empty));

                // Resend is rewired to the reset number. This replaces any resend handler left
                // from a registration attempt.
                _uiLogin.verify_objBtnResend.GetComponent<UIEventTrigger>().onClick.Clear();
                _uiLogin.verify_objBtnResend.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
                {
                    GameSystem.Instance.OpenLoading();

                    // 인증재요청
                    GameSystem.Instance.GlobalTime = 90;
                    ConnectionModel.Instance.ReqVerificationSms((isSent, errorCode) =>
                    {
                        GameSystem.Instance.CloseLoading();
                        // On resend in the reset flow the verify page is re-initialised before the
                        // resend update, while the registration flow skips the Init call. Both
                        // happen only when a new code was sent.
                        if (isSent == true)
                        {
                            _uiLogin.Init("VERIFY");
                            _uiLogin.OnClickVerifyResend();
                        }
                    }, _uiLogin.reset_countryCode + _uiLogin.reset_mobileNum.Replace(" ", String.Empty));
                }));
            }
            else
            {
                GameSystem.Instance.CloseLoading();
            }
        }));

        // [Verify Page] Code 버튼
        _uiLogin.verify_objBtnCode.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.verify_objBtnCode.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            _uiLogin.OpenKeyboard("VERIF_CODE");
        }));

        // [Verify Page] Cancel 버튼
        _uiLogin.verify_objBtnCancel.GetComponent<UIEventTrigger>().onClick.Clear();
        // Cancel from the verify page always returns to a re-initialised login page, whichever
        // flow opened it.
        _uiLogin.verify_objBtnCancel.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            _uiLogin.Init("LOGIN");
            _uiLogin.objPageVerify.SetActive(false);
            _uiLogin.objPageLogin.SetActive(true);
        }));

        // [Country Code Page] 닫기 버튼
        _uiLogin.country_objBtnClose.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.country_objBtnClose.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            // Closing without a choice leaves the country label unchanged, because only the
            // selection callback writes it.
            _uiLogin.objPopupCountryCode.SetActive(false);
        }));

        // [Profile Page] Photo 버튼
        _uiLogin.profile_objBtnPhoto.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.profile_objBtnPhoto.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            // Photo selection is handled inside UILogin. Save later sends its isMotifyPicture flag
            // and texture.
            _uiLogin.OnClickProfilePhoto();
        }));

        // [Profile Page] UserName 버튼
        _uiLogin.profile_objBtnUserName.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.profile_objBtnUserName.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            _uiLogin.OpenKeyboard("NICKNAME");
        }));

        // [Profile Page] Gender 버튼
        _uiLogin.profile_objBtnGender.GetComponent<UIEventTrigger>().onClick.Clear();
        // Gender state lives in UILogin, and Save reads it from there.
        _uiLogin.profile_objBtnGender.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();

            _uiLogin.OnClickGender();
        }));

        // [Profile Page] Save 버튼
        _uiLogin.profile_objBtnSave.GetComponent<UIEventTrigger>().onClick.Clear();
        // Save is only reachable after account creation has set Config.USERINFO_ME, because the
        // profile page is opened only in that success branch.
        _uiLogin.profile_objBtnSave.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            GameSystem.Instance.OpenLoading();

            // The request sends the picture-changed flag, the texture, the nickname and the
            // gender. On failure only the loading overlay closes and the profile page stays open.
            ConnectionModel.Instance.ReqUpdateAccount((isSaved) =>
            {
                GameSystem.Instance.CloseLoading();

                if (isSaved == true)
                {
                    // Only nickName is copied into the local user before moving to the lobby.
                    // Gender and photo go to the server alone.
                    Config.USERINFO_ME.nickName = _uiLogin.nickname;
                    GameSystem.Instance.Transition<LobbyController>(this);
                }
            }, _uiLogin.isMotifyPicture, _uiLogin.profile_texture2DUserImg, _uiLogin.nickname, _uiLogin.gender);
        }));

        // [Profile Page] TakePhoto 버튼
        _uiLogin.profile_objBtnTakePhoto.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.profile_objBtnTakePhoto.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            
        }));

        // [Profile Page] ChooseFromLib 버튼
        _uiLogin.profile_objBtnChooseFromLib.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.profile_objBtnChooseFromLib.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            
        }));

        // [Profile Page] Cancel 버튼
        _uiLogin.profile_objBtnCancel.GetComponent<UIEventTrigger>().onClick.Clear();
        _uiLogin.profile_objBtnCancel.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            
        }));

        // 빌드씬 버튼
        if (GameSystem.Instance.objBtnAdminScene != null)
        {
            // Wired only when GameSystem provides this button. The same clear-then-add rule keeps
            // a single handler on it.
            GameSystem.Instance.objBtnAdminScene.GetComponent<UIEventTrigger>().onClick.Clear();
            GameSystem.Instance.objBtnAdminScene.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
            {
                // Admin mode is set before the login request. A refused login leaves admin mode
                // and stays here; otherwise the callback stores the user and goes straight to
                // GameController.
                Config.IS_ADMIN_MODE = true;

                // This call passes fixed literal access id and token strings rather than the
                // values stored in EncryptPrefs.
                ConnectionModel.Instance.DoLogin((userInfo, errorCode) =>
                {
                    Config.IS_ADMIN_MODE = userInfo != null;
                    if (userInfo == null)
                        return;
                    Config.USERINFO_ME = userInfo;

                    GameSystem.Instance.Transition<GameController>(this);
                }, "ADMIN_ACCESS_ID", "ADMIN_ACCESS_TOKEN");
            }));
        }
    }
}

using System;
using System.Collections.Generic;
using AvoEx;
using UnityEngine;

/// <summary>
/// The first scene's system object. It owns the connection and the controller stack: the bottom
/// controller is the current screen, the ones above it are popups opened in ghost mode.
/// </summary>
public class GameSystem : MonoBehaviour
{
    public static GameSystem Instance;

    public GameObject ParentRoot;
    public GameObject ParentRootSub;
    public GameObject objMttAlarm;
    public GameObject objBtnAdminScene;

    [Header("Menu")]
    public GameObject objBgMenu;
    public GameObject objGroupMenu;
    public GameObject objBtnMenuClose;
    public GameObject objBtnRankings;
    public GameObject objBtnMissions;
    public GameObject objMissionsAlert;
    public GameObject objBtnFriends;
    public GameObject objFriendsAlert;
    public GameObject objBtnMiniGames;
    public GameObject objBtnProfile;
    public GameObject objBtnStore;
    public GameObject objBtnMessages;
    public GameObject objMessagesAlert;
    public GameObject objBtnSettings;

    [Header("Common")]
    public GameObject objPopupLoading;
    public GameObject objPopupCommon;
    public UILabel labelCommonMessage;
    public UILabel labelCommonOk;
    public UILabel labelCommonCancel;
    public GameObject btnCommonOk;
    public GameObject btnCommonCancel;
    public GameObject objCoinEffect;
    public UILabel labelCoinEffect;
    public SuperBlur.SuperBlur superBlur;

    public SoundsManager SoundsManager;
    public Texture userDefaultImg;
    public UIAtlas atlasColorCard;
    public UIAtlas atlasNormalCard;

    public bool isTestMode;
    public string testMobileNumber;
    public string testPasswd;

    /// <summary>Seconds left on the SMS code; counted down once a second.</summary>
    public int GlobalTime;

    private readonly List<BaseController> controllers = new List<BaseController>();
    private BaseController reverseController;
    private bool isReconnecting;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Config.SETTINGS.SOUNDS = EncryptPrefs.GetBool("SETTING_SOUNDS", true);
        Config.SETTINGS.VIBRATE = EncryptPrefs.GetBool("SETTING_VIBRATE", true);
        Config.SETTINGS.FOURCOLORDECK = EncryptPrefs.GetBool("SETTING_FOURCOLORDECK", false);
        Config.SETTINGS.CHAT = EncryptPrefs.GetBool("SETTING_CHAT", true);
        Config.SETTINGS.NOTIFICATION = EncryptPrefs.GetBool("SETTING_NOTIFICATION", true);
        Config.SETTINGS.NOTIFICATION_TIME = EncryptPrefs.GetString("SETTING_NOTIFICATION_TIME", "0/0/0");
        Config.SETTINGS.LANGUAGE = EncryptPrefs.GetInt("SETTING_LANGUAGE", 0);
        Config.SETTINGS.IS_LANGUAGE_MODIF = EncryptPrefs.GetBool("SETTING_IS_LANGUAGE_MODIF", false);
        Utils.SetLanguage();
        Utils.SetCountryCode();
        SoundsManager.SetVolume(Config.SETTINGS.SOUNDS);

        InvokeRepeating("CountGlobalTime", 1f, 1f);
        Application.logMessageReceived += OnLogMessage;

        OpenLoading();
        ConnectionModel.Instance.ConnectServer(OnConnected);
        NetworkManager.socket.OnReconnectionListener = () =>
        {
            isReconnecting = true;
            OpenLoading();
        };
        NetworkManager.socket.OnReconnectionFailListener = () =>
        {
            CloseLoading();
            OpenCommonPopup((int)Config.COMMON_POPUP.RECONNECT_FAIL, null, null, () =>
            {
                OpenLoading();
                ConnectionModel.Instance.ConnectServer(OnConnected);
            }, string.Empty, string.Empty);
        };
        NetworkManager.socket.OnMaintenanceListener = () =>
        {
            CloseLoading();
            OpenCommonPopup((int)Config.COMMON_POPUP.SERVERMAINTENANCE, null, null, null, string.Empty, string.Empty);
        };
        NetworkManager.socket.OnReqClientUpdateListener = () =>
        {
            // An outdated client gets the same answer on every attempt, so it stops trying.
            NetworkManager.socket.Close();
            CloseLoading();
            OpenCommonPopup((int)Config.COMMON_POPUP.NEED_UPDATE, null, () => Application.OpenURL(Config.URL_LIST.UPDATE_ANDROID), null, string.Empty, string.Empty);
        };
    }

    /// <summary>
    /// The first handshake, or one with no screen open, opens the login screen. After a reconnection
    /// the user logs in again with the stored credentials and the current screen is reloaded; a
    /// refused token (002) logs the game out.
    /// </summary>
    private void OnConnected(bool connected)
    {
        CloseLoading();
        if (!connected)
            return;
        if (!isReconnecting || Current == null)
        {
            Transition<LoginController>(null);
            return;
        }
        isReconnecting = false;
        if (Config.USERINFO_ME == null)
        {
            ReloadController();
            return;
        }
        ConnectionModel.Instance.DoLogin((info, errorCode) =>
        {
            if (info != null)
            {
                Config.USERINFO_ME = info;
                ReloadController();
            }
            else if (errorCode == "002")
                LogoutGame();
        }, EncryptPrefs.GetString("accessId", string.Empty), EncryptPrefs.GetString("accessToken", string.Empty));
    }

    private void OnLogMessage(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Log || type == LogType.Warning || NetworkManager.socket == null || !NetworkManager.socket.isConnected())
            return;
        DataNetworkModel.Instance.ReqErrorLog(Config.USERINFO_ME != null ? Config.USERINFO_ME.accessId : string.Empty, condition, stackTrace, type);
    }

    private void CountGlobalTime()
    {
        if (GlobalTime > 0)
            GlobalTime--;
    }

    #region Controllers
    private BaseController Current
    {
        get { return controllers.Count > 0 ? controllers[controllers.Count - 1] : null; }
    }

    private void Open(BaseController controller)
    {
        controllers.Add(controller);
        controller.Load();
        controller.Enable();
    }

    private void Close(BaseController controller)
    {
        controllers.Remove(controller);
        controller.Disable();
        controller.Unload();
    }

    private void CloseAll()
    {
        while (Current != null)
            Close(Current);
        reverseController = null;
    }

    /// <summary>
    /// Opens a new T as the current screen. Leaving from a controller closes every open one; with
    /// no from, the current screen is only disabled and stays loaded, for MoveBackReverse.
    /// </summary>
    public void Transition<T>(BaseController from) where T : BaseController, new()
    {
        if (from != null)
            CloseAll();
        else if (Current != null)
        {
            reverseController = Current;
            Current.Disable();
        }
        Open(new T());
    }

    public void ClearControllerAndTransition<T>(int transitionType) where T : BaseController, new()
    {
        CloseAll();
        Open(new T());
    }

    /// <summary>Closes the current screen and goes back to the one it was entered from.</summary>
    public void MoveBackReverse()
    {
        BaseController back = reverseController;
        reverseController = null;
        Close(Current);
        if (back != null)
        {
            back.Load();
            back.Enable();
        }
    }

    /// <summary>Opens T over the current controller, which is disabled but stays loaded.</summary>
    public void Transition_GhostMode<T>(BaseController from) where T : BaseController, new()
    {
        if (Current != null)
            Current.Disable();
        Open(new T());
    }

    public void MoveBack_FromGhostMode<T>(T controller) where T : BaseController
    {
        Close(controller);
        if (Current != null)
            Current.Enable();
    }

    public void MoveBack_SilenceMode_FromGhostMode<T>(T controller) where T : BaseController
    {
        Close(controller);
    }

    public void ReloadController()
    {
        BaseController current = Current;
        if (current == null)
            return;
        current.Disable();
        current.Enable();
    }
    #endregion

    #region Common UI
    public void OpenLoading()
    {
        objPopupLoading.SetActive(true);
    }

    public void CloseLoading()
    {
        objPopupLoading.SetActive(false);
    }

    public void SetBlur(bool isBlur)
    {
        superBlur.enabled = isBlur;
    }

    public void OpenWebView(string url, EventDelegate.Callback onClose)
    {
        Application.OpenURL(url);
    }

    /// <summary>
    /// Shows the message of a Config.COMMON_POPUP type. With an onOk the popup asks: OK runs onOk and
    /// Cancel runs onCancel. Without one it only tells, and its single button runs onCancel.
    /// </summary>
    public void OpenCommonPopup(int type, string message, EventDelegate.Callback onOk, EventDelegate.Callback onCancel, string okText, string cancelText)
    {
        labelCommonMessage.text = string.IsNullOrEmpty(message) ? Localization.Get("Text_CommonPopup_" + (Config.COMMON_POPUP)type) : message;
        labelCommonOk.text = string.IsNullOrEmpty(okText) ? Localization.Get("Text_OK") : okText;
        labelCommonCancel.text = string.IsNullOrEmpty(cancelText) ? Localization.Get("Text_Cancel") : cancelText;
        btnCommonCancel.SetActive(onOk != null);
        SetCommonButton(btnCommonOk, onOk ?? onCancel);
        SetCommonButton(btnCommonCancel, onCancel);
        objPopupCommon.SetActive(true);
    }

    private void SetCommonButton(GameObject button, EventDelegate.Callback callback)
    {
        button.GetComponent<UIEventTrigger>().onClick.Clear();
        button.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            objPopupCommon.SetActive(false);
            if (callback != null)
                callback();
        }));
    }

    public void Animation_CoinEffect(int coins)
    {
        labelCoinEffect.text = "+" + coins.ToString("N0");
        objCoinEffect.SetActive(true);
        CancelInvoke("CloseCoinEffect");
        Invoke("CloseCoinEffect", 1.5f);
    }

    private void CloseCoinEffect()
    {
        objCoinEffect.SetActive(false);
    }
    #endregion

    #region User
    public void GetUserInfo(Action evt)
    {
        DataNetworkModel.Instance.GetUserInfo((info) =>
        {
            Config.USERINFO_ME = info;
            if (evt != null)
                evt();
        }, Config.USERINFO_ME.accessId);
    }

    /// <summary>Forgets the stored credentials and the user, and goes back to the login screen.</summary>
    public void LogoutGame()
    {
        EncryptPrefs.SetString("accessId", string.Empty);
        EncryptPrefs.SetString("accessToken", string.Empty);
        Config.USERINFO_ME = null;
        CloseAll();
        Open(new LoginController());
    }
    #endregion
}

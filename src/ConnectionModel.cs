/*
 * Wraps the client's login and account calls to the game server in one lazily created singleton.
 * Each request method builds a SimpleJson parameter object and sends it through
 * NetworkManager.socket.Request under a fixed route string. In the reply callback,
 * NetworkManager.Instance.CheckErrorCode picks the success or failure branch. Replies that carry
 * user data are read by Newtonsoft into JsonClass.UserInfo, while plain replies are read with
 * LitJson and their result flag and errorCode are handed on. Callers learn every outcome through
 * the callback they pass in, never through a return value.
 */
using System;
using UnityEngine;

public class ConnectionModel
{
    /// <summary>
    /// Built on first read. The setter can swap in another instance, and assigning null makes the
    /// next read build a fresh one.
    /// </summary>
    public static ConnectionModel Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new ConnectionModel();
            }
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }
    private static ConnectionModel _instance = null;

    /// <summary>
    /// The callback goes to NetworkManager unchanged, with false as the second argument, so
    /// NetworkManager decides when it fires and with what value.
    /// </summary>
    public void ConnectServer(Action<bool> evt)
    {
        NetworkManager.Instance.ConnectServer(evt, false);
    }
    /// <summary>
    /// Sends no parameters. Unlike DoLogin, which reports null plus the errorCode, this method
    /// never calls the callback when CheckErrorCode rejects the reply.
    /// </summary>
    public void DoGuestLogin(Action<JsonClass.UserInfo> evt)
    {
        NetworkManager.socket.Request("connector.loginHandler.onCreateGuest", null, (json) => {
            if(NetworkManager.Instance.CheckErrorCode(json)){
                JsonClass.UserInfo info = Newtonsoft.Json.JsonConvert.DeserializeObject< JsonClass.UserInfo >(json);
                evt(info);
            }
        });
    }

    /// <summary>
    /// On success the caller gets the UserInfo and an empty string, and the reply's mobile value is
    /// stored in Config.MOBILE_ME. On failure the caller gets null and the reply's errorCode as
    /// text, so the UserInfo must be tested for null before use.
    /// </summary>
    public void DoLogin(Action<JsonClass.UserInfo, string> evt, string accessId, string accessToken)
    {
        SimpleJson.JsonObject param = new SimpleJson.JsonObject();
        param.Add("accessId", accessId);
        param.Add("accessToken", accessToken);
        param.Add("version", Config.APP_VERSION);
        // The platform value is always the literal ANDROID, whatever device runs the code.
        param.Add("platform", "ANDROID");
        NetworkManager.socket.Request("connector.loginHandler.onLogin", param, (json) => {
            if(NetworkManager.Instance.CheckErrorCode(json)){
                JsonClass.UserInfo info = Newtonsoft.Json.JsonConvert.DeserializeObject< JsonClass.UserInfo >(json);
				Config.MOBILE_ME = info.mobile;
                evt(info, "");
            }else{
                // The failure reply is parsed again with LitJson just to read its errorCode.
                LitJson.JsonData result = LitJson.JsonMapper.ToObject(json);
                evt(null, result["errorCode"].ToString());
            }
        });
    }

    /// <summary>
    /// Handles the reply the same way as DoLogin, including the Config.MOBILE_ME update, but
    /// authenticates with a phone number and password instead of accessId and token.
    /// </summary>
    public void ReqLoginByPhone(Action<JsonClass.UserInfo, string> evt, string mobileNum, string passwd)
    {
        SimpleJson.JsonObject param = new SimpleJson.JsonObject();
        param.Add("phoneNumber", mobileNum);
        param.Add("password", passwd);
        param.Add("version", Config.APP_VERSION);
        param.Add("platform", "ANDROID");
        NetworkManager.socket.Request("connector.loginHandler.onLoginByPhone", param, (json) => {
            if(NetworkManager.Instance.CheckErrorCode(json)){
                JsonClass.UserInfo info = Newtonsoft.Json.JsonConvert.DeserializeObject< JsonClass.UserInfo >(json);
                Config.MOBILE_ME = info.mobile;
                evt(info, "");
            }else{
                LitJson.JsonData result = LitJson.JsonMapper.ToObject(json);
                evt(null, result["errorCode"].ToString());
            }
        });
    }

    /// <summary>
    /// Reports the server's result flag on success. On failure it always reports false together
    /// with the errorCode.
    /// </summary>
    public void ReqLogout(Action<bool, string> evt)
    {
        NetworkManager.socket.Request("connector.loginHandler.onLogout", null, (json) => {
            if(NetworkManager.Instance.CheckErrorCode(json)){
                LitJson.JsonData result = LitJson.JsonMapper.ToObject(json);
                evt((bool)result["result"], "");
            }else{
                LitJson.JsonData result = LitJson.JsonMapper.ToObject(json);
                evt(false, result["errorCode"].ToString());
            }
        });
    }

    /// <summary>
    /// Unlike ReqLogout, the failure branch still casts result from the reply, so a failure reply
    /// is read for both result and errorCode.
    /// </summary>
    public void ReqVerificationSms(Action<bool, string> evt, string mobileNum)
    {
        SimpleJson.JsonObject param = new SimpleJson.JsonObject();
        param.Add("phoneNumber", mobileNum);
        NetworkManager.socket.Request("connector.loginHandler.onReqVerificationSms", param, (json) => {
            if(NetworkManager.Instance.CheckErrorCode(json)){
                LitJson.JsonData result = LitJson.JsonMapper.ToObject(json);
                evt((bool)result["result"], "");
            }else{
                LitJson.JsonData result = LitJson.JsonMapper.ToObject(json);
                evt((bool)result["result"], result["errorCode"].ToString());
            }
        });
    }

    /// <summary>
    /// Only the code is sent, with no phone number. Reply handling is the same as in
    /// ReqVerificationSms.
    /// </summary>
    public void ReqVerificationCode(Action<bool, string> evt, string code)
    {
        SimpleJson.JsonObject param = new SimpleJson.JsonObject();
        param.Add("verificationCode", code);
        NetworkManager.socket.Request("connector.loginHandler.onVerificationSms", param, (json) => {
            if(NetworkManager.Instance.CheckErrorCode(json)){
                LitJson.JsonData result = LitJson.JsonMapper.ToObject(json);
                evt((bool)result["result"], "");
            }else{
                LitJson.JsonData result = LitJson.JsonMapper.ToObject(json);
                evt((bool)result["result"], result["errorCode"].ToString());
            }
        });
    }

    /// <summary>
    /// Sends the phone number, new password and SMS code together, on the userHandler route rather
    /// than the loginHandler route used by the verification calls.
    /// </summary>
    public void ReqResetPassword(Action<bool, string> evt, string mobileNum, string passwd, string code)
    {
        SimpleJson.JsonObject param = new SimpleJson.JsonObject();
        param.Add("phoneNumber", mobileNum);
        param.Add("password", passwd);
        param.Add("verificationCode", code);
        NetworkManager.socket.Request("connector.userHandler.onResetPassword", param, (json) => {
            if(NetworkManager.Instance.CheckErrorCode(json)){
                LitJson.JsonData result = LitJson.JsonMapper.ToObject(json);
                evt((bool)result["result"], "");
            }else{
                LitJson.JsonData result = LitJson.JsonMapper.ToObject(json);
                evt((bool)result["result"], result["errorCode"].ToString());
            }
        });
    }

    /// <summary>
    /// Only the new password is sent, with no old password or code alongside it.
    /// </summary>
    public void ReqChangePassword(Action<bool, string> evt, string passwd)
    {
        SimpleJson.JsonObject param = new SimpleJson.JsonObject();
        param.Add("password", passwd);
        NetworkManager.socket.Request("connector.userHandler.onChangePassword", param, (json) => {
            if(NetworkManager.Instance.CheckErrorCode(json)){
                LitJson.JsonData result = LitJson.JsonMapper.ToObject(json);
                evt((bool)result["result"], "");
            }else{
                LitJson.JsonData result = LitJson.JsonMapper.ToObject(json);
                evt((bool)result["result"], result["errorCode"].ToString());
            }
        });
    }

    /// <summary>
    /// gender is sent as the given int without any range check. A failure yields null and the
    /// errorCode as in DoLogin, but this method does not copy the reply's mobile into
    /// Config.MOBILE_ME.
    /// </summary>
    public void ReqCreateAccount(Action<JsonClass.UserInfo, string> evt, string passwd, string nickname, int gender)
    {
        SimpleJson.JsonObject param = new SimpleJson.JsonObject();
        param.Add("password", passwd);
        param.Add("nickName", nickname);
        param.Add("gender", gender);
        NetworkManager.socket.Request("connector.loginHandler.onCreateAccount", param, (json) => {
            if(NetworkManager.Instance.CheckErrorCode(json)){
                JsonClass.UserInfo info = Newtonsoft.Json.JsonConvert.DeserializeObject< JsonClass.UserInfo >(json);
                evt(info, "");
            }else{
                LitJson.JsonData result = LitJson.JsonMapper.ToObject(json);
                evt(null, result["errorCode"].ToString());
            }
        });
    }


	/// <summary>
	/// Sends only the fields that changed: img when isMotifyPicture is set, nickName when it is
	/// non-empty and differs from Config.USERINFO_ME.nickName, and gender unless it is the -1
	/// default. Example: isMotifyPicture false, a nickname equal to the current one and gender -1
	/// leave param empty, so evt(true) runs at once and no request is sent.
	/// </summary>
	public void ReqUpdateAccount(Action<bool> evt, bool isMotifyPicture, Texture2D texture = null, string nickname = "", int gender = -1)
    {
        SimpleJson.JsonObject param = new SimpleJson.JsonObject();
        if(isMotifyPicture)
        {
            if(texture != null)
            {
				// EncodeToPNG works only on a texture with readable pixel data. Encoding uses the
				// copy returned by DuplicateTexture, and the caller's texture is not encoded; the
				// copy is destroyed once encoded.
				texture = Utils.DuplicateTexture( texture );
				string enc = Convert.ToBase64String(texture.EncodeToPNG());
				UnityEngine.Object.Destroy(texture);
                param.Add("img", enc);
            }else{
                // With no texture, an explicit null img value is sent instead of leaving the key
                // out.
                param.Add("img", null);
            }
        }
        // Reads Config.USERINFO_ME, so that must already be set before this method is called.
        if(!Config.USERINFO_ME.nickName.Equals(nickname) && nickname != string.Empty)
            param.Add("nickName", nickname);
        if(gender != -1)
            param.Add("gender", gender);
        
        if(param.Count > 0)
        {
            NetworkManager.socket.Request("connector.userHandler.onUpdateUserInfo", param, (json) => {
                // If CheckErrorCode rejects the reply, evt is never called.
                if(NetworkManager.Instance.CheckErrorCode(json)){
                    LitJson.JsonData result = LitJson.JsonMapper.ToObject(json);
                    evt((bool)result["result"]);
                }
            });
        }
        else
            evt(true);        
	}

	/// <summary>
	/// mtt 시작
	/// </summary>
	/// <param name="evt">Evt.</param>
	///"{"name":"onStartedTournament","roomId":"1","level":"1", tidx:"xxx"}"
	public void SetEvt_StartedMtt(System.Action<JsonClass.MttAlarmInfo[]> evt)
	{
		// Registers a listener for the server-pushed onStartedTournament event instead of making a
		// request. The handler runs for each such event received and reads the payload as an array
		// of MttAlarmInfo.
		NetworkManager.socket.On("onStartedTournament", ( json ) => {
			if(NetworkManager.Instance.CheckErrorCode(json)){
				JsonClass.MttAlarmInfo[] info = Newtonsoft.Json.JsonConvert.DeserializeObject< JsonClass.MttAlarmInfo[] >(json);
				evt(info);
			}
		});
	}
}

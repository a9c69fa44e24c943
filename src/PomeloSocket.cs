/*
 * Runs a Pomelo client session over a BestHTTP websocket inside a Unity MonoBehaviour. Connect
 * opens a socket and OnOpen starts the handshake. The server's handshake package then configures
 * the message protocol and an optional heartbeat. Request sends a numbered message and parks its
 * callback in the event manager until a response with that id arrives, while pushes are dispatched
 * by route. Closes, errors and heartbeat timeouts funnel into one teardown that calls Reconnect.
 * Reconnect gives up after five consecutive attempts and delays an attempt by five seconds when
 * the previous one began less than five seconds ago.
 */
using System.Collections;
using System.Collections.Generic;
using BestHTTP.WebSocket;
using UnityEngine;
using System;
using SimpleJson;
using Pomelo.Websocket;

public class PomeloSocket : MonoBehaviour
{

    /// <summary>
    /// OnOpen resets the attempt count to zero, so only consecutive failures count toward this
    /// limit.
    /// </summary>
    private const int RECONNECT_COUNT = 5;

    public WebSocket webSocket;
    public Uri address;

    public String appVersion = "0.0";
    public Action OnConnectionListener;
    public Action OnReconnectionListener;
    public Action OnReconnectionFailListener;
    public Action OnReqClientUpdateListener;
    public Action OnMaintenanceListener;
    private int reconnectAttemptCount;

    private EventManager eventManager = new EventManager();
    private MessageProtocol mProtocol = new MessageProtocol(new JsonObject(), new JsonObject(), new JsonObject());

    private HandShakeService handshakeService;
    private HeartBeatService heartbeatService;
    public bool isConnecting = false;
    private DateTime lastConnectAttemptDate;
    /// <summary>
    /// Request ids start at 1 because the counter is bumped before use, and Notify always sends id
    /// 0.
    /// </summary>
    private uint reqId = 0;

    /// <summary>
    /// Returns the component on the GameObject named "Pomelo Update Delegator". When no such object
    /// exists, it creates the object and adds the component, so later calls find the same instance.
    /// </summary>
    public static PomeloSocket checkInstance()
    {
        GameObject delegator = GameObject.Find("Pomelo Update Delegator");

        if (delegator == null)
        {
            delegator = new GameObject("Pomelo Update Delegator");
            delegator.AddComponent<PomeloSocket>();
        }
        return delegator.GetComponent<PomeloSocket>();
    }

    public void ClearEvent()
    {
        eventManager.Dispose();
    }

    public void Connect(String url, string appVersion)
    {
        checkInstance();
        // The parsed address is stored so Reconnect can reuse it, and the Uri constructor throws
        // on a malformed url.
        address = new Uri(url);
        Connect(address, appVersion);
    }

    public bool isConnected()
    {
        if (webSocket == null)
        {
            return false;
        }
        return webSocket.IsOpen;
    }

    /// <summary>
    /// Each call counts one attempt, so with RECONNECT_COUNT at 5 the sixth consecutive call
    /// reports failure and stops. If the last connect began under 5000 ms ago, a coroutine waits
    /// five seconds first. Otherwise it connects at once with the stored address and appVersion.
    /// </summary>
    public void Reconnect()
    {
        isConnecting = true;
        reconnectAttemptCount++;
        if (reconnectAttemptCount > RECONNECT_COUNT)
        {
            isConnecting = false;
            if (OnReconnectionFailListener != null)
            {
                OnReconnectionFailListener();
            }
            return;
        }
        //tcp 挂了 reconnection
        if (OnReconnectionListener != null)
            OnReconnectionListener();

        if ((DateTime.Now - lastConnectAttemptDate).TotalMilliseconds < 5000)
        {
            StartCoroutine("ReconnectDelay", address);
        }
        else
        {
            Connect(address, appVersion);
        }
    }

    IEnumerator ReconnectDelay(Uri uri)
    {
        yield return new WaitForSeconds(5);
        Connect(uri, appVersion);
    }

    IEnumerator ConnectDelay(Uri uri, string appVersion)
    {
        // Waits for the end of the current frame before connecting.
        yield return new WaitForEndOfFrame();
        Connect(uri, this.appVersion);
    }

    public void Connect(Uri uri, string appVersion)
    {
        this.appVersion = appVersion;
        lastConnectAttemptDate = DateTime.Now;

        // HTTPManager is cleared and configured before every socket: 10 second idle, connect and
        // request timeouts, with no keep-alive, cookies or caching. These are static settings
        // rather than per-socket ones.
        BestHTTP.HTTPManager.Clear();

        BestHTTP.HTTPManager.MaxConnectionIdleTime = TimeSpan.FromSeconds(10);
        BestHTTP.HTTPManager.ConnectTimeout = TimeSpan.FromSeconds(10);
        BestHTTP.HTTPManager.RequestTimeout = TimeSpan.FromSeconds(10);
        BestHTTP.HTTPManager.KeepAliveDefaultValue = false;
        BestHTTP.HTTPManager.IsCookiesEnabled = false;
        BestHTTP.HTTPManager.IsCachingDisabled = true;

        // This flag stays set until the handshake finishes or an error arrives, and
        // OnClosed(WebSocket, ...) does not start a reconnect while it is set.
        isConnecting = true;
        webSocket = new WebSocket(uri);
        webSocket.OnOpen += OnOpen;
        webSocket.OnMessage += OnMessageReceived;
        webSocket.OnBinary += OnBinaryReceived;
        webSocket.OnClosed += OnClosed;
        webSocket.OnError += OnError;

        webSocket.Open();
    }

    public void Close()
    {
        isConnecting = false;
        webSocket.Close();
        // disable reconnect
        reconnectAttemptCount = RECONNECT_COUNT;
        // Dropping the event manager's contents discards the callbacks of pending requests and
        // every event handler.
        eventManager.Dispose();

        handshakeService = null;
        if (heartbeatService != null)
            heartbeatService.stop();
        heartbeatService = null;

        webSocket.OnOpen -= OnOpen;
        webSocket.OnMessage -= OnMessageReceived;
        webSocket.OnBinary -= OnBinaryReceived;
        webSocket.OnClosed -= OnClosed;
        webSocket.OnError -= OnError;

        webSocket = null;
        try
        {
            // Any exception from shutting BestHTTP down is swallowed, so Close always completes.
            BestHTTP.HTTPManager.OnQuit();
        }
        catch(Exception)
        {

        }

    }

    /// <summary>
    /// Encodes the message with the current route and proto tables, wraps it as a data package and
    /// registers the callback under the new id. A null msg is sent as an empty object.
    /// </summary>
    public void Request(string route, JsonObject msg, Action<string> action)
    {
        reqId++;
        if (msg == null)
            msg = new JsonObject();
        byte[] body = mProtocol.encode(route, reqId, msg);
        var buff = PackageProtocol.encode(PackageType.PKG_DATA, body);
        webSocket.Send(buff);
        eventManager.AddCallBack(reqId, action);
    }

    public void Notify(string route, JsonObject msg)
    {
        // Id 0 marks a message that expects no response, so no callback is stored.
        var body = mProtocol.encode(route, 0, msg);
        var buff = PackageProtocol.encode(PackageType.PKG_DATA, body);
        webSocket.Send(buff);
    }

    public void On(String eventname, Action<String> action)
    {
        eventManager.SetOnEvent(eventname, action);
    }

    public void RemoveEvent(string eventName)
    {
        eventManager.RemoveEvent(eventName);
    }

    void OnOpen(WebSocket ws)
    {
        // A successful open clears the failure count, and the handshake service is created only if
        // none exists.
        reconnectAttemptCount = 0;
        if (handshakeService == null)
            handshakeService = new HandShakeService(ws, appVersion);
        handshakeService.request(null, OnDoneHandShake);
    }

    void OnDoneHandShake(JsonObject data)
    {
        // The connection counts as up only here, after the handshake, not when the socket opens.
        isConnecting = false;
        if (OnConnectionListener != null)
            OnConnectionListener();
    }

    /// <summary>
    /// Each binary frame is decoded as one Pomelo package. A data message resolves a pending
    /// Request by id or fires a pushed event by route, and any decoded message, like a heartbeat,
    /// pushes back the heartbeat timeout. A kick is reported through the maintenance listener.
    /// </summary>
    void OnBinaryReceived(WebSocket ws, byte[] data)
    {
        Package package = PackageProtocol.decode(data);
        switch (package.type)
        {
            case PackageType.PKG_DATA:
                Message msg = mProtocol.decode(package.body);
                if (msg != null)
                {
                    if (msg.type == MessageType.MSG_RESPONSE)
                    {
                        eventManager.InvokeCallBack(msg.id, msg.data);
                    }
                    else if (msg.type == MessageType.MSG_PUSH)
                    {
                        eventManager.InvokeOnEvent(msg.route, msg.data);
                    }
                    if (heartbeatService != null)
                        heartbeatService.resetTimeout();
                }
                break;

            case PackageType.PKG_HANDSHAKE:
                processHandshakeData((JsonObject)SimpleJson.SimpleJson.DeserializeObject(System.Text.Encoding.UTF8.GetString(package.body)));
                break;

            case PackageType.PKG_HANDSHAKE_ACK:
                break;

            case PackageType.PKG_HEARTBEAT:
                if (heartbeatService != null)
                    heartbeatService.resetTimeout();
                break;
            case PackageType.PKG_KICK:
                if (OnMaintenanceListener != null)
                    OnMaintenanceListener();
                break;
            default:
                break;
        }
    }

    void processHandshakeData(JsonObject msg)
    {
        // Code 501 asks the client to update and 500 signals maintenance. Either one ends
        // processing with no protocol or heartbeat set up. Any code other than 200, or a missing
        // sys object, throws.
        if (Convert.ToInt32(msg["code"]) == 501)
        {
            if (OnReqClientUpdateListener != null)
                OnReqClientUpdateListener();
            return;
        }

        if (Convert.ToInt32(msg["code"]) == 500)
        {
            if (OnMaintenanceListener != null)
                OnMaintenanceListener();
            return;
        }

        if (!msg.ContainsKey("code") || !msg.ContainsKey("sys") || Convert.ToInt32(msg["code"]) != 200)
        {
            throw new Exception("Handshake error! Please check your handshake config.");
        }

        JsonObject sys = (JsonObject)msg["sys"];
        JsonObject dict = new JsonObject();
        if (sys.ContainsKey("dict"))
        {
            dict = (JsonObject)sys["dict"];
        }

        JsonObject protos = new JsonObject();
        JsonObject serverProtos = new JsonObject();
        JsonObject clientProtos = new JsonObject();
        // When protos is present, it must hold both a server and a client table.
        if (sys.ContainsKey("protos"))
        {
            protos = (JsonObject)sys["protos"];
            serverProtos = (JsonObject)protos["server"];
            clientProtos = (JsonObject)protos["client"];
        }

        // Replaces the protocol built in the field initializer, so the server's route dictionary
        // and protos apply to every message from now on.
        mProtocol = new MessageProtocol(dict, serverProtos, clientProtos);
        // Without a server value the interval stays 0 and no heartbeat runs, so nothing times out.
        int heartbeat = 0;
        if (sys.ContainsKey("heartbeat"))
        {
            heartbeat = Convert.ToInt32(sys["heartbeat"]);
        }

        // A server heartbeat of 3 gives a tick every 3000 ms and a 6000 ms timeout.
        heartbeatService = heartbeat > 0 ? new HeartBeatService(heartbeat, webSocket, OnHeartbeatTimeout) : null;
        // The ack is sent before the handshake callback is invoked.
        handshakeService.ack();
        handshakeService.invokeCallback(null);
    }

    void OnMessageReceived(WebSocket ws, string message)
    {

    }

    /// <summary>
    /// Detaches every handler from this socket. A close during a connect attempt ends here without
    /// a reconnect, and any other close goes on to the shared teardown.
    /// </summary>
    void OnClosed(WebSocket ws, UInt16 code, string message)
    {
        webSocket.OnOpen -= OnOpen;
        webSocket.OnMessage -= OnMessageReceived;
        webSocket.OnBinary -= OnBinaryReceived;
        webSocket.OnClosed -= OnClosed;
        webSocket.OnError -= OnError;
        if (!isConnecting)
            OnClosed(false);
    }

    void OnError(WebSocket ws, System.Exception ex)
    {
        webSocket.OnOpen -= OnOpen;
        webSocket.OnMessage -= OnMessageReceived;
        webSocket.OnBinary -= OnBinaryReceived;
        webSocket.OnClosed -= OnClosed;
        webSocket.OnError -= OnError;
        // Clearing isConnecting first means an error always reaches the teardown and reconnect
        // path, even in the middle of a connect.
        isConnecting = false;
        if (!isConnecting)
            OnClosed(false);
    }

    /// <summary>
    /// Shared teardown: closes the socket, drops the handshake service so the next OnOpen builds a
    /// fresh one, and stops the heartbeat timer. A forced call always reconnects, while an unforced
    /// one reconnects only when the socket reports it is not open.
    /// </summary>
    private void OnClosed(bool force)
    {
        webSocket.Close();
        handshakeService = null;
        if (heartbeatService != null)
        {
            heartbeatService.stop();
        }

        if (force == true || webSocket.IsOpen == false)
        {
            Reconnect();
        }
    }

    private void OnHeartbeatTimeout()
    {
        // The timed-out socket is unsubscribed before the reconnect, so its late close or error
        // cannot reach the next socket.
        webSocket.OnOpen -= OnOpen;
        webSocket.OnMessage -= OnMessageReceived;
        webSocket.OnBinary -= OnBinaryReceived;
        webSocket.OnClosed -= OnClosed;
        webSocket.OnError -= OnError;
        OnClosed(true);
    }

    void Update()
    {
        // The flag set by the heartbeat timer thread is consumed here, so the send and the timeout
        // check run on Unity's main thread.
        if (heartbeatService != null)
        {
            heartbeatService.Update();
        }
    }

    /// <summary>
    /// The pause flag switches the heartbeat timer to sending from its own thread. The recorded
    /// pause time lets the timer dispose itself after 90 seconds of pause.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if (heartbeatService != null)
        {
            heartbeatService.isPauseStatus = isPause;
        }

        if (isPause)
        {
            if (heartbeatService != null)
                heartbeatService.pauseTime = DateTime.Now;
        }
    }
}

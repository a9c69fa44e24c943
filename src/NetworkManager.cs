using System;

/// <summary>
/// Holds the one PomeloSocket that every model sends its requests through.
/// </summary>
public class NetworkManager
{
    public static NetworkManager Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new NetworkManager();
            }
            return _instance;
        }
    }
    private static NetworkManager _instance = null;

    public static PomeloSocket socket;

    /// <summary>
    /// evt gets true once the handshake is done. A failed connection goes to the socket's
    /// reconnection listeners instead.
    /// </summary>
    public void ConnectServer(Action<bool> evt, bool isReconnect)
    {
        socket = PomeloSocket.checkInstance();
        socket.OnConnectionListener = () => evt(true);
        socket.Connect("ws://" + Config.SERVER_HOST + ":" + Config.SERVER_PORT, Config.APP_VERSION);
    }

    /// <summary>
    /// True when the reply carries no errorCode.
    /// </summary>
    public bool CheckErrorCode(string json)
    {
        Newtonsoft.Json.Linq.JObject reply = Newtonsoft.Json.Linq.JToken.Parse(json) as Newtonsoft.Json.Linq.JObject;
        return reply == null || reply["errorCode"] == null;
    }
}

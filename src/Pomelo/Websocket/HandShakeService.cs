/*
 * Performs the client side of a handshake on a BestHTTP WebSocket. request sends a PKG_HANDSHAKE
 * package whose body is UTF-8 JSON {sys: {type, version}, user} and stores the callback.
 * invokeCallback later hands the given data to that callback, and does nothing before request. ack
 * sends the header-only PKG_HANDSHAKE_ACK. Only the latest callback is kept.
 */
using BestHTTP.WebSocket;
using SimpleJson;
using System;
using System.Text;

namespace Pomelo.Websocket
{
    /// <summary>
    /// Sends the handshake with the client's version and, once the server has answered, the ack.
    /// </summary>
    public class HandShakeService
    {
        public const string CLIENT_TYPE = "unity-websocket";

        private WebSocket websocket;
        private string appVersion;
        private Action<JsonObject> callback;

        public HandShakeService(WebSocket websocket, string appVersion)
        {
            this.websocket = websocket;
            this.appVersion = appVersion;
        }

        public void request(JsonObject user, Action<JsonObject> callback)
        {
            JsonObject sys = new JsonObject();
            sys.Add("type", CLIENT_TYPE);
            sys.Add("version", appVersion);
            JsonObject msg = new JsonObject();
            msg.Add("sys", sys);
            // A null user is sent as an empty object, so the user key is always present.
            msg.Add("user", user ?? new JsonObject());

            this.callback = callback;
            byte[] body = Encoding.UTF8.GetBytes(SimpleJson.SimpleJson.SerializeObject(msg));
            websocket.Send(PackageProtocol.encode(PackageType.PKG_HANDSHAKE, body));
        }

        public void invokeCallback(JsonObject data)
        {
            if (callback != null)
                callback(data);
        }

        public void ack()
        {
            // encode with no body gives only the four header bytes 2, 0, 0, 0.
            websocket.Send(PackageProtocol.encode(PackageType.PKG_HANDSHAKE_ACK));
        }
    }
}

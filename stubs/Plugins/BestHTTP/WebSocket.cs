// Stands in for BestHTTP's WebSocket: hands on to ClientWebSocket and posts every callback to the
// main thread, as BestHTTP calls them from Unity's update.
using System;
using System.IO;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);
    public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);
    public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);
    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, UInt16 code, string message);
    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);

    public class WebSocket
    {
        public event OnWebSocketOpenDelegate OnOpen;
        public event OnWebSocketMessageDelegate OnMessage;
        public event OnWebSocketBinaryDelegate OnBinary;
        public event OnWebSocketClosedDelegate OnClosed;
        public event OnWebSocketErrorDelegate OnError;

        private readonly Uri uri;
        private readonly ClientWebSocket client = new ClientWebSocket();

        public WebSocket(Uri uri) { this.uri = uri; }

        public bool IsOpen { get { return client.State == WebSocketState.Open; } }

        public void Open()
        {
            Task.Run(Run);
        }

        private async Task Run()
        {
            try
            {
                using (var cts = new CancellationTokenSource(HTTPManager.ConnectTimeout))
                    await client.ConnectAsync(uri, cts.Token);
                EngineHost.Post(() => OnOpen?.Invoke(this));
                var buffer = new byte[8192];
                while (true)
                {
                    var frame = new MemoryStream();
                    WebSocketReceiveResult r;
                    do
                    {
                        r = await client.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                        frame.Write(buffer, 0, r.Count);
                    } while (!r.EndOfMessage);
                    if (r.MessageType == WebSocketMessageType.Close)
                    {
                        if (client.State == WebSocketState.CloseReceived)
                            await client.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                        ushort code = (ushort)(client.CloseStatus ?? WebSocketCloseStatus.Empty);
                        string reason = client.CloseStatusDescription;
                        EngineHost.Post(() => OnClosed?.Invoke(this, code, reason));
                        return;
                    }
                    byte[] data = frame.ToArray();
                    if (r.MessageType == WebSocketMessageType.Binary)
                        EngineHost.Post(() => OnBinary?.Invoke(this, data));
                    else
                        EngineHost.Post(() => OnMessage?.Invoke(this, System.Text.Encoding.UTF8.GetString(data)));
                }
            }
            catch (Exception e)
            {
                EngineHost.Post(() => OnError?.Invoke(this, e));
            }
        }

        /// <summary>
        /// Blocks the calling thread until the frame is written, whereas BestHTTP queues outgoing
        /// frames and returns at once.
        /// </summary>
        public void Send(byte[] buffer)
        {
            lock (client)
            {
                if (!IsOpen) return;
                try { client.SendAsync(new ArraySegment<byte>(buffer), WebSocketMessageType.Binary, true, CancellationToken.None).GetAwaiter().GetResult(); }
                catch (WebSocketException) { }
            }
        }

        public void Close()
        {
            lock (client)
                if (IsOpen) client.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).GetAwaiter().GetResult();
        }
    }
}

/*
 * Keeps a Pomelo websocket alive by sending heartbeat packages on a fixed interval, and treats the
 * connection as dead when nothing has been heard for twice that interval. A System.Threading.Timer
 * ticks in the background. While the app is active, a tick only raises a flag, and the owner's
 * per-frame Update call then sends the heartbeat and runs the timeout check. The owner must call
 * resetTimeout whenever a package arrives, and the constructor calls start, so the silence clock
 * begins at creation.
 */
using UnityEngine;
using BestHTTP.WebSocket;
using System;

namespace Pomelo.Websocket
{
    public class HeartBeatService
    {
        private System.Threading.Timer heartBeatTimer = null;
        private bool sendingHeartBeat = false;
        private int interval;
        public float timeout;
        private DateTime lastPongDate;
        public WebSocket websocket = null;

        private float deltaTime;
        private bool heartBeatEnable = false;
        private Action onHeartbeatTimeout = null;
        public DateTime pauseTime;

        public bool isPauseStatus = false;

        //constructor
        public HeartBeatService(int interval, WebSocket websocket, Action timeoutCb)
        {
            this.onHeartbeatTimeout = timeoutCb;
            // The interval arrives in seconds and is kept in milliseconds, and the timeout is
            // twice that. An interval of 10 gives a 10000 ms tick and a 20000 ms timeout.
            this.interval = interval * 1000;
            this.timeout = interval * 2 * 1000;
            this.websocket = websocket;
            start();
            heartBeatTimer = new System.Threading.Timer(new System.Threading.TimerCallback(this.OnHeartBeatTimer),null,this.interval,this.interval);
        }

        /// <summary>
        /// Runs on a thread-pool thread. While paused, it sends the heartbeat straight from this
        /// thread, and once the pause exceeds 90000 ms it disposes the timer so the ticks stop.
        /// Otherwise it only sets a flag for Update to consume.
        /// </summary>
        private void OnHeartBeatTimer(System.Object state)
        {
            if (heartBeatEnable == true)
            {
                if (isPauseStatus)
                {
                    if ((DateTime.Now - pauseTime).TotalMilliseconds > 60000 * 1.5)
                    {
                        heartBeatTimer.Dispose();
                        return;
                    }
                }

                if (isPauseStatus)
                {
                    websocket.Send(PackageProtocol.encode(PackageType.PKG_HEARTBEAT));
                }
                else
                    sendingHeartBeat = true;
            }
        }
        /// <summary>
        /// The timeout in sendHeartBeat is measured from the time stored here.
        /// </summary>
        internal void resetTimeout()
        {
            lastPongDate = DateTime.Now;
        }
        public void sendHeartBeat()
        {
            // If more than timeout ms have passed since the last reset, the socket is closed, the
            // timer stopped and the callback run. No heartbeat is sent.
            if ((DateTime.Now - lastPongDate).TotalMilliseconds > this.timeout)
            {
                websocket.Close();
                this.stop();
                if (this.onHeartbeatTimeout != null)
                {
                    this.onHeartbeatTimeout();
                }

                return;
            }
            this.deltaTime = 0;
            websocket.Send(PackageProtocol.encode(PackageType.PKG_HEARTBEAT));
        }

        public void start()
        {
            this.heartBeatEnable = true;
            this.lastPongDate = DateTime.Now;
        }

        public void stop()
        {
            this.heartBeatEnable = false;
            if (this.heartBeatTimer != null)
                this.heartBeatTimer.Dispose();
        }

        public void Update()
        {
            if (sendingHeartBeat)
            {
                sendingHeartBeat = false;
                sendHeartBeat();
            }
        }
    }
}

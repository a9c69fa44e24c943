using System;
using System.Collections.Generic;

namespace Pomelo.Websocket
{
    /// <summary>
    /// Request callbacks by id, each called once, and one push handler per route.
    /// </summary>
    public class EventManager : IDisposable
    {
        private Dictionary<uint, Action<string>> callBackMap = new Dictionary<uint, Action<string>>();
        private Dictionary<string, Action<string>> eventMap = new Dictionary<string, Action<string>>();

        public void AddCallBack(uint id, Action<string> callback)
        {
            if (id > 0 && callback != null)
                callBackMap[id] = callback;
        }

        public void InvokeCallBack(uint id, string data)
        {
            Action<string> callback;
            if (!callBackMap.TryGetValue(id, out callback))
                return;
            callBackMap.Remove(id);
            callback(data);
        }

        // A later handler for the same route replaces the earlier one.
        public void SetOnEvent(string eventName, Action<string> callback)
        {
            eventMap[eventName] = callback;
        }

        public void InvokeOnEvent(string route, string msg)
        {
            Action<string> callback;
            if (eventMap.TryGetValue(route, out callback))
                callback(msg);
        }

        public void RemoveEvent(string eventName)
        {
            eventMap.Remove(eventName);
        }

        // Clears both maps; the manager stays usable afterwards.
        public void Dispose()
        {
            callBackMap.Clear();
            eventMap.Clear();
        }
    }
}

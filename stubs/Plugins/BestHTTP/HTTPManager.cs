// Stands in for BestHTTP's HTTPManager: the settings PomeloSocket makes before each connection.
using System;

namespace BestHTTP
{
    public static class HTTPManager
    {
        public static TimeSpan MaxConnectionIdleTime = TimeSpan.FromSeconds(20);
        public static TimeSpan ConnectTimeout = TimeSpan.FromSeconds(20);
        public static TimeSpan RequestTimeout = TimeSpan.FromSeconds(60);
        public static bool KeepAliveDefaultValue = true;
        public static bool IsCookiesEnabled = true;
        public static bool IsCachingDisabled;

        public static void Clear() { }

        public static void OnQuit() { }
    }
}

// Stands in for the Tapjoy push/ad service: it only prints what the game asks of it.
using System;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        public static void SetPushNotificationDisabled(bool disable)
        {
            Console.WriteLine("Tapjoy.SetPushNotificationDisabled " + disable);
        }
    }
}

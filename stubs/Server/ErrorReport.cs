// Stands in for the game server's error-report route (DataNetworkModel.ReqErrorLog).
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class GameServer
    {
        [Route("connector.commonHandler.onError")]
        object OnError(Session session, JObject body)
        {
            Print("client error (LogType " + body["type"] + ") from " + body["userId"] + ": " + body["condition"] + "\n" + body["stackTrase"]);
            return new JObject();
        }
    }
}

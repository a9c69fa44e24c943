// Stands in for the game server's accounts: Data/users.json seeds them (JsonClass.UserInfo's fields,
// plus mobile and password); they live in memory.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class GameServer
    {
        public JArray Users { get { return (JArray)Data("users"); } }

        /// <summary>The account of that accessId, or null.</summary>
        public JObject User(string accessId)
        {
            return Users.Cast<JObject>().FirstOrDefault(u => (string)u["accessId"] == accessId);
        }

        /// <summary>The session's own account; 002 when the session has not logged in.</summary>
        public JObject Me(Session s)
        {
            return User(s.AccessId) ?? throw new ServerError("002");
        }

        /// <summary>What another player may see of an account.</summary>
        public static JObject PublicInfo(JObject user)
        {
            var info = (JObject)user.DeepClone();
            info.Remove("password");
            info.Remove("accessToken");
            info.Remove("mobile");
            return info;
        }
    }
}

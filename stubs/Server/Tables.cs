// Stands in for the game server's rooms: Data/rooms.json lists the cash rooms (JsonClass.GameRoomInfo's
// fields); each room's table is made on first use and pushes to the sessions of its users.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class GameServer
    {
        readonly Dictionary<string, Table> tables = new Dictionary<string, Table>();

        public JArray Rooms { get { return (JArray)Data("rooms"); } }

        /// <summary>The table of a listed room (made on first use), a table made before, or null.</summary>
        public Table TableOf(string roomId)
        {
            Table table;
            if (tables.TryGetValue(roomId, out table)) return table;
            JObject room = Rooms.Cast<JObject>().FirstOrDefault(r => (string)r["roomId"] == roomId);
            if (room == null) return null;
            return tables[roomId] = NewTable(roomId, (int)room["capacity"], (int)room["stake"]["sb"], (int)room["stake"]["bb"], (int)room["stake"]["ante"], (ulong)room["buyIn"]);
        }

        /// <summary>A table whose pushes go to its users' sessions and whose timers run under Sync.</summary>
        public Table NewTable(string roomId, int capacity, int sb, int bb, int ante, ulong buyIn)
        {
            return tables[roomId] = new Table(roomId, capacity, sb, bb, ante, buyIn,
                (accessId, evt, body) => { foreach (Session s in SessionsOf(accessId)) Push(s, evt, body); },
                Schedule);
        }

        public IEnumerable<Table> Tables { get { return tables.Values; } }
    }
}

/*
 * Message holds one request, notify, response or push: its kind, numeric id, route and body text.
 * The enum values are written out explicitly, so reordering the members keeps their numbers.
 */
namespace Pomelo.Websocket
{
    public enum MessageType
    {
        MSG_REQUEST = 0,
        MSG_NOTIFY = 1,
        MSG_RESPONSE = 2,
        MSG_PUSH = 3
    }

    public class Message
    {
        public MessageType type;
        public uint id;
        public string route;
        // The body's JSON text, as every callback takes it.
        public string data;

        public Message(MessageType type, uint id, string route, string data)
        {
            this.type = type;
            this.id = id;
            this.route = route;
            this.data = data;
        }
    }
}

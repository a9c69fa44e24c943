using SimpleJson;
using System;
using System.Collections.Generic;
using System.Text;

namespace Pomelo.Websocket
{
    /// <summary>
    /// Message body of a data package: a flag byte (type &lt;&lt; 1 | route compressed), the id as a
    /// base-128 varint for request and response, the route for request, notify and push (2-byte
    /// code from the handshake dict, else 1-byte length and UTF-8), then the JSON body. Bodies stay
    /// JSON, so the protos are not used.
    /// </summary>
    public class MessageProtocol
    {
        private Dictionary<string, ushort> dict = new Dictionary<string, ushort>();
        private Dictionary<ushort, string> abbrs = new Dictionary<ushort, string>();

        public MessageProtocol(JsonObject dict, JsonObject serverProtos, JsonObject clientProtos)
        {
            foreach (KeyValuePair<string, object> pair in dict)
            {
                ushort code = Convert.ToUInt16(pair.Value);
                this.dict[pair.Key] = code;
                this.abbrs[code] = pair.Key;
            }
        }

        // Id 0 makes a notify, any other id a request.
        public byte[] encode(string route, uint id, JsonObject msg)
        {
            MessageType type = id > 0 ? MessageType.MSG_REQUEST : MessageType.MSG_NOTIFY;
            ushort code;
            bool compressed = dict.TryGetValue(route, out code);
            List<byte> buf = new List<byte>();
            buf.Add((byte)(((int)type << 1) | (compressed ? 1 : 0)));

            if (type == MessageType.MSG_REQUEST)
            {
                do
                {
                    byte b = (byte)(id & 0x7f);
                    id >>= 7;
                    buf.Add(id > 0 ? (byte)(b | 0x80) : b);
                } while (id > 0);
            }

            if (compressed)
            {
                buf.Add((byte)(code >> 8));
                buf.Add((byte)code);
            }
            else
            {
                byte[] bytes = Encoding.UTF8.GetBytes(route);
                buf.Add((byte)bytes.Length);
                buf.AddRange(bytes);
            }

            buf.AddRange(Encoding.UTF8.GetBytes(SimpleJson.SimpleJson.SerializeObject(msg ?? new JsonObject())));
            return buf.ToArray();
        }

        // Null for a compressed route that the dict does not hold.
        public Message decode(byte[] buffer)
        {
            int offset = 0;
            byte flag = buffer[offset++];
            MessageType type = (MessageType)(flag >> 1);

            uint id = 0;
            if (type == MessageType.MSG_REQUEST || type == MessageType.MSG_RESPONSE)
            {
                int shift = 0;
                byte b;
                do
                {
                    b = buffer[offset++];
                    id |= (uint)(b & 0x7f) << shift;
                    shift += 7;
                } while (b >= 0x80);
            }

            string route = null;
            if (type != MessageType.MSG_RESPONSE)
            {
                if ((flag & 1) == 1)
                {
                    ushort code = (ushort)((buffer[offset] << 8) | buffer[offset + 1]);
                    offset += 2;
                    if (!abbrs.TryGetValue(code, out route))
                        return null;
                }
                else
                {
                    int length = buffer[offset++];
                    route = Encoding.UTF8.GetString(buffer, offset, length);
                    offset += length;
                }
            }

            return new Message(type, id, route, Encoding.UTF8.GetString(buffer, offset, buffer.Length - offset));
        }
    }
}

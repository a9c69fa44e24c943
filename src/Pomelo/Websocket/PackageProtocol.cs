/*
 * Converts between Package frames and raw bytes using a fixed four-byte header; both methods are
 * static and keep no state.
 */
using System;

namespace Pomelo.Websocket
{
    /// <summary>
    /// A package is 1 byte of type, 3 bytes of body length (big-endian), then the body.
    /// </summary>
    public class PackageProtocol
    {
        public const int HEADER_LENGTH = 4;

        public static byte[] encode(PackageType type)
        {
            return encode(type, new byte[0]);
        }

        public static byte[] encode(PackageType type, byte[] body)
        {
            int length = body.Length;
            byte[] buf = new byte[HEADER_LENGTH + length];
            buf[0] = (byte)type;
            // Example: a 300-byte body writes 0, 1, 44 (0x00, 0x01, 0x2C); only the low 24 bits of
            // length fit in these bytes.
            buf[1] = (byte)(length >> 16);
            buf[2] = (byte)(length >> 8);
            buf[3] = (byte)length;
            Array.Copy(body, 0, buf, HEADER_LENGTH, length);
            return buf;
        }

        public static Package decode(byte[] buf)
        {
            // Rebuilds the same 24-bit length; buf must hold at least HEADER_LENGTH plus that many
            // bytes or Array.Copy throws, and any bytes past them are ignored.
            int length = (buf[1] << 16) | (buf[2] << 8) | buf[3];
            byte[] body = new byte[length];
            Array.Copy(buf, HEADER_LENGTH, body, 0, length);
            return new Package((PackageType)buf[0], body);
        }
    }
}

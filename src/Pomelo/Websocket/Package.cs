/*
 * A Package is one frame's type plus its body: PackageProtocol.encode writes the PackageType value
 * as the first byte, and decode reads it back.
 */
namespace Pomelo.Websocket
{
    public enum PackageType
    {
        PKG_HANDSHAKE = 1,
        PKG_HANDSHAKE_ACK = 2,
        PKG_HEARTBEAT = 3,
        PKG_DATA = 4,
        PKG_KICK = 5
    }

    public class Package
    {
        public PackageType type;
        public byte[] body;

        public Package(PackageType type, byte[] body)
        {
            this.type = type;
            this.body = body;
        }
    }
}

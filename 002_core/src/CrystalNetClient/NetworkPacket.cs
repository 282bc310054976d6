using System.IO;
using ProtoBuf;

namespace CrystalNetClient
{
    /// <summary>
    /// One message on the wire: a main id, a sub id and a protobuf body. Create serializes a
    /// message object into the body; GetPacketData reads the body back as a message class.
    /// </summary>
    public class NetworkPacket
    {
        /// <summary>
        /// Type of a main id where callers name it as a packet type.
        /// </summary>
        public enum PacketType : ushort
        {
        }

        public ushort mainType;
        public ushort subType;
        public byte[] body;

        public NetworkPacket(ushort _main, ushort _sub, byte[] _body)
        {
            mainType = _main;
            subType = _sub;
            body = _body ?? new byte[0];
        }

        /// <summary>
        /// A null body gives an empty body (a message with no fields set).
        /// </summary>
        public static NetworkPacket Create(ushort main, ushort sub, object body)
        {
            byte[] bytes = new byte[0];
            if (body != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    Serializer.NonGeneric.Serialize(stream, body);
                    bytes = stream.ToArray();
                }
            }
            return new NetworkPacket(main, sub, bytes);
        }

        public T GetPacketData<T>()
        {
            using (MemoryStream stream = new MemoryStream(body))
            {
                return Serializer.Deserialize<T>(stream);
            }
        }

        /// <summary>
        /// The frame: 4-byte big-endian length of the rest, 2-byte big-endian main id, 2-byte
        /// big-endian sub id, then the body.
        /// </summary>
        public byte[] ToFrame()
        {
            int length = 4 + body.Length;
            byte[] frame = new byte[4 + length];
            frame[0] = (byte)(length >> 24);
            frame[1] = (byte)(length >> 16);
            frame[2] = (byte)(length >> 8);
            frame[3] = (byte)length;
            frame[4] = (byte)(mainType >> 8);
            frame[5] = (byte)mainType;
            frame[6] = (byte)(subType >> 8);
            frame[7] = (byte)subType;
            System.Buffer.BlockCopy(body, 0, frame, 8, body.Length);
            return frame;
        }

        /// <summary>
        /// Reads one frame from the stream; returns null when the stream ends between frames.
        /// </summary>
        public static NetworkPacket ReadFrame(Stream stream)
        {
            byte[] head = new byte[4];
            if (!ReadAll(stream, head, 4, true))
            {
                return null;
            }
            int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
            if (length < 4)
            {
                throw new IOException("bad frame length " + length);
            }
            byte[] rest = new byte[length];
            ReadAll(stream, rest, length, false);
            byte[] bytes = new byte[length - 4];
            System.Buffer.BlockCopy(rest, 4, bytes, 0, bytes.Length);
            return new NetworkPacket((ushort)((rest[0] << 8) | rest[1]), (ushort)((rest[2] << 8) | rest[3]), bytes);
        }

        private static bool ReadAll(Stream stream, byte[] buffer, int count, bool endAllowed)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    if (endAllowed && read == 0)
                    {
                        return false;
                    }
                    throw new EndOfStreamException();
                }
                read += n;
            }
            return true;
        }
    }
}

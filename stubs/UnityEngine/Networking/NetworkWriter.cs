// Stand-in for Unity's NetworkWriter (UnityEngine.Networking): a real little-endian binary writer with UNet's packed ints and strings. Not the engine.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>
    /// UNet's NetworkWriter also has StartMessage/FinishMessage framing, a Position and many more
    /// Write overloads; this stub offers only the writes below.
    /// </summary>
    public class NetworkWriter
    {
        private const int MaxStringLength = 1024 * 32;

        private readonly MemoryStream m_Stream;
        private readonly BinaryWriter m_Writer;

        public NetworkWriter()
        {
            m_Stream = new MemoryStream();
            m_Writer = new BinaryWriter(m_Stream, new UTF8Encoding(false));
        }

        public byte[] ToArray()
        {
            return m_Stream.ToArray();
        }

        // UNet's variable-length encoding: 1 byte up to 240, then 2, 3, 4 or 5 bytes.
        public void WritePackedUInt32(uint value)
        {
            if (value <= 240)
            {
                Write((byte)value);
                return;
            }
            if (value <= 2287)
            {
                Write((byte)((value - 240) / 256 + 241));
                Write((byte)((value - 240) % 256));
                return;
            }
            if (value <= 67823)
            {
                Write((byte)249);
                Write((byte)((value - 2288) / 256));
                Write((byte)((value - 2288) % 256));
                return;
            }
            if (value <= 16777215)
            {
                Write((byte)250);
                Write((byte)(value & 0xFF));
                Write((byte)((value >> 8) & 0xFF));
                Write((byte)((value >> 16) & 0xFF));
                return;
            }
            Write((byte)251);
            Write((byte)(value & 0xFF));
            Write((byte)((value >> 8) & 0xFF));
            Write((byte)((value >> 16) & 0xFF));
            Write((byte)((value >> 24) & 0xFF));
        }

        public void Write(byte value)
        {
            m_Writer.Write(value);
        }

        public void Write(ushort value)
        {
            m_Writer.Write(value);
        }

        public void Write(float value)
        {
            m_Writer.Write(value);
        }

        public void Write(bool value)
        {
            m_Writer.Write((byte)(value ? 1 : 0));
        }

        // A null string is written as an empty one (as UNet does): a ushort byte count, then UTF-8 bytes.
        public void Write(string value)
        {
            if (value == null)
            {
                Write((ushort)0);
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            if (bytes.Length >= MaxStringLength)
            {
                throw new IndexOutOfRangeException("Serialize(string) too long: " + bytes.Length);
            }
            Write((ushort)bytes.Length);
            m_Writer.Write(bytes);
        }

        public void Write(Vector3 value)
        {
            Write(value.x);
            Write(value.y);
            Write(value.z);
        }

        public void Write(NetworkInstanceId value)
        {
            WritePackedUInt32(value.Value);
        }
    }
}

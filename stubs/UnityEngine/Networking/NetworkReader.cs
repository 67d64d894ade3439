// Stand-in for Unity's NetworkReader (UnityEngine.Networking): reads back what NetworkWriter wrote. Not the engine.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class NetworkReader
    {
        private readonly BinaryReader m_Reader;

        public NetworkReader(byte[] buffer)
        {
            m_Reader = new BinaryReader(new MemoryStream(buffer, false), new UTF8Encoding(false));
        }

        public uint ReadPackedUInt32()
        {
            byte a0 = ReadByte();
            if (a0 < 241)
            {
                return a0;
            }
            byte a1 = ReadByte();
            if (a0 <= 248)
            {
                return (uint)(240 + 256 * (a0 - 241) + a1);
            }
            byte a2 = ReadByte();
            if (a0 == 249)
            {
                return (uint)(2288 + 256 * a1 + a2);
            }
            byte a3 = ReadByte();
            if (a0 == 250)
            {
                return a1 + ((uint)a2 << 8) + ((uint)a3 << 16);
            }
            byte a4 = ReadByte();
            if (a0 == 251)
            {
                return a1 + ((uint)a2 << 8) + ((uint)a3 << 16) + ((uint)a4 << 24);
            }
            throw new IndexOutOfRangeException("ReadPackedUInt32() failure: " + a0);
        }

        public byte ReadByte()
        {
            return m_Reader.ReadByte();
        }

        public ushort ReadUInt16()
        {
            return m_Reader.ReadUInt16();
        }

        public float ReadSingle()
        {
            return m_Reader.ReadSingle();
        }

        public bool ReadBoolean()
        {
            return m_Reader.ReadByte() == 1;
        }

        public string ReadString()
        {
            ushort count = ReadUInt16();
            if (count == 0)
            {
                return "";
            }
            // No upper limit on the byte count here; Unity's reader throws when the count reaches
            // its maximum string length.
            byte[] bytes = m_Reader.ReadBytes(count);
            if (bytes.Length != count)
            {
                throw new IndexOutOfRangeException("ReadString() out of range: " + count);
            }
            return Encoding.UTF8.GetString(bytes);
        }

        public Vector3 ReadVector3()
        {
            float x = ReadSingle();
            float y = ReadSingle();
            float z = ReadSingle();
            return new Vector3(x, y, z);
        }

        public NetworkInstanceId ReadNetworkId()
        {
            return new NetworkInstanceId(ReadPackedUInt32());
        }
    }
}

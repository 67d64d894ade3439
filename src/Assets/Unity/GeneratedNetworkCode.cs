/*
 * Serializes values to and from UNET NetworkWriter and NetworkReader buffers. Int, string and
 * PlayerStats arrays are sent as a ushort count followed by each element, and PlayerStats and
 * PlayerVerification values are sent field by field. Each Read method consumes bytes in exactly
 * the order its matching Write method produced them, so the two must change together. Array
 * writers turn a null array into a count of 0, and array readers turn a count of 0 into a new
 * empty array, so a null array arrives as an empty one. The PlayerStats array pair hands each
 * element to the single-value PlayerStats pair.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Unity
{
    // create serialization helper functions
    // ReadArray/WriteArray for array values
    // Write/Read for struct values
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    public class GeneratedNetworkCode
    {
        public static int[] _ReadArrayInt32_None(NetworkReader reader)
        {
            // The ushort prefix written by the matching array writer tells how many packed values
            // follow.
            ushort count = reader.ReadUInt16();
            if (count == 0)
            {
                // Returning an empty array rather than null lets callers iterate without a null
                // check, and a null array written by the sender also ends up here.
                return new int[0];
            }
            int[] result = new int[count];
            for (int i = 0; i < count; i++)
            {
                // Values round-trip through uint: a written -1 travels as 4294967295, and casting
                // back to int restores -1.
                result[i] = (int)reader.ReadPackedUInt32();
            }
            return result;
        }

        public static void _WriteArrayInt32_None(NetworkWriter writer, int[] value)
        {
            // Null is encoded the same way as an empty array, as a lone zero count with no
            // elements after it.
            if (value == null)
            {
                writer.Write((ushort)0);
                return;
            }
            // An array must hold at most 65,535 items for this prefix to match the number of
            // elements the loop writes.
            ushort count = (ushort)value.Length;
            writer.Write(count);
            for (ushort i = 0; i < value.Length; i++)
            {
                // Packed encoding uses fewer bytes for small non-negative values, while negative
                // ints become large uints and take more bytes.
                writer.WritePackedUInt32((uint)value[i]);
            }
        }

        public static DataTemp.PlayerStats _ReadPlayerStats_DataTemp(NetworkReader reader)
        {
            DataTemp.PlayerStats result = new DataTemp.PlayerStats();
            {
                // Fields are read in the exact order _WritePlayerStats_DataTemp writes them, so
                // adding, removing or reordering a field on one side only shifts every later read
                // onto the wrong bytes.
                result.networkID = reader.ReadNetworkId();
                result.name = reader.ReadString();
                result.money = (int)reader.ReadPackedUInt32();
                result.kill = (int)reader.ReadPackedUInt32();
                result.assist = (int)reader.ReadPackedUInt32();
                // damage and stun are read as fixed-width singles, unlike the packed integer
                // counters around them.
                result.damage = reader.ReadSingle();
                result.stun = reader.ReadSingle();
                result.headShot = (int)reader.ReadPackedUInt32();
                result.specialZombie = (int)reader.ReadPackedUInt32();
                result.heal = (int)reader.ReadPackedUInt32();
                // The Stack fields repeat the earlier counters in the same order and with the same
                // types.
                result.moneyStack = (int)reader.ReadPackedUInt32();
                result.killStack = (int)reader.ReadPackedUInt32();
                result.assistStack = (int)reader.ReadPackedUInt32();
                result.damageStack = reader.ReadSingle();
                result.stunStack = reader.ReadSingle();
                result.headShotStack = (int)reader.ReadPackedUInt32();
                result.specialZombieStack = (int)reader.ReadPackedUInt32();
                result.healStack = (int)reader.ReadPackedUInt32();
                // isAlive is the last value consumed for each record, including each element of an
                // array.
                result.isAlive = reader.ReadBoolean();
            };
            return result;
        }

        public static DataTemp.PlayerStats[] _ReadArrayPlayerStats_None(NetworkReader reader)
        {
            // The count tells how many complete PlayerStats records follow back to back.
            ushort count = reader.ReadUInt16();
            if (count == 0)
            {
                return new DataTemp.PlayerStats[0];
            }
            DataTemp.PlayerStats[] result = new DataTemp.PlayerStats[count];
            for (int i = 0; i < count; i++)
            {
                // Each element consumes a full record, so one misaligned field corrupts every
                // element after it as well.
                result[i] = _ReadPlayerStats_DataTemp(reader);
            }
            return result;
        }

        public static void _WritePlayerStats_DataTemp(NetworkWriter writer, DataTemp.PlayerStats value)
        {
            // The order of these writes defines the wire layout that _ReadPlayerStats_DataTemp
            // depends on.
            writer.Write(value.networkID);
            writer.Write(value.name);
            writer.WritePackedUInt32((uint)value.money);
            writer.WritePackedUInt32((uint)value.kill);
            writer.WritePackedUInt32((uint)value.assist);
            writer.Write(value.damage);
            writer.Write(value.stun);
            writer.WritePackedUInt32((uint)value.headShot);
            writer.WritePackedUInt32((uint)value.specialZombie);
            writer.WritePackedUInt32((uint)value.heal);
            writer.WritePackedUInt32((uint)value.moneyStack);
            writer.WritePackedUInt32((uint)value.killStack);
            writer.WritePackedUInt32((uint)value.assistStack);
            writer.Write(value.damageStack);
            writer.Write(value.stunStack);
            writer.WritePackedUInt32((uint)value.headShotStack);
            writer.WritePackedUInt32((uint)value.specialZombieStack);
            writer.WritePackedUInt32((uint)value.healStack);
            writer.Write(value.isAlive);
        }

        public static void _WriteArrayPlayerStats_None(NetworkWriter writer, DataTemp.PlayerStats[] value)
        {
            if (value == null)
            {
                writer.Write((ushort)0);
                return;
            }
            ushort count = (ushort)value.Length;
            writer.Write(count);
            for (ushort i = 0; i < value.Length; i++)
            {
                // Elements are written with no per-element length, so the reader finds record
                // boundaries only through the field order.
                _WritePlayerStats_DataTemp(writer, value[i]);
            }
        }

        public static string[] _ReadArrayString_None(NetworkReader reader)
        {
            ushort count = reader.ReadUInt16();
            if (count == 0)
            {
                return new string[0];
            }
            string[] result = new string[count];
            for (int i = 0; i < count; i++)
            {
                // Each string is read in turn, matching the order used by _WriteArrayString_None.
                result[i] = reader.ReadString();
            }
            return result;
        }

        public static void _WriteArrayString_None(NetworkWriter writer, string[] value)
        {
            if (value == null)
            {
                writer.Write((ushort)0);
                return;
            }
            ushort count = (ushort)value.Length;
            writer.Write(count);
            for (ushort i = 0; i < value.Length; i++)
            {
                writer.Write(value[i]);
            }
        }

        /// <summary>
        /// Writes the same layout as _WriteArrayInt32_None, so _ReadArrayInt32_None can read its
        /// output.
        /// </summary>
        public static void _WriteArrayInt32_Alt(NetworkWriter writer, int[] value)
        {
            if (value == null)
            {
                writer.Write((ushort)0);
                return;
            }
            ushort count = (ushort)value.Length;
            writer.Write(count);
            for (ushort i = 0; i < value.Length; i++)
            {
                writer.WritePackedUInt32((uint)value[i]);
            }
        }

        /// <summary>
        /// Also writes the same count-then-packed-values layout, so _ReadArrayInt32_None can read
        /// its output too.
        /// </summary>
        public static void _WriteArrayInt32_Alt2(NetworkWriter writer, int[] value)
        {
            if (value == null)
            {
                writer.Write((ushort)0);
                return;
            }
            ushort count = (ushort)value.Length;
            writer.Write(count);
            for (ushort i = 0; i < value.Length; i++)
            {
                writer.WritePackedUInt32((uint)value[i]);
            }
        }

        public static NetworkPlayerCtrl.PlayerVerification _ReadPlayerVerification_NetworkPlayerCtrl(NetworkReader reader)
        {
            NetworkPlayerCtrl.PlayerVerification result = new NetworkPlayerCtrl.PlayerVerification();
            {
                // version is the only field carried, so the matching writer must send just this
                // one string.
                result.version = reader.ReadString();
            };
            return result;
        }

        public static void _WritePlayerVerification_NetworkPlayerCtrl(NetworkWriter writer, NetworkPlayerCtrl.PlayerVerification value)
        {
            writer.Write(value.version);
        }
    }
}

/*
 * One field of a CFusionPacket: a 2-byte field type, then a 4-byte length and the data. Each
 * constructor stores its value as the bytes CFusionPacket writes (numbers big-endian, strings
 * UTF-8), and every getter decodes those bytes, so a field read back from a buffer, which only
 * holds raw bytes, answers the same getters as the field that was sent.
 */
using System;
using System.Linq;
using System.Text;

namespace PelbeRia
{
    public class CFusionField
    {
        public const int CHAR = 1;
        public const int SHORT = 2;
        public const int INT = 3;
        public const int LONG = 4;
        public const int FLOAT = 5;
        public const int FUSION_STRING = 6;
        public const int CHAR_ARRAY = 7;
        public const int INT_GROUP = 8;

        private short m_FieldType;
        private int m_DataType;
        private byte[] m_Data;

        /// <summary>
        /// Kept as a short: CFusionPacket keys its table by this value and looks fields up with a
        /// short index.
        /// </summary>
        public short FieldType
        {
            get { return m_FieldType; }
        }

        public int DataType
        {
            get { return m_DataType; }
        }

        public int FieldLength
        {
            get { return m_Data.Length; }
        }

        /// <summary>Type (2) and length (4) bytes plus the data.</summary>
        public int TolalLength
        {
            get { return 2 + 4 + m_Data.Length; }
        }

        private CFusionField(short fieldType, int dataType, byte[] bigEndianOrRaw)
        {
            m_FieldType = fieldType;
            m_DataType = dataType;
            m_Data = bigEndianOrRaw;
        }

        public CFusionField(short fieldType, byte value)
            : this(fieldType, CHAR, new byte[] { value })
        {
        }

        public CFusionField(short fieldType, short value)
            : this(fieldType, SHORT, Enumerable.Reverse(BitConverter.GetBytes(value)).ToArray())
        {
        }

        public CFusionField(short fieldType, int value)
            : this(fieldType, INT, Enumerable.Reverse(BitConverter.GetBytes(value)).ToArray())
        {
        }

        public CFusionField(short fieldType, long value)
            : this(fieldType, LONG, Enumerable.Reverse(BitConverter.GetBytes(value)).ToArray())
        {
        }

        /// <summary>A null string is sent as an empty field.</summary>
        public CFusionField(short fieldType, string value)
            : this(fieldType, FUSION_STRING, Encoding.UTF8.GetBytes(value ?? string.Empty))
        {
        }

        /// <summary>
        /// The first len bytes of data. ReadFromBuffer also builds its fields this way, so every
        /// received field is a CHAR_ARRAY whose getters decode the raw bytes.
        /// </summary>
        public CFusionField(short fieldType, byte[] data, int len)
            : this(fieldType, CHAR_ARRAY, new byte[len])
        {
            Array.Copy(data, m_Data, len);
        }

        /// <summary>The data as one big-endian number; a 4-byte field of FF FF FF FF gives -1 as an int.</summary>
        private long BigEndianValue()
        {
            long value = 0;
            foreach (byte b in m_Data)
            {
                value = (value << 8) | b;
            }
            return value;
        }

        public byte GetByteVal()
        {
            return m_Data.Length > 0 ? m_Data[m_Data.Length - 1] : (byte)0;
        }

        public short GetShortVal()
        {
            return (short)BigEndianValue();
        }

        public int GetIntVal()
        {
            return (int)BigEndianValue();
        }

        public long GetLongLongVal()
        {
            return BigEndianValue();
        }

        public double GetDoubleVal()
        {
            return BitConverter.ToDouble(Enumerable.Reverse(m_Data).ToArray(), 0);
        }

        public string GetStringVal()
        {
            return Encoding.UTF8.GetString(m_Data);
        }

        public byte[] GetByteArray()
        {
            return m_Data;
        }

        /// <summary>Big-endian 4-byte integers, one per 4 bytes of data.</summary>
        public int[] GetIntGroupVal()
        {
            int[] values = new int[m_Data.Length / 4];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = BitConverter.ToInt32(m_Data.Skip(i * 4).Take(4).Reverse().ToArray(), 0);
            }
            return values;
        }
    }
}

/*
 * Builds and parses a binary packet made of a 9-byte header followed by fields. The header is a
 * marker byte, a 2-byte type, a 2-byte transaction ID and a 4-byte content length; as
 * ReadFromBuffer reads them, each field then carries a 2-byte type, a 4-byte length and its data.
 * Multi-byte numbers are written by reversing BitConverter's bytes, which gives big-endian order
 * on little-endian hosts, and are read back the same way. Fields live in a Hashtable keyed by
 * field type, and m_Length sums their sizes as SetField or ReadFromBuffer adds them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace PelbeRia
{
    /// <summary>
    /// fusion协议类,用于生成和解析协议
    /// </summary>
    public class CFusionPacket
    {
        /// <summary>
        /// This counter is shared by all instances, and each type-taking constructor takes its next
        /// value, so transaction IDs follow creation order.
        /// </summary>
        private static int m_tID = 0;

        /// <summary>
        /// Every packet starts with this marker byte, and ReadFromBuffer rejects any buffer whose
        /// first byte differs.
        /// </summary>
        private int PACKET_HEAD = 0x02;  
        private short m_Type = 0;   
        private short m_TransactionId;

        public short PacketType
        {
            get { return this.m_Type; }
            set { m_Type = value; }
        }

        public short TranId
        {
            get { return this.m_TransactionId; }
            set { m_TransactionId = value; }
        }

        private Hashtable list_CFusionField = new Hashtable();
        /// <summary>
        /// Holds the sum of the TolalLength of every field added, and is written into the header as
        /// the content length.
        /// </summary>
        private int m_Length = 0;   

        public int Length
        {
            get { return this.m_Length; }
        }

        public int TotalLength
        {
            // Adds the 9 header bytes (marker 1, type 2, transaction ID 2, length 4) to the
            // content length, so an empty packet is 9 bytes.
            get { return m_Length + 1 + 2 + 2 + 4; }
        }
       
        public CFusionPacket()
        {
        }

        public CFusionPacket(short type)
        {
            this.m_Type = type;
            // Maps the counter into 1..32767 so the ID fits a positive short and is never 0.
            // Counter 0 gives 1, 32766 gives 32767, and 32767 wraps back to 1.
            this.m_TransactionId = (short)((m_tID % 0x7fff) + 1);
            m_tID++;
        }

        /// <summary>
        /// 获取指定的fusion字段
        /// </summary>
        /// <param name="index">fusion字段索引</param>
        /// <returns></returns>
        public CFusionField GetField(short index)
        {
            if (list_CFusionField.ContainsKey(index))
                return (list_CFusionField[index] as CFusionField);
            return null;
        }

        /// <summary>
        /// 依次添加fusion字段
        /// </summary>
        /// <param name="field">fusion字段</param>
        public void SetField(CFusionField field)
        {
            // Hashtable.Add throws on a field type that is already present, so each type can
            // appear only once per packet. The throw happens before m_Length is updated.
            list_CFusionField.Add(field.FieldType, field);
            m_Length +=field.TolalLength; 
        }

        /// <summary>
        /// 释放fusion的字段
        /// </summary>
        public void ReleaseField()
        {
            list_CFusionField.Clear();
            m_Length = 0;
        }
        
        /// <summary>
        /// 从buffer中获取fusion数据
        /// </summary>
        /// <param name="bufferSize">buffer的大小,可以大于当前fusion数据大小</param>
        /// <returns></returns>
        public byte[] WriteToBuffer(int bufferSize)
        {
            // bufferSize is only a minimum and a capacity hint. Any value below TotalLength
            // returns null (an empty packet with bufferSize 8 fails), and the returned array is
            // always exactly the bytes written, never padded to bufferSize.
            if (bufferSize < TotalLength)
            {
                return null;
            }
            List<byte> totalBuffer = new List<byte>(bufferSize);

            totalBuffer.Add((byte)PACKET_HEAD);
            //协议类型
            totalBuffer.AddRange(BitConverter.GetBytes(m_Type).Reverse());
                     
            //事务ID
            totalBuffer.AddRange(BitConverter.GetBytes(m_TransactionId).Reverse());
          
            //长度
            totalBuffer.AddRange(BitConverter.GetBytes(m_Length).Reverse());
         

            // Fields come out in the Hashtable's enumeration order, which does not follow the
            // order they were added.
            foreach (DictionaryEntry iter in list_CFusionField)
            {
                //字段类型
                CFusionField fusionField = (CFusionField)iter.Value;
                totalBuffer.AddRange(BitConverter.GetBytes(fusionField.FieldType).Reverse());

                //字段长度
                totalBuffer.AddRange(BitConverter.GetBytes(fusionField.FieldLength).Reverse());


                //字段内容
                switch (fusionField.DataType)
                {
                    case CFusionField.CHAR:
                        totalBuffer.Add(fusionField.GetByteVal());
                        break;
                    case CFusionField.SHORT:
                        totalBuffer.AddRange(BitConverter.GetBytes(fusionField.GetShortVal()).Reverse());
                        break;
                    case CFusionField.INT:
                        totalBuffer.AddRange(BitConverter.GetBytes(fusionField.GetIntVal()).Reverse());
                        break;
                    case CFusionField.LONG:
                        totalBuffer.AddRange(BitConverter.GetBytes(fusionField.GetLongLongVal()).Reverse());
                        break;
                    case CFusionField.FUSION_STRING:
                        // The text is written as raw UTF-8 bytes with no terminator, so only the
                        // field length marks where it ends.
                        totalBuffer.AddRange(Encoding.UTF8.GetBytes(fusionField.GetStringVal()));
                        break;
                    case CFusionField.CHAR_ARRAY:
                        totalBuffer.AddRange(fusionField.GetByteArray());
                        break;
                    case CFusionField.FLOAT:  
                        totalBuffer.AddRange(BitConverter.GetBytes(fusionField.GetDoubleVal()).Reverse());
                        break;
                    case CFusionField.INT_GROUP:
                        // Writes FieldLength / 4 integers, so a field length of 12 gives three
                        // values taken from GetIntGroupVal.
                        for (int i = 0; i < fusionField.FieldLength / 4; ++i)
                        {
                            totalBuffer.AddRange(BitConverter.GetBytes(fusionField.GetIntGroupVal()[i]).Reverse());
                        }
                        break;
                }

            }

            return totalBuffer.ToArray();
        }
        /// <summary>
        /// 将byte转换成协议
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public bool ReadFromBuffer(byte[] buffer)
        {
            // Nine bytes is the header alone, so anything shorter cannot hold it.
            if (buffer.Length < 9)
            {
                return false;
            }

            int curPos = 0;

            int packetHead = buffer[0];

            if (packetHead != PACKET_HEAD)
            {
                return false;
            }
            curPos++;//head len 1 byte

            byte[] tempBuffer = new byte[2];
            Array.Copy(buffer, curPos, tempBuffer, 0, 2);
            // The two bytes are reversed before BitConverter reads them, which undoes the reversal
            // used when writing.
            m_Type = BitConverter.ToInt16(tempBuffer.Reverse().ToArray(), 0);
            curPos += 2;

            tempBuffer = new byte[2];
            Array.Copy(buffer, curPos, tempBuffer, 0, 2);
            m_TransactionId = BitConverter.ToInt16(tempBuffer.Reverse().ToArray(), 0);
            curPos += 2;

            tempBuffer = new byte[4];
            Array.Copy(buffer, curPos, tempBuffer, 0, 4);
            int strContentLen = BitConverter.ToInt32(tempBuffer.Reverse().ToArray(), 0);
            curPos += 4;
            
            // The declared content length must fit in the bytes after the header. A 20-byte buffer
            // allows up to 11, while 12 or a negative value is rejected; bytes past the content
            // are ignored.
            if (strContentLen < 0 || buffer.Length - (1 + 2 + 2 + 4) < strContentLen)
            {
                return false;
            }

            int contentEnd = strContentLen + 1 + 2 + 2 + 4;
            while (curPos < contentEnd)
            {
                // Each field needs at least 6 bytes for its type and length, so fewer remaining
                // means a truncated field and the read fails.
                if (contentEnd - curPos < 2 + 4)
                {
                    return false;
                }
                tempBuffer = new byte[2];
                Array.Copy(buffer, curPos, tempBuffer, 0, 2);
                short strFieldType = BitConverter.ToInt16(tempBuffer.Reverse().ToArray(), 0);
                curPos += 2;
                tempBuffer = new byte[4];
                Array.Copy(buffer, curPos, tempBuffer, 0, 4);
                int strFieldLen = BitConverter.ToInt32(tempBuffer.Reverse().ToArray(), 0);
                curPos += 4;

                // The field's data must end by contentEnd. With contentEnd 20 and curPos 15 after
                // a field header, lengths 0 to 5 pass and 6 fails.
                if (strFieldLen < 0 || strFieldLen > contentEnd - curPos)
                {
                    return false;
                }

                tempBuffer = new byte[strFieldLen];
                Array.Copy(buffer, curPos, tempBuffer, 0, strFieldLen);

                // Going through SetField adds each field's size to m_Length, so Length is rebuilt
                // from the fields rather than copied from the header, and a repeated field type
                // throws. On a false return, the type, transaction ID and fields read so far stay
                // set.
                SetField(new CFusionField(strFieldType,tempBuffer,strFieldLen));
                curPos += strFieldLen;
            }
            return true;
        }

        private byte[] SubByteArray(byte[] sourceArray, int startIndex, int len)
        {
            // Returns null instead of throwing when the range runs past the end of sourceArray.
            if (sourceArray.Length < startIndex + len)
            {
                return null;
            }

            byte[] subByte = new byte[len];
            Array.Copy(sourceArray, startIndex, subByte, 0, len);
            return subByte;
        }

        /// <summary>
        /// Produces one indented, CRLF-terminated line per value: the header values first, then the
        /// type, length and value of each field in Hashtable order.
        /// </summary>
        public string FormatToString()
        {
            string ret;
            string strPackType = string.Format("                  m_PacketType: {0} \r\n", m_Type);
            string strTransactionId = string.Format("                  m_TransactionId:{0} \r\n", m_TransactionId);
            string strContenLen = string.Format("                  strContentLen:  {0} \r\n", m_Length);
            ret = strPackType + strTransactionId + strContenLen;

            foreach (DictionaryEntry iter in this.list_CFusionField)
            {
                CFusionField fusionField = (CFusionField)iter.Value;
                string strFieldType = string.Format("                  strFieldType: {0} \r\n", fusionField.FieldType);
                string strFieldLen = string.Format("                  strFieldLen:   {0} \r\n", fusionField.FieldLength);
                string strFieldValue;
                switch (fusionField.DataType)
                {
                    case CFusionField.CHAR:
                        strFieldValue = string.Format("                  strFieldValue: {0} \r\n", fusionField.GetByteVal());
                        break;
                    case CFusionField.SHORT:
                        strFieldValue = string.Format("                  strFieldValue: {0} \r\n", fusionField.GetShortVal());
                        break;
                    case CFusionField.INT:
                        strFieldValue = string.Format("                  strFieldValue: {0} \r\n", fusionField.GetIntVal());
                        break;
                    case CFusionField.LONG:
                        strFieldValue = string.Format("                  strFieldValue: {0} \r\n", fusionField.GetLongLongVal());
                        break;
                    case CFusionField.FLOAT:
                        strFieldValue = string.Format("                  strFieldValue: {0} \r\n", fusionField.GetDoubleVal());
                        break;
                    case CFusionField.FUSION_STRING:
                        strFieldValue = string.Format("                  strFieldValue: {0} \r\n", fusionField.GetStringVal());
                        break;
                    case CFusionField.CHAR_ARRAY:
                        strFieldValue = string.Format("                  strFieldValue: {0} \r\n", BitConverter.ToString(fusionField.GetByteArray()));
                        break;
                    // Data types without a case, INT_GROUP among them, print only their type and
                    // length.
                    default:
                        strFieldValue = "";
                        break;
                }

                ret += strFieldType;
                ret += strFieldLen;
                ret += strFieldValue;
            }


            return ret;
        }
    }
}

/*
 * Queries with group "0010", MID 6 and no payload, then renders the reply as '|'-separated text.
 */
using System;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 获取RFID协议参数,0x02,0x06
    /// </summary>
    public class Frame_0010_06 : BaseFrame
    {
        public Frame_0010_06()
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 6;
                Data_Len = 0;

            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0010_06(),Error！" + ex.Message);
            }
        }

        /// <summary>
        /// 0x01|UInt16|0x02|UInt16 至UInt16 为<choiceBit>广播时间,每24位表示一个选择器参数。 <choiceBitLen>有效位
        /// </summary>
        /// <returns></returns>
        public override string GetReturnData()
        {
            // Byte 0 comes first, then a big-endian number from bytes 1-2, then every remaining
            // byte comma-joined. So 01 27 10 05 06 gives "1|10000|5,6". With exactly three bytes,
            // the string ends in "|".
            var retnString = Data[0] + "|";
            var broadcastTime=GetU16ByBytes(Data,1);
            retnString = retnString + broadcastTime + "|";

            int i = 3;
            for (; i < Data.Length; i++)
            {
                retnString = retnString + Data[i] + ",";
            }
            retnString = retnString.TrimEnd(',');

            return retnString;
        }

    }
}

/*
 * Sends three bytes with group "0001" and MID 13, then maps the reply's first byte to "code|text"
 * through DIC_RESPONSE_CODE.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 0x00,0x0D
    /// </summary>
    public class Frame_0001_0D:BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {0x00,"0|Success"},
            {0x01,"1|读写器硬件不支持韦根接口"},
            {0x02,"2|读写器不支持的韦根通信格式"},
            {0x03,"3|读写器不支持的数据内容"}
        };

        public Frame_0001_0D()
        {

        }

        /// <summary>
        /// 0x00,0x0D
        /// </summary>
        /// <param name="param">0|0|0</param>
        public Frame_0001_0D(string param)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";
                CW.CW_MID = 13;
                var li = new List<byte>();
                var data = param.Split('|');
                // "a|b|c", such as "0|0|0", gives three payload bytes. Any other piece count
                // leaves the payload empty with Data_Len 0 instead of throwing. A piece outside
                // 0-255 throws and is rewrapped with the class name.
                if (data.Length == 3)
                {
                    li.Add(Byte.Parse(data[0]));
                    li.Add(Byte.Parse(data[1]));
                    li.Add(Byte.Parse(data[2]));
                }
                Data = li.ToArray();
                Data_Len = (UInt16)Data.Length;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0001_0D(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            // An unlisted status byte throws KeyNotFoundException.
            return DIC_RESPONSE_CODE[Data[0]];
        }
    }
}

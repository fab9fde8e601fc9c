/*
 * Encodes "key,value&key,value" options as tagged bytes with group "0010" and MID 9, then maps the
 * reply's status byte through DIC_RESPONSE_CODE.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 设置RFID协议参数，0x02,0x09
    /// </summary>
    public class Frame_0010_09 : BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {0x00,"0|Success"},
            {0x01,"1|参数错误"},
            {0x02,"2|保存失败"}
        };

        public Frame_0010_09()
        {

        }

        /// <summary>
        /// 设置RFID协议参数，0x02,0x09
        /// </summary>
        /// <param name="param">1,10000&2,1</param>
        public Frame_0010_09( string param)
        {
            
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 9;
                var li = new List<byte>();

                var tempOption = param.Split('&');
                // Key 1 is followed by a big-endian 16-bit value and key 2 by one byte, kept in
                // input order. So "1,10000&2,1" gives 01 27 10 02 01 and Data_Len 5. Other keys
                // are dropped, and a repeated key is written again. A missing value or an
                // out-of-range number throws and is rewrapped with the class name.
                foreach (var tempKv in tempOption)
                {
                    var tempKvSplit = tempKv.Split(',');
                    if (Byte.Parse(tempKvSplit[0]) == 0x01)
                    {
                        li.Add(0x01);
                        li.AddRange(GetReverseU16(tempKvSplit[1]));
                    }
                    else if(Byte.Parse(tempKvSplit[0]) == 0x02)
                    {
                        li.Add(0x02);
                        li.Add(Byte.Parse(tempKvSplit[1]));
                    }
                }
               
                Data = li.ToArray();
                Data_Len = (UInt16)Data.Length;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0010_09(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            return DIC_RESPONSE_CODE[Data[0]];
        }

    }
}

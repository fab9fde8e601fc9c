/*
 * Sends a single-byte setting with group "0001" and MID 2, then maps the one-byte reply status to
 * "code|text" through DIC_RESPONSE_CODE.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 设置读写器波特率frame，0x01,0x02
    /// </summary>
    public class Frame_0001_02 : BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {0x00,"0|Success"},
            {0x01,"1|失败，不支持此波特率"}
        };

        public Frame_0001_02()
        {

        }
        public Frame_0001_02(string param)
        {
            
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";
                CW.CW_MID = 2;
                var li = new List<byte>();
                // The string is parsed as a decimal byte, so "3" gives payload 03 and Data_Len 1.
                // Text outside 0-255 throws and is rewrapped with this class name.
                li.Add(Byte.Parse(param));
                Data = li.ToArray();
                Data_Len = (UInt16)Data.Length;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0001_02(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            // A status byte missing from the table throws KeyNotFoundException.
            return DIC_RESPONSE_CODE[Data[0]];
        }

    }
}

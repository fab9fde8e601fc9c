/*
 * Sends one decimal byte with group "0010" and MID 7, then maps the reply's status byte through
 * DIC_RESPONSE_CODE.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 获取RFID协议参数,0x02,0x07
    /// </summary>
    public class Frame_0010_07 : BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {0x00,"0|Success"},
            {0x01,"1|天线端口不存在"},
            {0x02,"2|保存失败"}
        };

        public Frame_0010_07()
        {

        }

        public Frame_0010_07(string param)
        {
            
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 7;
                var li = new List<byte>();
                // "2" gives payload 02 and Data_Len 1. Text outside 0-255 throws and is rewrapped
                // with the class name.
                li.Add(Byte.Parse(param));
                Data = li.ToArray();
                Data_Len = (UInt16)Data.Length;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0010_07(),Error！" + ex.Message);
            }
        }
        public override string GetReturnData()
        {
            // An unlisted status byte throws KeyNotFoundException.
            return DIC_RESPONSE_CODE[Data[0]];
        }
    }
}

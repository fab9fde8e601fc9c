/*
 * Sends an antenna port and a frequency number as two raw bytes with group "0101" and MID 0, then
 * maps the reply's status byte through DIC_RESPONSE_CODE.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 读写器频点及端口设置帧，0x06,0x00
    /// </summary>
    public class Frame_0101_00 : BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {0x00,"0|Success"},
            {0x01,"1|频点参数读写器硬件不支持"},
            {0x02,"2|端口参数读写器硬件不支持"},
            {0x03,"3|锁相环锁定失败"},
            {0x04,"4|其他错误"}
        };

        public Frame_0101_00()
        {

        }
        public Frame_0101_00(byte antenna_Port, byte frequency_Number)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0101";
                CW.CW_MID = 0;
                var li = new List<byte>();
                // Port comes first, then the frequency number, so port 1 and number 7 give 01 07
                // and Data_Len 2.
                li.Add(antenna_Port);
                li.Add(frequency_Number);
                Data = li.ToArray();
                Data_Len = (UInt16)Data.Length;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0101_00(),Error！" + ex.Message);
            }
        }


        public override string GetReturnData()
        {
            // A status byte outside 0 to 4 throws KeyNotFoundException.
            return DIC_RESPONSE_CODE[Data[0]];
        }
    }
}

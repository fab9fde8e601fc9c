/*
 * Requests version information with group "0001", MID 1 and an empty payload, then formats the
 * reply as a version string.
 */
using System;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 获取读写器版本信息帧，0x00,0x01
    /// </summary>
    public class Frame_0001_01 : BaseFrame
    {
        public Frame_0001_01()
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";
                CW.CW_MID = 1;
                Data_Len = 0;

            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0001_01(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            var retnString = "";
            // Payload bytes 0-1 form a big-endian number and bytes 2 and 3 follow it, so 00 01 02
            // 03 gives "V1.2.3" plus CRLF.
            retnString = retnString + "V" + GetU16ByBytes(Data,0) + "." + Data[2] + "." + Data[3]+"\r\n";
            return retnString;
        }
    }
}

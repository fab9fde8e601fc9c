/*
 * Sends a signed 32-bit millisecond value with group "0001" and MID 0x12, then renders the reply's
 * first four bytes back as a signed number.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 0x00,0x12
    /// </summary>
    public class Frame_0001_12 : BaseFrame
    {

        public Frame_0001_12()
        {

        }

        /// <summary>
        /// 设置设备与服务器的通信心跳时间
        /// </summary>
        /// <param name="param">毫秒，最小10ms</param>
        public Frame_0001_12(int param)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";
                CW.CW_MID = 0x12;
                var li = new List<byte>();
                // The value is written most significant byte first, so 1000 becomes 00 00 03 E8
                // and Data_Len is 4.
                li.AddRange(GetReverseS32(param));
                Data = li.ToArray();
                Data_Len = (UInt16)Data.Length;

            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0001_12(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            var retnString = "";
            // Reads a big-endian signed number from reply bytes 0-3, so a reply shorter than four
            // bytes throws.
            retnString = retnString + GetS32ByBytes(Data,0);
            return retnString;
        }
    }
}

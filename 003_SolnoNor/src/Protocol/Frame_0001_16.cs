/*
 * Queries with group "0001", MID 0x16 and no payload. The reply is rendered as its first two bytes
 * in decimal joined by '|', so 3 and 1 give "3|1"; a shorter payload throws.
 */
using System;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 0x00,0x16,Get Net Buadrate
    /// </summary>
    public class Frame_0001_16 : BaseFrame
    {
        public Frame_0001_16()
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";
                CW.CW_MID = 0x16;
                Data_Len = 0;

            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0001_16(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            return Data[0].ToString() + "|" + Data[1].ToString();
        }
    }
}

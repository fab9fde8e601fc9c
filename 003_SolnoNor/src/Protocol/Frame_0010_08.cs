/*
 * Queries with group "0010", MID 8 and no payload. The reply is rendered as its first byte in
 * decimal, so an empty payload throws.
 */
using System;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 获取RFID协议参数,0x02,0x08
    /// </summary>
    public class Frame_0010_08 : BaseFrame
    {
        public Frame_0010_08()
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 8;
                Data_Len = 0;

            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0010_08(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            return Data[0].ToString();
        }

    }
}

/*
 * Requests reader network settings with an empty payload and formats the reply as a byte, a 16-bit
 * value, a dotted four-byte address and another 16-bit value.
 */
using System;

namespace SolnoNor.Protocol
{
    public class Frame_0001_08 : BaseFrame
    {
        public Frame_0001_08()
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";
                CW.CW_MID = (byte)0x08;
                Data_Len = 0;
            }
            catch (Exception e)
            {
                throw new Exception("Frame_0001_08(),Error！" + e.Message);
            }
        }
        public override string GetReturnData()
        {
            // The reply needs at least 9 bytes: offset 0, offsets 1–2, offsets 3–6 and offsets
            // 7–8.
            string strData = "";
            strData += $"{Data[0]}|";
            strData += $"{GetU16ByBytes(Data, 1)}|";
            strData += $"{Data[3]}.{Data[4]}.{Data[5]}.{Data[6]}|";
            strData += $"{GetU16ByBytes(Data, 7)}";

            return strData;
        }
    }
}

/*
 * Requests a reader value with an empty payload and prints every reply byte through ByteToString,
 * joined by '-'.
 */
using System;

namespace SolnoNor.Protocol
{
    public class Frame_0001_06 : BaseFrame
    {
        public Frame_0001_06()
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";
                CW.CW_MID = (byte)0x06;
                Data_Len = 0;
            }
            catch (Exception e)
            {
                throw new Exception("Frame_0001_06(),Error！" + e.Message);
            }
        }
        public override string GetReturnData()
        {
            string strData = "";
            // Each byte is followed by '-' and the last dash is trimmed, so three bytes give
            // "x-y-z"; an empty reply gives an empty string.
            foreach (var item in Data)
            {
                strData += MyHelper.MyString.ByteToString(item) + "-";
            }
            strData = strData.TrimEnd('-');
            return strData;
        }

    }
}

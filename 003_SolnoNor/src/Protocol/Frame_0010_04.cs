/*
 * Query frame for group "0010", MID 4, with no data; the reply is read as one byte.
 */
using SolnoNor.MyHelper;
using System;

namespace SolnoNor.Protocol
{
    public class Frame_0010_04 : BaseFrame
    {
        public Frame_0010_04()
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 4;
                Data_Len = 0;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0010_04(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            // Returns that first byte in decimal.
            return Data[0].ToString();
        }
    }
}

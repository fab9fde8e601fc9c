/*
 * Sends a command with no payload (group "0101", id 0x05) and returns the reply's first two bytes
 * in decimal joined by '|'. For example, {3, 200} becomes "3|200", and the reply needs two bytes.
 */
using System;

namespace SolnoNor.Protocol
{
    public class Frame_0101_05 : BaseFrame
    {
        public Frame_0101_05()
        {
            try
            {
                CW = new ControlWord();

                CW.CW_8_11 = "0101";
                CW.CW_MID = 0x05;

                Data_Len = 0;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0101_05(),Error！" + ex.Message);
            };
        }

        public override string GetReturnData()
        {
            string strTmp = "";

            strTmp += Data[0];
            strTmp += "|";
            strTmp += Data[1];
            return strTmp;
        }
    }
}

/*
 * Sends a two-byte request for command word 0101/0x04 and formats the first three reply bytes as
 * "a|b|c".
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    public class Frame_0101_04 : BaseFrame
    {
        public Frame_0101_04() { }
        public Frame_0101_04(byte param1, byte param2)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0101";
                CW.CW_MID = 0x04;
                List<byte> lst = new List<byte>();
                lst.Add(param1);
                lst.Add(param2);
                Data = lst.ToArray();
                Data_Len = (ushort)Data.Length;
            }
            catch (Exception e)
            {
                throw new Exception("Frame_0101_04(),Error！" + e.Message);
            }
        }
        public override string GetReturnData()
        {
            // Each byte prints as a decimal number, so reply bytes 1, 0, 30 give "1|0|30". A reply
            // shorter than 3 bytes throws IndexOutOfRangeException.
            return $"{Data[0]}|{Data[1]}|{Data[2]}";
        }
    }
}

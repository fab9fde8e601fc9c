/*
 * Queries with group "0101", MID 2 and no payload.
 */
using System;

namespace SolnoNor.Protocol
{
    public class Frame_0101_02 : BaseFrame
    {
        public Frame_0101_02()
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0101";
                CW.CW_MID = 2;
                Data_Len = 0;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0101_02(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            // Reads the first reply byte as signed, the reverse of Frame_0101_01's encoding, so
            // 0xEC gives "-20".
            return ((sbyte)(Data[0] & 0x000000FF)).ToString();
        }

    }
}

/*
 * Queries with group "0001", MID 0x11 and no payload.
 */
using System;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 0x00,0x11
    /// </summary>
    public class Frame_0001_11 : BaseFrame
    {
        public Frame_0001_11()
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";
                CW.CW_MID = 0x11;
                Data_Len = 0;

            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0001_10(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            // Joins two big-endian signed 32-bit values, with the second integer-divided by 1000,
            // so 3 and 2500 give "3.2".
            return GetS32ByBytes(Data, 0) + "." + GetS32ByBytes(Data, 4)/1000;
        }
    }
}

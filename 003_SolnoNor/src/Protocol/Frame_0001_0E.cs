/*
 * Queries with group "0001", MID 14 and no payload, then renders the reply as its first three
 * bytes joined by '|'.
 */
using System;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 0x00,0x0E,MAC本地最新版本
    /// </summary>
    public class Frame_0001_0E : BaseFrame
    {
        public Frame_0001_0E()
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";
                CW.CW_MID = 14;
                Data_Len = 0;

            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0001_0E(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            var retnString = "";
            // An empty payload gives "". Once any bytes are present, at least three are needed; 1
            // 2 3 gives "1|2|3".
            if (Data.Length > 0)
            {
                retnString = retnString + Data[0] + "|" + Data[1] + "|" + Data[2];
            }
            return retnString;
        }
    }
}

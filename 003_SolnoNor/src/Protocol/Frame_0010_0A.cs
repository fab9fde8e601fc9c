/*
 * Sends a query with no payload (group "0010", id 0x0A) and formats the reply as three parts: the
 * 16-bit value in its first two bytes, a '|', and then the third byte in decimal.
 */
using System;

namespace SolnoNor.Protocol
{/// <summary>
 ///更新标签的周期
 /// </summary>
    public class Frame_0010_0A : BaseFrame
    {//控制字段
        public Frame_0010_0A()
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 0x0A;
                Data_Len = 0x00;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0010_0A(),Error！" + ex.Message);
            };
        }

        public override string GetReturnData()
        {
            string strTmp = "";

            strTmp += GetU16ByBytes(Data, 0) + "|";
            // The reply must hold at least three bytes.
            strTmp += Data[2];
            return strTmp;
        }
    }
}

/*
 * Builds a request with control word 0010/0xFF and no data, and maps its reply status byte to
 * "0|Success" or "1|系统错误" (system error).
 */
using System;
using System.Collections.Generic;

namespace SolnoNor.Protocol
{
    public class Frame_0010_FF : BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {(byte)0     , "0|Success"},//Success
	        {(byte)0x01  , "1|系统错误"},//系统错误
        };
        public Frame_0010_FF()
		{
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 0xFF;
                this.Data_Len = 0;
            }
            catch (Exception e)
            {
                throw new Exception("Frame_0010_FF(),Error！" + e.Message);
            }
		}
        public override string GetReturnData()
        {
            // A status other than 0 or 1, or an empty reply, throws instead of returning a string.
            return DIC_RESPONSE_CODE[Data[0]];
		}
    }
}

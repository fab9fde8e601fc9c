/*
 * Builds the request frame with control word 0010/0x0D, which carries a mode byte and an optional
 * pair made of a byte and a 16-bit value. The reply status is mapped to one of four "code|message"
 * strings: success, mode parameter error, other parameter error or save failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    public class Frame_0010_0D : BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {(byte)0     , "0|Success"},//Success
	        {(byte)0x01  , "1|模式参数错误"},//模式参数错误
            {(byte)0x02  , "2|其他参数错误"},//其他参数错误
	        {(byte)0x03  , "3|保存失败"},//保存失败
        };
        public Frame_0010_0D()
        {

            
		}
        /*
         * 格式：0|1,360
         */
        public Frame_0010_0D(string param)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 0x0D;

                List<byte> DataVar = new List<byte>();

                string[] Params = param.Split('|');
                // The first field is always required. A missing or non-numeric value throws and is
                // wrapped below.
                DataVar.Add(byte.Parse(Params[0]));
                // With the sample "0|1,360" the data becomes 0, then 1, then 360 as two bytes from
                // GetReverseU16(string). Any field count other than two sends only the first byte.
                if (Params.Length == 2)
                {
                    string[] SubParams = Params[1].Split(',');
                    DataVar.Add(byte.Parse(SubParams[0]));
                    DataVar.AddRange(GetReverseU16(SubParams[1]));
                }
                this.Data = DataVar.ToArray();
                this.Data_Len = (ushort)this.Data.Length;
            }
            catch (Exception e)
            {
                // Parse errors, including a second field without a comma, are rethrown wrapped.
                throw new Exception("Frame_0010_0B(),Error！" + e.Message);
            }
		}
        public override string GetReturnData()
        {
            // Status codes above 3 throw KeyNotFoundException.
            return DIC_RESPONSE_CODE[Data[0]];
        }
    }
}

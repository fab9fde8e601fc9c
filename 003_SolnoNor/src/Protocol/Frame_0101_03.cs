/*
 * Sends a four-byte request for command word 0101/0x03 and maps the reply's first byte to one of
 * three result texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    public class Frame_0101_03 : BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {0x00,"0|Success"},
            {0x01,"1|参数保存失败"},
            {0x02,"2|其他错误"}
        };
        public Frame_0101_03() { }
        public Frame_0101_03(byte param1, byte param2, byte param3, byte param4)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0101";
                CW.CW_MID = 0x03;
                List<byte> lst = new List<byte>();
                // The four bytes are sent in argument order, so (1, 2, 3, 4) gives Data [1,2,3,4]
                // and Data_Len 4.
                lst.Add(param1);
                lst.Add(param2);
                lst.Add(param3);
                lst.Add(param4);
                Data = lst.ToArray();
                Data_Len = (ushort)Data.Length;
            }
            catch (Exception e)
            {
                throw new Exception("Frame_0101_03(),Error！" + e.Message);
            }
        }
        public override string GetReturnData()
        {
            // A reply code above 2 is not in the table and throws KeyNotFoundException.
            return DIC_RESPONSE_CODE[Data[0]];
        }
    }
}

/*
 * Builds the 0010/0x41 write request from a pipe-separated string and turns the reader's one-byte
 * reply code back into result text. The parameterless constructor serves received frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    public class Frame_0010_41 : BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {0x00,"0|Success"},
            {0x01,"1|天线端口参数错误"},
            {0x02,"2|写入参数错误"},
            {0x03,"3|其他错误"}
        };
        public Frame_0010_41() { }
        public Frame_0010_41(string param)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 0x41;

                List<byte> lst = new List<byte>();
                var p = param.Split('|');
                // Expected param layout is "byte|text|byte|text", with both text parts turned into
                // bytes by StringToByte. A missing part or an out-of-range byte throws, and the
                // exception is rewrapped below with the class name.
                lst.Add(byte.Parse(p[0]));
                lst.AddRange(MyHelper.MyString.StringToByte(p[1]));
                lst.Add(byte.Parse(p[2]));

                byte[] pData = MyHelper.MyString.StringToByte(p[3]);
                // The last payload is preceded by its length from GetReverseU16, so a 5-byte
                // payload adds two length bytes for 5 before those 5 bytes.
                lst.AddRange(GetReverseU16((ushort)pData.Length));
                lst.AddRange(pData);

                Data = lst.ToArray();
                Data_Len = (ushort)Data.Length;
            }
            catch (Exception e)
            {
                throw new Exception("Frame_0010_41(),Error！" + e.Message);
            }
        }
        public override string GetReturnData()
        {
            // Any code but 2 is looked up in the table, so a code outside 0–3 throws
            // KeyNotFoundException; code 2 also reports Data[2].
            if (Data[0] != 0x02)
            {
                return DIC_RESPONSE_CODE[Data[0]];
            }
            return $"2|写入参数错误。错误地址：{Data[2]}";
        }
    }
}

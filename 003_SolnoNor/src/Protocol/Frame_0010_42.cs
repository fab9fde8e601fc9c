/*
 * Builds the lock request (group "0010", id 0x42) from "decimal|hex|decimal" and turns the reply
 * into a "code|text" message. For code 0x02 it adds an address byte.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 锁定标签存储区
    /// </summary>
    public class Frame_0010_42 : BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {0x00,   "0|Success" },
            {0x01,   "1|天线端口参数错误" },
            {0x02,   "2|写入参数错误" },
            {0x03,   "3|其他错误" }
        };

        public Frame_0010_42()  { }
        public Frame_0010_42(string param)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 0x42;

                List<byte> byData = new List<byte>();

                // The parameter needs at least three '|' parts: a decimal byte, a hex string
                // copied byte for byte, and a final decimal byte. Fewer parts throw.
                string[] strParam = param.Split('|');

                byData.Add(byte.Parse(strParam[0]));
                byData.AddRange(MyHelper.MyString.StringToByte(strParam[1]));
                byData.Add(byte.Parse(strParam[2]));

                Data = byData.ToArray();
                Data_Len = (ushort)Data.Length;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0010_41(),Error！" + ex.Message);
            };
        }
        public override string GetReturnData()
        {
            // Code 0x02 is handled before the table so that the reply's third byte can be appended
            // in decimal. That reply must hold at least three bytes.
            if (Data[0] == 0x02)
            {
                return "2|写入参数错误。错误地址："+Data[2];
            }
            else
            {
                return DIC_RESPONSE_CODE[Data[0]];
            }
        }
    }
}

/*
 * Builds the request frame with control-word group "0001" and message id 0x09 from an
 * '&'-separated list of "a,b" decimal pairs. The reply's first byte is then turned into a
 * "code|text" string through DIC_RESPONSE_CODE.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 设置天线端口
    /// </summary>
    public class Frame_0001_09 : BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {0x00,  "0|Success" },
            {0x01,  "1|端口参数读写器硬件不支持" }
        };

        public Frame_0001_09() { }
        public Frame_0001_09(string param)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";
                CW.CW_MID = 0x09;

                List<byte> byData = new List<byte>();

                // Segments without exactly two comma fields are skipped, so "1,2&3&4,5" gives the
                // payload {1,2,4,5} and a Data_Len of 4.
                string[] ss = param.Split('&');
                foreach (string s in ss)
                {
                    string[] strParam = s.Split(',');

                    if (strParam.Length == 2)
                    {
                        byData.Add(byte.Parse(strParam[0]));
                        byData.Add(byte.Parse(strParam[1]));
                    }
                }

                Data = byData.ToArray();
                Data_Len = (ushort)Data.Length;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0001_09(),Error！" + ex.Message);
            };
        }

        public override string GetReturnData()
        {
            // A reply code that is missing from the table throws KeyNotFoundException.
            return DIC_RESPONSE_CODE[Data[0]];
        }
    }
}

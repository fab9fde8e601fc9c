/*
 * Builds the request (group "0010", id 0x0B) by parsing '&'-separated "a,b" decimal pairs into a
 * flat byte payload. The reply's first byte is mapped to a "code|text" message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 设置EPC标签基带
    /// </summary>
    public class Frame_0010_0B : BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {0x00,  "0|Success" },
            {0x01,  "1|读写器不支持的基带速率" },
            {0x02,  "2|Q值参数错误" },
            {0x03,  "3|Session参数错误" },
            {0x04,  "4|盘存参数错误" },
            {0x05,  "5|其他参数错误" },
            {0x06,  "6|保存失败" }
        };

        public Frame_0010_0B() { }
        public Frame_0010_0B(string param)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 0x0B;

                List<byte> byData = new List<byte>();

                string[] ss = param.Split('&');

                foreach (string s in ss)
                {
                    // Every segment must carry at least two fields, and fields past the second are
                    // ignored. A short or empty segment, such as the one a trailing '&' leaves,
                    // throws and is rethrown with the class-name prefix.
                    string[] strParam = s.Split(',');

                    byData.Add(byte.Parse(strParam[0]));
                    byData.Add(byte.Parse(strParam[1]));
                }

                Data = byData.ToArray();
                Data_Len = (ushort)Data.Length;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0010_0B(),Error！" + ex.Message);
            };
        }
        public override string GetReturnData()
        {
            // Reply codes outside 0x00–0x06 throw KeyNotFoundException.
            return DIC_RESPONSE_CODE[Data[0]];
        }
    }
}

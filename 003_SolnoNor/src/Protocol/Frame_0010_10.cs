/*
 * Builds a read request (group "0010", id 0x10) whose payload starts with two decimal bytes and
 * may be followed by '&'-separated "id,hex" sections. The reply's first byte maps to a "code|text"
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 读EPC标签
    /// </summary>
    public class Frame_0010_10 : BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {0x00,  "0|Success" },
            {0x01,  "1|选择读取参数错误" },
            {0x02,  "2|TID读取参数错误" },
            {0x03,  "3|用户数据区读取参数错误" },
            {0x04,  "4|保留区读取参数错误" },
            {0x05,  "5|保存失败" },
        };

        public Frame_0010_10() { }
        public Frame_0010_10(string param)
        {// ReadOption:0|1,Address&Len&MemBank&AntID,AntID 
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 0x10;

                List<byte> byData = new List<byte>();

                string[] strParam = param.Split('|');

                byData.Add(byte.Parse(strParam[0]));    // Read Option
                byData.Add(byte.Parse(strParam[1]));    // Ant ID

                // Sections are read only when the parameter has exactly three '|' parts. With two
                // parts, the payload is just the two leading bytes.
                if (strParam.Length == 3)
                {
                    string[] tmpParam = strParam[2].Split('&');
                    foreach (string s in tmpParam)
                    {
                        string[] tmp = s.Split(',');

                        // Section id "1" gets a two-byte length prefix holding the hex data's byte
                        // count, so "1,AABBCC" sends id 1, then the length 3 converted by
                        // GetReverseU16, then AA BB CC. Every other id is followed by its hex
                        // bytes with no length prefix.
                        if (tmp[0].Equals("1"))
                        {
                            byData.Add(byte.Parse(tmp[0]));
                            tmp[1] = MyHelper.MyString.ByteToString(GetReverseU16((ushort)(tmp[1].Length / 2))) + tmp[1];
                            byData.AddRange(MyHelper.MyString.StringToByte(tmp[1]));
                        }
                        else
                        {
                            byData.Add(byte.Parse(tmp[0]));
                            byData.AddRange(MyHelper.MyString.StringToByte(tmp[1]));
                        }
                    }
                }

                Data = byData.ToArray();
                Data_Len = (ushort)Data.Length;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0010_10(),Error！" + ex.Message);
            };
        }
        public override string GetReturnData()
        {
            // Codes outside 0x00–0x05 throw KeyNotFoundException.
            return DIC_RESPONSE_CODE[Data[0]];
        }
    }
}

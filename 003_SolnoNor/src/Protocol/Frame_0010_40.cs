/*
 * Builds the 0010/0x40 request from a pipe-separated string of three bytes plus optional
 * attachments. It maps the reply's first byte to result text through a fixed table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    public class Frame_0010_40 : BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {0x00,"0|Success"},
            {0x01,"1|天线端口参数错误"},
            {0x02,"2|读取内容参数错误"},
            {0x03,"3|用户数据区读取参数错误"},
            {0x04,"4|其他错误"}
        };
        public Frame_0010_40() { }
        public Frame_0010_40(string param)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 0x40;
                List<byte> lst = new List<byte>();

                var p = param.Split('|');
                // The first three parts must parse as bytes (0–255), or byte.Parse throws and the
                // exception is rewrapped with the class name.
                lst.Add(byte.Parse(p[0]));
                lst.Add(byte.Parse(p[1]));
                lst.Add(byte.Parse(p[2]));
                // Attachments are read only when there are exactly four parts and the third part
                // is non-zero, so "1|2|0|..." yields just [1,2,0].
                if (p.Length == 4 && byte.Parse(p[2]) != (byte)(0))
                {
                    var lst_attach = p[3].Split('&');
                    foreach (var item in lst_attach)
                    {
                        // Each '&'-separated attachment is "id,text": the id byte is written
                        // first, then the text's bytes from StringToByte.
                        var t = item.Split(',');
                        lst.Add(byte.Parse(t[0]));
                        lst.AddRange(MyHelper.MyString.StringToByte(t[1]));
                    }
                }
                Data = lst.ToArray();
                Data_Len = (ushort)Data.Length;
            }
            catch (Exception e)
            {
                throw new Exception("Frame_0010_40(),Error！" + e.Message);
            }
        }
        public override string GetReturnData()
        {
            return DIC_RESPONSE_CODE[Data[0]];
        }
    }
}

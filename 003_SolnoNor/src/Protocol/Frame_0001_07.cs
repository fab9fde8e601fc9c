/*
 * Builds the 0001/0x07 network-settings write from a pipe-separated string and maps the one-byte
 * reply code to result text. Three input shapes are accepted; any other shape throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    public class Frame_0001_07 : BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {0x00,"0|Success"},
            {0x01,"1|读写器IP参数错误"}
        };
        public Frame_0001_07() { }
        public Frame_0001_07(string param)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";
                CW.CW_MID = 0x07;
                List<byte> lst = new List<byte>();

                var p = param.Split('|');
                // A single part is sent as one byte with nothing after it.
                if (p.Length == 1)  //case 1
                {
                    lst.Add(byte.Parse(p[0]));
                }
                else if (p.Length == 2)
                {
                    lst.Add(byte.Parse(p[0]));
                    // With "0|x,value", only the text after the comma is used. 0x01 is written,
                    // then GetReverseU16 of that text; the part before the comma is ignored.
                    if (p[0].Equals("0"))
                    {
                        var t = p[1].Split(',');
                        lst.Add(0x01);
                        lst.AddRange(GetReverseU16(t[1]));
                    }
                    else if (p[0].Equals("1"))
                    {
                        // With "1|..." each '&' item is "id,value". Id 2 writes 0x02 and the four
                        // dotted numbers as bytes, id 3 writes 0x03 and GetReverseU16 of the
                        // value, and other ids are skipped. For example, "1|3,9001" gives 1, 3,
                        // then the two bytes for 9001.
                        var ts = p[1].Split('&');
                        foreach (var item in ts)
                        {
                            var tt = item.Split(',');
                            if (byte.Parse(tt[0]) == 0x02)
                            {
                                lst.Add(0x02);
                                var ttt = tt[1].Split('.');
                                foreach (var t in ttt)
                                {
                                    lst.Add(byte.Parse(t));
                                }
                            }
                            else if (byte.Parse(tt[0]) == 0x03)
                            {
                                lst.Add(0x03);
                                lst.AddRange(GetReverseU16(tt[1]));
                            }
                        }
                    }
                    else
                    {
                        // Two parts with a first part other than 0 or 1 throw "01", and more than
                        // two parts throw "00". Both surface with the class-name prefix.
                        throw new Exception("01");
                    }
                }
                else 
                {
                    throw new Exception("00");
                }
                Data = lst.ToArray();
                Data_Len = (ushort)Data.Length;
            }
            catch (Exception e)
            {
                throw new Exception("Frame_0001_07(),Error！" + e.Message);
            }
        }
        public override string GetReturnData()
        {
            return DIC_RESPONSE_CODE[Data[0]];
        }
    }
}

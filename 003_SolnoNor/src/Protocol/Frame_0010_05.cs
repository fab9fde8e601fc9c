/*
 * Setting frame for group "0010", MID 5, built from "a|c1,c2,...": a byte, then an optional
 * channel list.
 */
using SolnoNor.MyHelper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    public class Frame_0010_05 : BaseFrame
    {

        public Frame_0010_05() { }

        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>(){
            {0x00,"0|Success"}
            ,{0x01,"1|信道号不在当前频段内"}
            ,{0x02,"2|无效的频点数"}
            ,{0x03,"3|其他参数错误"}
            ,{0x04,"4|保存失败"}
        };

        public Frame_0010_05(string param)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 5;
                List<byte> DataL = new List<byte>();

                string[] paramArr = param.Split('|');
                // Part 0 is always the first data byte and must parse as 0 to 255.
                DataL.Add(Byte.Parse(paramArr[0]));

                // With a second part, the data continues with 0x01, the channel count as a 16-bit
                // value, and one byte per channel. For example, "1|3,4" gives 1, 0x01, the count 2
                // in two bytes, then 3 and 4.
                if (paramArr.Length == 2)
                {
                    string[] freArr = paramArr[1].Split(',');
                    if (freArr.Length > 0)
                    {
                        DataL.Add(0x01);
                        DataL.AddRange(GetReverseU16((ushort)freArr.Length));
                    }
                    foreach (string fre in freArr)
                    {
                        DataL.Add(Byte.Parse(fre));
                    }
                }
                Data = DataL.ToArray();
                Data_Len = (ushort)Data.Length;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0010_05(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            // Reply codes 0 to 4 map to texts; any other code throws KeyNotFoundException.
            return DIC_RESPONSE_CODE[Data[0]];
        }
    }
}

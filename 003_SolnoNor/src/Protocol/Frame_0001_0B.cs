/*
 * Setting frame for group "0001", MID 0x0B, built from a '|'-separated string; the reply's first
 * byte is mapped to a result text.
 */
using SolnoNor.MyHelper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    public class Frame_0001_0B : BaseFrame
    {

        public Frame_0001_0B() { }

        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>(){
            {0x00,"0|Success"}
            ,{0x01,"1|端口参数读写器硬件不支持"}
            ,{0x02,"2|参数缺失"}
        };

        public Frame_0001_0B(string param)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";   //001-命令识别模块
                CW.CW_MID = 0X0B;
                List<byte> DataL = new List<byte>();

                // With four or more parts, the data is part 0 and part 1 as bytes, then the byte
                // length of the hex string in part 2 as a 16-bit value, then those bytes, then
                // part 3 as a byte. For example, hex "414243" adds a length of 3 and three bytes.
                string[] paramArr = param.Split('|');
                if (paramArr.Length >= 4)
                {
                    DataL.Add(Byte.Parse(paramArr[0]));
                    DataL.Add(Byte.Parse(paramArr[1]));
                    byte[] ssidAscii=MyString.StringToByte(paramArr[2]);
                    DataL.AddRange(GetReverseU16((ushort)ssidAscii.Length));
                    DataL.AddRange(ssidAscii);
                    DataL.Add(Byte.Parse(paramArr[3]));
                }
                // A fifth part adds 0x01 and the second comma-separated item of that part as a
                // 16-bit value, so it needs at least one comma.
                if (paramArr.Length == 5)
                {
                    string[] apParam = paramArr[4].Split(',');
                    DataL.Add(0x01);
                    DataL.AddRange(GetReverseU16(apParam[1]));
                }
                Data = DataL.ToArray();
                Data_Len = (ushort)Data.Length;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0001_0B(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            // A code outside the table throws KeyNotFoundException.
            return DIC_RESPONSE_CODE[Data[0]];
        }
    }
}

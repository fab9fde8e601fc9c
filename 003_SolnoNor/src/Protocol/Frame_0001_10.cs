/*
 * Setting frame for group "0001", MID 0x10, carrying two signed 32-bit values parsed from an "a.b"
 * string.
 */
using SolnoNor.MyHelper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    public class Frame_0001_10 : BaseFrame
    {

        public Frame_0001_10() { }

        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>(){
            {0x00,"0|Success"}
            ,{0x01,"1|RTC设置失败"}
        };

        public Frame_0001_10(string param)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";   //001-命令识别模块
                CW.CW_MID = 0X10;
                List<byte> DataL = new List<byte>();

                // Exactly two parts are needed, otherwise the data stays empty; the second is
                // multiplied by 1000, so "100.5" sends 100 and 5000.
                string[] paramArr = param.Split('.');
                if (paramArr.Length == 2)
                {
                    DataL.AddRange(GetReverseS32(Int32.Parse(paramArr[0])));
                    DataL.AddRange(GetReverseS32(Int32.Parse(paramArr[1]) * 1000));
                }

                Data = DataL.ToArray();
                Data_Len = (ushort)Data.Length;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0001_10(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            // Only codes 0 and 1 are in the table; any other code throws KeyNotFoundException.
            return DIC_RESPONSE_CODE[Data[0]];
        }
    }
}

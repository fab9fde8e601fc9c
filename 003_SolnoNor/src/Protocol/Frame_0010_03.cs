/*
 * Setting frame for group "0010", MID 3, whose single data byte is parsed from param.
 */
using SolnoNor.MyHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using SolnoNor.Models;

namespace SolnoNor.Protocol
{
    public class Frame_0010_03 : BaseFrame
    {

        public Frame_0010_03() { }
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>(){
            {0x00,"0|Success"}
            ,{0x01,"1|频段参数读写器硬件不支持"}
            ,{0x02,"2|保存失败"}
        };

        public Frame_0010_03(string param)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 3;
                // Param must be a decimal from 0 to 255, so "2" gives data {0x02}; anything else
                // is rethrown as a Frame_0010_03 error.
                Byte temp = byte.Parse(param);

                List<byte> temList = new List<byte>();
                temList.Add(temp);

                Data = temList.ToArray();
                Data_Len = (ushort)Data.Length;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0010_03(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            // The reply's first byte is looked up in the code table; unknown codes throw.
            return DIC_RESPONSE_CODE[Data[0]];
        }
    }
}

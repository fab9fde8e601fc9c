/*
 * Sends a parameter string, converted whole by MyString.StringToByte, with group "0001" and MID
 * 20. The reply's status byte is mapped through DIC_RESPONSE_CODE.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 0x00,0x14
    /// </summary>
    public class Frame_0001_14 : BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {0x00,"0|Success"},
            {0x01,"1|其他错误"}
        };

        public Frame_0001_14()
        {

        }
        /// <summary>
        /// 设置读写器波特率，0x00,0x14
        /// </summary>
        /// <param name="param">19200</param>
        public Frame_0001_14(string param)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";
                CW.CW_MID = 20;
                var li = new List<byte>();
                // The full string, such as "19200", goes to the converter unsplit, so Data_Len is
                // however many bytes it returns.
                li.AddRange(MyHelper.MyString.StringToByte(param));
                Data = li.ToArray();
                Data_Len = (UInt16)Data.Length;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0001_14(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            // A status byte missing from the table throws KeyNotFoundException.
            return DIC_RESPONSE_CODE[Data[0]];
        }

    }
}

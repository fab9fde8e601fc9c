/*
 * Sends '-'-separated pieces converted to bytes with group "0001" and MID 19, then maps the
 * reply's status byte through DIC_RESPONSE_CODE.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 0x00,0x13
    /// </summary>
    public class Frame_0001_13 : BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {0x00,"0|Success"},
            {0x01,"1|读写器MAC参数错误"}
        };

        public Frame_0001_13()
        {

        }

        /// <summary>
        /// 设置读写器MAC  00-00-00-00-00-00
        /// </summary>
        /// <param name="param">00-00-00-00-00-00</param>
        public Frame_0001_13(string param)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";
                CW.CW_MID = 19;
                var li = new List<byte>();
                // Each piece goes through MyString.StringToByte, and the results are concatenated
                // in order. No piece count is enforced, so the payload length is whatever the
                // pieces convert to. A conversion failure is rewrapped with the class name.
                var data = param.Split('-');
                foreach (var v in data)
                {
                    li.AddRange(MyHelper.MyString.StringToByte(v));
                }
                Data = li.ToArray();
                Data_Len = (UInt16)Data.Length;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0001_13(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            // Unknown status bytes throw KeyNotFoundException.
            return DIC_RESPONSE_CODE[Data[0]];
        }
    }
}

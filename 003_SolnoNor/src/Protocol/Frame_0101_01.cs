/*
 * Sends a signed byte and an option byte with group "0101" and MID 1, then maps the reply's status
 * byte through DIC_RESPONSE_CODE.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 数据库模式设置frame，0x06,0x00
    /// </summary>
    public class Frame_0101_01 : BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {0x00,"0|Success"},
            {0x01,"1|参数保存失败"},
            {0x02,"2|其他错误"}
        };

        public Frame_0101_01()
        {

        }
        public Frame_0101_01(SByte quasiParam, byte optionType)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0101";
                CW.CW_MID = 1;

                var li = new List<byte>();
                // The mask keeps the low eight bits of the sign-extended value, which stores it as
                // two's complement: -20 becomes 0xEC (236), while 20 stays 0x14.
                var tempData = (byte)(quasiParam & 0x000000FF);
                li.Add(tempData);
                li.Add(optionType);

                Data = li.ToArray();
                Data_Len = (UInt16)Data.Length;

            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0101_01(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            // Unlisted status codes throw KeyNotFoundException.
            return DIC_RESPONSE_CODE[Data[0]];
        }

    }
}

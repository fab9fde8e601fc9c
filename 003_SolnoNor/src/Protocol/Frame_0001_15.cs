/*
 * Builds a one- or three-byte payload from text "a" or "a|f,b" with group "0001" and MID 21, then
 * maps the reply's status byte through DIC_RESPONSE_CODE.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 0x00,0x15，设置读写器数据库模式参数
    /// </summary>
    public class Frame_0001_15 : BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {0x00,"0|Success"},
            {0x01,"1|其他错误"}
        };

        public Frame_0001_15()
        {

        }
        /// <summary>
        /// 设置读写器数据库模式参数
        /// </summary>
        /// <param name="param">0|1</param>
        public Frame_0001_15(string param)
        {
            try
            {
		        CW = new ControlWord();            
                CW.CW_8_11 = "0001";
                CW.CW_MID = 21;

                var li=new List<byte>();
                var tempParam = param.Split('|');
                // The first piece is always required and must be a decimal byte.
                li.Add(Byte.Parse(tempParam[0]));
                // Extra bytes are added only when a second piece exists and its first field is
                // "1". So "0|1,5" gives 00 01 05, while "0|0,5" or "0" give just 00. A "1" with
                // nothing after the comma throws IndexOutOfRangeException, rewrapped with the
                // class name.
                if (tempParam.Length == 2)
                {
                    var tempFomatParam = tempParam[1].Split(',');
                    if (tempFomatParam[0].Equals("1"))
                    {
                        li.Add(0x01);
                        li.Add(Byte.Parse(tempFomatParam[1]));
                    }
                }
                Data = li.ToArray();
                Data_Len = (UInt16)Data.Length;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0001_15(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            return DIC_RESPONSE_CODE[Data[0]];
        }

    }
}

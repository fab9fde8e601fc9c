/*
 * Sends one decimal byte with group "0001" and MID 12, then renders the reply as four
 * '|'-separated fields read from variable offsets in its payload.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 0x00,0x0C读卡器内部支持USB或RS232输出
    /// </summary>
    public class Frame_0001_0C : BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {0x00,"0|Success"},
            {0x01,"1|读写器硬件不支持接口"},
            {0x02,"2|优先级设置错误"},
            {0x03,"3|读写器参数保存失败"}
        };

        public Frame_0001_0C()
        {

        }

        /// <summary>
        /// 0x00,0x0C读卡器内部支持USB或RS232输出
        /// </summary>
        /// <param name="param"></param>
        public Frame_0001_0C(string param)
        {
            
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";
                CW.CW_MID = 12;
                var li = new List<byte>();
                li.Add(Byte.Parse(param));
                Data = li.ToArray();
                Data_Len = (UInt16)Data.Length;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0001_0C(),Error！" + ex.Message);
            }
        }

        /// <summary>
        /// Reply layout: byte 0, a big-endian length at bytes 1-2, that many bytes converted by
        /// MyString.ByteToString, then one byte followed by a big-endian number.
        /// </summary>
        public override string GetReturnData()
        {
            var retnString = "";
            retnString = retnString + Data[0] + "|";
            var portBaudLen = GetU16ByBytes(Data, 1);
            byte[] portBaudData = new byte[portBaudLen];
            Array.Copy(Data, 3, portBaudData, 0, portBaudData.Length);
            retnString = retnString + MyHelper.MyString.ByteToString(portBaudData) + "|";

            // The second half starts after the 3 fixed bytes plus the variable block. With a
            // length of 5, c is 8, the byte is Data[8] and the number comes from bytes 9-10.
            var c = 3 + portBaudLen;
            retnString = retnString + Data[c] + "|";
            retnString = retnString + GetU16ByBytes(Data, c + 1);

            return retnString;
        }

    }
}

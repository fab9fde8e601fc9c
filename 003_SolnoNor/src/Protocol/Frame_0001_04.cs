/*
 * Sends three dotted groups as one 12-byte payload with group "0001" and MID 4, then maps the
 * reply's status byte to "code|text" through DIC_RESPONSE_CODE.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 设置读写器IP，0x00,0x04
    /// </summary>
    public class Frame_0001_04 : BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {0x00,"0|Success"},
            {0x01,"1|读写器IP参数错误"}
        };

        public Frame_0001_04()
        {

        }

        /// <summary>
        /// 设置读写器IP，xx.xx.xx.xx|xx.xx.xx.xx|xx.xx.xx.xx
        /// </summary>
        /// <param name="param"></param>
        public Frame_0001_04(string param)
        {
            
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";
                CW.CW_MID = 4;
                var li = new List<byte>();

                // Expects three groups separated by '|', each made of four '.'-separated decimal
                // bytes, appended in order: bytes 0-3 hold the first group, 4-7 the second and
                // 8-11 the third.
                var tempIP = param.Split('|');
                // A group count other than three throws "00", and a group without exactly four
                // parts throws "01". The catch below adds the class name. A part above 255 fails
                // inside Byte.Parse.
                if (tempIP.Length == 3)
                {
                    foreach (var IP in tempIP)
                    {
                        var IPArray = IP.Split('.');
                        if (IPArray.Length == 4)
                        {
                            foreach (var B in IPArray)
                            {
                                li.Add(Byte.Parse(B));
                            }
                        }
                        else
                        {
                            throw new Exception("01");
                        }
                    }
                }
                else
                {
                    throw new Exception("00");
                }

                Data = li.ToArray();
                Data_Len = (UInt16)Data.Length;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0001_04(),Error！" + ex.Message);
            }
        }


        public override string GetReturnData()
        {
            // An unknown status code throws KeyNotFoundException.
            return DIC_RESPONSE_CODE[Data[0]];
        }
    }
}

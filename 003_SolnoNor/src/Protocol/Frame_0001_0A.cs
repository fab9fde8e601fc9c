/*
 * Query frame for group "0001", MID 0x0A, with no data; the reply is shown as byte pairs.
 */
using SolnoNor.MyHelper;
using System;

namespace SolnoNor.Protocol
{
    public class Frame_0001_0A : BaseFrame
    {
        public Frame_0001_0A()
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";   //001-命令识别模块
                CW.CW_MID = 0x0A;
                Data_Len = 0;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0001_0A(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            string ret = "";
            if (Data.Length > 0)
            {
                int i = 0;
                while (i < Data.Length)
                {
                    // Bytes are taken in pairs, so {1,0,2,1} gives "1,0&2,1"; an odd data length
                    // runs past the array and throws.
                    ret += Data[i++] + "," + Data[i++] + "&";
                }
                ret = ret.TrimEnd('&');
            }
            return ret;
        }
    }
}

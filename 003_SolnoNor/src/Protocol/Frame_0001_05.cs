/*
 * Queries with group "0001", MID 5 and no payload, then renders the reply's bytes as dotted groups
 * of four joined by '|'.
 */
using System;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 获取读写器IP，0x00,0x05
    /// </summary>
    public class Frame_0001_05 : BaseFrame
    {
        public Frame_0001_05()
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";
                CW.CW_MID = 5;
                Data_Len = 0;

            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0001_05(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            var retnString = "";
            int i = 0;
            foreach (var b in Data)
            {
                if (i % 4 == 0 && i!=0)
                {
                    retnString=retnString.TrimEnd('.')+"|";
                }
                retnString += b +".";
                i++;
            }
            retnString = retnString.TrimEnd('.');
            return retnString;
        }
    }
}

/*
 * Queries with group "0001", MID 15 and no payload. The reply is rendered by the base
 * GetReturnData, which returns "" if MyString.ByteToString throws.
 */
using System;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 0x00,0x0F,硬件版本
    /// </summary>
    public class Frame_0001_0F : BaseFrame
    {
        public Frame_0001_0F()
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";
                CW.CW_MID = 15;
                Data_Len = 0;

            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0001_0F(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            return base.GetReturnData();
        }
    }
}

/*
 * Sends an empty-payload query with group "0001" and MID 3. The reply is rendered as the decimal
 * value of its first payload byte, so an empty reply payload throws.
 */
using System;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 获取读写器参数_Frame，01,03
    /// </summary>
    public class Frame_0001_03 : BaseFrame
    {
        public Frame_0001_03()
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";
                CW.CW_MID = 3;
                Data_Len = 0;

            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0001_03(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            return Data[0].ToString();
        }
    }
}

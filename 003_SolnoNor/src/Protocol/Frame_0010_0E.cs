/*
 * Builds the parameterless request with control word 0010/0x0E and renders its reply as the first
 * byte and a 16-bit value joined by '|'.
 */
using System;

namespace SolnoNor.Protocol
{
    public class Frame_0010_0E : BaseFrame
    {
        /*
         * 格式：无参数
         */
        public Frame_0010_0E()
            : base()
		{
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 0x0E;
                this.Data_Len = 0;
            }
            catch (Exception e)
            {
                throw new Exception("Frame_0010_0E(),Error！" + e.Message);
            }
		}
		/*
         * 格式：02 03 1|2
         */
        public override string GetReturnData()
        {
            string result = "";
            // GetU16ByBytes reads the value from bytes 1 and 2, so the reply needs at least three
            // bytes. For example, a first byte of 1 and a value of 5 give "1|5".
            ushort removeTagRounds = GetU16ByBytes(Data, 1);
            result += Data[0] + "|" + removeTagRounds;
            return result;
		}
    }
}

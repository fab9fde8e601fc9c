/*
 * Builds the parameterless request with control word 0010/0x0C and renders the first four reply
 * bytes as decimal numbers joined by '|'.
 */
using System;

namespace SolnoNor.Protocol
{
    public class Frame_0010_0C : BaseFrame
    {
        /*
         * 格式：无参数
         */
        public Frame_0010_0C()
            : base()
		{
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 0x0C;
                this.Data_Len = 0;
            }
            catch (Exception e)
            {
                throw new Exception("Frame_0010_0C(),Error！" + e.Message);
            }
		}
        public override string GetReturnData()
        {
            string result = "";
            // Needs at least four reply bytes. Bytes 1,0,3,5 give "1|0|3|5", and any bytes after
            // the fourth are ignored.
            result += Data[0]+"|"+Data[1]+"|"+Data[2]+"|"+Data[3];
            return result;
		}
    }
}

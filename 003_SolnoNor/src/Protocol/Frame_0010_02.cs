/*
 * Builds the parameterless request with control word 0010/0x02 and turns the reply's byte pairs
 * into "antenna,transmit power" entries joined by '&'.
 */
using System;

using SolnoNor;

namespace SolnoNor.Protocol
{
    public class Frame_0010_02 : BaseFrame
    {
        /*
         * 格式：无参数
         */
        public Frame_0010_02()
            : base()
		{
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 0x02;
                this.Data_Len = 0;
            }
            catch (Exception e)
            {
                throw new Exception("Frame_0010_02(),Error！" + e.Message);
            }
		}
		/*
         * 格式：02 02 1,发射功率&2,发射功率&4,发射功率&8,发射功率
         */
        public override string GetReturnData()
        {
            string result = "";
            // Each entry is read as two bytes. An odd-length reply throws IndexOutOfRangeException
            // on the last Data[i+1]. Reply bytes 1,20,2,25 give "1,20&2,25".
            for(int i=0;i<Data.Length;i+=2)
            {
                result += Data[i]+","+Data[i+1]+"&";
            }
            // Removes the '&' left after the final pair. An empty reply yields an empty string.
            result = result.TrimEnd('&');
            return result;
		}
    }
}

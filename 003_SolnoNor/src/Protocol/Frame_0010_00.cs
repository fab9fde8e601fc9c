/*
 * Builds the parameterless request with control word 0010/0x00 and decodes the reply into three
 * single bytes followed by two counted lists, all as decimal numbers. The result has the form
 * "a|b|c|list1|list2", with list items separated by commas.
 */
using System;

namespace SolnoNor.Protocol
{
    public class Frame_0010_00 : BaseFrame
    {
        /*
         * 格式：无参数
         */
        public Frame_0010_00()
            : base()
		{
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 0x00;
                this.Data_Len = 0;
            }
            catch (Exception e)
            {
                throw new Exception("Frame_0010_00(),Error！" + e.Message);
            }
		}
		/*
         * 格式：02 17 01|01|02|2000|0010,0001,0002,0003,0400,0401,0402,0403,0404,0405,0406,0407,0408,0409,040A,040B,040C,040D,040E,040F,0411,0412,0413,0414,0500,0501,0502,0503|1000|8000,0007,8100,0008,8200,0009,8300,000A,8400,000B,8500,000C,8600,000D,8700,000E,8800,000F,8900,0010,8A00,0011,8B00,0012,8C00,0013,8D00,0014,8E00,0015,8F00,0016,9000,0017,9100,0018,9200,0019,9300,001A,9400,001B,9500,001C,9600,001D,9700,001E,9800,001F,9900,0020,9A00,0021,8C03,0401
         * 
         */
        public override string GetReturnData()
        {
            string result = "";
            int i = 0;
            // The first three bytes are copied one at a time, and i tracks the read position
            // through the rest of the reply.
            result += Data[i++] + "|";
            result += Data[i++] + "|";
            result += Data[i++] + "|";

            // A two-byte count from GetU16ByBytes tells how many entries follow. Each entry is a
            // single byte, not a 16-bit value.
            ushort availPowerLen = GetU16ByBytes(Data, i);
            i += 2;
            for (int j = 0; j < availPowerLen; j++)
            {
                result += Data[i++] + ",";
            }
            // Drops the comma after the last entry. A count of 0 leaves an empty list between the
            // separators.
            result = result.TrimEnd(',');
            result += "|";

            // The second list starts right after the first. For example, reply bytes 1,2,3, then
            // count 2 with 10,20, then count 1 with 7, give "1|2|3|10,20|7".
            ushort availFrequencyLen = GetU16ByBytes(Data, i);
            i += 2;
            for (int j = 0; j < availFrequencyLen; j++)
            {
                result += Data[i++] + ",";
            }
            result = result.TrimEnd(',');
            return result;
		}
    }
}

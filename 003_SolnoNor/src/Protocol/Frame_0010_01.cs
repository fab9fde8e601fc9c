/*
 * Builds the request frame with control word 0010/0x01 from '&'-separated "port,power" pairs. The
 * reply status is mapped to "code|message" strings for success, unsupported port, unsupported
 * power or save failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    public class Frame_0010_01:BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {(byte)0     , "0|Success"},//Success
	        {(byte)0x01  , "1|端口参数读写器硬件不支持"},//端口参数读写器硬件不支持
            {(byte)0x02  , "2|功率参数读写器硬件不支持"},//功率参数读写器硬件不支持
	        {(byte)0x03  , "3|保存失败"},//保存失败
        };
        public Frame_0010_01()
        {
            
		}
        /*
         * 格式：01,10&02,20&04,30&08,30
         */
        public Frame_0010_01(string param)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 0x01;

                List<byte> DataVar = new List<byte>();

                // Each pair becomes two consecutive bytes. "01,10&02,20" gives data 1,10,2,20, so
                // Data_Len is twice the number of pairs.
                string[] Params = param.Split('&');
                foreach (string item in Params)
                {
                    string[] SubParams = item.Split(',');
                    // byte.Parse reads decimal, so "10" becomes 10. A value above 255 or a pair
                    // without a comma throws and is wrapped below, and any text after a second
                    // comma is ignored.
                    DataVar.Add(byte.Parse(SubParams[0]));
                    DataVar.Add(byte.Parse(SubParams[1]));
                }
                this.Data = DataVar.ToArray();
                this.Data_Len = (ushort)this.Data.Length;
            }
            catch (Exception e)
            {
                throw new Exception("Frame_0010_01(),Error！" + e.Message);
            }
		}
        /*
         * 格式：02 02 DD
         */
        public override string GetReturnData()
        {
            // Data[0] must be 0 to 3, or the lookup throws.
            return DIC_RESPONSE_CODE[Data[0]];
        }
    }
}

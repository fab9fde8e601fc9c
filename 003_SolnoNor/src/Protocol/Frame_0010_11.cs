/*
 * Builds the request frame with control word 0010/0x11 from a '|'-separated string and maps the
 * one-byte reply to "code|message" for tag write errors. The fixed part is two decimal bytes, a
 * 16-bit value from GetReverseU16(string), and a data block from MyString.StringToByte prefixed by
 * its two-byte length. A fifth field adds optional entries from GetOptionalParam.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SolnoNor.MyHelper;

namespace SolnoNor.Protocol
{
    public class Frame_0010_11: BaseFrame
    {

        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {(byte)0     , "0|Success"},//Success
	        {(byte)0x01  , "1|天线端口参数错误"},//天线端口参数错误
            {(byte)0x02  , "2|选择参数错误"},//选择参数错误
	        {(byte)0x03  , "3|写入参数错误"},//写入参数错误
	        {(byte)0x04  , "4|CRC校验错误"},//CRC校验错误
            {(byte)0x05  , "5|功率不足"},//功率不足
            {(byte)0x06  , "6|数据区溢出"},//数据区溢出
            {(byte)0x07  , "7|数据区被锁定"},//数据区被锁定
            {(byte)0x08  , "8|访问密码错误"},//访问密码错误
            {(byte)0x09  , "9|其他标签错误"},//其他标签错误
            {(byte)0x0A  , "10|标签丢失"},//标签丢失
	        {(byte)0x0B  , "11|读写器发送指令错误"}//读写器发送指令错误
        };
        public Frame_0010_11()
		{

		}
        /*
         * 格式：0|1|3039|3034|0928|1234|02000800000001FF00|10&11&12&13
         */
        public Frame_0010_11(string Param)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 0x11;

                List<byte> DataVar = new List<byte>();
                string[] Params = Param.Split('|');
                // Fewer than four fields give an empty data area. The fifth field is read only
                // when there are exactly five fields.
                if (Params.Length >= 4)
                {
                    DataVar.Add(byte.Parse(Params[0]));
                    DataVar.Add(byte.Parse(Params[1]));
                    DataVar.AddRange(GetReverseU16(Params[2]));
                    // The block's byte count is written before the block itself. If StringToByte
                    // yields 2 bytes, the data gets a two-byte length of 2 followed by those 2
                    // bytes.
                    byte[] eData = MyString.StringToByte(Params[3]);
                    DataVar.AddRange(GetReverseU16((ushort)eData.Length));
                    DataVar.AddRange(eData);
                }
                if (Params.Length == 5)
                {
                    Dictionary<byte, byte[]> optionalParams = GetOptionalParam(Params[4]);
                    foreach (KeyValuePair<byte,byte[]> kv in optionalParams)
                    {
                        switch (kv.Key)
                        {
                            // Optional type 0x01 gets its own two-byte length before the value.
                            case 0x01:
                                DataVar.Add((byte)0x01);
                                DataVar.AddRange(GetReverseU16((ushort)kv.Value.Length));
                                DataVar.AddRange(kv.Value);
                                break;
                            // Types 0x02 and 0x03 are written as the type byte plus the raw value
                            // with no length. Unknown types are dropped.
                            case 0x02:
                                DataVar.Add((byte)0x02);
                                DataVar.AddRange(kv.Value);
                                break;
                            case 0x03:
                                DataVar.Add((byte)0x03);
                                DataVar.AddRange(kv.Value);
                                break;
                        }
                    }
                }
                this.Data = DataVar.ToArray();
                this.Data_Len = (ushort)this.Data.Length;
            }
            catch (Exception e)
            {
                throw new Exception("Frame_0010_11(),Error！" + e.Message);
            }
        }
        /*
         * 格式：02 02 DD
         */
        public override string GetReturnData()
        {
            // Status codes above 0x0B throw KeyNotFoundException.
            return DIC_RESPONSE_CODE[Data[0]];
        }
    }
}

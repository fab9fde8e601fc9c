/*
 * Builds the request frame with control word 0010/0x12 and maps the one-byte reply to a
 * "code|message" result for tag lock errors such as a wrong access password, a locked data area or
 * a lost tag. The data area is three decimal bytes taken from the first three '|' fields. When a
 * fourth field is present, optional fields from GetOptionalParam follow.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    public class Frame_0010_12: BaseFrame
    {
        /// <summary>
        /// 电子标签返回值
        /// </summary>
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {(byte)0     , "0|Success"},//Success
	        {(byte)0x01  , "1|天线端口参数错误"},//天线端口参数错误
            {(byte)0x02  , "2|选择参数错误"},//选择参数错误
	        {(byte)0x03  , "3|锁操作参数错误"},//锁操作参数错误
	        {(byte)0x04  , "4|CRC校验错误"},//CRC校验错误
            {(byte)0x05  , "5|功率不足"},//功率不足
            {(byte)0x06  , "6|数据区溢出"},//数据区溢出
            {(byte)0x07  , "7|数据区被锁定"},//数据区被锁定
            {(byte)0x08  , "8|访问密码错误"},//访问密码错误
            {(byte)0x09  , "9|其他标签错误"},//其他标签错误
            {(byte)0x0A  , "10|标签丢失"},//标签丢失
	        {(byte)0x0B  , "11|读写器发送指令错误"}//读写器发送指令错误
        };
        /// <summary>
        /// 构造函数
        /// </summary>
        public Frame_0010_12()
            : base()
        {
            
        }
        /*
         * 格式：0|010210|0080080700027894000000301FEEFF|1|0800080057012345
         */
        public Frame_0010_12(string Param)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 0x12;

                List<byte> DataVar = new List<byte>();
                string[] Params = Param.Split('|');
                // Fewer than three fields leave the data area empty. byte.Parse rejects anything
                // outside 0 to 255, and the catch below wraps that error.
                if (Params.Length >= 3)
                {
                    DataVar.Add(byte.Parse(Params[0]));
                    DataVar.Add(byte.Parse(Params[1]));
                    DataVar.Add(byte.Parse(Params[2]));
                }
                // Optional fields are taken only when there are exactly four fields.
                if (Params.Length == 4)
                {
                    Dictionary<byte, byte[]> optionalParams = GetOptionalParam(Params[3]);
                    foreach (KeyValuePair<byte, byte[]> kv in optionalParams)
                    {
                        switch (kv.Key)
                        {
                            // Type 0x01 is written with a two-byte length from GetReverseU16
                            // placed before its value.
                            case 0x01:
                                DataVar.Add((byte)0x01);
                                DataVar.AddRange(GetReverseU16((ushort)kv.Value.Length));
                                DataVar.AddRange(kv.Value);
                                break;
                            // Type 0x02 is written as its type byte followed directly by the
                            // value, with no length prefix. Other types are dropped.
                            case 0x02:
                                DataVar.Add((byte)0x02);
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
                throw new Exception("Frame_0010_12(),Error！" + e.Message);
            }
        }
        /*
         * 格式：02 02 DD
         */
        public override string GetReturnData()
        {
            // A status byte above 0x0B, or an empty reply, throws instead of returning a string.
            return DIC_RESPONSE_CODE[Data[0]];
        }
    }
}

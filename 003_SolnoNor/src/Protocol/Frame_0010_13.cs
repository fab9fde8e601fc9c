/*
 * Builds the request frame with control word 0010/0x13 from a '|'-separated parameter string, and
 * maps the reader's one-byte reply to a "code|message" string. The data area is one decimal byte,
 * then the bytes MyString.StringToByte produces from the second field, then optional fields from
 * GetOptionalParam. The reply table covers success and tag errors such as a wrong kill password, a
 * lost tag or insufficient power.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SolnoNor.MyHelper;

namespace SolnoNor.Protocol
{
    public class Frame_0010_13: BaseFrame
    {
        /// <summary>
        /// Keys are the reply status byte. Values have the form "decimal code|text", so callers can
        /// split off the number.
        /// </summary>
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {(byte)0     , "0|Success"},//Success
	        {(byte)0x01  , "1|天线端口参数错误"},//天线端口参数错误
            {(byte)0x02  , "2|选择参数错误"},//选择参数错误
	        {(byte)0x03  , "3|CRC校验错误"},//CRC校验错误
            {(byte)0x04  , "4|功率不足"},//功率不足
            {(byte)0x05  , "5|灭活密码错误"},//灭活密码错误
            {(byte)0x06  , "6|其他标签错误"},//其他标签错误
            {(byte)0x07  , "7|标签丢失"},//标签丢失
	        {(byte)0x08  , "8|读写器发送指令错误"}//读写器发送指令错误
        };

        public Frame_0010_13()
		{

		}
        /*
         * 格式：01 02 DD 023412DF9E8282008000E2806894000000301F1FEE | 1 | 03 0003 010203 04 000A 80080700027894000000301FEE
         */
        public Frame_0010_13(string Param)
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 0x13;

                List<byte> DataVar = new List<byte>();
                string[] Params = Param.Split('|');
                // With fewer than two fields nothing is added, and the frame carries an empty data
                // area.
                if (Params.Length >= 2)
                {
                    DataVar.Add(byte.Parse(Params[0]));
                    DataVar.AddRange(MyString.StringToByte(Params[1]));
                }
                // Optional fields are read only when there are exactly three fields. With four or
                // more fields, all optional ones are ignored.
                if (Params.Length == 3)
                {
                    Dictionary<byte, byte[]> optionalParams = GetOptionalParam(Params[2]);
                    foreach (KeyValuePair<byte, byte[]> kv in optionalParams)
                    {
                        switch (kv.Key)
                        {
                            // Type 0x01 is written as the type byte, then a two-byte length from
                            // GetReverseU16, then the value. For example, a 3-byte value gives 01,
                            // two length bytes, then the 3 bytes.
                            case 0x01:
                                DataVar.Add((byte)0x01);
                                DataVar.AddRange(GetReverseU16((ushort)kv.Value.Length));
                                DataVar.AddRange(kv.Value);
                                break;
                            // Type 0x02 adds nothing to the data area, and any other type is
                            // dropped as well.
                            case 0x02:
                                break;
                        }
                    }
                }
                this.Data = DataVar.ToArray();
                this.Data_Len = (ushort)this.Data.Length;
            }
            catch (Exception e)
            {
                // Parse failures, such as non-numeric text or a value above 255, are rethrown with
                // the class name as a prefix.
                throw new Exception("Frame_0010_13(),Error！" + e.Message);
            }
        }

        /*
         * 格式：02 02 DD
         */
        public override string GetReturnData()
        {
            // Data[0] is the status byte. A code missing from the table throws
            // KeyNotFoundException.
            return DIC_RESPONSE_CODE[Data[0]];
        }
    }
}

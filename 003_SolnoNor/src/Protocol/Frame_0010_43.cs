/*
 * Builds the lock-status query (group "0010", id 0x43) from "decimal|hex|decimal". It reports
 * either the lock state or a failure text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 查询6B标签内存锁定状态
    /// </summary>
    public class Frame_0010_43 : BaseFrame
    {
        public static Dictionary<byte, string> DIC_RESPONSE_CODE = new Dictionary<byte, string>()
        {
            {0x00,   "0|Success" },
            {0x01,   "1|其他错误" }
        };

        /// <summary>
        /// Maps the state byte of a successful reply. Only 0x00 and 0x01 are known, and any other
        /// value throws KeyNotFoundException.
        /// </summary>
        private static Dictionary<byte, string> DIC_LOCK = new Dictionary<byte, string>()
        {
            { 0x00,    "未锁定"},
            { 0x01,    "已锁定"}
        };

        public Frame_0010_43()  { }
        public Frame_0010_43(string param)
        {// IDD, AntID
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0010";
                CW.CW_MID = 0x43;

                List<byte> byData = new List<byte>();

                string[] strParam = param.Split('|');

                byData.Add(byte.Parse(strParam[0]));
                byData.AddRange(MyHelper.MyString.StringToByte(strParam[1]));
                byData.Add(byte.Parse(strParam[2]));

                Data = byData.ToArray();
                Data_Len = (ushort)Data.Length;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0010_43(),Error！" + ex.Message);
            };
        }
        public override string GetReturnData()
        {
            // On success the state sits at index 2, so the reply needs three bytes. For example,
            // {0x00, x, 0x01} gives the success text with 已锁定.
            if (Data[0] == 0x00)
            {
                return "0|查询成功。查询结果：" + DIC_LOCK[Data[2]];
            }
            else
            {
                return DIC_RESPONSE_CODE[Data[0]];
            }
        }
    }
}

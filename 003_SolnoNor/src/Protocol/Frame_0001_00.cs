/*
 * Query frame for group "0001", MID 0, sent with no data.
 */
using SolnoNor.Models;
using System;
using System.Text;

namespace SolnoNor.Protocol
{
    public class Frame_0001_00 : BaseFrame
    {
        public Frame_0001_00()
        {
            try
            {
                CW = new ControlWord();
                CW.CW_8_11 = "0001";   //001-Command-discern-module
                CW.CW_MID = 0;
                Data_Len = 0;
            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0001_00(),Error！" + ex.Message);
            }
        }

        public override string GetReturnData()
        {
            string strResult = "";

            // The reply is read as a 16-bit value, two single bytes, a 16-bit text length at
            // offset 4, that many ASCII characters from offset 6, and a 32-bit value after them.
            // These are formatted as "V a.b.c|text|code".
            strResult += "V " + GetU16ByBytes(Data, 0) + '.' + Data[2] + '.' + Data[3];

            int i = 4;
            ushort strLen = GetU16ByBytes(Data, i);
            i += 2;
            byte[] strData = new byte[strLen];

            Array.Copy(Data, i, strData, 0, strData.Length);
            strResult += "|" + Encoding.ASCII.GetString(strData);

            i += strData.Length;
            uint code = GetU32ByBytes(Data, i);
            strResult += "|" + code;

            return strResult;
        }
    }
}

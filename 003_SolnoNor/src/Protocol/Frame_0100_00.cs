/*
 * Writes a block of bytes at a 32-bit index with group "0100" and MID 0, then renders the reply as
 * a length and a status byte.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoNor.Protocol
{
    /// <summary>
    /// 写EPCC1G2标签数据存储区Frame,0x01,0x00
    /// </summary>
    public class Frame_0100_00 : BaseFrame
    {
        public Frame_0100_00()
        {
        }

        /// <summary>
        /// 更新用户数据存储区
        /// </summary>
        /// <param name="dataIndex"></param>
        /// <param name="data"></param>
        public Frame_0100_00(UInt32 dataIndex, byte[] data)
        {
            try
            {
                // The payload is the index as four big-endian bytes, the block length as two, then
                // the block itself, capped at 1000 bytes. For example, 3 bytes at index 16 give 00
                // 00 00 10 00 03 plus the block, with Data_Len 9. A larger or null block throws,
                // rewrapped with the class name.
                if (data.Length > 1000)
                {
                    throw new Exception("Overflow！");
                }

                CW = new ControlWord();
                CW.CW_8_11 = "0100";
                CW.CW_MID = 0;

                var li = new List<byte>();
                li.AddRange(GetReverseU32(dataIndex));
                li.AddRange(GetReverseU16((UInt16)data.Length));
                li.AddRange(data);

                Data = li.ToArray();
                Data_Len = (UInt16)Data.Length;

            }
            catch (Exception ex)
            {
                throw new Exception("Frame_0100_00(),Error！" + ex.Message);
            }
        }


        /// <summary>
        /// 返回写入的数据长度
        /// </summary>
        /// <returns></returns>
        public override string GetReturnData()
        {
            var retnString="";
            try
            {
                // Reads a big-endian number from bytes 0-1 and the status from byte 4; bytes 2-3
                // are not used. A reply shorter than five bytes yields "".
                var int16Len = GetU16ByBytes(Data, 0);
                retnString = int16Len + "|" + Data[4];
            }
            catch { }
            return retnString;
        }

    }
}

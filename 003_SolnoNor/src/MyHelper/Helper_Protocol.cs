/*
 * Static helpers for framed protocol bytes: a CRC-16 over the first len bytes, an element-wise
 * byte-array comparison and a big-endian unsigned 16-bit read.
 */
using System;

namespace SolnoNor.MyHelper
{
    /// <summary>
    /// 协议帮助：CRC16 (多项式 0x8005，初值 0，高字节在前)，字节比较，网络字节序 U16
    /// </summary>
    public class Helper_Protocol
    {
        public static byte[] CRC16_8005(byte[] data, int len)
        {
            ushort crc = 0;
            for (int i = 0; i < len; i++)
            {
                // Each byte enters the top of the register, most significant bit first; no final
                // XOR is applied, so len 0 gives bytes 00 00.
                crc ^= (ushort)(data[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x8005) : (ushort)(crc << 1);
            }
            return new byte[] { (byte)(crc >> 8), (byte)crc };
        }

        public static bool EqualsByteArray(byte[] a, byte[] b)
        {
            // Null on either side, or differing lengths, count as unequal.
            if (a == null || b == null || a.Length != b.Length) return false;
            for (int i = 0; i < a.Length; i++)
                if (a[i] != b[i]) return false;
            return true;
        }

        public static ushort ReverseBytesToU16(byte[] data, int startIndex)
        {
            return (ushort)((data[startIndex] << 8) | data[startIndex + 1]);
        }
    }
}

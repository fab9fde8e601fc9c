/*
 * Static helpers that convert between byte arrays and uppercase hex strings, build fixed-width BCD
 * fields and pad strings with NUL characters to a byte width.
 */
using System;
using System.Text;

namespace SolnoNor.MyHelper
{
    public class MyString
    {
        public MyString() { }
        /// <summary>
        /// 根据总长度，往右填充空格
        /// </summary>
        /// <param name="len"></param>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string PadRightSpace(int len, string str = "")
        {
            // Padding uses '\0' characters, and len is compared with str's byte count in
            // Encoding.Default. For example, len 8 with "abc" adds 4 NULs in the loop plus one at
            // the end, 8 characters in total. When str already fills len, one NUL is still
            // appended.
            string ret = str;
            len--;
            int strLen = 0;
            if (!string.IsNullOrEmpty(str))
            {
                strLen = Encoding.Default.GetBytes(str).Length;
            }
            for (int i = 0; i < len - strLen; i++)
            {
                ret += '\0';
            }
            ret += '\0';

            return ret;
        }

        /// <summary>
        /// 字节转换成Hex字符串
        /// </summary>
        /// <param name="vArrData"></param>
        /// <returns></returns>
        public static string ByteToString(byte[] vArrData)
        {
            string str = "";
            for (int i = 0; i < vArrData.Length; i++)
            {
                // Two uppercase hex digits per byte with no separator: {0x0A, 0xFF} gives "0AFF".
                str += string.Format("{0:X2}", vArrData[i]);
            }
            return str;
        }

        public static string ByteToString(byte vData)
        {
            string str = "";

            str += string.Format("{0:X2}", vData);

            return str;
        }

        /// <summary>
        /// Hex字符串转换成字节
        /// </summary>
        /// <param name="hexString"></param>
        /// <returns></returns>
        public static byte[] StringToByte(string hexString)
        {
            // Spaces are removed and an odd length gets a leading 0, so "ABC" becomes {0x0A,
            // 0xBC}; a non-hex character makes Convert.ToByte throw.
            hexString = hexString.Replace(" ", "");
            if ((hexString.Length % 2) != 0)
                hexString = "0" + hexString;
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes;
        }

        /// <summary>
        /// 根据数量标识位生成BCD码
        /// </summary>
        /// <param name="N"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static byte[] GetBCD(string N, int length)
        {
            // Each pair of digits is parsed as hex, so decimal digits become BCD nibbles. "123"
            // with length 2 is padded to "0123", giving {0x01, 0x23}; "123456" is cut to its first
            // four digits, giving {0x12, 0x34}.
            byte[] ret = new byte[length];
            int NLen = N.Length;
            string now = N;
            if (NLen < (length * 2))
            {
                for (int i = 0; i < (length * 2 - NLen); i++)
                {
                    now = "0" + now;
                }
            }
            else
            {
                // 大于资源区长度的简化处理
                now = N.Substring(0, length * 2);
            }
            for (int i = 0; i < length; i++)
            {
                ret[i] = Convert.ToByte(now.Substring(2 * i, 2), 16);
            }
            return ret;
        }
    }
}

/*
 * Builds and verifies a four-byte tag signature made of two date bytes from
 * CommonTools.GetDateAsBytes, the tag type byte, and a one-byte checksum. The checksum is folded
 * with CommonTools.XOR, starting from zero, over the date bytes, the tag type and the bytes of the
 * hex EPC. GetSign produces the signature from a given date. CheckSign reads the date back from
 * the first two bytes as a day count from 2006-01-01, recomputes the signature for that date and
 * compares all four bytes. ClearSign blanks the date part in place.
 */
using System;
using System.Collections.Generic;

namespace RFIDTools
{
    public class TagSign
    {
        /// <summary>
        /// •µ““Ø¥±º°½—p“ŒÊ‹ÆŽÒIC¶¬
        /// </summary>
        public static byte[] GetSign(DateTime oprDate, string HEXEPC, byte tagType)
        {
            // The checksum input runs in this order: date bytes, tag type, then EPC bytes.
            List<byte> eventByte = new List<byte>();
            eventByte.AddRange(CommonTools.GetDateAsBytes(oprDate));
            eventByte.Add(tagType);
            eventByte.AddRange(CommonTools.HexStringToByteArray(HEXEPC));

            byte chkSum = 0x00;
            eventByte.ForEach(x => {
                chkSum = CommonTools.XOR(chkSum, x);
            });
            // The tag type and the checksum are copied after the date, so positions 2 and 3 hold
            // them whatever the date copy wrote there.
            byte[] signResult = new byte[4];

            CommonTools.GetDateAsBytes(oprDate).CopyTo(signResult, 0);
            new byte[] { tagType }.CopyTo(signResult, 2);
            new byte[] { chkSum }.CopyTo(signResult, 3);

            return signResult;
        }

        /// <summary>
        /// ðŒ‚Ì‹¸EPC‚¾‚¯‚É•‘µ‚³‚ê‚½“ŒÊ‹ÆŽÒIC‚Ì“Ç
        /// (‘S•”“úŒÝ˜Q—p“ŒÊ‹ÆŽÒIC)
        /// </summary>
        public static bool CheckSign(byte[] Sign, string HEXEPC, byte tagType)
        {
            // A null array, or any length other than four bytes, fails without throwing.
            if (Sign == null || Sign.Length != 4)
            {
                return false;
            }
            string strSign = CommonTools.ByteArrayToHexString(Sign);
            byte[] YMD4 = new byte[] { Sign[0], Sign[1] };
            // The first two bytes are parsed as one base-16 number of days, so hex text '0100'
            // gives 256 days, which is 2006-09-14.
            int YMD = Convert.ToInt32(CommonTools.ByteArrayToHexString(YMD4), 16);
            DateTime signDateTime = (new DateTime(2006, 01, 01).AddDays(YMD));
            // Because the signature is recomputed from the decoded date, a different tag type, a
            // different EPC or an altered checksum byte each make the comparison fail.
            List<byte> eventByte = new List<byte>();
            eventByte.AddRange(CommonTools.GetDateAsBytes(signDateTime));
            eventByte.Add(tagType);
            eventByte.AddRange(CommonTools.HexStringToByteArray(HEXEPC));

            byte chkSum = 0x00;
            eventByte.ForEach(x =>
            {
                chkSum = CommonTools.XOR(chkSum, x);
            });
            byte[] signResult = new byte[4];

            CommonTools.GetDateAsBytes(signDateTime).CopyTo(signResult, 0);
            new byte[] { tagType }.CopyTo(signResult, 2);
            new byte[] { chkSum }.CopyTo(signResult, 3);

            // Compares byte by byte and returns false at the first mismatch.
            for (int i = 0; i < signResult.Length; i++)
            {
                if (signResult[i] != Sign[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// ðŒ‚Ì‹¸EPC‚¾‚¯‚É•‘µ‚³‚ê‚½“ŒÊ‹ÆŽÒIC‚Ì“Ç
        /// (‘S•”“úŒÝ˜Q—p“ŒÊ‹ÆŽÒIC)
        /// </summary>
        public static bool CheckSign(byte[] Sign, string HEXEPC, byte tagType, out DateTime signDateTime)
        {
            // Set before validation, so the out value is 2006-01-01 when Sign is rejected. Once
            // the date is decoded, the out value keeps it even if the comparison below fails.
            signDateTime = new DateTime(2006, 01, 01);
            if (Sign == null || Sign.Length != 4)
            {
                return false;
            }
            string strSign = CommonTools.ByteArrayToHexString(Sign);
            byte[] YMD4 = new byte[] { Sign[0], Sign[1] };
            int YMD = Convert.ToInt32(CommonTools.ByteArrayToHexString(YMD4), 16);
            signDateTime = (new DateTime(2006, 01, 01).AddDays(YMD));
            List<byte> eventByte = new List<byte>();
            eventByte.AddRange(CommonTools.GetDateAsBytes(signDateTime));
            eventByte.Add(tagType);
            eventByte.AddRange(CommonTools.HexStringToByteArray(HEXEPC));

            byte chkSum = 0x00;
            eventByte.ForEach(x =>
            {
                chkSum = CommonTools.XOR(chkSum, x);
            });
            byte[] signResult = new byte[4];

            CommonTools.GetDateAsBytes(signDateTime).CopyTo(signResult, 0);
            new byte[] { tagType }.CopyTo(signResult, 2);
            new byte[] { chkSum }.CopyTo(signResult, 3);

            for (int i = 0; i < signResult.Length; i++)
            {
                if (signResult[i] != Sign[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// ‹sEPC‚¾‚¯‚É•‘µ‚³‚ê‚½“ŒÊ‹ÆŽÒIC‚ÌÁ‹Ž
        /// (‘S•”“úŒÝ˜Q—p“ŒÊ‹ÆŽÒIC)
        /// </summary>
        public static bool ClearSign(ref byte[] Sign)
        {
            // Zeroes only the two date bytes in the caller's array and keeps the tag type and
            // checksum. A null array or wrong length returns false and changes nothing.
            if (Sign == null || Sign.Length != 4)
            {
                return false;
            }
            Sign[0] = 0x00;
            Sign[1] = 0x00;
            return true;
        }
    }
}

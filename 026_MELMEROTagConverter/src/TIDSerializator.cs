/*
 * Derives a chip serial number from a hex TID string. GetVendor checks the "E2" prefix and looks
 * up hex characters 2–4 to find the vendor. GetSerialBin then builds a 38-bit string: a 3-bit
 * vendor header from VendorsSerialHeaders followed by 35 bits gathered from chosen TID bit
 * positions. For Impinj, the bit arrangement also depends on hex characters 5–6 and on bits 83–84.
 * GetSerialHEX and GetSerialDec render that bit string in hex or in decimal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MELMERO.TagConverter
{
    public static class TIDSerializator
    {
        static Exception wrtidlength = new Exception("Неверная длина TID: TID должен быть не короче 24 HEX-символов (96 бит).");
        static Exception wrtidlengthforvendor = new Exception("Неверная длина TID: TID должен быть не короче 5 HEX-символов для определения производителя.");
        static Exception wrtidhead = new Exception("Неверный заголовок TID: TID должен начинаться последовательностью E2.");
        static Exception novendorid = new Exception("Не определён производитель чипа.");
        static Exception nomonza = new Exception("Не определёна модель чипа Monza.");
        static Exception wrsymb = new Exception("Символ не является HEX.");

        /// <summary>
        /// Keys are the three hex characters after "E2". The lookup is case-sensitive, but every
        /// key is all digits.
        /// </summary>
        public static Dictionary<string, string> VendorsMasks = new Dictionary<string, string>
        {
            { "801","Impinj"},
            { "001","Impinj"},
            { "803","Alien"},
            { "003","Alien"},
            { "806","NXP"},
            { "006","NXP"}
        };

        /// <summary>
        /// 3-bit prefix placed before the 35 serial bits for each vendor.
        /// </summary>
        public static Dictionary<string, string> VendorsSerialHeaders = new Dictionary<string, string>
        {
            { "101","Impinj"},
            { "110","Alien"},
            { "111","NXP"}
        };

        public static string GetSerialHEX(string TID)
        {
            // BinToHex produces lowercase digits, so the result is uppercased. 38 bits pad to 40,
            // giving 10 hex characters.
            return BinToHex(GetSerialBin(TID)).ToUpper();
        }

        public static string GetSerialDec(string TID)
        {
            return BinToInt(GetSerialBin(TID));
        }

        public static string GetSerialBin(string TID)
        {
            // 24 hex characters is 96 bits, enough for every bit index used below (the highest is
            // 95).
            if (TID.Length < 24) throw wrtidlength;
            string res = "";
            switch (GetVendor(TID))
            {
                case "Impinj":
                    res = SerializationImpinj(TID);
                    break;
                case "Alien":
                    res = SerializationAlien(TID);
                    break;
                case "NXP":
                    res = SerializationNXP(TID);
                    break;
                default:
                    throw novendorid;
            }
            return res;
        }

        public static string GetVendor(string TID)
        {
            if (TID.Length < 5) throw wrtidlengthforvendor;
            string res = "";
            // The prefix check ignores case.
            if (TID.Substring(0, 2).Equals("E2", StringComparison.OrdinalIgnoreCase))
            {
                string iid = TID.Substring(2, 3);
                if (VendorsMasks.ContainsKey(iid))
                {
                    VendorsMasks.TryGetValue(iid, out res);
                }
                else throw novendorid;
            }
            else throw wrtidhead;
            return res;
        }

        private static string SerializationAlien(string TID)
        {
            if (TID.Length < 24) throw wrtidlength;

            string bin = HexToBin(TID);
            // Bits 61..95 are the last 35 of the first 96, giving 3 + 35 = 38 bits.
            string tidser = VendorsSerialHeaders.First(z => z.Value == "Alien").Key + bin.Substring(61, 35);
            return tidser;
        }

        private static string SerializationNXP(string TID)
        {
            if (TID.Length < 24) throw wrtidlength;

            string bin = HexToBin(TID);
            string tidser = VendorsSerialHeaders.First(z => z.Value == "NXP").Key + bin.Substring(61, 35);
            return tidser;
        }

        private static string SerializationImpinj(string TID)
        {
            if (TID.Length < 24) throw wrtidlength;

            string tidser = VendorsSerialHeaders.First(z => z.Value == "Impinj").Key;
            // Hex characters 5–6 pick the Impinj layout; 14 and 15 share one. The comparison is
            // case-sensitive, but every case is all digits.
            switch (TID.Substring(5, 2))
            {
                case "16":
                    tidser = tidser + Monza6Serialization(TID);
                    break;
                case "13":
                    tidser = tidser + Monza5Serialization(TID);
                    break;
                case "10":
                    tidser = tidser + Monza4Serialization(TID);
                    break;
                case "14":
                    tidser = tidser + MonzaXSerialization(TID);
                    break;
                case "15":
                    tidser = tidser + MonzaXSerialization(TID);
                    break;
                default:
                    throw nomonza;
            }
            return tidser;
        }

        private static string Monza6Serialization(string TID)
        {
            string tidser = "";
            string bin = HexToBin(TID);
            // 11 + 16 + 11 = 38 bits; dropping the first 3 leaves 35 to follow the 3-bit vendor
            // header.
            tidser = bin.Substring(85, 11) + bin.Substring(64, 16) + bin.Substring(53, 11);
            tidser = tidser.Substring(3, 35);
            return tidser;
        }

        private static string Monza5Serialization(string TID)
        {
            string tidser = "";
            string bin = HexToBin(TID);
            // Bits 83–84 select between the two bit arrangements below.
            string model_number = bin.Substring(83, 2);
            if (model_number == "00")
            {
                // "000" + 8 + 15 + 3 + 1 + 8 = 38 bits. Substring(3, 35) drops exactly the added
                // zeros.
                tidser = "000" + bin.Substring(85, 8) + bin.Substring(65, 15) + bin.Substring(93, 3) + bin.Substring(64, 1) + bin.Substring(56, 8);
                tidser = tidser.Substring(3, 35);
            }
            else
            {
                // 11 + 16 + 2 + 9 = 38 bits; bit 54 is skipped. The first 3 bits are then cut.
                tidser = bin.Substring(85, 11) + bin.Substring(64, 16) + bin.Substring(52, 2) + bin.Substring(55, 9);
                tidser = tidser.Substring(3, 35);
            }
            return tidser;
        }

        private static string Monza4Serialization(string TID)
        {
            string tidser = "";
            string bin = HexToBin(TID);
            string model_number = bin.Substring(83, 2);
            if (model_number == "00")
            {
                // 3 + 8 + 15 + 3 + 1 + 4 + 4 = 38 bits. Bits 58–59 are left out, and the leading
                // zeros are removed by Substring(3, 35).
                tidser = "000" + bin.Substring(85, 8) + bin.Substring(65, 15) + bin.Substring(93, 3) + bin.Substring(64, 1) + bin.Substring(54, 4) + bin.Substring(60, 4);
                tidser = tidser.Substring(3, 35);
            }
            else
            {
                // 11 + 16 + 2 + 1 + 4 + 4 = 38 bits: bit 59 is placed before bits 54–57 and 60–63,
                // then 3 bits are cut.
                tidser = bin.Substring(85, 11) + bin.Substring(64, 16) + bin.Substring(52, 2) + bin.Substring(59, 1) + bin.Substring(54, 4) + bin.Substring(60, 4);
                tidser = tidser.Substring(3, 35);
            }
            return tidser;
        }

        /// <summary>
        /// Produces the same bit arrangement as Monza4Serialization.
        /// </summary>
        private static string MonzaXSerialization(string TID)
        {
            string tidser = "";
            string bin = HexToBin(TID);
            string model_number = bin.Substring(83, 2);
            if (model_number == "00")
            {
                tidser = "000" + bin.Substring(85, 8) + bin.Substring(65, 15) + bin.Substring(93, 3) + bin.Substring(64, 1) + bin.Substring(54, 4) + bin.Substring(60, 4);
                tidser = tidser.Substring(3, 35);
            }
            else
            {
                tidser = bin.Substring(85, 11) + bin.Substring(64, 16) + bin.Substring(52, 2) + bin.Substring(59, 1) + bin.Substring(54, 4) + bin.Substring(60, 4);
                tidser = tidser.Substring(3, 35);
            }
            return tidser;
        }

        private static string HexToBin(string hex)
        {
            // Input is uppercased, and each character becomes 4 bits: codes 48–57 give 0–9 and
            // 65–70 give 10–15. For example, 'B' is 66 - 55 = 11, giving "1011". Anything else
            // throws wrsymb.
            if (hex.Length == 0) return "";
            string bin = "";
            hex = hex.ToUpper();
            int num;
            string numbin;
            for (int i = 0; i < hex.Length; i++)
            {
                num = (int)hex[i];
                if ((num >= 48) && (num <= 57)) num -= 48;
                else if ((num >= 65) && (num <= 70)) num -= 55;
                else throw wrsymb;
                numbin = Convert.ToString(num, 2);
                while (numbin.Length < 4) numbin = "0" + numbin;
                bin += numbin;
            }
            return bin;
        }

        private static string BinToHex(string bin)
        {
            string hex = "";
            while (bin.Length - (bin.Length / 4 * 4) != 0) bin = "0" + bin;
            for (int i = 0; i < bin.Length / 4; i++) hex += Convert.ToString(Convert.ToInt16(bin.Substring(i * 4, 4), 2), 16);
            return hex;
        }

        /// <summary>
        /// Doubles a decimal number held one digit per element, most significant first, working
        /// from m[k-1] upward and carrying. A carry out of m[0] would be lost.
        /// </summary>
        private static void umn(int[] m, int k)
        {
            int p = 0;
            for (int i = k - 1; i >= 0; i--)
            {
                m[i] = m[i] * 2 + p;   
                p = m[i] / 10;
                m[i] = m[i] % 10;
            }
        }

        private static string BinToInt(string bin)
        {
            string dec = "";
            // Each 3 bits need less than one decimal digit (8 < 10), so bin.Length / 3 + 2 digits
            // always hold the result. For 38 bits that is 14 slots, while 2^38 has 12 digits.
            int kol = bin.Length / 3 + 2;
            int[] m = new int[kol];
            for (int i = 0; i < kol; i++) m[i] = 0;
            for (int i = 0; i < bin.Length; i++)
            {
                // Binary to decimal by doubling and then adding each bit. After doubling, the last
                // digit is even, so adding 1 never carries.
                umn(m, kol);
                if (bin[i] == '1') m[kol - 1]++;
            }
            int flag = 0;
            // Skips leading zeros. An empty or all-zero input gives "0".
            for (int i = 0; i < kol; i++)
            {
                if ((flag == 0) && (m[i] > 0)) flag = 1;
                if (flag == 1) dec += m[i].ToString();
            }
            if (dec == "") dec = "0";
            return dec;
        }
    }
}

/*
 * Converts a 195-bit SGLN between a 49-digit uppercase hex string, EPC fields held as bit strings,
 * and a 13-digit GS1 key with an optional extension. The EPC fields are filter, partition, company
 * prefix, location reference and a 140-bit extension of 7-bit characters. Each constructor fills
 * one form and calls fromHex, fromEPC or fromGS1, all of which pass through the EPC fields. The
 * partition table gives the same prefix widths as the GRAI classes but only 41 bits in total, so
 * the location reference gets 3 bits fewer. getGS1 leaves out the extension when it decodes as
 * empty or as "0". Setters change only their own field until a from method runs.
 */
using System;

namespace MELMERO.TagConverter
{
    public class SGLN195 : MELMERO.TagConverter.TagM
    {
        /// <summary>
        /// The tag as 49 hex digits, or 196 bits: 195 data bits and one padding bit.
        /// </summary>
        private string HEX;
        private string filter;
        private string partition;
        /// <summary>
        /// Company prefix bits, 20 to 40 of them; clen is the number of digits it is printed with.
        /// </summary>
        private string comprefix;
        private int clen;
        /// <summary>
        /// Location reference bits, 41 minus the prefix width, printed with 12 - clen digits.
        /// </summary>
        private string locref;
        /// <summary>
        /// Extension of 140 bits starting at bit 55, read as 20 characters of 7 bits each.
        /// </summary>
        private string extens;

        /// <summary>
        /// GS1-side key, extension text and prefix length, copied from or into the EPC fields by
        /// the conversion methods.
        /// </summary>
        private string gtin;
        private string serial;
        private int cplen;
        const int hexLen = 49;
        const int gtinLen = 13;

        public override string Header
        {
            get { return header; }
        }

        public override string Hex
        {
            get
            { return HEX; }
            set
            {
                if (value.Length != hexLen)
                    throw wrlen;
                HEX = value.ToUpper();
            }
        }
        public string Filter
        {
            get { return BinToDec(filter); }
            set { filter = DecToBin(value, filter.Length, true); }
        }
        public string Partition
        {
            get { return BinToDec(partition); }
            set
            {
                partition = DecToBin(value, partition.Length);
                int a, b;
                // Partition p gives the prefix a bits and clen digits and the location reference b
                // bits, with a + b = 41. For example, 4 gives 27 + 14, and 0 leaves a single bit
                // for the location reference.
                switch (Convert.ToInt16(partition, 2))
                {
                    case 0:
                        a = 40;
                        clen = 12;
                        b = 1;
                        break;
                    case 1:
                        a = 37;
                        clen = 11;
                        b = 4;
                        break;
                    case 2:
                        a = 34;
                        clen = 10;
                        b = 7;
                        break;
                    case 3:
                        a = 30;
                        clen = 9;
                        b = 11;
                        break;
                    case 4:
                        a = 27;
                        clen = 8;
                        b = 14;
                        break;
                    case 5:
                        a = 24;
                        clen = 7;
                        b = 17;
                        break;
                    case 6:
                        a = 20;
                        clen = 6;
                        b = 21;
                        break;
                    default:
                        throw MELMERO.TagConverter.TagM.wrpart;
                }
                // Re-fits the stored bits to the new widths: padding then keeping the rightmost a
                // (or b) characters adds leading zeros or drops leading bits.
                comprefix = Add0(comprefix, a);
                comprefix = comprefix.Substring(comprefix.Length - a);
                locref = Add0(locref, b);
                locref = locref.Substring(locref.Length - b);
            }
        }
        public string Comprefix
        {
            // Zero-padded to clen digits on reading.
            get
            { return Add0(BinToDec(comprefix), clen); }
            set { comprefix = DecToBin(value, comprefix.Length, true); }
        }
        public string Locref
        {
            // Fills the 12 - clen digits left after the prefix, for example 5 digits when clen is
            // 7.
            get { return Add0(BinToDec(locref), 12 - clen); }
            set { locref = DecToBin(value, locref.Length, true); }
        }
        public string Extension
        {
            // Reading decodes the 7-bit characters and applies badexp; writing applies badcol
            // before encoding at the current width.
            get { return badexp(BinToString7(extens)); }
            set { extens = String7ToBin(badcol(value), extens.Length, true); }
        }

        public override string GS1Key
        {
            get
            { return Add0(BinToDec(gtin), gtinLen); }
            set
            { gtin = DecToBin(value, gtin.Length, true); }
        }
        public string SerialGS1
        {
            // Decoded as text without badexp, unlike Extension.
            get
            { return BinToString7(serial); }
            set
            { serial = String7ToBin(value, serial.Length, true); }
        }
        public int CompanyPrefixLengthInGS1
        {
            get
            { return cplen; }
            set
            {
                // Allowed from 6 to 12, matching partitions 6 down to 0.
                if (value >= 6 && value <= 12)
                    cplen = value;
                else
                    throw wrcplen;
            }
        }

        /// <summary>
        /// Adds the even-position digits, plus three times the odd-position digits of the first 12,
        /// and returns what lifts that sum to a multiple of 10. For 400000000001: 4 + 3 × 1 = 7,
        /// and (10 − 7) mod 10 = 3. A sum that is already a multiple of 10 yields 0 through the
        /// outer mod.
        /// </summary>
        protected override string findsum(string num)
        {
            int sum = 0;
            int[] d = new int[num.Length];
            for (int i = 0; i < num.Length; i++)
            {
                d[i] = Convert.ToInt16(num.Substring(i, 1));
            }
            sum =
                d[0] + d[2] + d[4] + d[6] + d[8] + d[10] +
                3 * (d[1] + d[3] + d[5] + d[7] + d[9] + d[11]);
            sum = mod(10 - mod(sum, 10), 10);
            return sum.ToString();
        }

        /// <summary>
        /// Initialised before constructor bodies run, so toHexfEPC can prepend it while the object
        /// is being constructed.
        /// </summary>
        private string header = "00111001";

        /// <summary>
        /// Parsing a fixed default hex gives every field a value and width for the setters to
        /// reuse.
        /// </summary>
        public SGLN195()
        {
            // empty constructor
            HEX = "39000000000000C0000000000000000000000000000000000";
            fromHex();
        }

        public SGLN195(string hex)
        {
            // Surplus digits beyond 49 are removed only when they are all '0'.
            if (hex.Length > hexLen)
            {
                string ones = hex.Substring(hexLen);
                string zero = "";
                for (int i = 0; i < ones.Length; i++)
                    zero += "0";
                if (ones.Equals(zero))
                    hex = hex.Substring(0, hexLen);
            }
            if (hex.Length != hexLen)
                throw wrlen;
            // Bits 55–194 hold the 20-character extension. After a NUL character, only NULs may
            // follow (wrstrnul), and a NUL first character throws wrstrvoid.
            string temp = BinToString7(HexToBin(hex).Substring(55, 140));
            char[] str = temp.ToCharArray();
            int r = 0;
            for (int j = 0; j < str.Length; j++)
            {
                if (r == 0 && str[j] == 0)
                    r = 1;
                if (r == 1 && str[j] != 0)
                    throw wrstrnul;
            }
            if (str[0] == 0)
                throw wrstrvoid;
            // The 195 data bits plus one zero bit make 196 bits, or 49 hex digits, regardless of
            // the input's last bit.
            temp = HexToBin(hex).Substring(0, 195) + "0";
            hex = BinToHex(temp);
            HEX = hex.ToUpper();
            fromHex();
        }

        public SGLN195(string filter, string part, string company, string locref, string extension)
        {
            // Each part is encoded at a fixed width, and a value too large for it fails a length
            // check with wrlen.
            this.filter = DecToBin(filter, 3);
            if (this.filter.Length != 3)
                throw wrlen;
            partition = DecToBin(part, 3);
            if (partition.Length != 3)
                throw wrlen;
            if (Convert.ToInt16(part) > 6 || Convert.ToInt16(part) < 0)
                throw wrpart;
            int a, b;
            switch (Convert.ToInt16(partition, 2))
            {
                case 0:
                    a = 40;
                    clen = 12;
                    b = 1;
                    break;
                case 1:
                    a = 37;
                    clen = 11;
                    b = 4;
                    break;
                case 2:
                    a = 34;
                    clen = 10;
                    b = 7;
                    break;
                case 3:
                    a = 30;
                    clen = 9;
                    b = 11;
                    break;
                case 4:
                    a = 27;
                    clen = 8;
                    b = 14;
                    break;
                case 5:
                    a = 24;
                    clen = 7;
                    b = 17;
                    break;
                case 6:
                    a = 20;
                    clen = 6;
                    b = 21;
                    break;
                default:
                    throw wrpart;
            }
            // this. is required because the locref parameter hides the field.
            this.comprefix = DecToBin(company, a);
            this.locref = DecToBin(locref, b);
            // Prefix and location reference must fill exactly 41 bits.
            if (this.comprefix.Length + this.locref.Length != 41)
                throw wrlen;
            // The extension goes through badcol and is then packed into 140 bits of 7-bit
            // characters.
            this.extens = String7ToBin(badcol(extension), 140);
            if (this.extens.Length != 140)
                throw wrlen;
            // Rejects a prefix with more than clen digits, or a location reference with more than
            // 12 - clen digits unless it is 0.
            if (BinToDec(comprefix).Length > clen)
                throw MELMERO.TagConverter.TagM.wrcpir;
            if (BinToDec(this.locref).Length > 12 - clen && BinToDec(this.locref) != "0")
                throw MELMERO.TagConverter.TagM.wrcpir;
            fromEPC();
        }

        public SGLN195(string gs1key, string serial, int comppreflen)
        {
            gtin = DecToBin(gs1key);
            if (gs1key.Length > gtinLen)
                throw wrlen;
            // The extension text is packed without badcol, up to 140 bits.
            this.serial = String7ToBin(serial, 140);
            if (this.serial.Length > 140)
                throw wrlen;
            if (comppreflen >= 6 && comppreflen <= 12)
                cplen = comppreflen;
            else
                throw wrcplen;
            fromGS1();
        }

        public override void fromEPC()
        {
            toHexfEPC();
            toGS1fEPC();
        }

        public override void fromGS1()
        {
            // The EPC fields must exist before toHexfEPC can pack them.
            toEPCfGS1();
            toHexfEPC();
        }

        public override void fromHex()
        {
            // Parses first, so that toGS1fEPC has fields to build the key from.
            toEPCfHex();
            toGS1fEPC();
        }

        private void toEPCfHex()
        {
            // Only the 195 data bits are read, so the padding bit is ignored.
            string hexs = HexToBin(HEX).Substring(0, 195);
            filter = hexs.Substring(8, 3);
            partition = hexs.Substring(11, 3);
            if (Convert.ToInt16(partition, 2) > 6 || Convert.ToInt16(partition, 2) < 0)
                throw wrpart;
            // The extension follows the 14 header bits and the 41 bits of prefix and location
            // reference.
            extens = hexs.Substring(55, 140);
            int a, b;
            switch (Convert.ToInt16(partition, 2))
            {
                case 0:
                    a = 40;
                    clen = 12;
                    b = 1;
                    break;
                case 1:
                    a = 37;
                    clen = 11;
                    b = 4;
                    break;
                case 2:
                    a = 34;
                    clen = 10;
                    b = 7;
                    break;
                case 3:
                    a = 30;
                    clen = 9;
                    b = 11;
                    break;
                case 4:
                    a = 27;
                    clen = 8;
                    b = 14;
                    break;
                case 5:
                    a = 24;
                    clen = 7;
                    b = 17;
                    break;
                case 6:
                    a = 20;
                    clen = 6;
                    b = 21;
                    break;
                default:
                    throw wrpart;
            }
            // The prefix starts at bit 14, and the location reference follows it up to bit 55.
            comprefix = hexs.Substring(14, a);
            locref = hexs.Substring(14 + a, b);
            if (BinToDec(comprefix).Length > clen)
                throw MELMERO.TagConverter.TagM.wrcpir;
            // For example, partition 6 allows a 6-digit location reference, so a 7-digit value
            // throws wrcpir.
            if (BinToDec(locref).Length > 12 - clen && BinToDec(locref) != "0")
                throw wrcpir;
        }

        private void toEPCfGS1()
        {
            // The GS1 extension bits become the EPC extension unchanged.
            extens = serial;
            clen = cplen;
            int a, b;
            // Inverse of the partition table, from 6 → 110 (20 + 21 bits) to 12 → 000 (40 + 1
            // bits).
            switch (cplen)
            {
                case 6:
                    partition = "110";
                    a = 20;
                    b = 21;
                    break;
                case 7:
                    partition = "101";
                    a = 24;
                    b = 17;
                    break;
                case 8:
                    partition = "100";
                    a = 27;
                    b = 14;
                    break;
                case 9:
                    partition = "011";
                    a = 30;
                    b = 11;
                    break;
                case 10:
                    partition = "010";
                    a = 34;
                    b = 7;
                    break;
                case 11:
                    partition = "001";
                    a = 37;
                    b = 4;
                    break;
                case 12:
                    partition = "000";
                    a = 40;
                    b = 1;
                    break;
                default:
                    throw wrcplen;
            }
            // Splits the padded 13-digit key into a prefix of cplen digits and a location
            // reference of 12 - cplen digits; the 13th digit is not read.
            comprefix = DecToBin(Add0(BinToDec(gtin), gtinLen).Substring(0, cplen), a);
            locref = DecToBin(Add0(BinToDec(gtin), gtinLen).Substring(cplen, 12 - cplen), b);
            // The GS1 key carries no filter, so the filter is set to 0.
            filter = "000";
        }

        private void toGS1fEPC()
        {
            cplen = clen;
            serial = extens;
            // Joins the padded prefix and location reference into 12 digits, appends findsum's
            // check digit and stores the result in binary at the bit width of 9999999999999.
            gtin = Add0(BinToDec(comprefix), cplen)
                + Add0(BinToDec(locref), 12 - cplen);
            gtin += findsum(gtin);
            gtin = DecToBin(gtin, DecToBin(new String('9', gtinLen)).Length);
        }

        private void toHexfEPC()
        {
            // 8 + 3 + 3 + 41 + 140 = 195 bits, padded with one zero to 196 so that they fill 49
            // hex digits.
            string temp = header + filter + partition + comprefix + locref + extens;
            while (temp.Length < 196)
                temp += "0";
            HEX = BinToHex(temp).ToUpper();
        }

        public override string getEPC()
        {
            // Returns the tag URI with filter, padded prefix, padded location reference and the
            // badexp-decoded extension, joined with dots.
            string exts = badexp(BinToString7(extens));
            return ("urn:epc:tag:sgln-195:"
                + BinToDec(filter) + "."
                + Add0(BinToDec(comprefix), clen) + "."
                + Add0(BinToDec(locref), 12 - clen) + "."
                + exts);
        }

        public override string getPureEPC()
        {
            // Returns the same as getEPC, minus the filter.
            string exts = badexp(BinToString7(extens));
            return ("urn:epc:id:sgln:"
                + Add0(BinToDec(comprefix), clen) + "."
                + Add0(BinToDec(locref), 12 - clen) + "."
                + exts);
        }

        public override string getHEX()
        {
            return HEX;
        }

        public override string getGS1()
        {
            // Trailing NUL characters left by unused 7-bit slots are trimmed before the extension
            // is judged.
            string str = BinToString7(serial);
            while (str.Length > 0 && str.Substring(str.Length - 1, 1) == "\0")
            {
                str = str.Substring(0, str.Length - 1);
            }
            // An extension that is empty or exactly "0" is omitted, leaving only (414) and the
            // 13-digit key; otherwise (254) and the extension text follow.
            if (str == "0" || str.Length == 0)
            {
                return ("(414)"
            + Add0(BinToDec(gtin), gtinLen));
            }
            else
            {
                return ("(414)"
                    + Add0(BinToDec(gtin), gtinLen)
                    + "(254)" + str); 
            }
        }
    }
}

/*
 * Converts a 96-bit GRAI between a 24-digit uppercase hex string, EPC fields kept as bit strings,
 * and a GS1 key with a numeric serial. Each constructor fills one form and calls fromHex, fromEPC
 * or fromGS1. Each of these goes through the EPC fields: it parses hex into them or packs them
 * into hex, and splits the GS1 key into them or computes it from them. The partition decides how
 * 44 bits are divided between company prefix and asset type, and it sets clen, the digit count
 * used when formatting. The serial is a 38-bit number rather than text. Setters change only their
 * own field, so HEX and the GS1 form follow only after a from method runs.
 */
using System;

namespace MELMERO.TagConverter
{
    public class GRAI96 : TagM
    {
        /// <summary>
        /// The tag as exactly 24 hex digits, or 96 bits, with no padding.
        /// </summary>
        private string HEX;
        private string filter;
        private string partition;
        /// <summary>
        /// Company prefix bits whose width comes from the partition; clen is its printed digit
        /// count.
        /// </summary>
        private string comprefix;
        private int clen;
        /// <summary>
        /// Asset type bits, making up the rest of the 44 bits.
        /// </summary>
        private string ast;        
        /// <summary>
        /// Serial held as a 38-bit binary number at bits 58–95.
        /// </summary>
        private string serialnum;
        /// <summary>
        /// gtin, serial and cplen hold the GS1 key, serial and company-prefix length, derived from
        /// or feeding the EPC fields.
        /// </summary>
        private string gtin;
        private string serial;
        private int cplen;
        const int hexLen = 24;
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
                // Partition p sets the prefix bits a, the prefix digits clen and the asset bits b,
                // always with a + b = 44. For example, 3 gives 30 bits and 9 digits for the prefix
                // and 14 bits for the asset type. Values above 6 throw wrpart.
                switch (Convert.ToInt16(partition, 2))
                {
                    case 0:
                        a = 40;
                        clen = 12;
                        b = 4;
                        break;
                    case 1:
                        a = 37;
                        clen = 11;
                        b = 7;
                        break;
                    case 2:
                        a = 34;
                        clen = 10;
                        b = 10;
                        break;
                    case 3:
                        a = 30;
                        clen = 9;
                        b = 14;
                        break;
                    case 4:
                        a = 27;
                        clen = 8;
                        b = 17;
                        break;
                    case 5:
                        a = 24;
                        clen = 7;
                        b = 20;
                        break;
                    case 6:
                        a = 20;
                        clen = 6;
                        b = 24;
                        break;
                    default:
                        throw MELMERO.TagConverter.TagM.wrpart;
                }
                // Re-fits the old bits to the new widths by padding and keeping the rightmost a
                // (or b) characters.
                comprefix = Add0(comprefix, a);
                comprefix = comprefix.Substring(comprefix.Length - a);
                ast = Add0(ast, b);
                ast = ast.Substring(ast.Length - b);
            }
        }
        public string Comprefix
        {
            // Printed zero-padded to clen digits.
            get
            { return Add0(BinToDec(comprefix), clen); }
            set { comprefix = DecToBin(value, comprefix.Length, true); }
        }
        public string AssetType
        {
            // Printed with the 12 - clen digits left over by the prefix.
            get { return Add0(BinToDec(ast), 12 - clen); }
            set { ast = DecToBin(value, ast.Length, true); }
        }

        public string SerialEPC
        {
            // The serial is a plain decimal number with no character decoding, unlike the 170-bit
            // form.
            get
            { return BinToDec(serialnum); }
            set
            { serialnum = DecToBin(value, serialnum.Length, true); }
        }

        public override string GS1Key
        {
            get
            { return Add0(BinToDec(gtin), gtinLen); }
            // Keeps the current bit width of gtin.
            set
            { gtin = DecToBin(value, gtin.Length); }
        }
        public string SerialGS1
        {
            get
            { return BinToDec(serial); }
            set
            { serial = DecToBin(value, serial.Length); }
        }
        public int CompanyPrefixLengthInGS1
        {
            get
            { return cplen; }
            set
            {
                // Limited to 6–12, the prefix lengths that toEPCfGS1 can map to a partition.
                if (value >= 6 && value <= 12)
                    cplen = value;
                else
                    throw wrcplen;
            }
        }

        /// <summary>
        /// Weights the 12 body digits 1,3,1,3,… and returns (10 − sum mod 10) mod 10. For
        /// 614141123452: 6+4+4+1+3+5 = 23, 3 × (1+1+1+2+4+2) = 33, the sum is 56, and the digit is
        /// 4. The outer mod turns a sum that is already a multiple of 10 into 0.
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
        /// Set by its initialiser before any constructor body, so toHexfEPC can use it during
        /// construction.
        /// </summary>
        private string header = "00110011";
        
        /// <summary>
        /// Parses a fixed default hex so that every field exists with a width the setters can
        /// reuse.
        /// </summary>
        public GRAI96()
        {
            // empty constructor
            HEX = "330000000000000000000000";
            fromHex();
        }

        public GRAI96(string hex)
        {
            // Extra trailing digits are removed only if they are all '0'; otherwise the length
            // check throws wrlen.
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
            // Unlike the text-serial forms, no serial check is done here, because the serial is
            // numeric.
            HEX = hex.ToUpper();
            fromHex();
        }

        public GRAI96(string filter, string part, string company, string assettype, string extension)
        {
            // Fixed widths make any value too large for its field fail the length checks with
            // wrlen.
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
                    b = 4;
                    break;
                case 1:
                    a = 37;
                    clen = 11;
                    b = 7;
                    break;
                case 2:
                    a = 34;
                    clen = 10;
                    b = 10;
                    break;
                case 3:
                    a = 30;
                    clen = 9;
                    b = 14;
                    break;
                case 4:
                    a = 27;
                    clen = 8;
                    b = 17;
                    break;
                case 5:
                    a = 24;
                    clen = 7;
                    b = 20;
                    break;
                case 6:
                    a = 20;
                    clen = 6;
                    b = 24;
                    break;
                default:
                    throw wrpart;
            }
            comprefix = DecToBin(company, a);
            ast = DecToBin(assettype, b);
            // Prefix and asset type must fill exactly 44 bits together.
            if (comprefix.Length + ast.Length != 44)
                throw wrlen;
            // The serial is a decimal number packed into 38 bits.
            serialnum = DecToBin(extension, 38);
            if (serialnum.Length != 38)
                throw wrlen;
            // Rejects a prefix with more than clen digits, or an asset type with more than 12 -
            // clen digits unless it is 0.
            if (BinToDec(comprefix).Length > clen)
                throw MELMERO.TagConverter.TagM.wrcpir;
            if (BinToDec(ast).Length > 12 - clen && BinToDec(ast) != "0")
                throw MELMERO.TagConverter.TagM.wrcpir;
            fromEPC();
        }

        public GRAI96(string gs1key, string serial, int comppreflen)
        {
            gtin = DecToBin(gs1key);
            if (gs1key.Length > gtinLen)
                throw wrlen;
            // Encoded at its natural width, so only values needing more than 38 bits are rejected;
            // toEPCfGS1 pads the rest.
            this.serial = DecToBin(serial);
            if (this.serial.Length > 38)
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
            // Builds the EPC fields before packing them into hex.
            toEPCfGS1();
            toHexfEPC();
        }

        public override void fromHex()
        {
            // Parses before deriving the GS1 key from the parsed fields.
            toEPCfHex();
            toGS1fEPC();
        }
        
        private void toEPCfHex()
        {
            // All 96 bits are data, so nothing is trimmed.
            string hexs = HexToBin(HEX);
            filter = hexs.Substring(8, 3);
            partition = hexs.Substring(11, 3);
            if (Convert.ToInt16(partition, 2) > 6 || Convert.ToInt16(partition, 2) < 0)
                throw wrpart;
            // The serial occupies bits 58 to 95, after the 44 bits of prefix and asset type.
            serialnum = hexs.Substring(58, 38);
            int a, b;
            switch (Convert.ToInt16(partition, 2))
            {
                case 0:
                    a = 40;
                    clen = 12;
                    b = 4;
                    break;
                case 1:
                    a = 37;
                    clen = 11;
                    b = 7;
                    break;
                case 2:
                    a = 34;
                    clen = 10;
                    b = 10;
                    break;
                case 3:
                    a = 30;
                    clen = 9;
                    b = 14;
                    break;
                case 4:
                    a = 27;
                    clen = 8;
                    b = 17;
                    break;
                case 5:
                    a = 24;
                    clen = 7;
                    b = 20;
                    break;
                case 6:
                    a = 20;
                    clen = 6;
                    b = 24;
                    break;
                default:
                    throw wrpart;
            }
            // The prefix starts at bit 14, and the asset type follows it up to bit 58.
            comprefix = hexs.Substring(14, a); // in bits
            ast = hexs.Substring(14 + a, b);
            if (BinToDec(comprefix).Length > clen)
                throw MELMERO.TagConverter.TagM.wrcpir;
            if (BinToDec(ast).Length > 12 - clen && BinToDec(ast) != "0")
                throw wrcpir;
        }

        private void toEPCfGS1()
        {
            // Left-pads the GS1 serial to the fixed 38-bit EPC width.
            serialnum = Add0(serial, 38);
            clen = cplen;
            int a, b;
            // Picks the partition whose prefix digit count equals cplen, for example 9 → 011 with
            // 30 and 14 bits.
            switch (cplen)
            {
                case 6:
                    partition = "110";
                    a = 20;
                    b = 24;
                    break;
                case 7:
                    partition = "101";
                    a = 24;
                    b = 20;
                    break;
                case 8:
                    partition = "100";
                    a = 27;
                    b = 17;
                    break;
                case 9:
                    partition = "011";
                    a = 30;
                    b = 14;
                    break;
                case 10:
                    partition = "010";
                    a = 34;
                    b = 10;
                    break;
                case 11:
                    partition = "001";
                    a = 37;
                    b = 7;
                    break;
                case 12:
                    partition = "000";
                    a = 40;
                    b = 4;
                    break;
                default:
                    throw wrcplen;
            }
            // The first cplen digits of the padded 13-digit key become the prefix and the next 12
            // - cplen the asset type; the 13th digit is not used.
            comprefix = DecToBin(Add0(BinToDec(gtin), gtinLen).Substring(0, cplen), a);
            ast = DecToBin(Add0(BinToDec(gtin), gtinLen).Substring(cplen, 12 - cplen), b);
            // The GS1 form has no filter, so it is set to 0.
            filter = "000";
        }

        private void toGS1fEPC()
        {
            cplen = clen;
            serial = serialnum;
            // Rebuilds the 12-digit body from the padded prefix and asset type, then appends the
            // check digit from findsum.
            gtin = Add0(BinToDec(comprefix), cplen)
                + Add0(BinToDec(ast), 12 - cplen);
            gtin += findsum(gtin);
            gtin = DecToBin(gtin, gtinLen);
        }

        private void toHexfEPC()
        {
            // The header and the remaining 88 bits (3 + 3 + 44 + 38) are converted separately.
            // Both lengths are multiples of 4, so the parts join into 2 + 22 = 24 hex digits.
            HEX = ( BinToHex(header) + BinToHex(filter + partition + comprefix + ast  + serialnum)).ToUpper();
        }

        public override string getEPC()
        {
            // The serial is printed as a plain decimal number after the filter, prefix and asset
            // type.
            return("urn:epc:tag:grai-96:"
                + BinToDec(filter) + "."
                + Add0(BinToDec(comprefix), clen) + "."
                + Add0(BinToDec(ast), 12 - clen) + "."
                + BinToDec(serialnum));
        }

        public override string getPureEPC()
        {
            // Returns the same fields as getEPC, without the filter.
            return ("urn:epc:id:grai:"
                + Add0(BinToDec(comprefix), clen) + "."
                + Add0(BinToDec(ast), 12 - clen) + "."
                + BinToDec(serialnum));
        }

        public override string getHEX()
        {
            return HEX;
        }

        public override string getGS1()
        {
            // Returns (8003), a literal 0, the 13-digit key and the serial in decimal.
            return ("(8003)0"
        + Add0(BinToDec(gtin), gtinLen)
        + BinToDec(serial));
        }
    }
}

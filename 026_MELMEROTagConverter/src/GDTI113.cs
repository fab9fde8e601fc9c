/*
 * Converts a 113-bit GDTI tag between three forms: a 29-character hex string, EPC fields held as
 * binary strings (filter, partition, company prefix, document type, serial), and a GS1 form made
 * of a 13-digit key in binary plus a serial. Each constructor fills one form and then calls
 * fromHex, fromEPC or fromGS1 to derive the other two. The EPC fields sit in the middle, so hex
 * and GS1 are never converted into each other directly. The partition fixes how 41 bits are split
 * between company prefix and document type, and clen holds the prefix digit count that goes with
 * it. Setters change one field in place and leave the other forms stale until a from* method runs
 * again.
 */
using System;

namespace MELMERO.TagConverter
{
    public class GDTI113 : TagM
    {
        /// <summary>
        /// Twenty-nine hex digits carry 116 bits: the 113 encoded bits plus three zero bits that
        /// toHexfEPC appends as padding.
        /// </summary>
        const int hexLen = 29;
        const int gtinLen = 13;
        /// <summary>
        /// Eight header bits that start every hex string built here; 00111010 is the "3A" at the
        /// front of the default constructor's hex.
        /// </summary>
        private static string header = "00111010";
        private string HEX, filter, partition;
        private string comprefix, clen, documenttype, serialnum, gtin, serial;
        /// <summary>
        /// Company prefix digit count on the GS1 side, kept between 6 and 12; clen holds the same
        /// count as a string for the EPC side.
        /// </summary>
        private int cplen;
        
        /// <summary>
        /// Mod-10 check digit over the first 12 digits of num. Digits at even indexes count once
        /// and those at odd indexes count three times, and the result is what brings the total up
        /// to a multiple of ten. Example: "123456789012" gives 26 + 3·22 = 92, and (10 − 2) mod 10
        /// = 8. num must hold at least 12 digits; a 13th digit is ignored.
        /// </summary>
        override protected string findsum(string num)
        {
            int sum = 0;
            int[] n = new int[num.Length];
            for (int i = 0; i < num.Length; i++)
            {
                n[i] = Convert.ToInt16(num.Substring(i, 1));
            }
            sum = n[0] + n[2] + n[4] + n[6] + n[8] + n[10] + 3 * (n[1] + n[3] + n[5] + n[7] + n[9] + n[11]);
            sum = mod(10 - mod(sum, 10), 10);
            return sum.ToString();
        }
        public override  string Header
        {
            get { return header; }
        }
        public override  string Hex
        {
            get { return this.HEX; }
            // Only the length is checked and the value upper-cased. The EPC and GS1 fields are not
            // re-decoded, so call fromHex afterwards to bring them in line.
            set 
            {
                if (value.Length != hexLen) throw wrlen;
                this.HEX = value.ToUpper();
            }
        }
        public string Filter
        {
            get { return BinToDec(this.filter); }
            // Encodes the decimal value at the filter's current bit width, so the field must
            // already have been filled by a constructor.
            set { this.filter = DecToBin(value, this.filter.Length, true); }
        }
        public string Partition
        {
            get { return BinToDec(this.partition); }
            // Moves the split between company prefix and document type. clen and both bit widths
            // are reset from the same table the constructors use, and then each field is resized.
            set
            {
                this.partition = DecToBin(value, this.partition.Length, true);
                int l, le;
                switch (Convert.ToInt16(this.partition, 2))
                {
                    case 0:
                        l = 40;
                        this.clen = "12";
                        le = 1;
                        break;
                    case 1:
                        this.clen = "11";
                        l = 37;
                        le = 4;
                        break;
                    case 2:
                        this.clen = "10";
                        l = 34;
                        le = 7;
                        break;
                    case 3:
                        this.clen = "9";
                        l = 30;
                        le = 11;
                        break;
                    case 4:
                        this.clen = "8";
                        l = 27;
                        le = 14;
                        break;
                    case 5:
                        this.clen = "7";
                        l = 24;
                        le = 17;
                        break;
                    case 6:
                        this.clen = "6";
                        l = 20;
                        le = 21;
                        break;
                    default:
                        throw wrpart;
                }
                // Each field is widened with Add0 and then cut to its last l or le bits, so the
                // low-order bits are kept. Example: going from partition 5 to 6 cuts the prefix
                // from 24 to 20 bits and widens the document type from 17 to 21 bits.
                this.comprefix = Add0(this.comprefix, l);
                this.comprefix = this.comprefix.Substring(this.comprefix.Length - l);
                this.documenttype = Add0(this.documenttype, le);
                this.documenttype = this.documenttype.Substring(this.documenttype.Length - le);
            }
        }
        public string Comprefix
        {
            // Add0 brings the decimal prefix to clen digits, so the result always has as many
            // digits as the partition's prefix length.
            get { return Add0(BinToDec(this.comprefix), Convert.ToInt16(this.clen)); }
            set { this.comprefix = DecToBin(value, this.comprefix.Length, true); }
        }
        public string Doctype
        {
            // The document type gets the digits that the 12-digit key body leaves after the
            // prefix, 12 − clen; at partition 0 that is none.
            get { return Add0(BinToDec(this.documenttype), 12 - Convert.ToInt16(this.clen)); }
            set { this.documenttype = DecToBin(value, this.documenttype.Length, true); }
        }
        public string SerialEPC
        {
            get {
                // Removes the marker digit "1" that the setter puts in front of the serial. A
                // decoded value that doesn't start with 1 throws wrnsform.
                string n=BinToDec(this.serialnum);
                if (n.Substring(0, 1) == "1") return n.Substring(1, n.Length - 1);
                else throw wrnsform;
            }
            // The leading "1" keeps leading zeros of the serial through the numeric conversion:
            // "007" is stored as 1007 and read back as "007".
            set { this.serialnum = DecToBin("1"+value, this.serialnum.Length, true); }
        }
        public override  string GS1Key
        {
            get { return Add0(BinToDec(this.gtin), gtinLen); }
            set { this.gtin = DecToBin(value, this.gtin.Length, true); }
        }
        public string SerialGS1
        {
            get {
                string n = BinToDec(this.serial);
                if (n.Substring(0, 1) == "1") return n.Substring(1, n.Length - 1);
                else throw wrnsform;
            }
            // Same "1" marker scheme as SerialEPC, applied to the GS1-side serial.
            set { this.serial = DecToBin("1"+value, this.serial.Length, true); }
        }
        public int CompanyPrefixLengthInGS1
        {
            get { return this.cplen; }
            set
            {
                // Only 6 to 12 prefix digits are accepted, the range covered by the seven
                // partition values.
                if (value >= 6 && value <= 12)
                    this.cplen = value;
                else throw wrcplen;
            }

        }

        public GDTI113()
        {
            this.HEX = "3A000000000000000000000000000";
            fromHex();
        }
        public GDTI113(string hex)
        {
            // Hex longer than 29 characters is accepted only when every extra character is '0';
            // those characters are dropped. Example: 32 characters ending in "000" become the
            // first 29. Any other wrong length throws wrlen.
            if (hex.Length > hexLen)
            {
                string s = hex.Substring(hexLen);
                var s1 = "";
                for (int i = 0; i < s.Length; i++) s1 += "0";
                if (s.Equals(s1))
                    hex = hex.Substring(0, hexLen);
            }
            if (hex.Length != hexLen) throw wrlen;
            this.HEX = hex.ToUpper();
            fromHex();
        }
        /// <summary>
        /// Builds the tag from decimal EPC fields. filter and part must each come out as exactly 3
        /// bits.
        /// </summary>
        public GDTI113(string filter, string part, string company, string doctype, string serial)
        {
            this.filter = DecToBin(filter, 3);
            if(this.filter.Length!=3) throw wrlen;
            this.partition = DecToBin(part, 3);
            if (this.partition.Length != 3) throw wrlen;
            // Partition 7 fits in three bits but has no row in the table below, so it is rejected
            // here.
            if (Convert.ToInt16(part) > 6||Convert.ToInt16(part)<0) throw wrpart;
            int l, le;
            // The partition picks the prefix bit width l, the document type bit width le and the
            // prefix digit count clen. In every row l + le = 41, which the length check below
            // relies on.
            switch (Convert.ToInt16(this.partition, 2))
            {
                case 0:
                    l = 40;
                    this.clen = "12";
                    le = 1;
                    break;
                case 1:
                    this.clen = "11";
                    l = 37;
                    le = 4;
                    break;
                case 2:
                    this.clen = "10";
                    l = 34;
                    le = 7;
                    break;
                case 3:
                    this.clen = "9";
                    l = 30;
                    le = 11;
                    break;
                case 4:
                    this.clen = "8";
                    l = 27;
                    le = 14;
                    break;
                case 5:
                    this.clen = "7";
                    l = 24;
                    le = 17;
                    break;
                case 6:
                    this.clen = "6";
                    l = 20;
                    le = 21;
                    break;
                default:
                    throw wrpart;
            }
            this.comprefix = DecToBin(company, l);
            this.documenttype = DecToBin(doctype, le);
            // Catches a company or document type that did not fit its bit width.
            if (this.comprefix.Length + this.documenttype.Length != 41)
                throw wrlen;
            // The serial carries the "1" marker digit and must fill exactly 58 bits.
            this.serialnum = DecToBin("1"+serial, 58);
            if (this.serialnum.Length != 58) throw wrlen;
            // A bit width can hold more digits than allowed, so the decimal digit counts are
            // checked as well: the prefix may have at most clen digits and the document type at
            // most 12 − clen. At partition 0 the document type may have no digits at all, so only
            // "0" passes.
            if (BinToDec(this.comprefix).Length>Convert.ToInt16(this.clen)) throw wrcpir;
            if (BinToDec(this.documenttype).Length > 12 - Convert.ToInt16(this.clen) && BinToDec(this.documenttype) != "0") throw wrcpir;
            fromEPC();
        }
        /// <summary>
        /// Builds the tag from a GS1 key of up to 13 digits, a serial and the prefix digit count.
        /// fromGS1 does not rebuild the GS1 form, so the key's check digit stays as given.
        /// </summary>
        public GDTI113(string gs1key, string serial, int comppreflen)
        {
            this.gtin = DecToBin(gs1key);
            if (gs1key.Length > gtinLen) throw wrlen;
            // With the "1" marker, the serial may take at most 58 bits.
            this.serial = DecToBin("1"+serial);
            if (this.serial.Length > 58) throw wrlen;
            if (comppreflen >= 6 && comppreflen <= 12)
                this.cplen = comppreflen;
            else throw wrcplen;
            fromGS1();
        }
        public override void fromEPC()
        {
            // Hex is built first from the EPC fields, and the GS1 form is then derived with a
            // freshly computed check digit.
            toHexfEPC();
            toGS1fEPC();
        }

        public override void fromGS1()
        {
            // EPC fields are derived first because toHexfEPC reads them.
            toEPCfGS1();
            toHexfEPC();
        }

        public override void fromHex()
        {
            // Decodes the hex into EPC fields, then derives the GS1 form from those fields.
            toEPCfHex();
            toGS1fEPC();
        }
        private void toEPCfHex()
        {
            // Bit layout: header 0–7, filter 8–10, partition 11–13, then 41 bits of prefix and
            // document type starting at 14, then the serial at 55 (14 + 41) for 58 bits, ending at
            // 113. The remaining 3 of the 116 bits are padding.
            string BinHex = HexToBin(this.HEX);
            this.filter = BinHex.Substring(8, 3);
            this.partition = BinHex.Substring(11, 3);
            // Partition values 0–6 are valid; 7, the only other 3-bit value, throws wrpart.
            if (Convert.ToInt16(this.partition, 2) > 6 || Convert.ToInt16(this.partition, 2) < 0)
                throw wrpart;
            this.serialnum = BinHex.Substring(55, 58);
            int s, se;
            switch (Convert.ToInt16(this.partition, 2))
            {
                case 0:
                    s = 40;
                    this.clen = "12";
                    se = 1;
                    break;
                case 1:
                    this.clen = "11";
                    s = 37;
                    se = 4;
                    break;
                case 2:
                    this.clen = "10";
                    s = 34;
                    se = 7;
                    break;
                case 3:
                    this.clen = "9";
                    s = 30;
                    se = 11;
                    break;
                case 4:
                    this.clen = "8";
                    s = 27;
                    se = 14;
                    break;
                case 5:
                    this.clen = "7";
                    s = 24;
                    se = 17;
                    break;
                case 6:
                    this.clen = "6";
                    s = 20;
                    se = 21;
                    break;
                default:
                    throw wrpart;
            }
            this.comprefix = BinHex.Substring(14, s);
            // The document type begins where the prefix ends, at 14 + s.
            this.documenttype = BinHex.Substring(14 + s, se);
            // Same digit-count limits as the EPC constructor, so hex whose prefix bits decode to
            // more than clen digits throws wrcpir.
            if (BinToDec(this.comprefix).Length > Convert.ToInt16(this.clen)) throw wrcpir;
            if (BinToDec(this.documenttype).Length > 12 - Convert.ToInt16(this.clen) && BinToDec(this.documenttype) != "0")
                throw wrcpir;
        }
        /// <summary>
        /// Maps the prefix digit count to a partition code and bit widths, the reverse of the
        /// partition table. It then splits the 13-digit key: the first cplen digits become the
        /// prefix, the next 12 − cplen digits the document type, and the check digit is dropped.
        /// Example: cplen 7 with key 1234567890128 gives partition 101, prefix 1234567 in 24 bits
        /// and document type 89012 in 17 bits.
        /// </summary>
        private void toEPCfGS1()
        {
            // The GS1 serial is already binary with its "1" marker, so it is only widened to 58
            // bits.
            this.serialnum = Add0(this.serial, 58);
            this.clen = this.cplen.ToString();
            int s, se;
            switch (this.cplen)           
            {
                case 6:
                    this.partition = "110";
                    s = 20;
                    se = 21;
                    break;
                case 7:
                    this.partition = "101";
                    s = 24;
                    se = 17;
                    break;
                case 8:
                    this.partition = "100";
                    s = 27;
                    se = 14;
                    break;
                case 9:
                    this.partition = "011";
                    s = 30;
                    se = 11;
                    break;
                case 10:
                    this.partition = "010";
                    s = 34;
                    se = 7;
                    break;
                case 11:
                    this.partition = "001";
                    s = 37;
                    se = 4;
                    break;
                case 12:
                    this.partition = "000";
                    s = 40;
                    se = 1;
                    break;
                default:
                    throw wrcplen;
            }
            this.comprefix = DecToBin(Add0(BinToDec(this.gtin), gtinLen).Substring(0,this.cplen), s);
            this.documenttype = DecToBin(Add0(BinToDec(this.gtin), gtinLen).Substring(this.cplen,12-this.cplen), se);
            // GS1 input carries no filter value, so the filter is set to 0.
            this.filter = "000";
        }
        /// <summary>
        /// Rebuilds the 12-digit key body from the prefix padded to cplen digits and the document
        /// type padded and cut to 12 − cplen digits, then appends the check digit from findsum. At
        /// partition 0 the document type adds no characters.
        /// </summary>
        private void toGS1fEPC()
        {
            this.cplen = Convert.ToInt16(this.clen);
            this.serial = this.serialnum;
            this.gtin = Add0(BinToDec(this.comprefix), cplen) + Add0(BinToDec(this.documenttype), 12 - cplen).Substring(0, 12 - cplen);
            this.gtin += findsum(this.gtin);
                
            // Stores the 13 digits in binary at the width of 9999999999999, the largest 13-digit
            // value, which is 44 bits.
            this.gtin = DecToBin(this.gtin, DecToBin(new String('9', gtinLen)).Length);
        }
        private void toHexfEPC()
        {
            // The header becomes two hex digits. The body of 3 + 3 + 41 + 58 = 105 bits is padded
            // with "000" to 108 bits, which gives 27 hex digits, for 29 in total.
            this.HEX = BinToHex(header) + BinToHex(this.filter + this.partition + this.comprefix + this.documenttype + this.serialnum + "000");
            this.HEX = this.HEX.ToUpper();
        }
        /// <summary>
        /// Tag URI: filter, prefix, document type and serial, with the serial's leading marker
        /// digit removed.
        /// </summary>
        public override string getEPC()
        {            
            string s = BinToDec(this.serialnum);
            return "urn:epc:tag:gdti-113:" + BinToDec(filter) + "." + Add0(BinToDec(comprefix), Convert.ToInt16(clen)) 
                + "." + Add0(BinToDec(documenttype), 12 - Convert.ToInt16(clen)).Substring(0, 12 - Convert.ToInt16(clen))
                + "." + s.Substring(1,s.Length-1);
        }
        /// <summary>
        /// Pure identity URI: the same as getEPC but without the filter.
        /// </summary>
        public override string getPureEPC()
        {
            string s = BinToDec(this.serialnum);
            return "urn:epc:id:gdti:" + Add0(BinToDec(comprefix), Convert.ToInt16(clen))
                + "." + Add0(BinToDec(documenttype), 12 - Convert.ToInt16(clen)).Substring(0, 12 - Convert.ToInt16(clen))
                +"."+ s.Substring(1, s.Length - 1);
        }
        public override string getHEX()
        {
            return this.HEX;
        }
        /// <summary>
        /// Element string with application identifier 253: the 13-digit key followed directly by
        /// the serial, with its marker digit removed.
        /// </summary>
        public override string getGS1()
        {
            return "(253)" + Add0(BinToDec(this.gtin), gtinLen) + BinToDec(this.serial).Substring(1);
        }
    }
}

/*
 * Converts an individual asset identifier between three forms held in one object: a 51-digit hex
 * string (HEX), the split EPC bit fields (filter, partition, company prefix bits and asset
 * reference bits) and a 188-bit GS1 key (gtin). Each constructor fills one form and then calls
 * fromHex, fromEPC or fromGS1. Each of these runs two private conversions in a fixed order, which
 * rebuilds the other two forms from the one just filled. On the EPC side the partition value picks
 * the bit widths of the prefix and asset fields; on the GS1 side the company prefix digit count
 * picks them. The two widths always add up to 188. No property setter calls a from method, so
 * after a setter HEX and gtin can disagree with the EPC fields until one of those methods runs.
 */
using System;
using System.Linq;

namespace MELMERO.TagConverter
{
    /// <summary>
    /// Class implementing a tag format GIAI-202 (Individual Asset Identifier, 202 bits)
    /// </summary>
    public class GIAI202 : TagM
    {
        /// <summary>
        /// There are 202 data bits plus two zero pad bits, which makes 204 bits, or 51 hex digits
        /// of four bits each.
        /// </summary>
        private const int hexLen = 51;
        /// <summary>
        /// Limits the asset reference through gtinLen - clen (30 - 12 = 18 characters with
        /// partition 0) and caps the GS1 key at 30 characters. It also serves as the 30-bit prefix
        /// width for partition 3.
        /// </summary>
        private const int gtinLen = 30;

        /// <summary>
        /// Returns the check digit for num.
        /// </summary>
        /// <param name="num">Number that need sum.</param>
        /// <returns>Empty string</returns>
        protected override string findsum(string num)
        {
            return ""; // GIAI202 Has no controle digit
        }

        /// <summary>
        /// Header of EPC tag : "00111000" for GIAI202.
        /// </summary>
        public override string Header
        {
            get
            {
                return header;
            }
        }

        /// <summary>
        /// Hexadecimal code in s string.
        /// </summary>
        public override string Hex
        {
            get
            {
                return HEX;
            }

            set
            {
                // Only the length is checked, and the value is stored in upper case. Nothing is
                // reparsed, so the EPC fields and gtin stay as they were until fromHex is called.
                if (value.Length != hexLen)
                    throw wrlen;

                HEX = value.ToUpper();
            }
        }

        /// <summary>
        /// Filter Value in decimal.
        /// <para>Default 0.</para> <para>Possible values : 0 to 7.</para>
        /// </summary>
        public string Filter
        {
            get
            {
                return BinToDec(filter);
            }

            set
            {
                // The width comes from the current filter field (3 bits), so this setter never
                // changes the field's size.
                filter = DecToBin(value, filter.Length, true);
            }
        }

        /// <summary>
        /// Partition value in decimal.
        /// <para>Possible values from 0 to 6. Represents the decompostion between Company prefix and Individual Asset Reference.</para> 
        /// <para>Example : With partition 0, there are 12 digits for company prefix.</para> 
        /// </summary>
        public string Partition
        {
            get
            {
                return BinToDec(partition);
            }

            set
            {
                // The new partition is written at the width of the old one, 3 bits. The switch
                // then maps it to prefix bits i, prefix digits clen and asset bits j, and i + j is
                // 188 in every case.
                partition = DecToBin(value, partition.Length);
                int i, j;
                // For example, partition 2 gives 34 bits for a 10-digit prefix and 154 bits for
                // the asset reference.
                switch (Convert.ToInt16(partition, 2))
                {
                    case 0:
                        i = 40;
                        clen = 12;
                        j = 148;
                        break;
                    case 1:
                        i = 37;
                        clen = 11;
                        j = 151;
                        break;
                    case 2:
                        i = 34;
                        clen = 10;
                        j = 154;
                        break;
                    case 3:
                        i = gtinLen;
                        clen = 9;
                        j = 158;
                        break;
                    case 4:
                        i = 27;
                        clen = 8;
                        j = 161;
                        break;
                    case 5:
                        i = 24;
                        clen = 7;
                        j = 164;
                        break;
                    case 6:
                        i = 20;
                        clen = 6;
                        j = 168;
                        break;
                    default:
                        throw wrpart;

                }


                // Resizes the existing bit strings to the new widths. Add0 is applied with the
                // target width, then Substring keeps the last i (or j) bits, so a field that
                // shrinks loses its leading bits. HEX and gtin are not touched.
                comprefix = Add0(comprefix, i);
                comprefix = comprefix.Substring(comprefix.Length - i);
                ast = Add0(ast, j);
                ast = ast.Substring(ast.Length - j);
            }
        }



        /// <summary>
        /// Company Prefix value. Length depends on partition.
        /// </summary>
        public string Comprefix
        {
            get
            {
                // The decimal prefix is passed to Add0 together with clen, the digit count that
                // goes with the partition (12 for partition 0).
                return Add0(BinToDec(comprefix), clen);
            }

            set
            {
                // The value is written at the current prefix bit width, so Partition must be set
                // first to change that width.
                comprefix = DecToBin(value, comprefix.Length, true);
            }
        }




        /// <summary>
        /// Individual Asset Reference value.
        /// <para>7-bit characters (7 bits per character).</para>
        /// </summary>
        public string AssetType
        {
            get
            {
                // On read, the decoded 7-bit text passes through badexp; on write, the input
                // passes through badcol before encoding.
                return badexp(BinToString7(ast));
            }

            set
            {
                // The encoding fills the current asset width, which follows Partition.
                ast = String7ToBin(badcol( value), ast.Length, true);
            }
        }



        /// <summary>
        /// Global GIAI key value.
        /// </summary>
        public override string GS1Key
        {
            get
            {
                // Splits gtin at the current prefix bit width. The leading bits become a decimal
                // prefix sized by cplen, and the rest are read as 7-bit characters; with partition
                // 0 that is 40 prefix bits, then 148 bits of text.
                return Add0(BinToDec(gtin.Substring(0, comprefix.Length)), cplen) + BinToString7(gtin.Substring(comprefix.Length));
            }

            set
            {
                // The first cplen characters are taken as prefix digits and the rest as asset
                // text. The digit count comes from cplen, but both bit widths come from comprefix,
                // which follows the partition.
                gtin = TagM.DecToBin(value.Substring(0, cplen), comprefix.Length, true) + String7ToBin(value.Substring(cplen), gtin.Length - comprefix.Length, true);
            }
        }

        /// <summary>
        /// Company Prefix Length value. Must be from 6 to 12.
        /// </summary>
        public int CompanyPrefixLengthInGS1
        {
            get
            {
                return cplen;
            }

            set
            {
                // This is the same 6 to 12 range the GS1 constructor enforces. Only cplen changes;
                // partition and clen stay as they are.
                if (value >= 6 && value <= 12)
                    cplen = value;
                else
                    throw wrcplen;
            }
        }

        /// <summary>
        /// header is the fixed 8-bit value that toHexfEPC puts at the start of every hex it builds;
        /// HEX holds the hex form.
        /// </summary>
        private string header = "00111000", HEX;
        private string filter;
        private string partition;
        private string comprefix;
        /// <summary>
        /// clen is the company prefix digit count derived from the partition. cplen is the same
        /// count on the GS1 side, and each conversion copies one into the other.
        /// </summary>
        private int clen;
        private string ast;
        /// <summary>
        /// gtin holds the GS1 key as bits, company prefix bits followed by 7-bit asset characters,
        /// 188 bits once built.
        /// </summary>
        private string gtin;
        private int cplen;


        /// <summary>
        /// Initializes a new instance of the <see cref="GIAI202"/> class with default values.
        /// </summary>
        public GIAI202()
        {
            // The fixed default hex is parsed by fromHex, so every field, including gtin, is
            // derived from it.
            HEX = "380000000000018800000000000000000000000000000000000";
            fromHex();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="GIAI202"/> class with a hexadecimal value of GIAI-202.
        /// </summary>
        /// <param name="hex">51 digits hexadecimal value representing a GIAI-202.</param>
        public GIAI202(String hex)
        {
            // Extra trailing digits are accepted only when they are all '0', and are then cut off.
            // Any other input longer or shorter than 51 digits fails the length check below.
            if (hex.Length > hexLen)
            {
                string hexx = hex.Substring(hexLen), zeros = "";

                for (int i = 0; i < hexx.Length; i++)
                    zeros += "0";

                if (hexx.Equals(zeros))
                    hex = hex.Substring(0, hexLen);
            }

            if (hex.Length != hexLen)
                throw wrlen;

            // Keeps the 202 data bits and drops the two pad bits: bits 0-7 are the header, 8-10
            // the filter and 11-13 the partition.
            string bin = HexToBin(hex).Substring(0, 202);

            partition = bin.Substring(11, 3);

            int i2, j2;

            // Uses the same table as Partition but only needs the widths: i2 is the prefix bit
            // count and j2 the asset bit count.
            switch (Convert.ToInt16(partition, 2))
            {
                case 0:
                    i2 = 40;
                    j2 = 148;
                    break;
                case 1:
                    i2 = 37;
                    j2 = 151;
                    break;
                case 2:
                    i2 = 34;
                    j2 = 154;
                    break;
                case 3:
                    i2 = gtinLen;
                    j2 = 158;
                    break;
                case 4:
                    i2 = 27;
                    j2 = 161;
                    break;
                case 5:
                    i2 = 24;
                    j2 = 164;
                    break;
                case 6:
                    i2 = 20;
                    j2 = 168;
                    break;
                default:
                    throw wrpart;
            }



            // The asset reference starts after the 14 bits of header, filter and partition plus
            // the i2 prefix bits.
            string astx = BinToString7(HexToBin(hex).Substring(14 + i2, j2));

            char[] tabx = astx.ToCharArray();
            // nulzero flips to 1 at the first NUL character (value 0), and any non-NUL character
            // after it throws wrstrnul. So "AB" followed by NULs passes, while "A", NUL, "B"
            // fails.
            int nulzero = 0;
            for (int i = 0; i < tabx.Length; i++)
            {
                if(nulzero == 0 && tabx[i] == 0)
                    nulzero = 1;
                if (nulzero == 1 && tabx[i] != 0)
                    throw wrstrnul;
            }
            // A NUL in the first position means an empty asset reference, which is rejected with
            // wrstrvoid.
            if (tabx[0] == 0)
                throw wrstrvoid;


            // Rebuilds the hex from the 202 data bits plus "00", so the stored hex ends with two
            // zero pad bits whatever the input had there.
            hex = BinToHex(HexToBin(hex).Substring(0, 202) + "00");

            HEX = hex.ToUpper();
            fromHex();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GIAI202"/> class.
        /// </summary>
        /// <param name="filter">Filter in decimal. Length must be 3 digits.</param>
        /// <param name="part">Partition in decimal. Length must be 3 digits.</param>
        /// <param name="company">Company prefix in decimal.</param>
        /// <param name="indassetref">Individual Asset Reference in 7-bit characters.</param>
        public GIAI202(string filter, String part, string company, string indassetref)
        {

            // A filter that does not come out as exactly 3 bits fails the length test below.
            this.filter = DecToBin(filter, 3);

            if (this.filter.Length != 3)
                throw wrlen; // Filter length is 3 digits
            partition = DecToBin(part, 3);

            if (partition.Length != 3)
                throw wrlen;

            // The partition is range-checked on the decimal input here, and again through the
            // switch default.
            if (Convert.ToInt16(part) > 6 || Convert.ToInt16(part) < 0)
                throw wrpart;

            int i, j;
            switch (Convert.ToInt16(partition, 2))
            {
                case 0:
                    i = 40;
                    clen = 12;
                    j = 148;
                    break;
                case 1:
                    i = 37;
                    clen = 11;
                    j = 151;
                    break;
                case 2:
                    i = 34;
                    clen = 10;
                    j = 154;
                    break;
                case 3:
                    i = gtinLen;
                    clen = 9;
                    j = 158;
                    break;
                case 4:
                    i = 27;
                    clen = 8;
                    j = 161;
                    break;
                case 5:
                    i = 24;
                    clen = 7;
                    j = 164;
                    break;
                case 6:
                    i = 20;
                    clen = 6;
                    j = 168;
                    break;
                default:
                    throw wrpart;

            }


            // Each input is encoded at its partition width. The 188 check below rejects any
            // encoding that did not come out at exactly that width.
            comprefix = DecToBin(company, i);
            ast = String7ToBin(badcol( indassetref), j);


            if ((comprefix.Length + ast.Length) != 188)
                throw wrlen;

            // The prefix may have at most clen digits and the asset text at most 30 - clen
            // characters; for example, partition 6 allows 6 and 24.
            if ((BinToDec(comprefix)).Length > clen)
                throw wrcpir;

            if ((BinToString7(ast)).Length > gtinLen - clen)
                throw wrcpir;

            // fromEPC builds HEX and gtin from the fields set above.
            fromEPC();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="GIAI202"/> class.
        /// </summary>
        /// <param name="gs1key">GIAI key : company prefix followed by the individual asset reference.</param>
        /// <param name="comppreflen">Compagny prefix length. All company prefix must be set (From GS1.org website).</param>
        public GIAI202(String gs1key, int comppreflen)
        {
            if (comppreflen >= 6 && comppreflen <= 12)
                cplen = comppreflen;
            else
                throw wrcplen;

            int i2 = 0, j2 = 0;
            // This is the inverse of the partition table: cplen 6 maps to 20 and 168 bits, and
            // cplen 12 maps to 40 and 148 bits.
            switch (cplen)
            {
                case 6:
                    i2 = 20;
                    j2 = 168;
                    break;
                case 7:
                    i2 = 24;
                    j2 = 164;
                    break;
                case 8:
                    i2 = 27;
                    j2 = 161;
                    break;
                case 9:
                    i2 = gtinLen;
                    j2 = 158;
                    break;
                case 10:
                    i2 = 34;
                    j2 = 154;
                    break;
                case 11:
                    i2 = 37;
                    j2 = 151;
                    break;
                case 12:
                    i2 = 40;
                    j2 = 148;
                    break;
            }
            // Substring throws ArgumentOutOfRangeException when the key is shorter than cplen.
            gtin = TagM.DecToBin(gs1key.Substring(0,cplen), i2);

            gtin += String7ToBin(gs1key.Substring(cplen, (gs1key.Length-cplen)), j2);

            // These checks run after encoding. A key longer than 30 characters, or an encoding
            // that does not total 188 bits, is rejected.
            if (gs1key.Length > gtinLen)
                throw wrlen;

            if (gtin.Length != 188)
                throw wrlen;

            // fromGS1 derives the partition, prefix, asset and a filter of 0, then builds HEX.
            fromGS1();

        }

        /// <summary>
        /// Transforms code in EPC to HEX.
        /// </summary>
        public override void fromEPC()
        {
            // HEX is built first, then gtin; both conversions read only the EPC fields.
            toHexfEPC();
            toGS1fEPC();
        }

        /// <summary>
        /// Transforms code in GS1 to HEX.
        /// </summary>
        public override void fromGS1()
        {
            // toHexfEPC reads the EPC fields, so toEPCfGS1 must fill them first.
            toEPCfGS1();
            toHexfEPC();
        }

        /// <summary>
        /// Transforms code in HEX to EPC.
        /// </summary>
        public override void fromHex()
        {
            // toGS1fEPC reads clen and the field bits that toEPCfHex sets.
            toEPCfHex();
            toGS1fEPC();
        }

        private void toEPCfHex()
        {
            // This local gtin shadows the field and holds the hex as bits, cut to 202.
            string gtin = HexToBin(HEX).Substring(0, 202);
            filter = gtin.Substring(8, 3);
            partition = gtin.Substring(11, 3);

            // Rejects partition 7 before the switch is reached.
            if (Convert.ToInt16(partition, 2) > 6 || Convert.ToInt16(partition, 2) < 0)
                throw wrpart;

            int i, j;
            switch (Convert.ToInt16(partition, 2))
            {
                case 0:
                    i = 40;
                    clen = 12;
                    j = 148;
                    break;
                case 1:
                    i = 37;
                    clen = 11;
                    j = 151;
                    break;
                case 2:
                    i = 34;
                    clen = 10;
                    j = 154;
                    break;
                case 3:
                    i = gtinLen;
                    clen = 9;
                    j = 158;
                    break;
                case 4:
                    i = 27;
                    clen = 8;
                    j = 161;
                    break;
                case 5:
                    i = 24;
                    clen = 7;
                    j = 164;
                    break;
                case 6:
                    i = 20;
                    clen = 6;
                    j = 168;
                    break;
                default:
                    throw wrpart;

            }

            comprefix = gtin.Substring(14, i);
            ast = gtin.Substring(14 + i, j);

            // These are the same digit limits as in the four-argument constructor.
            if ((BinToDec(comprefix)).Length > clen)
                throw wrcpir;

            if ((BinToString7(ast)).Length > gtinLen - clen)
            {
                throw wrcpir;
            }
        }

        private void toEPCfGS1()
        {
            // clen takes the GS1 prefix length, so the getters and URIs use it afterwards.
            clen = cplen;

            int i2 = 0, j2 = 0;
            // The partition bits equal 12 - cplen: cplen 6 gives "110" (6), and cplen 12 gives
            // "000".
            switch (cplen)
            {
                case 6:
                    partition = "110";
                    i2 = 20;
                    j2 = 168;
                    break;
                case 7:
                    partition = "101";
                    i2 = 24;
                    j2 = 164;
                    break;
                case 8:
                    partition = "100";
                    i2 = 27;
                    j2 = 161;
                    break;
                case 9:
                    partition = "011";
                    i2 = gtinLen;
                    j2 = 158;
                    break;
                case 10:
                    partition = "010";
                    i2 = 34;
                    j2 = 154;
                    break;
                case 11:
                    partition = "001";
                    i2 = 37;
                    j2 = 151;
                    break;
                case 12:
                    partition = "000";
                    i2 = 40;
                    j2 = 148;
                    break;
                default:
                    throw wrcplen;


            }

            // gtin already holds its bits at these widths, so it is split without re-encoding. The
            // filter resets to 0 because the GS1 key carries none.
            comprefix = gtin.Substring(0, i2);
            ast = gtin.Substring(i2, j2);
            filter = "000";
        }

        private void toGS1fEPC()
        {
            // clen is set either from the partition table or from the range-checked cplen, so one
            // case of the switch matches.
            cplen = clen;
            int i2 = 0, j2 = 0;
            switch (clen)
            {
                case 6:
                    i2 = 20;
                    j2 = 168;
                    break;
                case 7:
                    i2 = 24;
                    j2 = 164;
                    break;
                case 8:
                    i2 = 27;
                    j2 = 161;
                    break;
                case 9:
                    i2 = gtinLen;
                    j2 = 158;
                    break;
                case 10:
                    i2 = 34;
                    j2 = 154;
                    break;
                case 11:
                    i2 = 37;
                    j2 = 151;
                    break;
                case 12:
                    i2 = 40;
                    j2 = 148;
                    break;
            }
            // Add0 sizes each bit string to its width before they are joined into the 188-bit key.
            gtin = (Add0(comprefix, i2) + Add0(ast, j2));
        }

        private void toHexfEPC()
        {
            // 8 + 3 + 3 + 188 = 202 bits. The loop appends zeros up to 204 bits, so the string
            // converts to exactly 51 hex digits.
            string thishex = header + filter + partition + comprefix + ast;

            while(thishex.Length < 204)
            {
                thishex= thishex + "0";
            }

            HEX = (BinToHex(thishex)).ToUpper();
        }




        /// <summary>
        ///  Gets the EPC URI.
        /// </summary>
        /// <returns>string EPC URI</returns>
        public override string getEPC()
        {
            // The decoded 7-bit text passes through badexp before it goes into the URI.
            string highast = badexp(BinToString7(ast));

            // The tag URI joins the filter, the prefix padded to clen digits and the asset text,
            // separated by dots.
            return "urn:epc:tag:giai-202:" + BinToDec(filter) + "." + Add0(BinToDec(comprefix), clen) + "." + highast;
        }

        /// <summary>
        ///  Gets Pure EPC URI.
        /// </summary>
        /// <returns>string Pure EPC URI</returns>
        public override string getPureEPC()
        {
            string highast = badexp(BinToString7(ast));
            // The pure identity URI leaves out the filter.
            return "urn:epc:id:giai:" + Add0(BinToDec(comprefix), clen) + "." + highast;
        }


        /// <summary>
        /// Gets 51 digits Hexadecimal code.
        /// </summary>
        /// <returns>string Hexadecimal code</returns>
        public override string getHEX()
        {
            return HEX;
        }

        /// <summary>
        /// Gets GIAI key.
        /// </summary>
        /// <returns>string GIAI key</returns>
        public override string getGS1()
        {
            int i2 = 0, j2 = 0;
            switch (cplen)
            {
                case 6:
                    i2 = 20;
                    j2 = 168;
                    break;
                case 7:
                    i2 = 24;
                    j2 = 164;
                    break;
                case 8:
                    i2 = 27;
                    j2 = 161;
                    break;
                case 9:
                    i2 = gtinLen;
                    j2 = 158;
                    break;
                case 10:
                    i2 = 34;
                    j2 = 154;
                    break;
                case 11:
                    i2 = 37;
                    j2 = 151;
                    break;
                case 12:
                    i2 = 40;
                    j2 = 148;
                    break;
            }

            // "(8004)" is the GS1 application identifier for GIAI. cplen picks the split point in
            // gtin through the same width table as above.
            return "(8004)" + Add0(BinToDec(gtin.Substring(0, i2)), cplen) + BinToString7(gtin.Substring(i2, j2));
        }
    }
}

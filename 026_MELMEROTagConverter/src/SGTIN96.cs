/*
 * Represents an SGTIN-96 tag in three forms kept in step: the 24-character hex string, EPC fields
 * as bit strings (filter, partition, company prefix, item reference, 38-bit numeric serial), and
 * GS1 fields (14-digit GTIN as bits, numeric serial, company prefix length). Constructors fill one
 * form and call fromHex, fromEPC or fromGS1, which derive the other two, always through the EPC
 * fields. Property setters change only their own form, so the matching from* method has to be
 * called afterwards for the others to follow. The 96 bits are an 8-bit header, 3-bit filter, 3-bit
 * partition, 44 bits shared by prefix and item reference, and the serial at bits 58-95.
 */
using System;
using System.Linq;

namespace MELMERO.TagConverter
{
    public class SGTIN96 : TagM
    {
        /// <summary>
        /// 24 hex characters hold exactly the 96 bits, so no padding bits exist.
        /// </summary>
        private const int hexLen = 24;
        /// <summary>
        /// Digits in a GTIN; also used as the bit offset 14 of the company prefix and as the item
        /// reference width for partition 3.
        /// </summary>
        private const int gtinLen = 14;

        /// <summary>
        /// Upper-case hex of the whole tag, rebuilt by toHexfEPC whenever the EPC fields are the
        /// source.
        /// </summary>
        private string HEX;

        /// <summary>
        /// EPC fields are strings of '0' and '1' at widths fixed by the partition.
        /// </summary>
        private string filter;
        private string partition;
        private string comprefix;
        /// <summary>
        /// Decimal digits of the company prefix for the current partition; the item reference has
        /// 13 - clen digits.
        /// </summary>
        private int clen;
        private string itemref;
        private string serialnum;

        /// <summary>
        /// GS1 side: gtin is the 14-digit GTIN as bits, serial is a decimal number as bits of at
        /// most 38, and cplen mirrors clen within 6..12.
        /// </summary>
        private string gtin;
        private string serial;
        private int cplen;

        /// <summary>
        /// Computes the GTIN check digit from the first 13 digits: even positions weigh 3, odd
        /// positions 1. Example: 0000000000001 has its 1 at index 12, sum 3, so the digit is (10 -
        /// 3) mod 10 = 7. Fewer than 13 digits makes the indexing throw.
        /// </summary>
        protected override string findsum(string num)
        {
            int sum = 0;
            int[] temp = new int[num.Length];
            for (int i = 0; i < num.Length; i++)
            {
                temp[i] = Convert.ToInt16(num.Substring(i, 1));
            }
            sum = (3) * (temp[0] + temp[2] + temp[4] + temp[6] + temp[8] + temp[10] + temp[12])
                + (temp[1] + temp[3] + temp[5] + temp[7] + temp[9] + temp[11]);

            // The outer mod turns a sum already divisible by 10 into 0 rather than 10.
            sum = mod(10 - mod(sum, 10), 10);

            return sum.ToString();
        }

        /// <summary>
        /// Eight-bit header converted to the first two hex characters by toHexfEPC.
        /// </summary>
        private string header = "00110000";

        public override string Header
        {
            get
            {
                return header;
            }
        }

        public override string Hex
        {
            get
            {
                return HEX;
            }
            set
            {
                // Only the length is checked; the fields are not updated until fromHex is called.
                if (value.Length != hexLen) throw wrlen;
                HEX = value.ToUpper();
            }
        }

        public string Filter
        {
            get
            {
                return BinToDec(filter);
            }
            set
            {
                // Keeps the current width; like the other EPC setters it leaves HEX and GS1
                // unchanged until fromEPC runs.
                filter = DecToBin(value, filter.Length, true);
            }
        }
        public string Partition
        {
            get
            {
                return BinToDec(partition);
            }
            set
            {
                // A new partition re-derives clen and the prefix and item reference bit widths
                // from the same table the constructors use.
                partition = DecToBin(value, partition.Length, true);

                int CPIlen;
                int ITEMlen;
                switch (Convert.ToInt16(partition, 2))
                {
                    case 0: CPIlen = 40; clen = 12; ITEMlen = 4;
                        break;
                    case 1: CPIlen = 37; clen = 11; ITEMlen = 7;
                        break;
                    case 2: CPIlen = 34; clen = 10; ITEMlen = 10;
                        break;
                    case 3: CPIlen = 30; clen = 9; ITEMlen = gtinLen;
                        break;
                    case 4: CPIlen = 27; clen = 8; ITEMlen = 17;
                        break;
                    case 5: CPIlen = 24; clen = 7; ITEMlen = 20;
                        break;
                    case 6: CPIlen = 20; clen = 6; ITEMlen = 24;
                        break;
                    default: throw wrpart;
                }

                // Add0 and then keeping the rightmost characters fixes each field at its new width
                // while keeping its low-order bits; shrinking drops the high bits.
                comprefix = Add0(comprefix, CPIlen);
                comprefix = comprefix.Substring(comprefix.Length - CPIlen);

                itemref = Add0(itemref, ITEMlen);
                itemref = itemref.Substring(itemref.Length - ITEMlen);
            }
        }
        public string Comprefix
        {
            get
            {
                // Padded with Add0 to clen digits so leading zeros of the prefix are kept.
                return Add0(BinToDec(comprefix), clen);
            }
            set
            {
                comprefix = DecToBin(value, comprefix.Length, true);
            }
        }
        public string Itemref
        {
            get
            {
                // 13 - clen digits, because prefix and item reference fill the 13 GTIN digits
                // before the check digit.
                return Add0(BinToDec(itemref), 13 - clen);
            }
            set
            {
                itemref = DecToBin(value, itemref.Length, true);
            }
        }
        public string SerialEPC
        {
            get
            {
                // The serial is numeric here: 38 bits hold values up to 274877906943.
                return BinToDec(serialnum);
            }
            set
            {
                serialnum = DecToBin(value, serialnum.Length, true);
            }
        }

        public override string GS1Key
        {
            get
            {
                // Padded to 14 digits; the setter changes only the GS1 form until fromGS1 is
                // called.
                return Add0(BinToDec(gtin), gtinLen);
            }
            set
            {
                gtin = DecToBin(value, gtin.Length, true);
            }
        }
        public string SerialGS1
        {
            get
            {
                // Same bits as serialnum after a conversion, read as a decimal number.
                return BinToDec(serial);
            }
            set
            {
                serial = DecToBin(value, serial.Length, true);
            }
        }

        public int CompanyPrefixLengthInGS1
        {
            get
            {
                return cplen;
            }
            set
            {
                // Values outside 6..12 throw wrcplen, matching the cases toEPCfGS1 maps to a
                // partition.
                if (value >= 6 && value <= 12) cplen = value;
                else throw wrcplen;
            }
        }

        /// <summary>
        /// Default constructor. Represents an empty 96-bit (24-Char) SGTIN-96 tag.
        /// </summary>
        public SGTIN96()
        {
            // Parsed through fromHex so every field starts consistent with this hex.
            HEX = "300000000000000000000000";
            fromHex();
        }
        
        /// <summary>
        /// Creates an SGTIN-96 tag from a Hex string. Hex trailed by additional data is allowed. The additional data is removed if it consists only of zeros.
        /// </summary>
        /// <param name="hex">Hex string to be interpreted.</param>
        public SGTIN96(string hex)
        {
            // Characters beyond 24 are dropped only when all are '0'; otherwise the length check
            // throws wrlen.
            if (hex.Length > hexLen)
            {
                string cut = hex.Substring(hexLen);
                string zero = "";
                for (int i = 0; i < cut.Length; i++) zero += "0";
                if (cut.Equals(zero)) hex = hex.Substring(0,hexLen);
            }
            if (hex.Length != hexLen)
            {
                throw wrlen;
            }

            // All 96 bits are payload, so the hex is stored as given apart from upper-casing.
            HEX = hex.ToUpper();
            fromHex();
        }
        /// <summary>
        /// Creates an SGTIN-96 tag from the EPC way.
        /// </summary>
        /// <param name="filter">Filter in decimal plain text. Must be 3 bits (0-7).</param>
        /// <param name="part">Partition in decimal plain text. Must be 3 bits (0-7).</param>
        /// <param name="company">Company Prefix in decimal plain text. Must be either {40-bit,37-bit,34-bit,30-bit,27-bit,24-bit,20-bit} long (0-9).</param>
        /// <param name="itemref">Item Reference in decimal plain text. Must be either {4-bit,7-bit,10-bit,14-bit,17-bit,20-bit,24-bit} long (0-9).</param>
        /// <param name="serial">Serial Number in decimal plain text. Must be 38 bits (0-9).</param>
        public SGTIN96(string filter, string part, string company, string itemref, string serial)
        {
            // Values are converted to their field widths, and wrlen is thrown when the result is
            // not exactly that width.
            this.filter = DecToBin(filter,3);
            if (this.filter.Length != 3) throw wrlen;
            partition = DecToBin(part,3);
            if (partition.Length != 3) throw wrlen;
            // Partition 7 fits in 3 bits but has no table entry, so wrpart is thrown.
            if (Convert.ToInt16(part) > 6 || Convert.ToInt16(part) < 0 ) throw wrpart;

            int CPIlen;
            int ITEMlen;
            // Partition selects prefix bits, prefix digits and item reference bits; bits always
            // total 44 and digits 13.
            switch (Convert.ToInt16(partition, 2))
            {
                case 0: CPIlen = 40; clen = 12; ITEMlen = 4;
                    break;
                case 1: CPIlen = 37; clen = 11; ITEMlen = 7;
                    break;
                case 2: CPIlen = 34; clen = 10; ITEMlen = 10;
                    break;
                case 3: CPIlen = 30; clen = 9; ITEMlen = gtinLen;
                    break;
                case 4: CPIlen = 27; clen = 8; ITEMlen = 17;
                    break;
                case 5: CPIlen = 24; clen = 7; ITEMlen = 20;
                    break;
                case 6: CPIlen = 20; clen = 6; ITEMlen = 24;
                    break;
                default: throw wrpart;
            }

            comprefix = DecToBin(company, CPIlen);
            this.itemref = DecToBin(itemref, ITEMlen);
            if (comprefix.Length + this.itemref.Length != 44) throw wrlen;

            // The serial must fill exactly the 38-bit field.
            serialnum = DecToBin(serial, 38);
            if (serialnum.Length != 38) throw wrlen;

            // Bit widths permit more digits than the partition does: 40 bits reach 1099511627776,
            // thirteen digits, while partition 0 allows twelve, so decimal lengths are checked
            // too.
            if (BinToDec(comprefix).Length > clen) throw wrcpir;
            if (BinToDec(this.itemref).Length > (13 - clen)) throw wrcpir;

            // With the EPC fields set, fromEPC builds HEX and the GS1 fields.
            fromEPC();
        }
        /// <summary>
        /// Creates an SGTIN-96 tag from the GS1 way. Filter = 0.
        /// </summary>
        /// <param name="gs1key">GS1 key in decimal plain text. Must be up to 14 digits (0-9).</param>
        /// <param name="serial">Serial Number in decimal plain text. Must be 38 bits (0-9).</param>
        /// <param name="comppreflen">Length of the Company Prefix. Must be between 6 and 12.</param>
        public SGTIN96(string gs1key, string serial, int comppreflen)
        {
            // Only the digit count of gs1key is checked; its last digit is not used when deriving
            // EPC fields.
            gtin = DecToBin(gs1key);
            if (gs1key.Length > gtinLen) throw wrlen;
            this.serial = DecToBin(serial);
            // A serial needing more than 38 bits cannot fit the EPC field and throws wrlen.
            if (this.serial.Length > 38) throw wrlen;
            if (comppreflen >= 6 && comppreflen <= 12) cplen = comppreflen;
            else throw wrcplen;


            // fromGS1 derives the EPC fields and then HEX, leaving the GS1 fields as given.
            fromGS1();
        }


        /// <summary>
        /// Each from* method treats its own form as the source; EPC fields are filled first
        /// whenever they are a target, since hex and GS1 are built only from them.
        /// </summary>
        public override void fromEPC()
        {
            toHexfEPC();
            toGS1fEPC();
        }
        public override void fromGS1()
        {
            toEPCfGS1();
            toHexfEPC();
        }
        public override void fromHex()
        {
            toEPCfHex();
            toGS1fEPC();
        }


        private void toEPCfHex()
        {
            // All 96 bits are parsed.
            string bin = HexToBin(HEX);

            // Fixed offsets: filter at bits 8-10, partition 11-13, prefix from bit 14, serial at
            // 58-95.
            filter = bin.Substring(8, 3);
            partition = bin.Substring(11, 3);
            if (Convert.ToInt16(partition, 2) > 6 || Convert.ToInt16(partition, 2) < 0) throw wrpart;
            serialnum = bin.Substring(58, 38);

            int CPIlen;
            int ITEMlen;
            switch (Convert.ToInt16(partition, 2))
            {
                case 0: CPIlen = 40; clen = 12; ITEMlen = 4;
                    break;
                case 1: CPIlen = 37; clen = 11; ITEMlen = 7;
                    break;
                case 2: CPIlen = 34; clen = 10; ITEMlen = 10;
                    break;
                case 3: CPIlen = 30; clen = 9; ITEMlen = gtinLen;
                    break;
                case 4: CPIlen = 27; clen = 8; ITEMlen = 17;
                    break;
                case 5: CPIlen = 24; clen = 7; ITEMlen = 20;
                    break;
                case 6: CPIlen = 20; clen = 6; ITEMlen = 24;
                    break;
                default: throw wrpart;
            }

            // gtinLen serves here as the prefix's bit offset 14.
            comprefix = bin.Substring(gtinLen, CPIlen);
            itemref = bin.Substring(gtinLen + CPIlen, ITEMlen);

            // Rejects a prefix or item reference with more decimal digits than the partition
            // allows.
            if (BinToDec(comprefix).Length > clen) throw wrcpir;
            if (BinToDec(itemref).Length > (13 - clen)) throw wrcpir;

        }
        private void toEPCfGS1()
        {
            // The GS1 serial may have fewer than 38 bits, so Add0 brings it to the EPC field
            // width.
            serialnum = Add0(serial, 38);

            clen = cplen;
            int CPIlen;
            int ITEMlen;
            // Maps prefix length to partition, 6 digits giving 110 down to 12 giving 000; hexLen
            // is 24 here, so cplen 6 gets 20 + 24 bits and cplen 7 gets 24 + 20, the same widths
            // as the table in toEPCfHex.
            switch (cplen)
            {
                case 6: partition = "110"; CPIlen = 20; ITEMlen = hexLen;
                    break;
                case 7: partition = "101"; CPIlen = hexLen; ITEMlen = 20;
                    break;
                case 8: partition = "100"; CPIlen = 27; ITEMlen = 17;
                    break;
                case 9: partition = "011"; CPIlen = 30; ITEMlen = 14;
                    break;
                case 10: partition = "010"; CPIlen = 34; ITEMlen = 10;
                    break;
                case 11: partition = "001"; CPIlen = 37; ITEMlen = 7;
                    break;
                case 12: partition = "000"; CPIlen = 40; ITEMlen = 4;
                    break;
                default: throw wrcplen;
            }

            // Digit 0 of the GTIN is the indicator, digits 1..cplen the prefix, digits cplen+1..12
            // the rest of the item reference, and digit 13 is dropped. Example: 10614141000415
            // with cplen 7 gives prefix 0614141 and item reference 100041.
            comprefix = Add0(BinToDec(gtin),gtinLen).Substring(1, (cplen));
            comprefix = DecToBin(comprefix, CPIlen);
            itemref = Add0(BinToDec(gtin), gtinLen).Substring(0, 1) + (Add0(BinToDec(gtin), gtinLen)).Substring(1 + cplen, 12 - cplen);
            itemref = DecToBin(itemref, ITEMlen);
            // The GS1 form has no filter, so it becomes 0.
            filter = "000";
        }
        private void toGS1fEPC()
        {
            // Reverses the split in toEPCfGS1: the first item reference digit is put back in front
            // of the prefix, followed by the remaining item reference digits.
            cplen = clen;
            serial = serialnum;

            gtin = Add0(BinToDec(itemref), 13-cplen).Substring(0,1) + Add0(BinToDec(comprefix), cplen) + Add0(BinToDec(itemref), 13-cplen).Substring(1, 12 - cplen);
            // The check digit is computed from the 13 assembled digits.
            gtin += findsum(gtin);
            gtin = DecToBin(gtin, DecToBin(new String('9', gtinLen)).Length);//previous line calculates sum and adds it
        }
        private void toHexfEPC()
        {
            // Header and the other 88 bits are converted separately; 88 is a multiple of 4, so the
            // parts give 2 + 22 hex characters.
            HEX = BinToHex(header) + BinToHex(filter + partition + comprefix + itemref + serialnum);
            HEX = HEX.ToUpper();
        }

        public override string getEPC()
        {
            // Tag URI including the filter, with the serial as a plain decimal number.
            return ("urn:epc:tag:sgtin-96:" + BinToDec(filter) + "." + Add0(BinToDec(comprefix), clen) + "." + Add0(BinToDec(itemref), 13 -clen)
                + "." + BinToDec(serialnum));
        }
        public override string getPureEPC()
        {
            // Pure identity URI omits the filter.
            return ("urn:epc:id:sgtin:" + Add0(BinToDec(comprefix), clen) + "." + Add0(BinToDec(itemref), 13 - clen) + "." + BinToDec(serialnum));
        }

        public override string getHEX()
        {
            return HEX;
        }

        public override string getGS1()
        {
            // GS1 element string with (01) before the 14-digit GTIN and (21) before the decimal
            // serial.
            return "(01)" + Add0(BinToDec(gtin), gtinLen) + "(21)" + BinToDec(serial);
        }
    }
}

/*
 * Converts an ADI tag between three forms: a hex string, EPC-side binary fields (filter, cage,
 * partnum, serialnum) and GS1-side binary fields (cag, pno, ser). Each constructor fills one form
 * and then calls fromHex, fromEPC or fromGS1, which derive the other two. In the bit layout an
 * 8-bit header comes first, then a 6-bit filter and a 36-bit CAGE, and last the part number and
 * serial. Each of those two is a run of 6-bit character codes from cd, closed by a "000000" group.
 * Property setters change only their own field, so the matching from… method must run before hex
 * or the get… strings reflect the change.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MELMERO.TagConverter
{
    public class ADI : TagM
    {
        /// <summary>
        /// Bounds, in hex characters, that the Hex setter accepts.
        /// </summary>
        private const int hexLenMax = 109;
        private const int hexLenMin = 17;

        private const int cagLen = 6;

        private string HEX;
        private string filter;
        private string cage;
        private string partnum;
        private string serialnum;
        /// <summary>
        /// Bit lengths of the part number and serial, each including its terminator group, as found
        /// by toEPCfHex.
        /// </summary>
        private int plen, slen;

        private string cag;
        private string pno;
        private string ser;

        private static Exception wrendoffield = new Exception("Неверные символы в поле PartNumber или SerialNumber, нет последовательности конца поля \"000000\".");
        private static Exception wr6str = new Exception("Неверные символы в поле PartNumber или SerialNumber.");
        private static Exception wrs6len = new Exception("Неверная длина двоичной строки в CAGE/DoDAAC, PartNumber или SerialNumber");
        private static Exception wrcagestr = new Exception("Неверные символы в поле CAGE/DoDAAC.");
        private static Exception wrcagelen = new Exception("Неверная длина поля CAGE/DoDAAC.");

        /// <summary>
        /// Maps each allowed character to its 6-bit code. No entry is "000000", so that group can
        /// only mean end of field, and none is "100000", the prefix that marks a 5-character CAGE.
        /// </summary>
        public new static readonly Dictionary<string, string> cd = new Dictionary<string, string> { { "A", "000001" },
            { "B", "000010" }, { "C", "000011" }, { "D", "000100" }, { "E", "000101" }, { "F", "000110" }, { "G", "000111" }, { "H", "001000" },
            { "I", "001001" }, { "J", "001010" }, { "K", "001011" }, { "L", "001100" }, { "M", "001101" }, { "N", "001110" }, { "O", "001111" },
            { "P", "010000" }, { "Q", "010001" }, { "R", "010010" }, { "S", "010011" }, { "T", "010100" }, { "U", "010101" }, { "V", "010110" },
            { "W", "010111" }, { "X", "011000" }, { "Y", "011001" }, { "Z", "011010" },
            { "0", "110000" }, { "1", "110001" }, { "2", "110010" }, { "3", "110011" }, { "4", "110100" }, { "5", "110101" }, { "6", "110110" },
            { "7", "110111" }, { "8", "111000" }, { "9", "111001" },
            { "-", "101101" }, { "#", "100011" }, { "/", "101111" }};

        //в conv CAGE 5->6 cs "100000" + cagedod

        //Bad ADI symbols list
        private static readonly Dictionary<char, string> adibadsymb = new Dictionary<char, string> {
            { '/', "2F" },
            { '#', "23" }
            };

        override protected string findsum(string num)
        {
            return "";
        }

        private string header = "00111011";
        public override string Header { get { return header; } }

        public override string Hex {
            get
            {
                return HEX;
            }
            // Only checks the length and uppercases; fromHex has to be called before the fields
            // reflect the new value.
            set
            {
                if ((value.Length < hexLenMin) || (value.Length > hexLenMax)) throw wrlen;
                HEX = value.ToUpper();
            }
        }

        public string Filter {
            get
            {
                return BinToDec(filter);
            }
            set
            {
                // Uses the inherited DecToBin to store the filter as a 6-bit string.
                filter = DecToBin(value, 6, true);
            }
        }

        public string CAGEDoDAAC {
            get
            {
                return BinToCage(cage);
            }
            set
            {
                // The same 5–6 bound as CageToBin, checked first so that the base wrlen exception
                // is thrown instead of wrcagelen.
                if ((value.Length < 5)||(value.Length>6)) throw wrlen;
                cage = CageToBin(value);
            }
        }

        public string Partnum {
            get
            {
                return adibadexp(BinToString6(partnum,false));
            }
            set
            {
                // Escaped forms such as "%2F" are turned back into the raw character before
                // encoding, so either spelling is accepted.
                partnum = String6ToBin(adibadcol(value),false);
            }
        }

        public string SerialEPC {
            get
            {
                return adibadexp(BinToString6(serialnum,true));
            }
            set
            {
                // True allows '#' as the first serial character only.
                serialnum = String6ToBin(adibadcol(value),true);
            }
        }

        public string CAGEDoDAACGS1 {
            get
            {
                return BinToCage(cag);
            }
            set
            {
                if ((value.Length < 5) || (value.Length > 6)) throw wrlen;
                cag = CageToBin(value);
            }
        }

        public string PartnumGS1 {
            get
            {
                return BinToString6(pno,false);
            }
            set
            {
                pno = String6ToBin(value,false);
            }
        }

        public string SerialGS1 {
            get
            {
                return BinToString6(ser, true);
            }
            set
            {
                ser = String6ToBin(value,true);
            }
        }

        public override string GS1Key
        {
            // ADI has no GS1 key. Reading it throws, and the setter ignores the value.
            get { throw new Exception("No GS1Key in ADI."); }
            set { }
        }

        public ADI()
        {
            // Default tag, decoded through fromHex like any other input.
            HEX = "3B3C1C30C310844B7023C6D06FE7900";
            fromHex();
        }

        public ADI(string hex)
        {
            HEX = hex.ToUpper();
            fromHex();
        }

        public ADI(string filter, string cagedod, string partnumber, string serialnumber)
        {
            this.filter = DecToBin(filter, 6);
            cage = CageToBin(cagedod);            
            partnum = String6ToBin(adibadcol(partnumber),false);
            serialnum = String6ToBin(adibadcol(serialnumber),true);
            // The bounds count terminator bits. Part number: 6..198 bits is 0..32 characters plus
            // the end group (198/6 = 33 groups). Serial: 12..186 bits is 1..30 characters plus the
            // end group.
            if ((partnum.Length < 6) || (partnum.Length > 198) || (serialnum.Length < 12) || (serialnum.Length > 186) || (this.filter.Length != 6))
                throw wrlen;
            fromEPC();
        }

        public ADI(string cagedod, string pno, string ser)
        {
            cag = CageToBin(cagedod);
            this.pno = String6ToBin(pno,false);
            this.ser = String6ToBin(ser,true);
            // This path has no length check, unlike the EPC constructor.
            fromGS1();
        }

        public override void fromEPC()
        {
            // The order matters: hex is built from the EPC fields, which are then copied to the
            // GS1 side.
            toHexfEPC();
            toGS1fEPC();
        }

        public override void fromGS1()
        {
            // The GS1 fields are copied to the EPC side first, because toHexfEPC reads only the
            // EPC fields.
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
            string bin = HexToBin(HEX);
            // Bits 0–7 are the header and are not checked here.
            filter = bin.Substring(8, 6);
            cage = bin.Substring(14, 36);
            // The result is discarded; the call validates the CAGE and throws wrcagelen or
            // wrcagestr.
            BinToCage(cage);
            // The length runs from bit 50 to the end of the terminator. For part number "AB", the
            // terminator starts at 62, so plen = 62 - 50 + 6 = 18. If no terminator is found,
            // FindEndOfField returns -1, the length turns negative and Substring throws instead.
            plen = FindEndOfField(bin, 50) - 50 + 6;
            // The serial search starts just after the part number, so with plen 18 it scans from
            // bit 68.
            slen = FindEndOfField(bin, plen+50) - plen - 50 + 6;
            partnum = bin.Substring(50,plen);
            serialnum = bin.Substring(50+plen,slen);
            if ((partnum.Length < 6) || (partnum.Length > 198) || (serialnum.Length < 12) || (serialnum.Length > 186) || (filter.Length != 6))
                throw wrlen;
            // Decoding and then discarding validates the characters and '#' placement in both
            // fields.
            BinToString6(partnum,false);
            BinToString6(serialnum,true);

        }

        /// <summary>
        /// Scans in 6-bit steps from start and returns the index of the first "000000" group.
        /// Returns -1 if none fits before the end.
        /// </summary>
        private static int FindEndOfField(string bin, int start)
        {
            for (int i = start; i + 6 <= bin.Length; i += 6)
            {
                if (bin.Substring(i, 6) == "000000") return i;
            }
            return -1;
        }

        private void toEPCfGS1()
        {
            partnum = pno;
            serialnum = ser;
            cage = cag;
            // The GS1 form carries no filter, so it becomes all zero bits.
            filter = "000000";
        }

        private void toGS1fEPC()
        {
            cag = cage;
            pno = partnum;
            ser = serialnum;
        }

        private void toHexfEPC()
        {
            string bin = header + filter + cage + partnum + serialnum;
            while (bin.Length / 4 * 4 != bin.Length) bin = bin + "0";
            HEX = BinToHex(bin).ToUpper();
        }

        /// <summary>
        /// Escapes each adibadsymb character as '%' plus its code, so "A/B" becomes "A%2FB".
        /// </summary>
        protected static string adibadexp(string s)
        {
            for (int i = 0; i < adibadsymb.Count; i++)
            {
                s = s.Replace(adibadsymb.Keys.ElementAt(i).ToString(), "%" + adibadsymb[adibadsymb.Keys.ElementAt(i)]);
            }
            return s;
        }

        /// <summary>
        /// Reverses adibadexp by replacing each '%'-code sequence with its character.
        /// </summary>
        protected static string adibadcol(string s)
        {  
            for (int i = 0; i < adibadsymb.Count; i++)
            {
                s = s.Replace("%" + adibadsymb[(adibadsymb.Keys.ElementAt(i))], adibadsymb.Keys.ElementAt(i).ToString());
            }
            return s;
        }

        private static string BinToString6(string s, bool CanFirstBeSharp)
        {
            string res = "";
            string onesym = "";

            // Reverse lookup from 6-bit code to character. It is rebuilt on every call.
            Dictionary<string, string> rcd = new Dictionary<string, string>();

            foreach (KeyValuePair<string, string> item in cd)
            {
                rcd.Add(item.Value, item.Key);
            }
            if (s.Length / 6 * 6 != s.Length) throw wrs6len;
            // The last group must be the terminator. An empty input fails here: Substring with
            // start -6 throws ArgumentOutOfRangeException.
            if (s.Substring(s.Length - 6, 6) != "000000") throw wr6str;
            // Decodes every group except the terminator. A "000000" group elsewhere is not in rcd
            // and throws wr6str.
            for (int i = 0; i < s.Length / 6 - 1; i++)
            {
                onesym = s.Substring(i * 6, 6);
                // '#' is rejected unless CanFirstBeSharp is set and the group is the first one.
                if (!rcd.ContainsKey(onesym)||((onesym == cd["#"])&&(!CanFirstBeSharp||( i != 0))))
                {
                    throw wr6str;
                }
                res = res + rcd[onesym];
            }
            return res;
        }

        private static string String6ToBin(string s, bool CanFirstBeSharp)
        {
            string res = "";
            string onesym = "";

            // Input is uppercased, so lowercase letters are encoded as capitals.
            s = s.ToUpper();

            for (int i = 0; i < s.Length; i++)
            {
                onesym = s.Substring(i, 1);
                if (!cd.ContainsKey(onesym) || ((onesym == "#") && (!CanFirstBeSharp || (i != 0))))
                {
                    throw wr6str;
                }
                res = res + cd[onesym];


            }
            // Always closes the field. An empty input yields just "000000".
            res = res + "000000";
            return res;
        }

        private static string BinToCage(string s)
        {
            string res = "";
            string onesym = "";
            Dictionary<string, string> rcd = new Dictionary<string, string>();

            foreach (KeyValuePair<string, string> item in cd)
            {
                rcd.Add(item.Value, item.Key);
            }
            // A CAGE field is always 36 bits (six groups).
            if (s.Length != 36) throw wrcagelen;
            // A leading "100000" marks a 5-character CAGE. That group is dropped, leaving 30 bits,
            // which decode to 5 characters.
            if (s.Substring(0, 6) == "100000") s = s.Substring(6, 30);
            for (int i = 0; i < s.Length/cagLen; i++)
            {
                onesym = s.Substring(i * 6, 6);
                // Only letters and digits are valid in a CAGE; '-', '#' and '/' throw.
                if (!rcd.ContainsKey(onesym)||(onesym == cd["-"])||(onesym == cd["#"])||(onesym == cd["/"]))
                {
                    throw wrcagestr;
                }
                res = res + rcd[onesym];


            }
            return res;
        }          

        private static string CageToBin(string s)
        {
            string res = "";
            string onesym = "";

            if ((s.Length < 5) || (s.Length > 6)) throw wrcagelen;
            // A 5-character CAGE gets the "100000" prefix, so both lengths end up as 36 bits.
            if (s.Length == 5) res = "100000";

            for (int i = 0; i < s.Length; i++)
            {
                onesym = s.Substring(i, 1);
                // There is no uppercasing here, so lowercase input is not found in cd and throws
                // wr6str.
                if (!cd.ContainsKey(onesym) || (onesym == "-") || (onesym == "#") || (onesym == "/"))
                {
                    throw wr6str;
                }
                res = res + cd[onesym];


            }
            return res;
        }

        public override string getEPC()
        {
            // Reads the GS1-side fields, so after setting EPC properties, fromEPC has to run first
            // for this to reflect them.
            return "urn:epc:tag:adi-var:" + BinToDec(filter) + "." + BinToCage(cag) + "." + adibadexp(BinToString6(pno,false)) + "." + adibadexp(BinToString6(ser,true));
        }

        public override string getPureEPC()
        {
            return "urn:epc:id:adi:" + BinToCage(cag) + "." + adibadexp(BinToString6(pno,false)) + "." + adibadexp(BinToString6(ser,true));
        }

        public override string getHEX()
        {
            return HEX;
        }

        public override string getGS1()
        {
            // Unlike the EPC forms, this leaves '/' and '#' unescaped.
            return "CAGE/DoDACC " + BinToCage(cag) + " PNO " + BinToString6(pno,false) + " SER " + BinToString6(ser,true);
        }
    }
}

/*
 * Converts a DoD-96 EPC between its 24-digit hex form and its fields (4-bit filter, six-character
 * CAGE/DoDAAC, 36-bit serial), which are kept as bit strings. One constructor decodes hex through
 * fromHex; the other encodes the fields, and both end with the hex and both field sets filled. The
 * EPC fields and the g-prefixed GS1 fields are copies of each other, refreshed by toGS1fEPC and
 * toEPCfGS1, so reading either set gives the same values. The get methods render the fields as a
 * tag URI, a pure identity URI or space-separated text.
 */
using System;
using System.Text;

namespace MELMERO.TagConverter
{
    /// <summary>
    /// DoD-96: header 00101111, filter 4 bits, Government Managed Identifier (CAGE/DoDAAC)
    /// as six 8-bit ASCII characters (a 5-character code is led by a space), serial 36 bits.
    /// </summary>
    public class DoD96 : TagM
    {
        /// <summary>
        /// 24 hex digits hold the 96 bits.
        /// </summary>
        const int hexLen = 24;
        private static string header = "00101111";
        private static Exception wrgovman = new Exception("Неверное значение поля CAGE/DoDAAC.");
        private string HEX, filter, govmanid, serialnum;
        private string gfilter, ggovmanid, gserialnum;

        override protected string findsum(string num) { return ""; }
        public override string Header
        {
            get { return header; }
        }
        public override string Hex
        {
            get { return this.HEX; }
            set
            {
                // Only the hex string is replaced; the field values are not decoded again from it.
                if (value.Length != hexLen) throw wrlen;
                this.HEX = value.ToUpper();
            }
        }
        public string Filter
        {
            get { return BinToDec(this.filter); }
        }
        public string GovManId
        {
            get { return BinToAscii(this.govmanid); }
        }
        public string SerialEPC
        {
            get { return BinToDec(this.serialnum); }
        }
        public string FilterGS1
        {
            get { return BinToDec(this.gfilter); }
        }
        public string GovManIdGS1
        {
            get { return BinToAscii(this.ggovmanid); }
        }
        public string SerialGS1
        {
            get { return BinToDec(this.gserialnum); }
        }
        public override string GS1Key
        {
            get { throw new Exception("No GS1Key in DoD-96"); }
            set { }
        }

        public DoD96(string hex)
        {
            // A longer value is accepted only if everything past the 24th digit is zero, e.g. 24
            // digits followed by 0000 is cut to 24; any other length throws wrlen.
            if (hex.Length > hexLen && hex.Substring(hexLen).Trim('0') == "")
                hex = hex.Substring(0, hexLen);
            if (hex.Length != hexLen) throw wrlen;
            this.HEX = hex.ToUpper();
            fromHex();
        }
        public DoD96(string filter, string govmanid, string serial, bool ThisIsGS1)
        {
            string f = DecToBin(filter, 4, true);
            string g = AsciiToBin(govmanid);
            string s = DecToBin(serial, 36, true);
            // The flag only chooses which field set takes the values; either path copies them to
            // the other set and builds the hex.
            if (!ThisIsGS1)
            {
                this.filter = f; this.govmanid = g; this.serialnum = s;
                fromEPC();
            }
            else
            {
                this.gfilter = f; this.ggovmanid = g; this.gserialnum = s;
                fromGS1();
            }
        }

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
            // Bits 0–7 are the header, 8–11 the filter, 12–59 the six 8-bit characters and 60–95
            // the serial.
            string BinHex = HexToBin(this.HEX);
            this.filter = BinHex.Substring(8, 4);
            this.govmanid = BinHex.Substring(12, 48);
            this.serialnum = BinHex.Substring(60, 36);
            // The result is discarded; the call still throws wrgovman if any byte lies outside
            // printable ASCII 32–126, so undecodable hex fails in the constructor.
            BinToAscii(this.govmanid);
            toGS1fEPC();
        }

        private void toEPCfGS1()
        {
            this.filter = this.gfilter;
            this.govmanid = this.ggovmanid;
            this.serialnum = this.gserialnum;
        }
        private void toGS1fEPC()
        {
            this.gfilter = this.filter;
            this.ggovmanid = this.govmanid;
            this.gserialnum = this.serialnum;
        }
        private void toHexfEPC()
        {
            this.HEX = BinToHex(header + this.filter + this.govmanid + this.serialnum).ToUpper();
        }

        private static string AsciiToBin(string code)
        {
            if (code == null || code.Length < 5 || code.Length > 6) throw wrgovman;
            string bin = "";
            // A five-character code is led by a space, e.g. 1ABC2 becomes " 1ABC2", so every code
            // takes 48 bits.
            foreach (char c in code.PadLeft(6, ' '))
            {
                if (c > 127) throw wrgovman;
                bin += Add0(Convert.ToString(c, 2), 8);
            }
            return bin;
        }
        private static string BinToAscii(string bin)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < bin.Length; i += 8)
            {
                int c = Convert.ToInt32(bin.Substring(i, 8), 2);
                if (c < 32 || c > 126) throw wrgovman;
                sb.Append((char)c);
            }
            // Dropping leading spaces gives a padded five-character code back without its pad.
            return sb.ToString().TrimStart(' ');
        }

        public override string getEPC()
        {
            return "urn:epc:tag:usdod-96:" + BinToDec(filter) + "." + BinToAscii(govmanid) + "." + BinToDec(serialnum);
        }
        public override string getPureEPC()
        {
            // The pure identity leaves out the filter.
            return "urn:epc:id:usdod:" + BinToAscii(govmanid) + "." + BinToDec(serialnum);
        }
        public override string getHEX()
        {
            return this.HEX;
        }
        public override string getGS1()
        {
            return "DoD " + BinToDec(this.gfilter) + " " + BinToAscii(this.ggovmanid) + " " + BinToDec(this.gserialnum);
        }
    }
}

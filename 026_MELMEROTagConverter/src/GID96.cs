/*
 * Converts a 96-bit GID tag between a 24-character hex string, EPC fields (28-bit manager, 24-bit
 * object class, 36-bit serial) and a parallel set of GS1-side fields. There is no key or check
 * digit, so moving between the EPC and GS1 fields is a plain copy of the binary strings, and
 * findsum returns an empty string. Constructors fill the hex, EPC or GS1 fields and call fromHex,
 * fromEPC or fromGS1 so the other forms follow. Setters change one field only; a from* call is
 * needed to bring the rest in line.
 */
using System;

namespace MELMERO.TagConverter
{
    public class GID96 : TagM
    {
        /// <summary>
        /// Twenty-four hex digits are 96 bits: 8 header + 28 + 24 + 36. The same constant also
        /// serves as the object class bit width.
        /// </summary>
        const int hexLen = 24;
        private static string header = "00110101";
        private string HEX, manager, obclass, serialnum;
        private string gmanager, gobclass, gserialnum;
        
        override protected string findsum(string num) { return ""; }
        public override  string Header
        {
            get { return header; }
        }
        public override  string Hex
        {
            get { return this.HEX; }
            set
            {
                if (value.Length != hexLen) throw wrlen;
                this.HEX = value.ToUpper();
            }
        }
        public string Manager
        {
            get { return BinToDec(this.manager); }
            // Encodes at the manager's current bit width, so the field must already be filled.
            set { this.manager = DecToBin(value, this.manager.Length, true); }
        }
        public string ObClass
        {
            get { return BinToDec(this.obclass); }
            set { this.obclass = DecToBin(value, this.obclass.Length, true); }
        }
        public string SerialEPC
        {
            get { return BinToDec(this.serialnum); }
            set { this.serialnum = DecToBin(value, this.serialnum.Length, true); }
        }

        public string ManagerGS1
        {
            get { return BinToDec(this.gmanager); }
            set { this.gmanager = DecToBin(value, this.gmanager.Length, true); }
        }
        public string ObClassGS1
        {
            get { return BinToDec(this.gobclass); }
            set { this.gobclass = DecToBin(value, this.gobclass.Length, true); }
        }
        public string SerialGS1
        {
            get { return BinToDec(this.gserialnum); }
            set { this.gserialnum = DecToBin(value, this.gserialnum.Length, true); }
        }
        public override  string GS1Key
        {
            // The getter throws because this layout has no GS1 key, and the setter discards its
            // value.
            get { throw new Exception("No GS1Key in GID-96"); }
            set 
            {
                
            }
        }

        public GID96()
        {
            this.HEX = "350000000000000000000000";
            fromHex();
        }

        public GID96(string hex)
        {
            // Extra hex characters beyond 24 are dropped only when all of them are '0'.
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
        /// ThisIsGS1 decides whether the three numbers fill the EPC fields or the GS1 fields; both
        /// branches use widths 28, 24 and 36 bits and then derive the remaining forms.
        /// </summary>
        public GID96(string managernum, string objectclass, string serial, bool ThisIsGS1)
        {
            if (!ThisIsGS1)
            {
                this.manager = DecToBin(managernum, 28);
                if (this.manager.Length != 28) throw wrlen;
                this.obclass = DecToBin(objectclass, hexLen);
                if (this.obclass.Length != hexLen) throw wrlen;
                this.serialnum = DecToBin(serial, 36);
                if (this.serialnum.Length != 36) throw wrlen;

                fromEPC();
            }
            else 
            {
                this.gmanager = DecToBin(managernum, 28);
                if (this.gmanager.Length != 28) throw wrlen;
                this.gobclass = DecToBin(objectclass, hexLen);
                if (this.gobclass.Length != hexLen) throw wrlen;
                this.gserialnum = DecToBin(serial, 36);
                // In this branch the serial check rejects only a value longer than 36 bits.
                if (this.gserialnum.Length > 36) throw wrlen;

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
            toEPCfHex();
            toGS1fEPC();
        }
        private void toEPCfHex()
        {
            // Bit layout: manager 8–35, object class 36–59, serial 60–95.
            string BinHex = HexToBin(this.HEX);
            this.manager = BinHex.Substring(8, 28);
            this.obclass = BinHex.Substring(36, hexLen);
            this.serialnum = BinHex.Substring(60, 36);
        }
       
        private void toEPCfGS1()
        {
            // Straight copy of the binary strings; no conversion is needed.
            this.serialnum = this.gserialnum;
            this.obclass = this.gobclass;
            this.manager = this.gmanager; 
        }
        private void toGS1fEPC()
        {
            this.gserialnum = this.serialnum;
            this.gobclass = this.obclass;
            this.gmanager = this.manager; 
        }
        private void toHexfEPC()
        {
            // Header and the 88 body bits give 2 + 22 = 24 hex digits.
            this.HEX = BinToHex(header) + BinToHex(this.manager + this.obclass + this.serialnum);
            this.HEX = this.HEX.ToUpper();
        }
        public override string getEPC()
        {
            return "urn:epc:tag:gid-96:" + BinToDec(manager) + "." + BinToDec(obclass)
                 + "." + BinToDec(serialnum);
        }
        public override string getPureEPC()
        {
            return "urn:epc:id:gid:" + BinToDec(manager) + "." + BinToDec(obclass)
                + "." + BinToDec(serialnum);
        }
        public override string getHEX()
        {
            return this.HEX;
        }
        public override string getGS1()
        {
            // GS1 form: "GID " followed by manager, object class and serial in decimal, separated
            // by spaces.
            return "GID " + BinToDec(this.gmanager) + " " + BinToDec(this.gobclass) + " " + BinToDec(this.gserialnum);
        }
    }
}

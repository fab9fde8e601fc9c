using System;
using System.Linq;

namespace MELMERO.TagConverter
{
    /// <summary>
    /// Class implementing a tag format GIAI-96 (Individual Asset Identifier, 96 bits)
    /// </summary>
    public class GIAI96 : TagM
    {
        private const int hexLen = 24;
        private const int gtinLen = 25;

        /// <summary>
        /// Returns the check digit for num.
        /// </summary>
        /// <param name="num">Number that need sum.</param>
        /// <returns>Empty string</returns>
        protected override string findsum(string num)
        {
            return ""; // GIAI96 Has no controle digit
        }

        /// <summary>
        /// Header of EPC tag : "00110100" for GIAI96.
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
                partition = DecToBin(value,partition.Length);
                int i, j;
                switch (Convert.ToInt16(partition, 2))
                {
                    case 0:
                        i = 40;
                        clen = 12;
                        j = 42;
                        break;
                    case 1:
                        i = 37;
                        clen = 11;
                        j = 45;
                        break;
                    case 2:
                        i = 34;
                        clen = 10;
                        j = 48;
                        break;
                    case 3:
                        i = 30;
                        clen = 9;
                        j = 52;
                        break;
                    case 4:
                        i = 27;
                        clen = 8;
                        j = 55;
                        break;
                    case 5:
                        i = hexLen;
                        clen = 7;
                        j = 58;
                        break;
                    case 6:
                        i = 20;
                        clen = 6;
                        j = 62;
                        break;
                    default:
                        throw wrpart;

                }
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
                return Add0(BinToDec(comprefix), clen);
            }

            set
            {
                comprefix = DecToBin(value, comprefix.Length, true);
            }
        }




        /// <summary>
        /// Indidividual Asset Reference value.
        /// </summary>
        public string IndAssetReference
        {
            get
            {
                return Add0(BinToDec(ast), gtinLen - clen);
            }

            set
            {
                ast = TagM.DecToBin(value, ast.Length, true);
            }
        }



        /// <summary>
        /// Global GIAI key value.
        /// </summary>
        public override string GS1Key
        {
            get
            {
                return Add0(BinToDec(gtin), gtinLen);
            }

            set
            {
                gtin = DecToBin(value, gtin.Length);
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
                if (value >= 6 && value <= 12)
                    cplen = value;
                else
                    throw wrcplen;
            }
        }

        private string header = "00110100", HEX;
        private string filter;
        private string partition;
        private string comprefix;
        private int clen;
        private string ast;
        private string gtin;
        private int cplen;


        /// <summary>
        /// Initializes a new instance of the <see cref="GIAI96"/> class with default values.
        /// </summary>
        public GIAI96()
        {
            HEX = "340000000000000000000001";
            fromHex();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="GIAI96"/> class with a hexadecimal value of GIAI-96.
        /// </summary>
        /// <param name="hex">24 digits hexadecimal value representing a GIAI-96.</param>
        public GIAI96(String hex)
        {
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

            HEX = hex.ToUpper();
            fromHex();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GIAI96"/> class.
        /// </summary>
        /// <param name="filter">Filter in decimal. Length must be 3 digits.</param>
        /// <param name="part">Partition in decimal. Length must be 3 digits.</param>
        /// <param name="company">Company prefix in decimal.</param>
        /// <param name="indassetref">Individual Asset Reference number in decimal.</param>
        public GIAI96(string filter, String part, string company, string indassetref)
        {

            this.filter = DecToBin(filter, 3);

            if (this.filter.Length != 3)
                throw wrlen; // Filter length is 3 digits
            partition = DecToBin(part, 3);

            if (partition.Length != 3)
                throw wrlen;

            if (Convert.ToInt16(part) > 6 || Convert.ToInt16(part) < 0)
                throw wrpart;

            int i, j;
            switch (Convert.ToInt16(partition,2))
            {
                case 0:
                    i = 40;
                    clen = 12;
                    j = 42;
                    break;
                case 1:
                    i = 37;
                    clen = 11;
                    j = 45;
                    break;
                case 2:
                    i = 34;
                    clen = 10;
                    j = 48;
                    break;
                case 3:
                    i = 30;
                    clen = 9;
                    j = 52;
                    break;
                case 4:
                    i = 27;
                    clen = 8;
                    j = 55;
                    break;
                case 5:
                    i = hexLen;
                    clen = 7;
                    j = 58;
                    break;
                case 6:
                    i = 20;
                    clen = 6;
                    j = 62;
                    break;
                default:
                    throw wrpart;

            }


            comprefix = DecToBin(company, i);
            ast = DecToBin(indassetref, j);

            if ((comprefix.Length + ast.Length) != 82)
                throw wrlen;

            if ((BinToDec(comprefix)).Length > clen)
                throw wrcpir;

            if ((BinToDec(ast)).Length > gtinLen - clen)
                throw wrcpir;


            fromEPC();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="GIAI96"/> class.
        /// </summary>
        /// <param name="gs1key">GIAI key : company prefix followed by the individual asset reference.</param>
        /// <param name="comppreflen">Compagny prefix length. All company prefix must be set (From GS1.org website).</param>
        public GIAI96(String gs1key, int comppreflen)
        {
            if (comppreflen >= 6 && comppreflen <= 12)
                cplen = comppreflen;
            else
                throw wrcplen;

            while (gs1key.Length < gtinLen)
                gs1key = gs1key.Substring(0, cplen) + "0" + gs1key.Substring(cplen, (gs1key.Length - cplen));

            gtin = DecToBin(gs1key);
            if (gs1key.Length > gtinLen)
                throw wrlen;
            fromGS1();

        }

        /// <summary>
        /// Transforms code in EPC to HEX.
        /// </summary>
        public override void fromEPC()
        {
            toHexfEPC();
            toGS1fEPC();
        }

        /// <summary>
        /// Transforms code in GS1 to HEX.
        /// </summary>
        public override void fromGS1()
        {
            toEPCfGS1();
            toHexfEPC();
        }

        /// <summary>
        /// Transforms code in HEX to EPC.
        /// </summary>
        public override void fromHex()
        {
            toEPCfHex();
            toGS1fEPC();
        }

        private void toEPCfHex()
        {
            string gtin = HexToBin(HEX);
            filter = gtin.Substring(8, 3);
            partition = gtin.Substring(11, 3);

            if (Convert.ToInt16(partition, 2) > 6 || Convert.ToInt16(partition, 2) < 0)
                throw wrpart;

            int i, j;
            switch (Convert.ToInt16(partition, 2))
            {
                case 0:
                    i = 40;
                    clen = 12;
                    j = 42;
                    break;
                case 1:
                    i = 37;
                    clen = 11;
                    j = 45;
                    break;
                case 2:
                    i = 34;
                    clen = 10;
                    j = 48;
                    break;
                case 3:
                    i = 30;
                    clen = 9;
                    j = 52;
                    break;
                case 4:
                    i = 27;
                    clen = 8;
                    j = 55;
                    break;
                case 5:
                    i = hexLen;
                    clen = 7;
                    j = 58;
                    break;
                case 6:
                    i = 20;
                    clen = 6;
                    j = 62;
                    break;
                default:
                    throw wrpart;

            }

            comprefix = gtin.Substring(14, i);
            ast = gtin.Substring(14 + i, j);

            if ((BinToDec(comprefix)).Length > clen)
                throw wrcpir;

            if ((BinToDec(ast)).Length > gtinLen - clen)
                throw wrcpir;


        }

        private void toEPCfGS1()
        {
            clen = cplen;

            int i, j;
            switch (cplen)
            {
                case 6:
                    partition = "110";
                    i = 20;
                    j = 62;
                    break;
                case 7:
                    partition = "101";
                    i = 24;
                    j = 58;
                    break;
                case 8:
                    partition = "100";
                    i = 27;
                    j = 55;
                    break;
                case 9:
                    partition = "011";
                    i = 30;
                    j = 52;
                    break;
                case 10:
                    partition = "010";
                    i = 34;
                    j = 48;
                    break;
                case 11:
                    partition = "001";
                    i = 37;
                    j = 45;
                    break;
                case 12:
                    partition = "000";
                    i = 40;
                    j = 42;
                    break;
                default:
                    throw wrcplen;


            }

            comprefix = DecToBin(Add0(BinToDec(gtin), gtinLen).Substring(0, cplen), i);
            ast = DecToBin(Add0(BinToDec(gtin), gtinLen).Substring(cplen, (gtinLen - cplen)), j);
            filter = "000";
        }

        private void toGS1fEPC()
        {
            cplen = clen;
            gtin = (Add0(BinToDec(comprefix), cplen) + Add0(BinToDec(ast), gtinLen - cplen));
            gtin = DecToBin(gtin, gtinLen);
        }

        private void toHexfEPC()
        {
            HEX = (BinToHex(header) + BinToHex(filter + partition + comprefix + ast)).ToUpper();
        }




        /// <summary>
        ///  Gets the EPC URI.
        /// </summary>
        /// <returns>string EPC URI</returns>
        public override string getEPC()
        {
            return "urn:epc:tag:giai-96:" + BinToDec(filter) + "." + Add0(BinToDec(comprefix), clen) + "." + BinToDec(ast);
        }

        /// <summary>
        ///  Gets Pure EPC URI.
        /// </summary>
        /// <returns>string Pure EPC URI</returns>
        public override string getPureEPC()
        {
            return "urn:epc:id:giai:" + Add0(BinToDec(comprefix), clen) + "." + BinToDec(ast);
        }


        /// <summary>
        /// Gets 24 digits Hexadecimal code.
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
            string gs1key = Add0(BinToDec(gtin), gtinLen);

            gs1key = gs1key.Substring(cplen, gs1key.Length- cplen);
            for (; gs1key.Length > 1 && gs1key.Substring(0,1) == "0"; gs1key = gs1key.Substring(1,(gs1key.Length-1)))
            {
            }

            return "(8004)" + Add0(BinToDec(gtin), gtinLen).Substring(0, cplen) + gs1key; 
        }
    }
}

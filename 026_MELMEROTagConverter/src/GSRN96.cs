using System;
using System.Linq;

namespace MELMERO.TagConverter
{
    /// <summary>
    /// Class implementing a tag format GSRN-96 (Global Service Relation Number, 96 bits)
    /// </summary>
    public class GSRN96 : TagM
    {
        private const int hexLen = 24;
        private const int gtinLen = 18;
        private const string zero24 = "000000000000000000000000";
        private const string zero24hex = "000000";


        /// <summary>
        /// Returns the check digit for num.
        /// <para>Digits at even positions count three times, digits at odd positions once.</para>
        /// </summary>
        /// <param name="num">Number that need sum (17 digits).</param>
        /// <returns>Check digit</returns>
        protected override string findsum(string num)
        {
            int sum = 0;

            int[] tab = new int[num.Length];
            for (int i = 0; i < num.Length; i++)
            {
                tab[i] = Convert.ToInt16(num.Substring(i, 1));
            }
            sum = (3 * (tab[0] + tab[2] + tab[4] + tab[6] + tab[8] + tab[10] + tab[12] + tab[14] + tab[16])) + (tab[1] + tab[3] + tab[5] + tab[7] + tab[9] + tab[11] + tab[13] + tab[15]);
            sum = mod(10 - mod(sum, 10), 10);

            return sum.ToString();
        }

        /// <summary>
        /// Header of EPC tag : "00101101" for GSRN96.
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

                if (value.Substring(gtinLen, 6) != zero24hex)
                    throw wrreserv;

                HEX = value;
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
        /// <para>Possible values from 0 to 6. Represents the decompostion between Company prefix and Serial reference.</para> 
        /// <para>Example : With partition 0, there is 12 digits for Company prefix and 5 digits for Serial reference.</para> 
        /// <para>Total is 17 digits.</para>
        /// </summary>
        public string Partition
        {
            get
            {
                return BinToDec(partition);
            }

            set
            {
                partition = DecToBin(value, partition.Length);
                int i, j;
                switch (Convert.ToInt16(partition,2))
                {
                    case 0:
                        i = 40;
                        clen = 12;
                        j = gtinLen;
                        break;
                    case 1:
                        i = 37;
                        clen = 11;
                        j = 21;
                        break;
                    case 2:
                        i = 34;
                        clen = 10;
                        j = hexLen;
                        break;
                    case 3:
                        i = 30;
                        clen = 9;
                        j = 28;
                        break;
                    case 4:
                        i = 27;
                        clen = 8;
                        j = 31;
                        break;
                    case 5:
                        i = hexLen;
                        clen = 7;
                        j = 34;
                        break;
                    case 6:
                        i = 20;
                        clen = 6;
                        j = 38;
                        break;
                    default:
                        throw wrpart;

                }


                comprefix = (Add0(comprefix, i)).Substring(Add0(comprefix, i).Length - i);
                serialref = (Add0(serialref, j)).Substring(Add0(serialref, j).Length - j);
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
        /// Serial Value.
        /// Length depends on partition.
        /// </summary>
        public string Serialref
        {
            get
            {
                return Add0(BinToDec(serialref), (17 - clen));
            }

            set
            {
                serialref = DecToBin(value, serialref.Length, true);
            }
        }

    

        /// <summary>
        /// Global Service Relation Number key value (18 digits).
        /// </summary>
        public override string GS1Key
        {
            get
            {
                return Add0(BinToDec(gtin), gtinLen);
            }

            set
            {
                gtin = DecToBin(value, gtin.Length, true);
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

        private string header = "00101101", HEX;
        private string filter;
        private string partition;
        private string comprefix;
        private int clen;
        private string serialref;
        private string gtin;
        private int cplen;


        /// <summary>
        /// Initializes a new instance of the <see cref="GSRN96"/> class with default values.
        /// </summary>
        public GSRN96()
        { 
            HEX = "2D0000000000000000000000";
            fromHex();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="GSRN96"/> class with a hexadecimal value of GSRN-96.
        /// </summary>
        /// <param name="hex">24 digits hexadecimal value representing a GSRN-96.</param>
        public GSRN96(String hex)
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

            if (hex.Substring(gtinLen, 6) != zero24hex)
                throw wrreserv;


            HEX = hex.ToUpper();
            fromHex();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GSRN96"/> class.
        /// </summary>
        /// <param name="filter">Filter in decimal. Length must be 3 digits.</param>
        /// <param name="part">Partition in decimal. Length must be 3 digits.</param>
        /// <param name="company">Company prefix in decimal.</param>
        /// <param name="serialref">Serial number in decimal, up to 17 digits.</param>
        public GSRN96(String filter,String part,String company, string serialref)
        {

            this.filter = DecToBin(filter,3);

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
                    j = gtinLen;
                    break;
                case 1:
                    i = 37;
                    clen = 11;
                    j = 21;
                    break;
                case 2:
                    i = 34;
                    clen = 10;
                    j = hexLen;
                    break;
                case 3:
                    i = 30;
                    clen = 9;
                    j = 28;
                    break;
                case 4:
                    i = 27;
                    clen = 8;
                    j = 31;
                    break;
                case 5:
                    i = hexLen;
                    clen = 7;
                    j = 34;
                    break;
                case 6:
                    i = 20;
                    clen = 6;
                    j = 38;
                    break;
                default:
                    throw wrpart;

            }

            

            comprefix = DecToBin(company, i);
            this.serialref = DecToBin(serialref,j);

            if (comprefix.Length + this.serialref.Length != 58)
                throw wrlen;
            
            if((BinToDec(comprefix)).Length > clen)
                throw wrcpir;

            if ((BinToDec(this.serialref)).Length > 17 - clen)
                throw wrcpir;
  

            fromEPC();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="GSRN96"/> class.
        /// </summary>
        /// <param name="gs1key">GSRN key : up to 18 digits, including check digit.</param>
        /// <param name="comppreflen">Compagny prefix length. All company prefix must be set (From GS1.org website).</param>
        public GSRN96(String gs1key,int comppreflen)
        {
            gtin = DecToBin(gs1key);
            if (gs1key.Length > gtinLen)
                throw wrlen;
            if (comppreflen >= 6 && comppreflen <= 12)
                cplen = comppreflen;
            else
                throw wrcplen;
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

            if (Convert.ToInt16(partition,2) > 6 || Convert.ToInt16(partition,2) < 0)
                throw wrpart;

            int i, j;
            switch (Convert.ToInt16(partition,2))
            {
                case 0:
                    i = 40;
                    clen = 12;
                    j = gtinLen;
                    break;
                case 1:
                    i = 37;
                    clen = 11;
                    j = 21;
                    break;
                case 2:
                    i = 34;
                    clen = 10;
                    j = hexLen;
                    break;
                case 3:
                    i = 30;
                    clen = 9;
                    j = 28;
                    break;
                case 4:
                    i = 27;
                    clen = 8;
                    j = 31;
                    break;
                case 5:
                    i = hexLen;
                    clen = 7;
                    j = 34;
                    break;
                case 6:
                    i = 20;
                    clen = 6;
                    j = 38;
                    break;
                default:
                    throw wrpart;

            }
    
            comprefix = gtin.Substring(14,i);
            serialref = gtin.Substring(14+i,j);

            if ((BinToDec(comprefix)).Length > clen)
                throw wrcpir;

            if ((BinToDec(serialref)).Length > 17 - clen)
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
                    j = 38;
                    break;
                case 7:
                    partition = "101";
                    i = hexLen;
                    j = 34;
                    break;
                case 8:
                    partition = "100";
                    i = 27;
                    j = 31;
                    break;
                case 9:
                    partition = "011";
                    i = 30;
                    j = 28;
                    break;
                case 10:
                    partition = "010";
                    i = 34;
                    j = hexLen;
                    break;
                case 11:
                    partition = "001";
                    i = 37;
                    j = 21;
                    break;
                case 12:
                    partition = "000";
                    i = 40;
                    j = gtinLen;
                    break;
                default:
                    throw wrcplen;


            }

            comprefix = DecToBin(Add0(BinToDec(gtin), gtinLen).Substring(0, cplen), i); 
            serialref = DecToBin(Add0(BinToDec(gtin), gtinLen).Substring(cplen, 17 - cplen), j); 
            filter = "000";
        }

        private void toGS1fEPC()
        {
            cplen = clen;
            gtin = (Add0(BinToDec(comprefix), cplen) + Add0(BinToDec(serialref), 17 - cplen));
            gtin = gtin + findsum(gtin);
            gtin = DecToBin(gtin, DecToBin(new String('9', gtinLen)).Length);
        }

        private void toHexfEPC()
        {
            HEX = (BinToHex(header) + BinToHex(filter + partition + comprefix + serialref + zero24)).ToUpper();
        }

   

        /// <summary>
        ///  Gets the EPC URI.
        /// </summary>
        /// <returns>string EPC URI</returns>
        public override string getEPC()
        {
            return "urn:epc:tag:gsrn-96:" + BinToDec(filter) + "." + Add0(BinToDec(comprefix), clen) + "." + Add0(BinToDec(serialref), 17 - clen);
        }

        /// <summary>
        ///  Gets Pure EPC URI.
        /// </summary>
        /// <returns>string Pure EPC URI</returns>
        public override string getPureEPC()
        {
           
            return "urn:epc:id:gsrn:" + Add0(BinToDec(comprefix), clen) + "." + Add0(BinToDec(serialref), 17 - clen);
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
        /// Gets GS1 key.
        /// </summary>
        /// <returns>string GS1 key</returns>
        public override string getGS1()
        {
        
            return "(8018)" + Add0(BinToDec(gtin),gtinLen);
        }
    }
}

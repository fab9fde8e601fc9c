namespace MELMERO.TagConverter
{
    /// <summary>
    /// Pure abstract class GTIN, dedicated to conversions between GS1 Key, EPC tag URI and hexadecimal encoding
    /// </summary>
    public abstract partial class TagM
    {
        public static readonly BadLength wrlen = new BadLength() ;
        public static readonly BadValue wrpart = new BadValue("Unknown partition : code too long.");
        public static readonly BadValue wrcplen = new BadValue("Wrong company prefix length. Must be from 6 to 12");


        /// <summary>
        /// Initializes a new Instance of the <see cref="TagM" /> class.
        /// </summary>
        public TagM() { }

        public abstract string Hex { get; set; }

        public abstract string Header { get; }




        protected abstract string findsum(string num);

        /// <summary>
        /// Transforms code in EPC to HEX.
        /// </summary>
        public abstract void fromEPC();

        /// <summary>
        /// Transforms code in GS1 to HEX.
        /// </summary>
        public abstract void fromGS1();

        /// <summary>
        /// Transforms code in HEX to EPC.
        /// </summary>
        public abstract void fromHex();

       
        public abstract string GS1Key { get; set; }

        public abstract string getGS1() ;
        public abstract string getEPC() ;
        public abstract string getPureEPC();
        public abstract string getHEX() ;
    }
}

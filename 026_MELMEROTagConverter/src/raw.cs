/*
 * Holds a tag as an uninterpreted hex string, stored exactly as given with no length or content
 * check, and reports it only as a raw EPC URI. It has no header, GS1 key or check digit, and its
 * from* conversions do nothing.
 */
namespace MELMERO.TagConverter
{
    public class RAW : TagM
    {
        string HEX;

        public override string Header
        {
            get
            {
                return "";
            }
        }
        public override string GS1Key
        {
            get
            {
                return "";
            }
            // Assignments to the GS1 key are ignored.
            set { }
        }
        public override string Hex
        {
            get
            {
                return HEX;
            }
            set
            {
                HEX = value;
            }
        }

        protected override string findsum(string num)
        {
            return "";
        }

        public RAW()
        {
            // Default is 24 zero characters, i.e. 96 bits.
            HEX = "000000000000000000000000";
        }

        public RAW(string hex)
        {
            HEX = hex;
        }

        public override void fromGS1()
        {

        }
        public override void fromEPC()
        {

        }
        public override void fromHex()
        {

        }
        public override string getEPC()
        {
            // The bit count is four bits per hex character, so 24 characters give urn:epc:raw:96.x
            // followed by the hex.
            return "urn:epc:raw:" + 4* HEX.Length + ".x" + HEX;
        }
        public override string getPureEPC()
        {
            return "urn:epc:raw:"+4*HEX.Length+".x" + HEX;
        }
        public override string getHEX()
        {
            return HEX;
        }
        public override string getGS1()
        {
            return "no GS1 key for RAW";
        }

    }
}

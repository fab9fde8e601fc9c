/*
 * Wraps one EPC tag value behind a single type. A string is classified as hex, as an EPC tag URI
 * or as raw text, and handed to the matching tag class, which is stored in Tag and exposed through
 * TagInfo. The string constructor goes through SetUniversalString, then SetHEX for hex or
 * parseandcall and SetUrnEPCTag for URIs, and any exception on that path turns the result into a
 * RAW tag. The typed constructor and EPCConstructor go straight to SetUrnEPCTag and let exceptions
 * escape. Field properties and get methods read the wrapped tag and fall back to its hex text when
 * a lookup fails.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MELMERO.TagConverter
{
    public class UniTag : AllFields
    {
        /// <summary>
        /// Wrapped tag object, set by whichever Set method completes and read by every property and
        /// get method through TagInfo.
        /// </summary>
        private TagM Tag;
        /// <summary>
        /// Records which input path built the tag: "0" initially and for RAW, "HEX" after SetHEX,
        /// and "UrnEPCTag" after SetUrnEPCTag.
        /// </summary>
        public string strtype;
        /// <summary>
        /// Tag kind chosen by the parser or passed by the caller; it is reset to RAW when the
        /// string constructor falls back.
        /// </summary>
        public TAG_TYPE type;
        /// <summary>
        /// These exception objects are created once per instance and thrown as they are by the
        /// parsing methods. The string constructor catches all of them, while the typed constructor
        /// lets them reach the caller.
        /// </summary>
        private System.Exception exlowlen = new System.Exception("Слишком короткая строка.");
        private System.Exception exunrec = new System.Exception("Строка не распознана.");
        private System.Exception exparam5no = new System.Exception("Параметр 5 должен быть \"no\" (не указан).");
        private System.Exception exparam45no = new System.Exception("Параметры 4 и 5 должны быть \"no\" (не указаны).");
        private System.Exception extype = new System.Exception("Неверно указан тип.");
        /// <summary>
        /// Read without a try block, unlike the other fields, so a failure here propagates. Every
        /// other field property uses this value as its fallback.
        /// </summary>
        public string Hex
        {
            get
            {
                return TagInfo.Hex;
            }
        }

        /// <summary>
        /// Looks up a public property with this name on the runtime class of the wrapped tag. If
        /// that class has none, GetProperty returns null and the call on it throws; a null value
        /// throws at ToString. Either way the catch returns Hex. All field properties below use
        /// this same pattern, so a field the tag kind does not carry reads as the tag's hex text
        /// instead of throwing.
        /// </summary>
        public string Filter
        {
            get
            {
                try
                {
                    return this.TagInfo.GetType().GetProperty("Filter").GetValue(this.TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex; 
                }
               
            }
            
        }
        /// <summary>
        /// For tags built from a URI, this value is not taken from the text but derived by
        /// parseandcall from the company prefix length.
        /// </summary>
        public string Partition
        {
            get
            {
                try
                {
                    return this.TagInfo.GetType().GetProperty("Partition").GetValue(this.TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;  
                }
                
            }
        }
        public string Comprefix
        {
            get
            {
                try
                {
                    return this.TagInfo.GetType().GetProperty("Comprefix").GetValue(this.TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;  
                }
                
            }
        }

        public string Itemref
        {
            get
            {
                try
                {
                    return this.TagInfo.GetType().GetProperty("Itemref").GetValue(this.TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;  
                }
                
            }
        }
        public string Doctype
        {
            get
            {  try
                {
                    return this.TagInfo.GetType().GetProperty("Doctype").GetValue(this.TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;  
                }
                
            }
        }
        public string SerialEPC
        {
            get
            {  try
                {
                    return this.TagInfo.GetType().GetProperty("SerialEPC").GetValue(this.TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;  
                }
            }
        }
        public string Serialref
        {
            get
            {  try
                {
                    return this.TagInfo.GetType().GetProperty("Serialref").GetValue(this.TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;  
                }
            }
            
        }

        public string Locref
        {
            
            get
            {  try
                {
                    return this.TagInfo.GetType().GetProperty("Locref").GetValue(this.TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;  
                }
                
            }
        }

        public string Extension
        {
           
            get
            {  try
                {
                    return this.TagInfo.GetType().GetProperty("Extension").GetValue(this.TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;  
                }
            }
        }
        public string AssetType
        {
            
            get
            {  try
                {
                    return this.TagInfo.GetType().GetProperty("AssetType").GetValue(this.TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;  
                }
                
            }

        }
        public string Manager
        {
           
            get
            {  try
                {
                    return this.TagInfo.GetType().GetProperty("Manager").GetValue(this.TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;  
                }
                
            }
        }
        public string ObClass
        {
            
            get
            {  try
                {
                    return this.TagInfo.GetType().GetProperty("ObClass").GetValue(this.TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;  
                }
                
            }
        }

        public string IndAssetReference
        {
           
            get
            {  try
                {
                    return this.TagInfo.GetType().GetProperty("IndAssetReference").GetValue(this.TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;  
                }
                
            }
        }


        public string GovManId
        {
           
            get
            {  try
                {
                    return this.TagInfo.GetType().GetProperty("GovManId").GetValue(this.TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;  
                }
                
            }
        }

        public string CAGEDoDAAC
        {
            get
            {  try
                {
                    return this.TagInfo.GetType().GetProperty("CAGEDoDAAC").GetValue(this.TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;  
                }
                
            }
        }

        public string Partnum
        {
            get
            {  try
                {
                    return this.TagInfo.GetType().GetProperty("Partnum").GetValue(this.TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;  
                }
                
            }
        }


        /// <summary>
        /// The GS1 group follows the same lookup, so a field that is absent on this tag kind
        /// returns the same text as Hex.
        /// </summary>
        public string GS1Key
        {
            get
            {
                try
                {
                    return TagInfo.GetType().GetProperty("GS1Key").GetValue(TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;
                }
            }
        }


        public string SerialGS1
        {
            get
            {
                try
                {
                    return TagInfo.GetType().GetProperty("SerialGS1").GetValue(TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;
                }
            }
        }

        public string CompanyPrefixLengthInGS1
        {
            get
            {
                try
                {
                    return TagInfo.GetType().GetProperty("CompanyPrefixLengthInGS1").GetValue(TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;
                }
            }
        }

        public string ManagerGS1
        {
            get
            {
                try
                {
                    return TagInfo.GetType().GetProperty("ManagerGS1").GetValue(TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;
                }
            }
        }

        public string ObClassGS1
        {
            get
            {
                try
                {
                    return TagInfo.GetType().GetProperty("ObClassGS1").GetValue(TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;
                }
            }
        }

        public string FilterGS1
        {
            get
            {
                try
                {
                    return TagInfo.GetType().GetProperty("FilterGS1").GetValue(TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;
                }
            }
        }

        public string GovManIdGS1
        {
            get
            {
                try
                {
                    return TagInfo.GetType().GetProperty("GovManIdGS1").GetValue(TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;
                }
            }
        }

        public string CAGEDoDAACGS1
        {
            get
            {
                try
                {
                    return TagInfo.GetType().GetProperty("CAGEDoDAACGS1").GetValue(TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;
                }
            }
        }

        public string PartnumGS1
        {
            get
            {
                try
                {
                    return TagInfo.GetType().GetProperty("PartnumGS1").GetValue(TagInfo, null).ToString();
                }
                catch
                {
                    return TagInfo.Hex;
                }
            }
        }

        /// <summary>
        /// Exposes the wrapped tag. Neither constructor returns normally without assigning it,
        /// since the typed path throws whenever no tag object was built.
        /// </summary>
        public TagM TagInfo
        {
            get
            {
                return Tag;
            }
        }

        /// <summary>
        /// Parse errors do not escape this constructor: any exception from SetUniversalString,
        /// including one thrown by a tag class constructor, is replaced by a RAW tag built from the
        /// same string, with strtype and type reset. For example, a 5-character string fails the
        /// length check and becomes RAW.
        /// </summary>
        public UniTag(string s)
        {
            try
            {
                SetUniversalString(s);
            }
            catch
            {
                strtype = "0";
                type = TAG_TYPE.RAW;
                Tag = new RAW(s);
            }
        }
        /// <summary>
        /// Builds a tag from separate URI-style fields without parsing any text. "no" marks an
        /// absent fourth or fifth field, and SetUrnEPCTag checks this per type. Exceptions are not
        /// caught here.
        /// </summary>
        public UniTag(TAG_TYPE type, string param1, string param2, string param3, string param4 = "no", string param5="no")
        {
            SetUrnEPCTag(type, param1, param2, param3,param4,param5);
        }
        /// <summary>
        /// Public, so it can re-parse an existing instance. If it throws partway, type and strtype
        /// may already be overwritten while Tag still holds the previous object.
        /// </summary>
        public void SetUniversalString(string s)
        {
            // Rejecting null, empty or sub-12-character input also guarantees that the
            // two-character head slices and the 12-character prefix comparison below stay in
            // range.
            if (String.IsNullOrEmpty(s)) throw exlowlen;
            if (s.Length < 12) throw exlowlen;
            strtype = "0";
            string head = s.Substring(0, 2).ToUpper();
            string head1 = s.Substring(0, 1);
            string head11 = s.Substring(1, 1).ToUpper();
            // Hex detection looks only at the first two characters: 2C, 2D, 2F, or 3 followed by
            // anything except C to F. Heads such as "3A" and "3B" therefore go to SetHEX, and so
            // does a head like "3G", which SetHEX then rejects. head1 is not upper-cased, which
            // makes no difference for a digit.
            if (head == "2C" || head == "2D" || head == "2F" || ((head1 == "3")&&(head11 !="C")&&(head11 !="D")&&(head11 !="E")&&(head11 !="F")))
            {   
                SetHEX(s);
            }
            else if (s.Substring(0, 12).ToLower() == "urn:epc:tag:")
            {
                // Strips leading bracketed segments up to and including their next colon, so
                // "urn:epc:tag:[a]:sgtin-96:..." becomes "urn:epc:tag:sgtin-96:...". A bracket
                // with no later colon makes IndexOf return -1, and Remove then throws.
                while (s.Substring(12, 1) == "[")
                {
                    s=s.Remove(12, s.IndexOf(':', 12) - 12 + 1);
                }
                // Takes exactly seven characters after the prefix, so schemes are matched by
                // truncated keys. For example, "sgtin-96" matches "sgtin-9", "sgtin-198" matches
                // "sgtin-1", and the six-letter "gid-96" matches together with its colon as
                // "gid-96:". The string needs at least 19 characters here, or Substring throws.
                string ss = s.Substring(12, 7).ToLower();//sstype
                // Number of slots parseandcall fills. For types that carry a filter, this includes
                // one extra slot that ends up holding the derived partition.
                int param = 0;//параметры урн
                switch (ss)
                {
                    case "gdti-96":
                        type = TAG_TYPE.GDTI96;
                        param = 5;
                        break;
                    case "gsrn-96":
                        type = TAG_TYPE.GSRN96;
                        param = 4;
                        break;
                    case "usdod-9":
                        type = TAG_TYPE.DoD96;
                        param = 3;
                        break;
                    case "sgtin-9":
                        type = TAG_TYPE.SGTIN96;
                        param = 5;
                        break;
                    case "sscc-96":
                        type = TAG_TYPE.SSCC96;
                        param = 4;
                        break;
                    case "sgln-96":
                        type = TAG_TYPE.SGLN96;
                        param = 5;
                        break;
                    case "grai-96":
                        type = TAG_TYPE.GRAI96;
                        param = 5;
                        break;
                    case "giai-96":
                        type = TAG_TYPE.GIAI96;
                        param = 4;
                        break;
                    case "gid-96:":
                        type = TAG_TYPE.GID96;
                        param = 3;
                        break;
                    case "sgtin-1": 
                        type = TAG_TYPE.SGTIN198;
                        param = 5;
                        break;
                    case "grai-17":
                        type = TAG_TYPE.GRAI170;
                        param = 5;
                        break;
                    case "giai-20":
                        type = TAG_TYPE.GIAI202;
                        param = 4;
                        break;
                    case "sgln-19":
                        type = TAG_TYPE.SGLN195;
                        param = 5;
                        break;
                    case "gdti-11":
                        type = TAG_TYPE.GDTI113;
                        param = 5;
                        break;
                    case "adi-var": 
                        type = TAG_TYPE.ADIVAR;
                        param = 4;
                        break;
                    // An unknown scheme throws here. Reached through the string constructor, it
                    // ends as a RAW tag.
                    default: throw exunrec;
                }
                parseandcall(s, type, param);
            }
            else { type = TAG_TYPE.RAW;  Tag = new RAW(s); } 
        }
        /// <summary>
        /// Splits the fields after the scheme's colon on dots into the array a, then maps them onto
        /// SetUrnEPCTag's parameter order.
        /// </summary>
        private void parseandcall( string s, TAG_TYPE type, int param)
        {
            string[] a = new string[param];
            int n = 0;
            // k starts at the colon that ends the scheme name. Each field runs from just past k to
            // the next dot, or to the end of the string.
            int k= s.IndexOf(":",12);
            int i=0;
            // For schemes with a filter, slot 0 is held back for the filter and filling starts at
            // slot 1.
            if ((type != TAG_TYPE.GID96) && (type != TAG_TYPE.DoD96) && (type != TAG_TYPE.ADIVAR)) { i++; a[0] = "0"; }
            for (; i < param; i++)
            {
                n = s.IndexOf(".", k + 1);
                if (n == -1) n = s.Length;
                a[i] = s.Substring(k + 1, n - k - 1);
                // After the last field n equals the string length, so IndexOf returns -1, and the
                // loop ends on its count.
                k = s.IndexOf(".", n);
            }
            if ((type != TAG_TYPE.GID96) && (type != TAG_TYPE.DoD96) && (type != TAG_TYPE.ADIVAR))
            {
                // Moves the filter into slot 0 and replaces slot 1 with 12 minus the company
                // prefix's digit count as the partition. Example:
                // "urn:epc:tag:sgtin-96:3.0614141.812345.6789" splits to
                // {"0","3","0614141","812345","6789"} and becomes
                // {"3","5","0614141","812345","6789"}.
                a[0] = a[1]; a[1] =(12 - a[2].Length).ToString();
            }
            // GID96 and DoD96 pass three fields and leave the fourth and fifth at "no". ADIVAR
            // shares the four-field call with GIAI96, GIAI202, SSCC96 and GSRN96.
            if ((type == TAG_TYPE.GID96) || (type == TAG_TYPE.DoD96))
                SetUrnEPCTag(type, a[0], a[1], a[2]);
            else
            {
                if (param == 4) SetUrnEPCTag(type, a[0], a[1], a[2], a[3]);
                if (param == 5) SetUrnEPCTag(type, a[0], a[1], a[2], a[3], a[4]);
            }
        }
        /// <summary>
        /// Chooses the tag class from the first two characters, upper-cased, and passes the whole
        /// string to that class's constructor, which does the decoding.
        /// </summary>
        private void SetHEX(string s)
        {
            strtype = "HEX";
            string hex = s.Substring(0, 2).ToUpper();
            switch (hex)
            {
                    case "2C":
                        type = TAG_TYPE.GDTI96;
                        Tag = new GDTI96(s);
                        break;
                    case "2D": 
                        type = TAG_TYPE.GSRN96;
                        Tag = new GSRN96(s);
                        break;
                    case "2F":
                        type = TAG_TYPE.DoD96;
                        Tag = new DoD96(s);
                        break;       
                    case "30": 
                        type = TAG_TYPE.SGTIN96;
                        Tag = new SGTIN96(s);
                        break;
                    case "31": 
                        type = TAG_TYPE.SSCC96;
                        Tag = new SSCC96(s);
                        break;
                    case "32": 
                        type = TAG_TYPE.SGLN96;
                        Tag = new SGLN96(s);
                        break;
                    case "33": 
                        type = TAG_TYPE.GRAI96;
                        Tag = new GRAI96(s);
                        break;
                    case "34": 
                        type = TAG_TYPE.GIAI96;
                        Tag = new GIAI96(s);
                        break;
                    case "35": 
                        type = TAG_TYPE.GID96;
                        Tag = new GID96(s);
                        break;
                    case "36": 
                        type = TAG_TYPE.SGTIN198;
                        Tag = new SGTIN198(s);
                        break;
                    case "37": 
                        type = TAG_TYPE.GRAI170;
                        Tag = new GRAI170(s);
                        break;
                    case "38": 
                        type = TAG_TYPE.GIAI202;
                        Tag = new GIAI202(s);
                        break;
                    case "39": 
                        type = TAG_TYPE.SGLN195;
                        Tag= new SGLN195(s);
                        break;
                    case "3A": 
                        type = TAG_TYPE.GDTI113;
                        Tag=new GDTI113(s);
                        break;
                    case "3B":
                        type = TAG_TYPE.ADIVAR;
                        Tag = new ADI(s);
                        break;
                    // A head that passed SetUniversalString's check but is not listed here throws,
                    // for example "3G".
                    default: throw exunrec; // не распознан HEX
            }

            
        }

        /// <summary>
        /// Stores type and strtype before the tag constructor runs, so a throwing constructor still
        /// leaves them set. Five-field types receive every parameter; the other types require their
        /// unused trailing parameters to still be "no".
        /// </summary>
        private void SetUrnEPCTag(TAG_TYPE type, string param1, string param2, string param3, string param4 = "no", string param5="no")
        {
            this.type = type;
            strtype = "UrnEPCTag";
            switch (type)
            {
                case TAG_TYPE.SGTIN96: 
                    Tag = new SGTIN96(param1, param2, param3, param4, param5);
                    break;
                case TAG_TYPE.SGTIN198:
                    Tag = new SGTIN198(param1, param2, param3, param4, param5);
                    break;
                case TAG_TYPE.GDTI96:
                    Tag = new GDTI96(param1, param2, param3, param4, param5);
                   break;
                case TAG_TYPE.SGLN96:
                    Tag = new SGLN96(param1, param2, param3, param4, param5);
                   break;
                case TAG_TYPE.GRAI96:
                    Tag = new GRAI96(param1, param2, param3, param4, param5);
                   break;
                case TAG_TYPE.GRAI170:
                    Tag = new GRAI170(param1, param2, param3, param4, param5);
                   break;
                case TAG_TYPE.SGLN195:
                    Tag = new SGLN195(param1, param2, param3, param4, param5);
                   break;
                case TAG_TYPE.GDTI113:
                    Tag = new GDTI113(param1, param2, param3, param4, param5);
                   break;
                case TAG_TYPE.GIAI96:
                   // Four-field types treat a supplied fifth value as an error instead of ignoring
                   // it.
                   if(param5!="no") throw exparam5no;
                   Tag = new GIAI96(param1, param2, param3, param4);
                    break;
                case TAG_TYPE.GIAI202:
                   if(param5!="no") throw exparam5no;
                   Tag = new GIAI202(param1, param2, param3, param4);
                    break;
                case TAG_TYPE.GSRN96:
                   if(param5!="no") throw exparam5no;
                   Tag = new GSRN96(param1, param2, param3, param4);
                    break;
                case TAG_TYPE.SSCC96:
                   if(param5!="no") throw exparam5no;
                   Tag = new SSCC96(param1, param2, param3, param4);
                    break;
                case TAG_TYPE.ADIVAR:
                   if(param5!="no") throw exparam5no;
                   Tag =new ADI(param1, param2, param3, param4);
                    break;
                case TAG_TYPE.GID96:
                   // Three-field types require both the fourth and the fifth parameter to be
                   // absent.
                   if((param5!="no")||(param4!="no")) throw exparam45no;
                   Tag = new GID96(param1, param2, param3, false);
                   break;
                case TAG_TYPE.DoD96:
                   if ((param5 != "no") || (param4 != "no")) throw exparam45no;
                   Tag = new DoD96(param1, param2, param3, false);
                   break;
                // RAW and any unlisted value throw here; RAW tags come only from the string path.
                default: throw extype; // в конструктор должен быть передан тип
            }
        }

        /// <summary>
        /// Any failure from the wrapped tag's encoder yields "0" instead of an exception.
        /// </summary>
        public string getHEX()
        {
            try
            {
                return Tag.getHEX();
            }
            catch
            {
                return "0";
            }
            
        }
        /// <summary>
        /// Falls back to getHEX, so a tag that cannot produce this form returns its hex text, or
        /// "0" if that fails too.
        /// </summary>
        public string getEPC()
        {
            try
            {
                return Tag.getEPC();
            }
            catch
            {
                return getHEX();
            } 
        }
        /// <summary>
        /// Uses the same fallback chain as getEPC.
        /// </summary>
        public string getPureEPC()
        {
            try
            {
                return Tag.getPureEPC();
            }
            catch
            {
                return getHEX();
            }   
        }
        /// <summary>
        /// Uses the same fallback chain as getEPC, so callers receive hex text when no GS1 form is
        /// available.
        /// </summary>
        public string getGS1()
        {
            try
            {
                return Tag.getGS1();
            }
            catch
            {
                return getHEX();
            }  
        }
        
        /// <summary>
        /// Named factories that fix the TAG_TYPE and pass arguments in the order SetUrnEPCTag
        /// forwards them. Unlike the URI parser, these take the partition from the caller instead
        /// of deriving it. Validation and tag constructor exceptions reach the caller.
        /// </summary>
        public static class EPCConstructor
        {
            public static UniTag SGTIN96(string filter, string part, string company, string itemref, string serial)
            {
                return new UniTag(TAG_TYPE.SGTIN96, filter, part, company, itemref, serial);
            }
            public static UniTag SGTIN198(string filter, string part, string company, string itemref, string serial)
            {
                return new UniTag(TAG_TYPE.SGTIN198, filter, part, company, itemref, serial);
            }
            public static UniTag GDTI96(string filter, string part, string company, string doctype, string serial)
            {
                return new UniTag(TAG_TYPE.GDTI96, filter, part, company, doctype, serial);
            }
            public static UniTag GDTI113(string filter, string part, string company, string doctype, string serial)
            {
                return new UniTag(TAG_TYPE.GDTI113, filter, part, company, doctype, serial);
            }
            public static UniTag SGLN96(string filter, string part, string company, string locref, string extension)
            {
                 return new UniTag(TAG_TYPE.SGLN96, filter, part, company, locref, extension);
            }
            public static UniTag SGLN195(string filter, string part, string company, string locref, string extension)
            {
                 return new UniTag(TAG_TYPE.SGLN195, filter, part, company, locref, extension);
            }
            public static UniTag GRAI96(string filter, string part, string company, string assettype, string extension)
            {
                 return new UniTag(TAG_TYPE.GRAI96, filter, part, company, assettype, extension);
            }
            public static UniTag GRAI170(string filter, string part, string company, string assettype, string extension)
            {
                return new UniTag(TAG_TYPE.GRAI170, filter, part, company, assettype, extension);
            }
            public static UniTag GIAI96(string filter, string part, string company, string indassetref)
            {
                return new UniTag(TAG_TYPE.GIAI96, filter, part, company, indassetref);
            }
            public static UniTag GIAI202(string filter, string part, string company, string indassetref)
            {
                return new UniTag(TAG_TYPE.GIAI202, filter, part, company, indassetref);
            }
            public static UniTag SSCC96(string filter, string part, string company, string serialref)
            {
                return new UniTag(TAG_TYPE.SSCC96, filter, part, company, serialref);
            }
            public static UniTag GSRN96(string filter, string part, string company, string serialref)
            {
                return new UniTag(TAG_TYPE.GSRN96, filter, part, company, serialref);
            }
            /// <summary>
            /// ADI has no partition, so cagedod and partnumber take the second and third slots.
            /// </summary>
            public static UniTag ADI(string filter, string cagedod, string partnumber, string serialnumber)
            {
                return new UniTag(TAG_TYPE.ADIVAR, filter, cagedod, partnumber, serialnumber);
            }
            /// <summary>
            /// GID96 has no filter, so the manager number goes in the first slot.
            /// </summary>
            public static UniTag GID96(string managernum, string objectclass, string serial)
            {
                return new UniTag(TAG_TYPE.GID96, managernum, objectclass, serial);
            }
            public static UniTag DoD96(string filter, string govmanid, string serial)
            {
                return new UniTag(TAG_TYPE.DoD96, filter, govmanid, serial);
            }
        }
    }
}

/*
 * Converts one custom reader-configuration parameter, holding an 8-bit link-frequency enum plus
 * any nested custom parameters, between the LLRP binary layout and XML text. ToBitArray emits the
 * header, vendor identifier, subtype, value and nested parameters, then patches the 16-bit length
 * into the header. FromBitArray checks type, vendor and subtype first and rewinds the cursor on
 * any mismatch, so the calling decoder can try other parameter classes. ToString and FromXmlNode
 * handle XML the same way. Both decoders route nested parameters through AddCustomParameter.
 */
using System;
using System.Collections;

using Org.LLRP.LTK.LLRPV1.DataType;
using Org.LLRP.LTK.LLRPV1;

using System.Xml;
using System.Collections.Generic;

namespace Org.LLRP.LTK.LLRPV1.thingmagic
{
    /// <summary>
    /// Custom parameter identified on the wire by the vendor identifier and subtype the constructor
    /// assigns; decoding accepts a block as this class only when both match.
    /// </summary>
    public class PARAM_ThingMagicISO18K6BLinkFrequency :
        PARAM_Custom,
       IGET_READER_CONFIG_RESPONSE_Custom_Param,
       ISET_READER_CONFIG_Custom_Param
    {
        /// <summary>
        /// Read-only exposure of the base-class vendor identifier and subtype.
        /// </summary>
        public uint VENDOR_ID          { get { return this.VendorIdentifier; } }
        public uint SUB_TYPE           { get { return this.ParameterSubtype; } }


        public ENUM_ThingMagicCustom18K6BLinkFrequency ISO18K6BLinkFrequency;

        /// <summary>
        /// Number of bits the enum value occupies on the wire, used when writing; FromBitArray
        /// reads the same 8 bits.
        /// </summary>
        private Int16 ISO18K6BLinkFrequency_len = 8;

        /// <summary>
        /// Nested custom parameters, emitted after the enum value in insertion order by both
        /// ToBitArray and ToString.
        /// </summary>
        public readonly CustomParameterArrayList Custom = new CustomParameterArrayList();



        /// <summary>
        /// Assigns the vendor identifier and subtype that FromBitArray requires incoming data to
        /// carry.
        /// </summary>
        public PARAM_ThingMagicISO18K6BLinkFrequency()
        {
            this.VendorIdentifier = 0x00678a;
            this.ParameterSubtype = 74;

        }

        /// <summary>
        /// Adds the parameter only when it implements this class's custom-parameter interface or
        /// has exactly the PARAM_Custom type. Returns false otherwise, which ends the binary decode
        /// loop and leaves the XML node unrecorded.
        /// </summary>
        public Boolean AddCustomParameter(ICustom_Parameter param)
        {
            IThingMagicISO18K6BLinkFrequency_Custom_Param thisParamType = param as IThingMagicISO18K6BLinkFrequency_Custom_Param;

            if (thisParamType != null)
            {
                this.Custom.Add(param);
                return true;
            }
            else if (param.GetType() == typeof(PARAM_Custom))
            {
                this.Custom.Add(param);
                return true;
            }

            return false;

        }

        /// <summary>
        /// Serialises into the caller's bool array from cursor and advances cursor to the end.
        /// Non-TV layout: 6 reserved bits, 10-bit type, 16-bit length placeholder, 32-bit vendor,
        /// 32-bit subtype, 8-bit value, nested parameters.
        /// </summary>
        public override void ToBitArray(ref bool[] bit_array, ref int cursor)
        {
            int start = cursor;
            BitArray bits;

            if (this.tvCoding)
            {
                bit_array[cursor] = true;
                cursor++;


                bits = Util.ConvertIntToBitArray(this.typeID, 7);
                bits.CopyTo(bit_array, cursor);
                cursor += 7;
            }
            else
            {

                // Reserved bits are stepped over and keep their existing values in the array.
                cursor += 6;   
                bits = Util.ConvertIntToBitArray(this.TypeID, 10);

                bits.CopyTo(bit_array, cursor); cursor += 10;

                // Placeholder for the length, which is known only after the nested parameters are
                // written.
                cursor += 16;   
            }
  

            bits = Util.ConvertIntToBitArray(this.VendorIdentifier, 32);
            bits.CopyTo(bit_array, cursor);
            cursor += 32;


            bits = Util.ConvertIntToBitArray(this.ParameterSubtype, 32);
            bits.CopyTo(bit_array, cursor);
            cursor += 32;



            try
            {

                bits = Util.ConvertObjToBitArray(this.ISO18K6BLinkFrequency, ISO18K6BLinkFrequency_len);

                bits.CopyTo(bit_array, cursor); cursor += bits.Length;
               
            }
            catch
            {
            }

            if (this.Custom != null)
            {
                int param_count = this.Custom.Length;
                for (int i = 0; i < param_count; i++)
                {
                    // Nested parameters advance the same cursor, so they are counted in the length
                    // written below.
                    this.Custom[i].ToBitArray(ref bit_array, ref cursor);
                }
            };


            if (!this.tvCoding)
            {
                // Total byte length since start. With one nested parameter of 13 bytes, the
                // 104-bit body plus 104 more bits gives 26. It is stored at start + 16, after the
                // reserved bits and the type.
                UInt32 length = (UInt32)(cursor - start) / 8;
                bits = Util.ConvertIntToBitArray(length, 16);
                bits.CopyTo(bit_array, start + 16);
            };


        }

        /// <summary>
        /// Decodes one parameter at cursor within the first length bits. Returns null when there is
        /// no data left or the TV bit is set. Returns null with cursor reset to start when the
        /// type, vendor or subtype does not match. Throws when the header extends past length or
        /// past the declared end.
        /// </summary>
        public static PARAM_ThingMagicISO18K6BLinkFrequency FromBitArray(ref BitArray bit_array, ref int cursor, int length)
        {
            if (cursor >= length)
                return null;

            ushort tLength = 1;   
            int startingCursor = 0;
            int start = cursor;
            Object obj;
            int type_read = 0;
            ArrayList current_params = new ArrayList();


            PARAM_ThingMagicISO18K6BLinkFrequency thisParam = new PARAM_ThingMagicISO18K6BLinkFrequency();
            int aVal = 0;

 
            thisParam.tvCoding = bit_array[cursor];
            if (thisParam.tvCoding)
            {
             
                return null;
            }


            cursor += 6;    
            // The 10-bit type sits after the 6 reserved bits; any other type is left for a
            // different decoder.
            aVal = (int)Util.CalculateVal(ref bit_array, ref cursor, 10); 

        
            if (aVal != thisParam.TypeID)
            {
                cursor = start;
                return null;
            }


            thisParam.length = (ushort)Util.DetermineFieldLength(ref bit_array, ref cursor);

            // End position in bits, computed from the byte length: 26 bytes gives start + 208.
            int end = start + thisParam.length * 8;
           

            UInt32 vendorID = (UInt32)Util.CalculateVal(ref bit_array, ref cursor, 32);
            UInt32 subType = (UInt32)Util.CalculateVal(ref bit_array, ref cursor, 32);

            if (thisParam.VendorIdentifier != vendorID || thisParam.ParameterSubtype != subType)
            {
                cursor = start;
                return null;
            }


            // The header is fully read at this point, so a declared length shorter than its 12
            // bytes also trips this check.
            if (cursor > length || cursor > end)
            {
                throw new Exception("Input data is not a complete LLRP message");
            }


            startingCursor = 8;
            // Reads the 8-bit value as a UInt32 and casts it to the enum; an unnamed number
            // survives the cast unchanged.
            Util.ConvertBitArrayToObj(ref bit_array, ref cursor, out obj, typeof(UInt32), startingCursor);
            thisParam.ISO18K6BLinkFrequency = (ENUM_ThingMagicCustom18K6BLinkFrequency)(UInt32)obj;


            // Consumes nested custom parameters until one fails to decode, overruns this
            // parameter's end, or is refused by AddCustomParameter. The cursor then returns to the
            // start of that last attempt.
            while (true)
            {
                int temp_cursor = cursor;
                bool handled = false;
                ICustom_Parameter param = CustomParamDecodeFactory.DecodeCustomParameter(ref bit_array, ref cursor, length);
                if (param != null)
                {
                    if (cursor <= end)
                    {
                        if (thisParam.AddCustomParameter(param))
                        {
                            handled = true;
                        }
                    }
                }
                if (!handled)
                {
                    cursor = temp_cursor;
                    break;
                }
            }

            return thisParam;
        }

        /// <summary>
        /// Emits the XML text: a root element with namespace declarations, the enum value as a
        /// child element, and each nested parameter's text indented beneath it.
        /// </summary>
        public override String ToString()
        {
            string str = "<thingmagic:ThingMagicISO18K6BLinkFrequency";
            str += Environment.NewLine;


            str += string.Format("    xmlns=\"{0}\"\n", "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/");
            str += string.Format("    xmlns:{0}=\"{1}\"\n", "thingmagic", "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/");
            str += string.Format("    xmlns:xsi=\"{0}\"\n", "http://www.w3.org/2001/XMLSchema-instance");
            str += string.Format("    xsi:schemaLocation=\"{0} {1}\"", "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/", "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/thingmagic.xsd") + "\r\n" + ">"; 
            str += Environment.NewLine;



            // Written as the member name, or as the number for an unnamed value, and both forms
            // parse back in FromXmlNode.
            str += "  <thingmagic:ISO18K6BLinkFrequency"+">" + "" + ISO18K6BLinkFrequency.ToString() +
                            "</thingmagic:ISO18K6BLinkFrequency>";
            str += Environment.NewLine;



            if (this.Custom != null)
            {
                int param_count = this.Custom.Length;
                for (int i = 0; i < param_count; i++)
                {
                    str += Util.Indent(this.Custom[i].ToString());
                }
            }
            str += "</thingmagic:ThingMagicISO18K6BLinkFrequency>";
            str += Environment.NewLine;



            return str;
        }
        /// <summary>
        /// Builds the parameter from an XML element. Enum.Parse throws if the value text is neither
        /// a member name nor a number. Nested custom children are decoded and kept when
        /// AddCustomParameter accepts them, and the rest are ignored.
        /// </summary>
        public static PARAM_ThingMagicISO18K6BLinkFrequency FromXmlNode(XmlNode node)
        {
            ArrayList mandatory = new ArrayList();
            string t;


            // Namespace prefixes used by the custom-child lookup to recognise core and extension
            // elements.
            XmlNamespaceManager ns = new XmlNamespaceManager(node.OwnerDocument.NameTable);
            
            ns.AddNamespace("", "http://www.llrp.org/ltk/schema/core/encoding/xml/1.0");
            ns.AddNamespace("llrp", "http://www.llrp.org/ltk/schema/core/encoding/xml/1.0");
            ns.AddNamespace("thingmagic", "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/");

            PARAM_ThingMagicISO18K6BLinkFrequency obj = new PARAM_ThingMagicISO18K6BLinkFrequency();


            t = XmlUtil.GetNodeValue(node, "ISO18K6BLinkFrequency");
            obj.ISO18K6BLinkFrequency = (ENUM_ThingMagicCustom18K6BLinkFrequency)Enum.Parse(typeof(ENUM_ThingMagicCustom18K6BLinkFrequency), t);

            string[] children = { };


            ArrayList param = XmlUtil.GetXmlNodeCustomChildren(node, children, ns);
            if (param != null)
            {
                for (int i = 0; i < param.Count; i++)
                {
                    // Nodes already accepted are skipped, so a node is never added twice.
                    if (!mandatory.Contains(param[i]))
                    {
                        ICustom_Parameter p = CustomParamDecodeFactory.DecodeXmlNodeToCustomParameter((XmlNode)param[i]);
                        if (p != null)
                        {
                            if (obj.AddCustomParameter(p))
                            {
                                mandatory.Add(param[i]);
                            }
                        }
                    }
                }
            }
            return obj;

        }

    }
}

/*
 * Converts one custom reader-configuration parameter between the LLRP binary layout and XML text.
 * The parameter holds an 8-bit modulation-depth enum plus any nested custom parameters. ToBitArray
 * writes the header, vendor identifier, subtype, value and nested parameters, then goes back and
 * patches in the 16-bit length. FromBitArray reverses this and checks type, vendor and subtype
 * before reading anything else, rewinding the cursor on a mismatch so the caller can try another
 * decoder. ToString and FromXmlNode make the same round trip through XML, and both decode paths
 * pass nested parameters through AddCustomParameter, so that method alone decides which are kept.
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
    /// Custom parameter whose identity on the wire is the vendor identifier and subtype set in the
    /// constructor; a decoded block is taken as this class only when both match.
    /// </summary>
    public class PARAM_ThingMagicISO18K6BModulationDepth :
        PARAM_Custom,
       IGET_READER_CONFIG_RESPONSE_Custom_Param,
       ISET_READER_CONFIG_Custom_Param
    {
        /// <summary>
        /// Read-only views of the base-class vendor identifier and subtype, which the constructor
        /// fixes.
        /// </summary>
        public uint VENDOR_ID          { get { return this.VendorIdentifier; } }
        public uint SUB_TYPE           { get { return this.ParameterSubtype; } }


        public ENUM_ThingMagicCustom18K6BModulationDepth ISO18K6BModulationDepth;

        /// <summary>
        /// Bit width of the enum value on the wire; ToBitArray writes this many bits and
        /// FromBitArray reads the same 8.
        /// </summary>
        private Int16 ISO18K6BModulationDepth_len = 8;

        /// <summary>
        /// Nested custom parameters in the order they were added; ToBitArray and ToString emit them
        /// after the enum value in that order.
        /// </summary>
        public readonly CustomParameterArrayList Custom = new CustomParameterArrayList();



        /// <summary>
        /// Sets the identity that FromBitArray compares against the incoming vendor and subtype
        /// fields.
        /// </summary>
        public PARAM_ThingMagicISO18K6BModulationDepth()
        {
            this.VendorIdentifier = 0x00678a;
            this.ParameterSubtype = 73;

        }

        /// <summary>
        /// Accepts a nested parameter if it implements this class's custom-parameter interface, or
        /// if its type is exactly PARAM_Custom, so subclasses without the interface are refused.
        /// Otherwise it returns false without adding, and the decoders treat that as the point to
        /// stop or skip.
        /// </summary>
        public Boolean AddCustomParameter(ICustom_Parameter param)
        {
            IThingMagicISO18K6BModulationDepth_Custom_Param thisParamType = param as IThingMagicISO18K6BModulationDepth_Custom_Param;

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
        /// Writes into a caller-sized bool array from cursor onward and leaves cursor past
        /// everything written. Non-TV layout: 6 reserved bits, 10-bit type, 16-bit length, 32-bit
        /// vendor, 32-bit subtype, 8-bit value, then nested parameters.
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

                // The reserved bits are skipped, not written, so they keep whatever the array
                // already held.
                cursor += 6;   
                bits = Util.ConvertIntToBitArray(this.TypeID, 10);

                bits.CopyTo(bit_array, cursor); cursor += 10;

                // Leaves room for the 16-bit length, which is filled in at the end once the total
                // size is known.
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

                bits = Util.ConvertObjToBitArray(this.ISO18K6BModulationDepth, ISO18K6BModulationDepth_len);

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
                    // Each nested parameter writes itself and advances the shared cursor, so the
                    // length patch below also covers it.
                    this.Custom[i].ToBitArray(ref bit_array, ref cursor);
                }
            };


            if (!this.tvCoding)
            {
                // Byte length from start to the final cursor. With no nested parameters this is 16
                // + 16 + 32 + 32 + 8 = 104 bits, giving 13. It is written at start + 16, right
                // after the reserved bits and the type.
                UInt32 length = (UInt32)(cursor - start) / 8;
                bits = Util.ConvertIntToBitArray(length, 16);
                bits.CopyTo(bit_array, start + 16);
            };


        }

        /// <summary>
        /// Decodes one parameter at cursor, where length is the number of valid bits. Returns null
        /// if cursor is already at or past length or if the TV bit is set. Also returns null, with
        /// cursor restored to start, if type, vendor or subtype differ. Throws if the fixed header
        /// runs past length or past the parameter's own declared end.
        /// </summary>
        public static PARAM_ThingMagicISO18K6BModulationDepth FromBitArray(ref BitArray bit_array, ref int cursor, int length)
        {
            if (cursor >= length)
                return null;

            ushort tLength = 1;   
            int startingCursor = 0;
            int start = cursor;
            Object obj;
            int type_read = 0;
            ArrayList current_params = new ArrayList();


            PARAM_ThingMagicISO18K6BModulationDepth thisParam = new PARAM_ThingMagicISO18K6BModulationDepth();
            int aVal = 0;

 
            thisParam.tvCoding = bit_array[cursor];
            if (thisParam.tvCoding)
            {
             
                return null;
            }


            cursor += 6;    
            // Reads the 10-bit type after the skipped reserved bits; a mismatch means the block
            // belongs to another parameter type.
            aVal = (int)Util.CalculateVal(ref bit_array, ref cursor, 10); 

        
            if (aVal != thisParam.TypeID)
            {
                cursor = start;
                return null;
            }


            thisParam.length = (ushort)Util.DetermineFieldLength(ref bit_array, ref cursor);

            // Bit position where this parameter ends, derived from its byte length; a length of 13
            // gives start + 104.
            int end = start + thisParam.length * 8;
           

            UInt32 vendorID = (UInt32)Util.CalculateVal(ref bit_array, ref cursor, 32);
            UInt32 subType = (UInt32)Util.CalculateVal(ref bit_array, ref cursor, 32);

            if (thisParam.VendorIdentifier != vendorID || thisParam.ParameterSubtype != subType)
            {
                cursor = start;
                return null;
            }


            // Checked only after the 96-bit header is consumed, so a declared length below 12
            // bytes is also reported as incomplete data.
            if (cursor > length || cursor > end)
            {
                throw new Exception("Input data is not a complete LLRP message");
            }


            startingCursor = 8;
            // Reads 8 bits into a UInt32 before the enum cast; a number with no named member is
            // kept as a raw value.
            Util.ConvertBitArrayToObj(ref bit_array, ref cursor, out obj, typeof(UInt32), startingCursor);
            thisParam.ISO18K6BModulationDepth = (ENUM_ThingMagicCustom18K6BModulationDepth)(UInt32)obj;


            // Reads nested custom parameters one at a time. It stops when decoding fails, when a
            // parameter ends past this parameter's end, or when AddCustomParameter refuses it. In
            // each case the cursor is put back to where that attempt began, so the caller sees the
            // unread bits.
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
        /// Builds the XML by hand: a root element with namespace declarations, the enum as element
        /// text, then each nested parameter's own text indented one level.
        /// </summary>
        public override String ToString()
        {
            string str = "<thingmagic:ThingMagicISO18K6BModulationDepth";
            str += Environment.NewLine;


            str += string.Format("    xmlns=\"{0}\"\n", "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/");
            str += string.Format("    xmlns:{0}=\"{1}\"\n", "thingmagic", "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/");
            str += string.Format("    xmlns:xsi=\"{0}\"\n", "http://www.w3.org/2001/XMLSchema-instance");
            str += string.Format("    xsi:schemaLocation=\"{0} {1}\"", "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/", "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/thingmagic.xsd") + "\r\n" + ">"; 
            str += Environment.NewLine;



            // Enum ToString gives the member name, or the number when the value has no name;
            // Enum.Parse in FromXmlNode accepts either form.
            str += "  <thingmagic:ISO18K6BModulationDepth"+">" + "" + ISO18K6BModulationDepth.ToString() +
                            "</thingmagic:ISO18K6BModulationDepth>";
            str += Environment.NewLine;



            if (this.Custom != null)
            {
                int param_count = this.Custom.Length;
                for (int i = 0; i < param_count; i++)
                {
                    str += Util.Indent(this.Custom[i].ToString());
                }
            }
            str += "</thingmagic:ThingMagicISO18K6BModulationDepth>";
            str += Environment.NewLine;



            return str;
        }
        /// <summary>
        /// Rebuilds the parameter from an XML element. The value text must name a member of the
        /// enum or be a number, or Enum.Parse throws. Nested custom children are decoded and kept
        /// only when AddCustomParameter accepts them.
        /// </summary>
        public static PARAM_ThingMagicISO18K6BModulationDepth FromXmlNode(XmlNode node)
        {
            ArrayList mandatory = new ArrayList();
            string t;


            // Prefix map handed to the child lookup so that elements in the core and extension
            // namespaces can be matched.
            XmlNamespaceManager ns = new XmlNamespaceManager(node.OwnerDocument.NameTable);
            
            ns.AddNamespace("", "http://www.llrp.org/ltk/schema/core/encoding/xml/1.0");
            ns.AddNamespace("llrp", "http://www.llrp.org/ltk/schema/core/encoding/xml/1.0");
            ns.AddNamespace("thingmagic", "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/");

            PARAM_ThingMagicISO18K6BModulationDepth obj = new PARAM_ThingMagicISO18K6BModulationDepth();


            t = XmlUtil.GetNodeValue(node, "ISO18K6BModulationDepth");
            obj.ISO18K6BModulationDepth = (ENUM_ThingMagicCustom18K6BModulationDepth)Enum.Parse(typeof(ENUM_ThingMagicCustom18K6BModulationDepth), t);

            string[] children = { };


            ArrayList param = XmlUtil.GetXmlNodeCustomChildren(node, children, ns);
            if (param != null)
            {
                for (int i = 0; i < param.Count; i++)
                {
                    // mandatory records the nodes already accepted, so the same node is never
                    // added twice.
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

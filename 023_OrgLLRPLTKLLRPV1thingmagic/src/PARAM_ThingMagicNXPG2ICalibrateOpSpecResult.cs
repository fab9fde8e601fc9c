/*
 * Converts one vendor-extension parameter between three forms: LLRP binary bits, XML text and
 * in-memory fields. The parameter carries an operation result, an OpSpec ID, a variable-length
 * calibration byte array and optional nested custom parameters. ToBitArray writes the header,
 * vendor ID, subtype, fields and nested parameters, then back-patches the byte length.
 * FromBitArray reverses this and returns null on a type, vendor or subtype mismatch so the caller
 * can try another parameter. ToString and FromXmlNode handle the XML form, and the vendor/subtype
 * pair set in the constructor is the key that the binary decoder checks.
 */
using System;
using System.Collections;
using System.Xml;
using Org.LLRP.LTK.LLRPV1.DataType;

namespace Org.LLRP.LTK.LLRPV1.thingmagic
{
    /// <summary>
    /// Transparently passed to host
    /// </summary>
    [CustomParameterAttribute]
    public class PARAM_ThingMagicNXPG2ICalibrateOpSpecResult : PARAM_Custom, IAccessCommandOpSpecResult_Custom_Param
    {
        public uint VENDOR_ID
        {
            get { return this.VendorIdentifier; }
        }
        public uint SUB_TYPE
        {
            get { return this.ParameterSubtype; }
        }
        /// <summary>
        /// result of op, refer to enumeration type ThingMagicCustomTagOpSpecResultType
        /// </summary>
        public ENUM_ThingMagicCustomTagOpSpecResultType Result;
        /// <summary>
        /// Eight bits, matching the 8-bit read of Result in FromBitArray.
        /// </summary>
        private short Result_len = 8;
        
        public UInt16 OpSpecID = 0;
        private short OpSpecID_len = 0;
        

        /// <summary>
        /// Starts non-null, so ToBitArray and ToString take their CalibrateData branches unless a
        /// caller assigns null.
        /// </summary>
        public ByteArray CalibrateData = new ByteArray();
        private short CalibrateData_len = 0;
        
        /// <summary>
        /// Holds nested parameters that AddCustomParameter accepted; they are encoded after the
        /// fixed fields, in list order.
        /// </summary>
        public readonly CustomParameterArrayList Custom = new CustomParameterArrayList();

        public PARAM_ThingMagicNXPG2ICalibrateOpSpecResult()
        {
            // FromBitArray compares the decoded vendor and subtype against these two values to
            // decide whether the bits belong to this class.
            this.VendorIdentifier = 26554;
            this.ParameterSubtype = 50;


        }


        /// <summary>
        /// Accepts a parameter that implements this parameter's custom-param interface, or one
        /// whose runtime type is exactly PARAM_Custom (subclasses of PARAM_Custom fail that test);
        /// anything else is rejected with false and not stored.
        /// </summary>
        public bool AddCustomParameter(ICustom_Parameter param)
        {
            if (param is IThingMagicNXPG2ICalibrateOpSpecResult_Custom_Param)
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
        
        public override void ToBitArray(ref bool[] bit_array, ref int cursor)
        {
            //T bit
            int length_cursor = cursor;

            // TV form writes a 1 bit and a 7-bit type with no length field; the TLV form writes 6
            // reserved bits, a 10-bit type and a 16-bit length placeholder.
            if (tvCoding)
            {
                bit_array[cursor] = true;
                cursor++;
                BitArray z = Util.ConvertIntToBitArray(typeID, 7);
                z.CopyTo(bit_array, cursor);
                cursor+=7;
            }
            else
            {
                //Rsvd
                cursor += 6;
                //Type
                BitArray y = Util.ConvertIntToBitArray(typeID, 10);
                y.CopyTo(bit_array, cursor);
                cursor+=10;
                //Length, temporarily set to 0, will be corrected soon.
                // This skips length
                cursor+=16;
            }

            //vendor
            BitArray x = Util.ConvertIntToBitArray(VendorIdentifier, 32);
            x.CopyTo(bit_array, cursor);
            cursor+=32;
            //SubType
            BitArray a = Util.ConvertIntToBitArray(ParameterSubtype, 32);
            a.CopyTo(bit_array, cursor);
            cursor+=32;
            
            BitArray fieldBitArray;
            int fieldLength;
            int j;


            try
            {
                // The cursor advances only after the copy succeeds, so an exception here leaves
                // Result out of the output without moving the cursor.
                fieldBitArray = Util.ConvertObjToBitArray(Result, Result_len);
            	fieldBitArray.CopyTo(bit_array, cursor);
                cursor+=fieldBitArray.Length;
            }
            catch(Exception)
            {
            }


            try
            {
                fieldBitArray = Util.ConvertObjToBitArray(OpSpecID, OpSpecID_len);
            	fieldBitArray.CopyTo(bit_array, cursor);
                cursor+=fieldBitArray.Length;
            }
            catch(Exception)
            {
            }
            
            if (this.CalibrateData!=null)
            {
                try
                {
                    // A 16-bit element count goes ahead of the bytes; FromBitArray reads this
                    // count before reading the array.
                    fieldBitArray = Util.ConvertIntToBitArray((uint) this.CalibrateData.Count, 16);
                    fieldBitArray.CopyTo(bit_array, cursor);
                    cursor += 16;
                    fieldBitArray = Util.ConvertObjToBitArray(this.CalibrateData, this.CalibrateData_len);
                    fieldBitArray.CopyTo(bit_array, cursor);
                    cursor += fieldBitArray.Length;
                }
                catch (Exception)
                {
                }
            }
            if (Custom!=null)
            {
				// Each nested parameter writes itself at the shared cursor, so its bits fall
				// inside this parameter's length.
				fieldLength = this.Custom.Length;
				for (j = 0; j < fieldLength; j++)
				{
					this.Custom[j].ToBitArray(ref bit_array, ref cursor);
				}
			}
            //length now that we know
            if (!tvCoding)
            {
                // Length covers the whole parameter in bytes, header included; e.g. 176 bits
                // written since length_cursor gives 22.
                uint z=(uint)(cursor-length_cursor)/8;
                BitArray y = Util.ConvertIntToBitArray(z, 16);
                // Offset 16 skips the 6 reserved bits and 10 type bits to reach the length
                // placeholder.
                y.CopyTo(bit_array, length_cursor + 16);
            }
    
        }

        /// <summary>
        /// Returns null without consuming input when the bits are not this parameter, but throws
        /// once the parameter is recognised and its data runs past the input or past the declared
        /// length.
        /// </summary>
        public new static PARAM_ThingMagicNXPG2ICalibrateOpSpecResult FromBitArray(ref BitArray bit_array, ref int cursor, int length)
        {
            if (cursor >= length)
            {
                return null;
            }
			int paramLengthBytes = 0;
			int subParamStart = cursor;
			object fieldVal;
			PARAM_ThingMagicNXPG2ICalibrateOpSpecResult p = new PARAM_ThingMagicNXPG2ICalibrateOpSpecResult();
			int typeNum = 0;

            // The first bit marks TV encoding; this class decodes only the TLV form, so a set bit
            // yields null.
            p.tvCoding = bit_array[cursor];
            if (p.tvCoding)
            {
                return null;
            }
			cursor += 6;
			typeNum = (int)Util.CalculateVal(ref bit_array, ref cursor, 10);
			if (typeNum != p.TypeID)
			{
				cursor = subParamStart;
				return null;
			}
			p.length = (ushort)Util.DetermineFieldLength(ref bit_array, ref cursor);
			// Declared length is in bytes; e.g. a length of 22 puts the end 176 bits after
			// subParamStart.
			int subParamEndCursor = subParamStart + (p.length * 8);
			uint paramVal = (uint)Util.CalculateVal(ref bit_array, ref cursor, 32);
			uint subParamVal = (uint)Util.CalculateVal(ref bit_array, ref cursor, 32);
			// Rewinding on mismatch lets the caller offer the same bits to another custom
			// parameter class.
			if (p.VendorIdentifier != paramVal || p.ParameterSubtype != subParamVal)
			{
				cursor = subParamStart;
				return null;
			}
			if (cursor > length || cursor > subParamEndCursor)
			{
				throw new Exception("Input data is not a complete LLRP message");
			}
			paramLengthBytes = 8;
			// Result is read as an 8-bit unsigned value and then cast to the enum, so numbers
			// without a named member are still stored.
			Util.ConvertBitArrayToObj(ref bit_array, ref cursor, out fieldVal, typeof(uint), paramLengthBytes);
			p.Result = (ENUM_ThingMagicCustomTagOpSpecResultType)(uint)fieldVal;
			if (cursor > length || cursor > subParamEndCursor)
			{
				throw new Exception("Input data is not a complete LLRP message");
			}
			paramLengthBytes = 16;
			Util.ConvertBitArrayToObj(ref bit_array, ref cursor, out fieldVal, typeof(UInt16), paramLengthBytes);
			p.OpSpecID = (UInt16)fieldVal;
			if (cursor > length || cursor > subParamEndCursor)
			{
				throw new Exception("Input data is not a complete LLRP message");
			}
			// Reads the element count written ahead of the bytes; that count sets how much the
			// next call reads.
			paramLengthBytes = Util.DetermineFieldLength(ref bit_array, ref cursor);
			Util.ConvertBitArrayToObj(ref bit_array, ref cursor, out fieldVal, typeof(ByteArray), paramLengthBytes);
			p.CalibrateData = (ByteArray)fieldVal;
			// Decodes nested parameters until one is null, ends past subParamEndCursor or is
			// rejected by AddCustomParameter; the cursor is then restored to where that attempt
			// began.
			for (;;)
			{
				int newCursor = cursor;
                bool errParamAdded = false;
                ICustom_Parameter _param = CustomParamDecodeFactory.DecodeCustomParameter(ref bit_array, ref cursor, length);
				if (_param != null)
				{
					if (cursor <= subParamEndCursor)
					{
						if (p.AddCustomParameter(_param))
						{
							errParamAdded = true;
						}
					}
				}
				if (!errParamAdded)
				{
					cursor = newCursor;
					break;
				}
			}
			return p;
        }



        /// <summary>
        /// Produces indented XML with the extension namespace declarations, one element per field,
        /// then each nested parameter's own XML.
        /// </summary>
        public override String ToString()
        {
            String str="<thingmagic:ThingMagicNXPG2ICalibrateOpSpecResult";
            str += "\r\n";
			str += String.Format( "    xmlns=\"{0}\"\n", "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/" );
			str += String.Format( "    xmlns:{0}=\"{1}\"\n", "thingmagic", "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/" );
			str += String.Format( "    xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"\n" );
			str += String.Format( "    xsi:schemaLocation=\"{0} {1}\"", "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/", "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/thingmagic.xsd" ) + "\r\n" + ">";
			str += "\r\n";
			int i;
			//element <Result>
			
			str += "  <thingmagic:Result>" + Result.ToString() + "</thingmagic:Result>";
			str += "\r\n";
			//element <OpSpecID>
		    
            str += "  <thingmagic:OpSpecID>" + Util.ConvertValueTypeToString(OpSpecID, "u16", "") + "</thingmagic:OpSpecID>";
            str += "\r\n";
			//element <CalibrateData>
			if (CalibrateData!=null)
			{
				// u8v is the format name passed for the unsigned-byte array.
				str += "  <thingmagic:CalibrateData>" + Util.ConvertArrayTypeToString(CalibrateData,"u8v","") + "</thingmagic:CalibrateData>";
				str += "\r\n";
			}

			if (Custom!=null)
			{
				int nLength = Custom.Length;
				for (i = 0; i < nLength; i++)
				{
					str += Util.Indent(Custom[i].ToString());
				}
			}

			str += "</thingmagic:ThingMagicNXPG2ICalibrateOpSpecResult>";
			str += "\r\n";
            return str;
        }

        
        /// <summary>
        /// Builds the parameter from XML; Result must name an enum member, since Enum.Parse throws
        /// otherwise.
        /// </summary>
        public static PARAM_ThingMagicNXPG2ICalibrateOpSpecResult FromXmlNode(XmlNode node)
		{
			ArrayList usedNode = new ArrayList();
			XmlNamespaceManager xmlnsNsMgr = new XmlNamespaceManager(node.OwnerDocument.NameTable);
			xmlnsNsMgr.AddNamespace("", "http://www.llrp.org/ltk/schema/core/encoding/xml/1.0");
            xmlnsNsMgr.AddNamespace("llrp", "http://www.llrp.org/ltk/schema/core/encoding/xml/1.0");
            xmlnsNsMgr.AddNamespace("thingmagic", "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/");
			PARAM_ThingMagicNXPG2ICalibrateOpSpecResult p = new PARAM_ThingMagicNXPG2ICalibrateOpSpecResult();
			String str;
			//element <Result>
			str = XmlUtil.GetNodeValue(node, "Result");

				p.Result = (ENUM_ThingMagicCustomTagOpSpecResultType)Enum.Parse(typeof(ENUM_ThingMagicCustomTagOpSpecResultType), str);
			//element <OpSpecID>
			str = XmlUtil.GetNodeValue(node, "OpSpecID");

				p.OpSpecID = (UInt16)Util.ParseValueTypeFromString(str,"u16","");
			//element <CalibrateData>
			str = XmlUtil.GetNodeValue(node, "CalibrateData");

				p.CalibrateData = (ByteArray)Util.ParseArrayTypeFromString(str,"u8v","");
			// With no known names listed, the helper's returned children are all offered to the
			// custom decoder.
			String[] knownNodes = {};
			ArrayList unknownNodes = XmlUtil.GetXmlNodeCustomChildren(node,knownNodes,xmlnsNsMgr);
			if (unknownNodes!=null)
			{
				for (int i=0;i<unknownNodes.Count;i++)
				{
					// usedNode stops the same child from being added twice.
					if (!usedNode.Contains(unknownNodes[i]))
					{
						ICustom_Parameter _param = CustomParamDecodeFactory.DecodeXmlNodeToCustomParameter((XmlNode)unknownNodes[i]);
						if (_param!=null)
						{
							if (p.AddCustomParameter(_param))
							{
								usedNode.Add(unknownNodes[i]);
							}
						}
					}
				}
			}
			return p;
		}

    }
}

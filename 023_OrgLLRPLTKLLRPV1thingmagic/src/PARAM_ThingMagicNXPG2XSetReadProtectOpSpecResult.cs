/*
 * Carries the result of a vendor-specific LLRP access op, subtype 36: an 8-bit result code, a
 * 16-bit OpSpecID, and any nested custom parameters. Encoding writes the header, vendor identifier
 * and subtype, then Result, then OpSpecID, then the nested parameters, and afterwards back-fills
 * the byte length. Decoding checks type, vendor and subtype before reading the fields in that same
 * order, and stops collecting nested parameters at the first one it cannot decode, place within
 * the declared length, or accept. ToString and FromXmlNode give the XML round trip, with Result
 * carried by its enum name.
 */
using System;
using System.Xml;
using System.Security;
using System.Collections;
using Org.LLRP.LTK.LLRPV1;
using Org.LLRP.LTK.LLRPV1.DataType;

namespace Org.LLRP.LTK.LLRPV1.thingmagic
{
	/// <summary>
	/// This class is a strongly-typed representation of the ThingMagicNXPG2XSetReadProtectOpSpecResult parameter as defined 
	/// in the thingmagic.xsd schema file as:
	/// <element name="ThingMagicNXPG2XSetReadProtectOpSpecResult" type="thingmagic:ThingMagicNXPG2XSetReadProtectOpSpecResult"/>
	///
	/// </summary>
	public class PARAM_ThingMagicNXPG2XSetReadProtectOpSpecResult : PARAM_Custom, IAccessCommandOpSpecResult_Custom_Param
	{
		#region PARAM_ThingMagicNXPG2XSetReadProtectOpSpecResult's variables

		/// <summary>
		/// Read as 8 unsigned bits and cast straight to the enum, so unknown codes keep their
		/// numeric value.
		/// </summary>
		public ENUM_ThingMagicCustomTagOpSpecResultType Result;
		public uint VENDOR_ID
		{
			get { return VendorIdentifier; }
        }
        public uint SUB_TYPE
		{
			get { return ParameterSubtype; }
		}
		/// <summary>
		/// This width goes to ConvertObjToBitArray when Result is encoded; FromBitArray reads
		/// Result as 8 bits.
		/// </summary>
		private short Result_len = 8;

		public UInt16 OpSpecID = 0;		// unsigned short
		/// <summary>
		/// This width goes to ConvertObjToBitArray when OpSpecID is encoded.
		/// </summary>
		private short OpSpecID_len = 0;

		/// <summary>
		/// Nested parameters, added only through AddCustomParameter and emitted in insertion order.
		/// </summary>
		public readonly CustomParameterArrayList Custom = new CustomParameterArrayList();

		#endregion

		#region PARAM_ThingMagicNXPG2XSetReadProtectOpSpecResult's constructors

		public PARAM_ThingMagicNXPG2XSetReadProtectOpSpecResult()
		{
			this.VendorIdentifier = 26554;
			// The decoder requires exactly this vendor identifier and subtype in the incoming
			// header.
			this.ParameterSubtype = 36;
		}

		#endregion

		#region Add and Remove methods for the Custom member
		/// <summary>
		/// Parameters implementing this result's custom interface, or of exact type PARAM_Custom,
		/// are appended and return true. Others return false without being stored. A null argument
		/// throws at GetType.
		/// </summary>
		public bool AddCustomParameter(ICustom_Parameter param)
		{
			IThingMagicNXPG2XSetReadProtectOpSpecResult_Custom_Param typedParam = param as IThingMagicNXPG2XSetReadProtectOpSpecResult_Custom_Param;
			if (typedParam != null)
			{
				Custom.Add(param);
				return true;
			}
			else if (param.GetType() == typeof(PARAM_Custom))
			{
				Custom.Add(param);
				return true;
			}

			return false;
		}

		#endregion

		#region PARAM_ThingMagicNXPG2XSetReadProtectOpSpecResult's methods

		public override void ToBitArray(ref bool[] bit_array, ref int cursor)
		{
			int iMaxIndex;
			int iIndex;

			// Where the header begins; the final length is measured from here.
			int stateOffset = cursor;
			if(this.tvCoding)
			{
				bit_array[cursor] = true;
				cursor++;
				BitArray temp = Util.ConvertIntToBitArray((uint)this.TypeID, 7);
				temp.CopyTo(bit_array, cursor);
				cursor += 7;
			}
			else
			{
				// TLV layout: the reserved bits are skipped, then the 10-bit type is written, then
				// the 16 length bits are left for later.
				cursor += 6;
				BitArray temp_param_type = Util.ConvertIntToBitArray((uint)this.TypeID, 10);
				temp_param_type.CopyTo(bit_array, cursor);
				cursor += 10;
				cursor += 16;
			}

			BitArray ai = Util.ConvertIntToBitArray((uint)this.VendorIdentifier, 32);
			ai.CopyTo(bit_array, cursor);
			cursor += 32;

			ai = Util.ConvertIntToBitArray((uint)this.ParameterSubtype, 32);
			ai.CopyTo(bit_array, cursor);
			cursor += 32;

			// If conversion or copying throws, the catch ignores it and the field is simply left
			// out of the output.
			try
			{
                
				BitArray temp1 = Util.ConvertObjToBitArray(this.Result, this.Result_len);
				temp1.CopyTo(bit_array, cursor);
				cursor += (int)temp1.Length;
			}
			catch
			{
			}
            
			try
			{
				BitArray temp1 = Util.ConvertObjToBitArray(this.OpSpecID, this.OpSpecID_len);
				temp1.CopyTo(bit_array, cursor);
				cursor += (int)temp1.Length;
			}
			catch
			{
			}
			if (this.Custom != null)
			{
				iMaxIndex = this.Custom.Length;
				for (iIndex = 0; iIndex < iMaxIndex; iIndex++)
				{
					this.Custom[iIndex].ToBitArray(ref bit_array, ref cursor);
				}
			}
            if (!this.tvCoding)
            {
                // With no nested parameters and fields at their decoded widths, the encoding is
                // 32+32+32+8+16 = 120 bits, so 15 is written.
                uint paramLen = (uint)(cursor - stateOffset) / 8;
                BitArray paramTemp = Util.ConvertIntToBitArray((uint)paramLen, 16);
                paramTemp.CopyTo(bit_array, stateOffset + 16);
            }
        }

		public static PARAM_ThingMagicNXPG2XSetReadProtectOpSpecResult  FromBitArray(ref BitArray bit_array, ref int cursor, int length)
		{
            // Returns null when the cursor has already reached the end of input.
            if (cursor >= length)
            {
                return null;
            }
			const ushort tvResvServiceClassParamTypeNum = (ushort)(1);
			int octetLen;
			object temp;

			int iaParamStart = cursor;
			int iaParamEnd;
			int i;
			ArrayList arrayList = new ArrayList();

			PARAM_ThingMagicNXPG2XSetReadProtectOpSpecResult val = 
				new PARAM_ThingMagicNXPG2XSetReadProtectOpSpecResult();

			int type = 0;

			// This class only decodes the TLV form; a leading 1 bit returns null.
			val.tvCoding = bit_array[cursor];
			if(val.tvCoding)
			{
				return null;
			}
			else
			{
				cursor += 6;
				type = (int)Util.CalculateVal(ref bit_array, ref cursor, 10);
				// Restores the cursor on a wrong type so the next candidate decoder starts from
				// the same bit.
				if(type != val.TypeID)
				{
					cursor = iaParamStart;
					return null;
				}
				val.length =	(ushort)Util.DetermineFieldLength(ref bit_array, ref cursor);

                // Bit offset where this parameter stops; nested parameters must end at or before
                // it.
                iaParamEnd = iaParamStart + (val.length * 8);
                uint vendorId = (uint)Util.CalculateVal(ref bit_array, ref cursor, 32);
                uint paramSubType = (uint)Util.CalculateVal(ref bit_array, ref cursor, 32);
                // The vendor identifier and subtype are checked together; either mismatch rewinds
                // and returns null.
                if (val.VendorIdentifier != vendorId || val.ParameterSubtype != paramSubType)
                {
                    cursor = iaParamStart;
                    return null;
                }
			}



            // Overrunning either the input length or this parameter's end before a fixed field
            // throws, since the message is incomplete.
            if ((cursor > length) || (cursor > iaParamEnd))
            {
                throw new Exception("Input data is not a complete LLRP message");
            }
			octetLen = 8;
			Util.ConvertBitArrayToObj(ref bit_array, ref cursor, out temp, typeof(uint), octetLen);
			val.Result = (ENUM_ThingMagicCustomTagOpSpecResultType)(uint)temp;

            if ((cursor > length) || (cursor > iaParamEnd))
            {
                throw new Exception("Input data is not a complete LLRP message");
            }
			octetLen = 16;
			Util.ConvertBitArrayToObj(ref bit_array, ref cursor, out temp, typeof(ushort), octetLen);
			val.OpSpecID = (ushort)temp;

			

			// Stops at the first nested item that is null, overruns iaParamEnd or is rejected, and
			// rewinds to its start. This leaves those bits for whatever decodes the next sibling.
			while(true)
			{
				int iaCustomStart = cursor;
				bool customfound = false;
				ICustom_Parameter iap = CustomParamDecodeFactory.DecodeCustomParameter(ref bit_array, ref cursor, length);
				if(iap != null)
				{
					if(cursor <= iaParamEnd)
					{
						if(val.AddCustomParameter(iap))
						{
							customfound = true;
						}
					}
				}

				if(!customfound)
				{
					cursor = iaCustomStart;
					break;
				}
			}


			return val;
		}

		public override string ToString()
		{
			int iMaxIndex;
			int iIndex;


			// Opens the element with its namespace and schema-location attributes before the field
			// children.
			string s = "<thingmagic:ThingMagicNXPG2XSetReadProtectOpSpecResult";
           
			s += "\r\n";
			s += string.Format("    xmlns=\"{0}\"\n", "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/");
			s += string.Format("    xmlns:{0}=\"{1}\"\n", "thingmagic", "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/");
			s += "    xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"\n";
			s += string.Format("    xsi:schemaLocation=\"{0} {1}\"", 
				"http://www.thingmagic.com/ltk/schema/extension/xml/1.0/",
				"http://www.thingmagic.com/ltk/schema/extension/xml/1.0/thingmagic.xsd");
			s += "\r\n>";

			
			s += "\r\n";
			s += "  <thingmagic:Result>"+this.Result.ToString()+"</thingmagic:Result>";
			s += "\r\n";
			s += "  <thingmagic:OpSpecID>"+Util.ConvertValueTypeToString(this.OpSpecID, "u16", "")+"</thingmagic:OpSpecID>";
			s += "\r\n";
			if (this.Custom != null)
			{
				iMaxIndex = this.Custom.Length;
				for (iIndex = 0; iIndex < iMaxIndex; iIndex++)
				{
					// Each nested parameter's own XML is indented one level under this element.
					s += Util.Indent(this.Custom[iIndex].ToString());
				}
			}
			s += "</thingmagic:ThingMagicNXPG2XSetReadProtectOpSpecResult>";

			s += "\r\n";

			return s;
		}

		/// <summary>
		/// Builds an instance from XML. Result must be a valid enum name or Enum.Parse throws, and
		/// OpSpecID is parsed as u16.
		/// </summary>
		public static PARAM_ThingMagicNXPG2XSetReadProtectOpSpecResult FromXmlNode(XmlNode node)
		{
			ArrayList uniqueCustomParams = new ArrayList();

			// Namespace context for finding custom children; the default and llrp prefixes both
			// point at the core namespace.
			XmlNamespaceManager context = new XmlNamespaceManager(node.OwnerDocument.NameTable);
			context.AddNamespace("", "http://www.llrp.org/ltk/schema/core/encoding/xml/1.0");
			context.AddNamespace("llrp", "http://www.llrp.org/ltk/schema/core/encoding/xml/1.0");
			context.AddNamespace("thingmagic", "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/");
			
			PARAM_ThingMagicNXPG2XSetReadProtectOpSpecResult obj = new PARAM_ThingMagicNXPG2XSetReadProtectOpSpecResult();

			string s;
			s = XmlUtil.GetNodeValue(node, "Result");
			
			obj.Result = (ENUM_ThingMagicCustomTagOpSpecResultType)Enum.Parse(typeof(ENUM_ThingMagicCustomTagOpSpecResultType), s);
			
			s = XmlUtil.GetNodeValue(node, "OpSpecID");
			obj.OpSpecID = (UInt16)Util.ParseValueTypeFromString(s, "u16", "");
			
		    {
			    string [] customParameters = {};
			    ArrayList customs = XmlUtil.GetXmlNodeCustomChildren(node, customParameters, context);
			    if (customs != null)
			    {
				    for (int i = 0; i < customs.Count; i++)
				    {
					    // Duplicate nodes are skipped. Only nodes that decode to a parameter and
					    // are accepted by AddCustomParameter are recorded as seen.
					    if(!uniqueCustomParams.Contains(customs[i] as XmlNode))
					    {
						    ICustom_Parameter iap = CustomParamDecodeFactory.DecodeXmlNodeToCustomParameter(customs[i] as XmlNode);
						    if (iap != null)
						    {
							    if(obj.AddCustomParameter(iap))
							    {
								    uniqueCustomParams.Add(customs[i] as XmlNode);
							    }
						    }
					    }
				    }
			    }
			}

			return obj;
		}

		#endregion
	}
}

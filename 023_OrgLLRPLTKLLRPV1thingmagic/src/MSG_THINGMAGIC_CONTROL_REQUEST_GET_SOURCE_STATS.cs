/*
 * Builds a vendor custom LLRP message, vendor 26554 and subtype 9, whose only body is an optional
 * list of custom parameters, and converts it to and from a bit array and XML text. ToBitArray
 * writes the header, vendor ID, subtype and then each parameter, and fills in the length last.
 * FromBitArray reads the same fields in the same order, then decodes parameters until one fails or
 * is refused. ToString and FromString do the same for XML. Both decoders add parameters through
 * AddCustomParameter, so Custom holds only the kinds it accepts.
 */
using System;
using System.Xml;
using System.Collections;
using Org.LLRP.LTK.LLRPV1.DataType;

namespace Org.LLRP.LTK.LLRPV1.thingmagic
{


/// <summary>
/// <br> <c>THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS</c> Message structural Definition</br>
/// </summary> 
	public class MSG_THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS : MSG_CUSTOM_MESSAGE
	{
		/// <summary>Must be <c>26554</c>.</summary>
		public uint VENDOR_ID { get { return VendorIdentifier; } }
		/// <summary>Must be <c>9</c>.</summary>
		public byte SUB_TYPE { get { return MessageSubtype; } }


		/// <summary>List of ParamList, by index.</summary>
		public readonly CustomParameterArrayList Custom = new CustomParameterArrayList();

		
		public MSG_THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS()
		{
			// The identity fields are set here, so every new instance, including those the
			// decoders create, carries vendor 26554 and subtype 9 before any field is read.
			VendorIdentifier                                   = 26554;
			MessageSubtype = 9;
		}

		/// <summary>
		/// validate and add the Non-Mandatory Instance of PARAM_Custom param
		/// </summary>
		public bool AddCustomParameter(ICustom_Parameter param)
		{
			// A parameter is accepted if it implements this message's marker interface, or if its
			// runtime type is exactly PARAM_Custom; subclasses of PARAM_Custom fail the second
			// test. Anything else returns false and is not stored.
			if(param is ITHINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS_Custom_Param)
			{
				Custom.Add(param);
				return true;
			}
			else if( (param.GetType()) == (typeof (PARAM_Custom)))
			{
				Custom.Add(param);
				return true;
			}
			else
				return false;
		}


			public override bool [] ToBitArray()
			{
			int index = 0;
			int count = 0;
			int all_bit_cursor = 0;
			
			// This is a scratch buffer of 33554432 bits that the whole message is written into;
			// only the used prefix is returned.
			bool[] bytes = new bool [33554432];
			BitArray temp_bit_array;

			// writing the Control Request Header
			//-----------------------------------	
	 
			temp_bit_array = Util.ConvertIntToBitArray((uint)version, 3);
			// The first 3 bits are skipped and left false, and the 3-bit version follows them, so
			// the 10-bit type starts at bit 6.
			all_bit_cursor += 3;
			temp_bit_array.CopyTo(bytes, all_bit_cursor);
			all_bit_cursor += 3;

			temp_bit_array = Util.ConvertIntToBitArray((uint)msgType, 10);
			temp_bit_array.CopyTo(bytes, all_bit_cursor);
			all_bit_cursor += 10;


			// msgLen is written now only to reserve its 32 bits at offset 16; the real byte length
			// overwrites it after the parameters are written.
			temp_bit_array = Util.ConvertIntToBitArray(msgLen, 32);
			temp_bit_array.CopyTo(bytes, all_bit_cursor);
			all_bit_cursor += 32;

			temp_bit_array = Util.ConvertIntToBitArray(msgID, 32);
			temp_bit_array.CopyTo(bytes, all_bit_cursor);
			all_bit_cursor += 32;


		// Writing VendorID.
		//--------------------------------------	
		temp_bit_array = Util.ConvertIntToBitArray(VendorIdentifier , 32);
		temp_bit_array.CopyTo(bytes, all_bit_cursor);
		all_bit_cursor += 32;

		// Writing SubType. 
		//--------------------------------------
		temp_bit_array = Util.ConvertIntToBitArray(MessageSubtype, 8);
		temp_bit_array.CopyTo(bytes, all_bit_cursor);
		all_bit_cursor += 8;

		// Writing non-mandatory parameters if any are SET
		//--------------------------------------
		if ( Custom != null)
		{
			count = Custom.Length;
			for (index = 0; index < count; index++)
			{
					// Each parameter writes its own bits and moves the shared cursor forward.
					Custom[index].ToBitArray(ref bytes, ref all_bit_cursor);
			}
		}
		// The total length is in bytes. With no parameters the cursor ends at 3+3+10+32+32+32+8 =
		// 120 bits, so 15 is written at bit 16.
		temp_bit_array = Util.ConvertIntToBitArray((uint)(all_bit_cursor)/8, 32);
		temp_bit_array.CopyTo(bytes, 16);

		// The result is trimmed to exactly all_bit_cursor bits.
		bool[] bytes_used = new bool[all_bit_cursor];

		Array.Copy(bytes , 0 ,bytes_used , 0 , all_bit_cursor);
		return bytes_used;
		}



		/// <summary>
		/// Static Decoder Method
		/// </summary> 
		public static MSG_THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS FromBitArray(ref BitArray   bit_array, ref int  cursor, int length)
		{
			UInt16 all_bit_cursor = 1;
			int temp_len = 0;
			ArrayList custom = new ArrayList();

			if (cursor > length)
				return null;

			MSG_THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS= new MSG_THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS();

			// This skips the 3 leading bits and the 3-bit version, which are not stored, so the
			// next read is the 10-bit type.
			cursor += 6;

			int temp = 0;

			temp = (int)Util.CalculateVal(ref bit_array, ref cursor, 10);
			if(temp != THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS.msgType)
			{
				// On a type mismatch the cursor moves back over the 16 bits already consumed, so
				// the caller can try another decoder from the same position.
				cursor = cursor - 16;
				return null;
			}
 
			// Optional-mandatory parameter TYPE
			//----------------------------------
			THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS.msgLen = (uint)Util.CalculateVal(ref bit_array, ref cursor, 32);
			THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS.msgID = (uint)Util.CalculateVal(ref bit_array, ref cursor, 32);
 			THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS.VendorID = (uint)Util.CalculateVal(ref bit_array, ref cursor, 32);
			THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS.SubType = (byte)Util.CalculateVal(ref bit_array, ref cursor, 8);
			
			
			/* now prepare everything for the NON-Mandatory parameter type */

			int old_cursor;
			bool found_non_mandatory_param;
		do
		{
		found_non_mandatory_param = false;
		old_cursor = cursor;
		// Each pass tries to decode one parameter from the current cursor, up to length.
		ICustom_Parameter tmp_m_Custom = CustomParamDecodeFactory.DecodeCustomParameter(ref bit_array, ref cursor, length);
		if (tmp_m_Custom != null)
		{
			if(THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS.AddCustomParameter(tmp_m_Custom))
				found_non_mandatory_param = true;
		}

		if(!found_non_mandatory_param)
		{
			// A parameter that fails to decode or is refused by AddCustomParameter ends the loop,
			// and the cursor is restored so those bits stay unread.
			cursor = old_cursor; 
			break;
		}

		} while(true);  


	
			return THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS;
			}



		/// <summary>
		/// Returns XML encoded representation of MSG_THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS
		/// </summary>
		public override string ToString()
		{

			int index = 0;
			int count = 0;
			string str = "";
			str = "<thingmagic:THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS";
			str += string.Format(" xmlns=\"{0}\"\n", "http://www.llrp.org/ltk/schema/core/encoding/xml/1.0");
			str += " xmlns:thingmagic=\"http://www.thingmagic.com/ltk/schema/extension/xml/1.0/\"\n";
			str += " xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"\n";
			str += string.Format(" xsi:schemaLocation=\"{0} {1} {2} {3}\"\n",
				"http://www.llrp.org/ltk/schema/core/encoding/xml/1.0",
				"http://www.llrp.org/ltk/schema/core/encoding/xml/1.0/llrp.xsd",
				"http://www.thingmagic.com/ltk/schema/extension/xml/1.0/",
				"http://www.thingmagic.com/ltk/schema/extension/xml/1.0/thingmagic.xsd");
			// The XML records only Version and MessageID as attributes; vendor and subtype are
			// implied by the element name.
			str += " Version=\"" + version.ToString() + "\" MessageID=\"" + MSG_ID.ToString() + "\">\r\n";

			if ( Custom != null)
			{
				count = Custom.Length;
 				for (index = 0; index < count; index++)
				{
					// Each parameter's own XML is indented and nested inside the message element.
					str += Util.Indent(Custom[index].ToString());
				}
			}

			str += "</thingmagic:THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS>";
			return str;
		}



		/// <summary>
		/// Static Decoder Method
		/// </summary> 
		/// <param name="str">String</param>
		public static MSG_THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS FromString(string str)
		{
			int index = 0;
			ArrayList custom;
			string temp;
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(str);
			XmlNode THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS_node = doc.DocumentElement;
			XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS_node.OwnerDocument.NameTable);
			xmlnsManager.AddNamespace("",             "http://www.llrp.org/ltk/schema/core/encoding/xml/1.0");
			xmlnsManager.AddNamespace("llrp",         "http://www.llrp.org/ltk/schema/core/encoding/xml/1.0");
			xmlnsManager.AddNamespace("thingmagic",   "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/");

 			MSG_THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS= new MSG_THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS();

			try
			{
			// If MessageID is missing or is not a valid unsigned number, the exception is
			// swallowed and the new message keeps its default ID.
			THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS.MSG_ID = System.Convert.ToUInt32(XmlUtil.GetNodeAttrValue(THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS_node, "MessageID"));
			}
			catch {}


			// read in Non-Mandatory Parameters into an ArrayList of XML Strings
			string[] m_param_name = {};
	   		// An empty name list is passed, so the children returned are treated as custom
	   		// parameters to decode.
	   		ArrayList m_params = XmlUtil.GetXmlNodeCustomChildren(THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS_node, m_param_name, xmlnsManager);

 			if (m_params != null)
			{
				for ( index =0; index < m_params.Count; index++)
				{
					// Nodes that decode to null are skipped; the rest pass through
					// AddCustomParameter, and a refused parameter is dropped without notice.
					ICustom_Parameter tmp = CustomParamDecodeFactory.DecodeXmlNodeToCustomParameter((XmlNode)m_params[index]);
					if(tmp != null)
						THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS.AddCustomParameter(tmp);
				}
			}
					
			return THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS;
		}



	[Obsolete("Custom messages are derived from MSG_CUSTOM_MESSAGE")]
		public MSG_CUSTOM_MESSAGE ToCustomMessage()
		{
			// The message already derives from MSG_CUSTOM_MESSAGE, so it returns itself.
			return this;
		}

	[Obsolete("Custom messages are derived from MSG_CUSTOM_MESSAGE")]
		public static MSG_THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS FromCustomMessage(MSG_CUSTOM_MESSAGE msg)
		{
			// Returns null when msg is not an instance of this message type.
			return msg as MSG_THINGMAGIC_CONTROL_REQUEST_GET_SOURCE_STATS;
		}

	}
}

/*
 * Models one vendor custom message that carries a status parameter, thirteen unsigned 32-bit
 * values and any number of custom parameters, and converts it between an object, an LLRP bit
 * stream and XML text. ToBitArray writes the LLRP header, the vendor identifier and subtype, the
 * status, the thirteen values in declaration order and then the custom parameters, and writes the
 * byte length into the header last. FromBitArray reads the same layout with a shared cursor. It
 * returns null, with the cursor restored, when the message type does not match, so a caller can
 * try another decoder. ToString and FromString make the same round trip through elements in the
 * ThingMagic namespace, and both decoders pass custom parameters through AddCustomParameter.
 */
using System;
using System.Collections;
using System.Xml;
using Org.LLRP.LTK.LLRPV1;
using Org.LLRP.LTK.LLRPV1.DataType;


namespace Org.LLRP.LTK.LLRPV1.thingmagic{


/// <summary>
/// Derives from MSG_CUSTOM_MESSAGE, so the vendor identifier and subtype that mark this message
/// live in base-class fields set by the constructor.
/// </summary>
public class MSG_THINGMAGIC_CONTROL_RESPONSE_GET_SOURCE_STATS: MSG_CUSTOM_MESSAGE
{
/// <summary>
/// Read-only view of the base VendorIdentifier, which the constructor sets and ToBitArray writes
/// into the header.
/// </summary>
public uint VENDOR_ID
{
get {
return this.VendorIdentifier;}

}
public byte SUB_TYPE
{
get {
return this.MessageSubtype;}

}
/// <summary>
/// May be null: ToBitArray and ToString then skip it, and each decoder fills it from
/// PARAM_LLRPStatus.
/// </summary>
public PARAM_LLRPStatus LLRPStatus;
/// <summary>
/// ToBitArray writes the thirteen uint fields in declaration order, and FromBitArray reads them
/// back in that same order, so both must change together.
/// </summary>
public uint ReadCyclePerTrigger = 0;

/// <summary>
/// The width fields are never assigned in this class, so every encode passes 0 as the width to
/// Util.ConvertObjToBitArray, while FromBitArray always reads 32 bits.
/// </summary>
private short ReadCyclePerTrigger_len = 0;

public uint ReadDutyCycle = 0;

private short ReadDutyCycle_len = 0;

public uint ReadTimeout = 0;

private short ReadTimeout_len = 0;

public uint GlimpsedTimeout = 0;

private short GlimpsedTimeout_len = 0;

public uint ObservedThreshold = 0;

private short ObservedThreshold_len = 0;

public uint ObservedTimeout = 0;

private short ObservedTimeout_len = 0;

public uint LostTimeout = 0;

private short LostTimeout_len = 0;

public uint UnknowToGlimpsedTrans = 0;

private short UnknowToGlimpsedTrans_len = 0;

public uint GlimpsedToUnknownTrans = 0;

private short GlimpsedToUnknownTrans_len = 0;

public uint GlimpsedToObservedTrans = 0;

private short GlimpsedToObservedTrans_len = 0;

public uint ObservedToLostTrans = 0;

private short ObservedToLostTrans_len = 0;

public uint LostToGlimpsedTrans = 0;

private short LostToGlimpsedTrans_len = 0;

public uint LostToUnknownTrans = 0;

private short LostToUnknownTrans_len = 0;

/// <summary>
/// Keeps custom parameters in insertion order, and ToBitArray and ToString emit them in that order
/// after all fixed fields.
/// </summary>
public readonly CustomParameterArrayList Custom = new CustomParameterArrayList();


public MSG_THINGMAGIC_CONTROL_RESPONSE_GET_SOURCE_STATS()
{
   // Both values go into the header after the message ID when encoding.
   this.VendorIdentifier = 26554;  
   this.MessageSubtype  = 10;  
}

/// <summary>
/// Accepts a parameter that implements this message's custom-parameter interface, or whose runtime
/// type is exactly PARAM_Custom, and returns whether it was stored. A null param passes the first
/// test and then throws at GetType.
/// </summary>
public bool AddCustomParameter(ICustom_Parameter param)
{
if (param as ITHINGMAGIC_CONTROL_RESPONSE_GET_SOURCE_STATS_Custom_Param != null)
{
   Custom.Add(param);
   return true;
}

// Exact type equality, so a subclass of PARAM_Custom that lacks the interface is rejected.
if (param.GetType() == typeof(PARAM_Custom))
{
   Custom.Add(param);
   return true;
}
   
   // A false result makes the FromBitArray loop rewind its cursor and stop reading custom
   // parameters.
   return false;
}

// encode to bit array
public override bool[] ToBitArray()
{
int count = 0;
int cursor = 0;
// Scratch buffer of 2^25 bits (4 MiB of message), large enough to write into without sizing first;
// it is trimmed to the used length before returning.
bool[] m_marker_array = new bool[33554432];

// The cursor first moves past 3 leading bits, which stay false, so the version lands at bits 3 to
// 5 and the message type at bits 6 to 15.
BitArray ba = Util.ConvertIntToBitArray(version,3);
cursor += 3;
ba.CopyTo(m_marker_array, cursor);

cursor += 3;
ba = Util.ConvertIntToBitArray(this.msgType,10); 
ba.CopyTo(m_marker_array, cursor);
cursor += 10;

// Only holds a placeholder; the real byte length replaces these 32 bits at bit 16 once the body
// size is known.
ba = Util.ConvertIntToBitArray(this.msgLen,32);
ba.CopyTo(m_marker_array, cursor);
cursor += 32;
ba = Util.ConvertIntToBitArray(this.msgID,32);
ba.CopyTo(m_marker_array, cursor);
cursor += 32;

// Vendor identifier (32 bits) and subtype (8 bits) bring the header to 120 bits before the status
// parameter starts.
ba = Util.ConvertIntToBitArray(this.VendorIdentifier, 32);
ba.CopyTo(m_marker_array, cursor);
cursor += 32;
ba = Util.ConvertIntToBitArray(this.MessageSubtype, 8);
ba.CopyTo(m_marker_array, cursor);
cursor += 8;
if (LLRPStatus != null)
{ 
  // The parameter writes itself into the shared array and moves the cursor past what it wrote.
  LLRPStatus.ToBitArray(ref m_marker_array, ref cursor );
}

//ReadCyclePerTrigger
try
{
  // If conversion or copying throws, the catch swallows it, the field is left out and the cursor
  // stays put, so every later field moves up in the stream.
  ba = Util.ConvertObjToBitArray(this.ReadCyclePerTrigger, this.ReadCyclePerTrigger_len);
  ba.CopyTo(m_marker_array, cursor);
  cursor += ba.Length;
}
catch
{
  // do nothing
}

//ReadDutyCycle
try
{
  ba = Util.ConvertObjToBitArray(this.ReadDutyCycle, this.ReadDutyCycle_len);
  ba.CopyTo(m_marker_array, cursor);
  cursor += ba.Length;
}
catch
{
  // do nothing
}

//ReadTimeout
try
{
  ba = Util.ConvertObjToBitArray(this.ReadTimeout, this.ReadTimeout_len);
  ba.CopyTo(m_marker_array, cursor);
  cursor += ba.Length;
}
catch
{
  // do nothing
}

//GlimpsedTimeout
try
{
  ba = Util.ConvertObjToBitArray(this.GlimpsedTimeout, this.GlimpsedTimeout_len);
  ba.CopyTo(m_marker_array, cursor);
  cursor += ba.Length;
}
catch
{
  // do nothing
}

//ObservedThreshold
try
{
  ba = Util.ConvertObjToBitArray(this.ObservedThreshold, this.ObservedThreshold_len);
  ba.CopyTo(m_marker_array, cursor);
  cursor += ba.Length;
}
catch
{
  // do nothing
}

//ObservedTimeout
try
{
  ba = Util.ConvertObjToBitArray(this.ObservedTimeout, this.ObservedTimeout_len);
  ba.CopyTo(m_marker_array, cursor);
  cursor += ba.Length;
}
catch
{
  // do nothing
}

//LostTimeout
try
{
  ba = Util.ConvertObjToBitArray(this.LostTimeout, this.LostTimeout_len);
  ba.CopyTo(m_marker_array, cursor);
  cursor += ba.Length;
}
catch
{
  // do nothing
}

//UnknowToGlimpsedTrans
try
{
  ba = Util.ConvertObjToBitArray(this.UnknowToGlimpsedTrans, this.UnknowToGlimpsedTrans_len);
  ba.CopyTo(m_marker_array, cursor);
  cursor += ba.Length;
}
catch
{
  // do nothing
}

//GlimpsedToUnknownTrans
try
{
  ba = Util.ConvertObjToBitArray(this.GlimpsedToUnknownTrans, this.GlimpsedToUnknownTrans_len);
  ba.CopyTo(m_marker_array, cursor);
  cursor += ba.Length;
}
catch
{
  // do nothing
}

//GlimpsedToObservedTrans
try
{
  ba = Util.ConvertObjToBitArray(this.GlimpsedToObservedTrans, this.GlimpsedToObservedTrans_len);
  ba.CopyTo(m_marker_array, cursor);
  cursor += ba.Length;
}
catch
{
  // do nothing
}

//ObservedToLostTrans
try
{
  ba = Util.ConvertObjToBitArray(this.ObservedToLostTrans, this.ObservedToLostTrans_len);
  ba.CopyTo(m_marker_array, cursor);
  cursor += ba.Length;
}
catch
{
  // do nothing
}

//LostToGlimpsedTrans
try
{
  ba = Util.ConvertObjToBitArray(this.LostToGlimpsedTrans, this.LostToGlimpsedTrans_len);
  ba.CopyTo(m_marker_array, cursor);
  cursor += ba.Length;
}
catch
{
  // do nothing
}

//LostToUnknownTrans
try
{
  ba = Util.ConvertObjToBitArray(this.LostToUnknownTrans, this.LostToUnknownTrans_len);
  ba.CopyTo(m_marker_array, cursor);
  cursor += ba.Length;
}
catch
{
  // do nothing
}

// Each custom parameter encodes itself at the cursor and advances it, in list order.
if (Custom != null)
{
   count = Custom.Length;
   for (int i = 0; i < count; i++)
   {
      Custom[i].ToBitArray(ref m_marker_array, ref cursor);
   }
}

// calculate msg len and insert it into bit array
uint len = (uint)cursor/8;
// Integer division gives whole bytes, e.g. a 120-bit header-only message stores 15. Bit 16 is
// where msgLen began (3 + 3 + 10).
ba = Util.ConvertIntToBitArray(len,32);
ba.CopyTo(m_marker_array, 16); // insert msg length into msg header

// Copies only the written bits so the result length equals the encoded size.
bool[] new_array = new bool[cursor];
Array.Copy(m_marker_array, 0, new_array, 0, cursor);
return new_array;
}


// Decode from bit Array into the message
public static MSG_THINGMAGIC_CONTROL_RESPONSE_GET_SOURCE_STATS FromBitArray(ref BitArray bit_array, ref int cursor, int length)
{
// A cursor already beyond length means nothing is left to decode, and null is returned before
// anything is read.
if (cursor > length)
   return null;
ushort msgtype = 1;
int val_len = 0;
object ret_val;
ArrayList param_list = new ArrayList();

MSG_THINGMAGIC_CONTROL_RESPONSE_GET_SOURCE_STATS msg = new MSG_THINGMAGIC_CONTROL_RESPONSE_GET_SOURCE_STATS();
// skip version !!!
cursor = cursor + 6;
// The 6 skipped bits are the 3 leading bits and the version, which are not checked.
int msgtype_recv = (int)Util.CalculateVal(ref bit_array, ref cursor, 10);
if(msgtype_recv != msg.msgType ) //check the msgtype
{
  // Moves back 16 bits (6 skipped plus 10 read) to where the message began, so the caller can hand
  // the same position to another decoder.
  cursor -= 16;
  return null;
}

msg.msgLen = (uint)Util.CalculateVal(ref bit_array, ref cursor, 32);
msg.msgID = (uint)Util.CalculateVal(ref bit_array, ref cursor, 32);

// Vendor identifier and subtype are read into VendorID and SubType, but only the message type
// decides whether this decoder accepts the bits.
msg.VendorID = (uint)Util.CalculateVal(ref bit_array, ref cursor, 32);
msg.SubType = (byte)Util.CalculateVal(ref bit_array, ref cursor, 8);
// The status parameter reads from the same cursor, and it must come before the thirteen values
// because that is the order ToBitArray writes them.
msg.LLRPStatus = PARAM_LLRPStatus.FromBitArray(ref bit_array, ref cursor, length);
// Before each value the cursor is checked against length and a plain Exception is thrown on
// overrun; no check follows the last value.
if (cursor > length)
throw new Exception("Input data is not a complete LLRP message");
val_len = 32 ;

// Each value is read as a fixed 32-bit unsigned integer, boxed in ret_val and then unboxed into
// its field.
Util.ConvertBitArrayToObj(ref bit_array, ref cursor, out ret_val, typeof(uint), val_len);
msg.ReadCyclePerTrigger =(uint)ret_val;
if (cursor > length)
throw new Exception("Input data is not a complete LLRP message");
val_len = 32 ;

Util.ConvertBitArrayToObj(ref bit_array, ref cursor, out ret_val, typeof(uint), val_len);
msg.ReadDutyCycle =(uint)ret_val;
if (cursor > length)
throw new Exception("Input data is not a complete LLRP message");
val_len = 32 ;

Util.ConvertBitArrayToObj(ref bit_array, ref cursor, out ret_val, typeof(uint), val_len);
msg.ReadTimeout =(uint)ret_val;
if (cursor > length)
throw new Exception("Input data is not a complete LLRP message");
val_len = 32 ;

Util.ConvertBitArrayToObj(ref bit_array, ref cursor, out ret_val, typeof(uint), val_len);
msg.GlimpsedTimeout =(uint)ret_val;
if (cursor > length)
throw new Exception("Input data is not a complete LLRP message");
val_len = 32 ;

Util.ConvertBitArrayToObj(ref bit_array, ref cursor, out ret_val, typeof(uint), val_len);
msg.ObservedThreshold =(uint)ret_val;
if (cursor > length)
throw new Exception("Input data is not a complete LLRP message");
val_len = 32 ;

Util.ConvertBitArrayToObj(ref bit_array, ref cursor, out ret_val, typeof(uint), val_len);
msg.ObservedTimeout =(uint)ret_val;
if (cursor > length)
throw new Exception("Input data is not a complete LLRP message");
val_len = 32 ;

Util.ConvertBitArrayToObj(ref bit_array, ref cursor, out ret_val, typeof(uint), val_len);
msg.LostTimeout =(uint)ret_val;
if (cursor > length)
throw new Exception("Input data is not a complete LLRP message");
val_len = 32 ;

Util.ConvertBitArrayToObj(ref bit_array, ref cursor, out ret_val, typeof(uint), val_len);
msg.UnknowToGlimpsedTrans =(uint)ret_val;
if (cursor > length)
throw new Exception("Input data is not a complete LLRP message");
val_len = 32 ;

Util.ConvertBitArrayToObj(ref bit_array, ref cursor, out ret_val, typeof(uint), val_len);
msg.GlimpsedToUnknownTrans =(uint)ret_val;
if (cursor > length)
throw new Exception("Input data is not a complete LLRP message");
val_len = 32 ;

Util.ConvertBitArrayToObj(ref bit_array, ref cursor, out ret_val, typeof(uint), val_len);
msg.GlimpsedToObservedTrans =(uint)ret_val;
if (cursor > length)
throw new Exception("Input data is not a complete LLRP message");
val_len = 32 ;

Util.ConvertBitArrayToObj(ref bit_array, ref cursor, out ret_val, typeof(uint), val_len);
msg.ObservedToLostTrans =(uint)ret_val;
if (cursor > length)
throw new Exception("Input data is not a complete LLRP message");
val_len = 32 ;

Util.ConvertBitArrayToObj(ref bit_array, ref cursor, out ret_val, typeof(uint), val_len);
msg.LostToGlimpsedTrans =(uint)ret_val;
if (cursor > length)
throw new Exception("Input data is not a complete LLRP message");
val_len = 32 ;

Util.ConvertBitArrayToObj(ref bit_array, ref cursor, out ret_val, typeof(uint), val_len);
msg.LostToUnknownTrans =(uint)ret_val;

// handle custom parameters
while (true)
{
   // Keeps decoding custom parameters until one is missing or refused, saving the start position
   // of each attempt.
   int old_cursor = cursor;
   bool decoded = false;
   ICustom_Parameter param = CustomParamDecodeFactory.DecodeCustomParameter(ref bit_array,ref cursor,length);
   if(param != null)
   {
       if (msg.AddCustomParameter(param))
       {
       decoded = true;
       }
   }

   if (!decoded)
   {
       // Restores the position from before the failed attempt, so the bits it touched stay for
       // whatever reads after this message.
       cursor = old_cursor;
       break;
   }
}
return msg;
}
public override string ToString()
{         
   // Builds the XML opening tag with the LLRP core namespace as default, the thingmagic prefix and
   // the schema locations of both.
   string retstr = "<thingmagic:" + "THINGMAGIC_CONTROL_RESPONSE_GET_SOURCE_STATS";
   retstr += String.Format(" xmlns=\"{0}\"\n", "http://www.llrp.org/ltk/schema/core/encoding/xml/1.0");
   retstr += " xmlns:thingmagic=\"http://www.thingmagic.com/ltk/schema/extension/xml/1.0/\"\n";

   retstr += " xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"\n";
   retstr += String.Format(" xsi:schemaLocation=\"" + "{0} {1} {2} {3}" + "\"\n", "http://www.llrp.org/ltk/schema/core/encoding/xml/1.0", 
                          "http://www.llrp.org/ltk/schema/core/encoding/xml/1.0/llrp.xsd", "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/", 
                          "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/thingmagic.xsd");
   // Version and MessageID become attributes; the message length is not written to XML.
   retstr += " Version=\"" + version.ToString() + "\"" + " MessageID=\"" + this.MSG_ID.ToString() + "\"" +">\r\n";
{

if (LLRPStatus != null)
{
    retstr += Util.Indent(LLRPStatus.ToString());
}

//ReadCyclePerTrigger
try
{
// Each value becomes a thingmagic element indented two spaces and formatted as u32; an exception
// here drops that element and rendering continues.
retstr = retstr + "  <thingmagic:ReadCyclePerTrigger>" + Util.ConvertValueTypeToString(this.ReadCyclePerTrigger,"u32","") + "</thingmagic:ReadCyclePerTrigger>";
   retstr += "\r\n";
}
catch{ }//do nothing

//ReadDutyCycle
try
{
retstr = retstr + "  <thingmagic:ReadDutyCycle>" + Util.ConvertValueTypeToString(this.ReadDutyCycle,"u32","") + "</thingmagic:ReadDutyCycle>";
   retstr += "\r\n";
}
catch{ }//do nothing

//ReadTimeout
try
{
retstr = retstr + "  <thingmagic:ReadTimeout>" + Util.ConvertValueTypeToString(this.ReadTimeout,"u32","") + "</thingmagic:ReadTimeout>";
   retstr += "\r\n";
}
catch{ }//do nothing

//GlimpsedTimeout
try
{
retstr = retstr + "  <thingmagic:GlimpsedTimeout>" + Util.ConvertValueTypeToString(this.GlimpsedTimeout,"u32","") + "</thingmagic:GlimpsedTimeout>";
   retstr += "\r\n";
}
catch{ }//do nothing

//ObservedThreshold
try
{
retstr = retstr + "  <thingmagic:ObservedThreshold>" + Util.ConvertValueTypeToString(this.ObservedThreshold,"u32","") + "</thingmagic:ObservedThreshold>";
   retstr += "\r\n";
}
catch{ }//do nothing

//ObservedTimeout
try
{
retstr = retstr + "  <thingmagic:ObservedTimeout>" + Util.ConvertValueTypeToString(this.ObservedTimeout,"u32","") + "</thingmagic:ObservedTimeout>";
   retstr += "\r\n";
}
catch{ }//do nothing

//LostTimeout
try
{
retstr = retstr + "  <thingmagic:LostTimeout>" + Util.ConvertValueTypeToString(this.LostTimeout,"u32","") + "</thingmagic:LostTimeout>";
   retstr += "\r\n";
}
catch{ }//do nothing

//UnknowToGlimpsedTrans
try
{
retstr = retstr + "  <thingmagic:UnknowToGlimpsedTrans>" + Util.ConvertValueTypeToString(this.UnknowToGlimpsedTrans,"u32","") + "</thingmagic:UnknowToGlimpsedTrans>";
   retstr += "\r\n";
}
catch{ }//do nothing

//GlimpsedToUnknownTrans
try
{
retstr = retstr + "  <thingmagic:GlimpsedToUnknownTrans>" + Util.ConvertValueTypeToString(this.GlimpsedToUnknownTrans,"u32","") + "</thingmagic:GlimpsedToUnknownTrans>";
   retstr += "\r\n";
}
catch{ }//do nothing

//GlimpsedToObservedTrans
try
{
retstr = retstr + "  <thingmagic:GlimpsedToObservedTrans>" + Util.ConvertValueTypeToString(this.GlimpsedToObservedTrans,"u32","") + "</thingmagic:GlimpsedToObservedTrans>";
   retstr += "\r\n";
}
catch{ }//do nothing

//ObservedToLostTrans
try
{
retstr = retstr + "  <thingmagic:ObservedToLostTrans>" + Util.ConvertValueTypeToString(this.ObservedToLostTrans,"u32","") + "</thingmagic:ObservedToLostTrans>";
   retstr += "\r\n";
}
catch{ }//do nothing

//LostToGlimpsedTrans
try
{
retstr = retstr + "  <thingmagic:LostToGlimpsedTrans>" + Util.ConvertValueTypeToString(this.LostToGlimpsedTrans,"u32","") + "</thingmagic:LostToGlimpsedTrans>";
   retstr += "\r\n";
}
catch{ }//do nothing

//LostToUnknownTrans
try
{
retstr = retstr + "  <thingmagic:LostToUnknownTrans>" + Util.ConvertValueTypeToString(this.LostToUnknownTrans,"u32","") + "</thingmagic:LostToUnknownTrans>";
   retstr += "\r\n";
}
catch{ }//do nothing

// Custom parameters render themselves and are indented one level to sit inside the message
// element.
if (Custom != null)
{
  int count = Custom.Length;
   for (int i = 0; i < count; i++)
   {
        retstr += Util.Indent(Custom[i].ToString());
   }
}
retstr += "</thingmagic:THINGMAGIC_CONTROL_RESPONSE_GET_SOURCE_STATS>";
}
return retstr;
}

// Parse xml string to MSG_THINGMAGIC_CONTROL_RESPONSE_GET_SOURCE_STATS
public static MSG_THINGMAGIC_CONTROL_RESPONSE_GET_SOURCE_STATS FromString(string str)
{
// LoadXml throws on text that is not well-formed XML, before any field is read.
XmlDocument doc = new XmlDocument();
doc.LoadXml(str);
XmlNode node = doc.DocumentElement;
XmlNamespaceManager mgr = new XmlNamespaceManager(node.OwnerDocument.NameTable);
// Maps both the default prefix and "llrp" to the LLRP core namespace and "thingmagic" to the
// extension namespace for the node lookups below.
mgr.AddNamespace("", "http://www.llrp.org/ltk/schema/core/encoding/xml/1.0");
mgr.AddNamespace("llrp", "http://www.llrp.org/ltk/schema/core/encoding/xml/1.0");
mgr.AddNamespace("thingmagic", "http://www.thingmagic.com/ltk/schema/extension/xml/1.0/");
MSG_THINGMAGIC_CONTROL_RESPONSE_GET_SOURCE_STATS msg = new MSG_THINGMAGIC_CONTROL_RESPONSE_GET_SOURCE_STATS();
try
{
  // A missing or non-numeric MessageID is ignored, leaving the ID from the constructor.
  msg.MSG_ID = System.Convert.ToUInt32(XmlUtil.GetNodeAttrValue(node,"MessageID"));
}
catch{ }
string val_str;
// Only the first matching LLRPStatus element is used; if there is none the field stays null.
XmlNodeList matched_nodes = XmlUtil.GetXmlNodes(node, "LLRPStatus", mgr);
      if (matched_nodes.Count != 0)
      {
        msg.LLRPStatus = PARAM_LLRPStatus.FromXmlNode((XmlNode)matched_nodes[0]);
      }

{
  // Unlike MessageID these lookups are not wrapped in try, so any exception from reading or
  // parsing a value reaches the caller.
  val_str = XmlUtil.GetNodeValue(node,"ReadCyclePerTrigger");
  msg.ReadCyclePerTrigger= (uint) Util.ParseValueTypeFromString(val_str,"u32", "");

}
{
  val_str = XmlUtil.GetNodeValue(node,"ReadDutyCycle");
  msg.ReadDutyCycle= (uint) Util.ParseValueTypeFromString(val_str,"u32", "");

}
{
  val_str = XmlUtil.GetNodeValue(node,"ReadTimeout");
  msg.ReadTimeout= (uint) Util.ParseValueTypeFromString(val_str,"u32", "");

}
{
  val_str = XmlUtil.GetNodeValue(node,"GlimpsedTimeout");
  msg.GlimpsedTimeout= (uint) Util.ParseValueTypeFromString(val_str,"u32", "");

}
{
  val_str = XmlUtil.GetNodeValue(node,"ObservedThreshold");
  msg.ObservedThreshold= (uint) Util.ParseValueTypeFromString(val_str,"u32", "");

}
{
  val_str = XmlUtil.GetNodeValue(node,"ObservedTimeout");
  msg.ObservedTimeout= (uint) Util.ParseValueTypeFromString(val_str,"u32", "");

}
{
  val_str = XmlUtil.GetNodeValue(node,"LostTimeout");
  msg.LostTimeout= (uint) Util.ParseValueTypeFromString(val_str,"u32", "");

}
{
  val_str = XmlUtil.GetNodeValue(node,"UnknowToGlimpsedTrans");
  msg.UnknowToGlimpsedTrans= (uint) Util.ParseValueTypeFromString(val_str,"u32", "");

}
{
  val_str = XmlUtil.GetNodeValue(node,"GlimpsedToUnknownTrans");
  msg.GlimpsedToUnknownTrans= (uint) Util.ParseValueTypeFromString(val_str,"u32", "");

}
{
  val_str = XmlUtil.GetNodeValue(node,"GlimpsedToObservedTrans");
  msg.GlimpsedToObservedTrans= (uint) Util.ParseValueTypeFromString(val_str,"u32", "");

}
{
  val_str = XmlUtil.GetNodeValue(node,"ObservedToLostTrans");
  msg.ObservedToLostTrans= (uint) Util.ParseValueTypeFromString(val_str,"u32", "");

}
{
  val_str = XmlUtil.GetNodeValue(node,"LostToGlimpsedTrans");
  msg.LostToGlimpsedTrans= (uint) Util.ParseValueTypeFromString(val_str,"u32", "");

}
{
  val_str = XmlUtil.GetNodeValue(node,"LostToUnknownTrans");
  msg.LostToUnknownTrans= (uint) Util.ParseValueTypeFromString(val_str,"u32", "");

}
// Names LLRPStatus as a known child so the custom-children scan does not treat it as a custom
// parameter.
string[] param_list = { "LLRPStatus" };
      ArrayList children_list = XmlUtil.GetXmlNodeCustomChildren(node, param_list, mgr);
      if (children_list != null)
      {
         for (int i = 0; i < children_list.Count; i++)
         {
            ICustom_Parameter param = CustomParamDecodeFactory.DecodeXmlNodeToCustomParameter((XmlNode)children_list[i]);
            if (param != null)
            {
               // The result is ignored, so a decoded parameter this message refuses is dropped
               // silently.
               msg.AddCustomParameter(param);
            }
         }
      }
   return msg;
}
// This allows the message to be more generic, while retaining an abstraction layer
[Obsolete("Custom messages are derived from MSG_CUSTOM_MESSAGE")]
public MSG_CUSTOM_MESSAGE ToCustomMessage()
{
    // The message already is a MSG_CUSTOM_MESSAGE, so the same instance is returned.
    return this;
}
[Obsolete("Custom messages are derived from MSG_CUSTOM_MESSAGE")]
public static MSG_THINGMAGIC_CONTROL_RESPONSE_GET_SOURCE_STATS FromCustomMessage(MSG_CUSTOM_MESSAGE msg)
{
   // Returns null when msg is null or of another message class.
   return msg as MSG_THINGMAGIC_CONTROL_RESPONSE_GET_SOURCE_STATS;
}
}//end of class

}

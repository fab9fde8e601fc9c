/*
 * Single tag write command and its result. The memory bank travels as its name string, and the
 * target antennas travel as a list of UInt16 values. AddressWrite and ByteCount start at -1
 * instead of 0 and are always written, so a command that never sets them sends -1.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  /// <summary>
  /// Команда на запись - выбранные данные в выбранную область памяти
  /// </summary>
  [DataContract]
  public class RFIDCommandWriteTag : RFIDCommandTagOperation
  {
    /// <summary>
    /// Область памяти метки, в которую надо записать данные
    /// </summary>
    [DataMember(EmitDefaultValue = false, Name = "TagBank")]
    private string SerializedTagBank
    {
      get { return TagBank.ToString(); }
      set { TagBank = EnumConverter.GetMemBankByName(value); }
    }

    public MemBank TagBank { get; set; }

    /// <summary>
    /// Данные для записи во формате HEX строки (Например, "1A3F5B"). Количество байт должно быть четным.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string HEXData { get; set; }

    /// <summary>
    /// XmlArray affects only XmlSerializer; DataContractSerializer ignores it and names the element
    /// ReaderAntennas.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    [System.Xml.Serialization.XmlArray(ElementName = "Antenna")]
    public List<UInt16> ReaderAntennas { get; set; }

    /// <summary>
    /// Always emitted, so the receiver gets the value from the message and does not depend on field
    /// initializers, which do not run when DataContractSerializer creates the object.
    /// </summary>
    [DataMember(EmitDefaultValue = true)]
    public int AddressWrite
    {
      get { return this.AddressWrite_; }
      set { this.AddressWrite_ = value; }
    }

    [DataMember(EmitDefaultValue = true)]
    public int ByteCount
    {
      get { return this.ByteCount_; }
      set { this.ByteCount_ = value; }
    }

    /// <summary>
    /// Starts at -1; a new command that never sets AddressWrite therefore carries -1.
    /// </summary>
    private int AddressWrite_ = -1;

    /// <summary>
    /// Also starts at -1 and is handled the same way as AddressWrite_.
    /// </summary>
    private int ByteCount_ = -1;
  }

  /// <summary>
  /// Результат записи данных в выбранную область памяти
  /// </summary>
  [DataContract]
  public class RFIDCommandWriteTagResult : RFIDCommandResult
  {
  }
}

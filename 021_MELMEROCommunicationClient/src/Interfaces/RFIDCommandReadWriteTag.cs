/*
 * Abstract base for commands that read from or write to a memory bank of a tag. The bank goes into
 * the message as its name string under the element TagBank, while the start address and the byte
 * count are always written, 0 included.
 */
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  [DataContract]
  public abstract class RFIDCommandReadWriteTag : RFIDCommandTagOperation
  {
    /// <summary>
    /// Область памяти метки, с которой надо считать данные
    /// </summary>
    [DataMember(EmitDefaultValue = false,Name = "TagBank")]
    private string SerializedTagBank
    {
      // The getter never yields null, so TagBank is always serialized.
      get { return TagBank.ToString(); }
      set { TagBank = EnumConverter.GetMemBankByName(value); }
    }

    public MemBank TagBank { get; set; }

    /// <summary>
    /// Начиная с какого адреса читать данные
    /// </summary>
    [DataMember(EmitDefaultValue = true)]
    public int AddressRead { get; set; }

    /// <summary>
    /// Сколько данных читать
    /// </summary>
    [DataMember(EmitDefaultValue = true)]
    public int ByteCount { get; set; }
  }
}

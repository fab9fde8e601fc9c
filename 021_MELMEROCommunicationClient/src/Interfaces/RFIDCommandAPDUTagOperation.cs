/*
 * Base of APDU commands. Block is a byte with EmitDefaultValue false, so Block 0 is not written
 * and arrives as the byte's default, 0.
 */
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  [DataContract]
  public abstract class RFIDCommandAPDUTagOperation : RFIDCommand
  {
    /// <summary>
    /// Не 0 - задействовать внутренний ключ считывателя (один из 4-х), 0 - использовать внешний одноразовый ключ
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public byte Block { get; set; }

    /// <summary>
    /// Задействовано для операции Find
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string UidToSeek { get; set; }
  }
}

/*
 * Read command and its result. The command takes everything from RFIDCommandReadWriteTag. The
 * result returns the data as hex text, plus AllMemBanks and BusinessData; hex text that is blank
 * is left out of the message.
 */
using System;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  /// <summary>
  /// Команда на чтение выбранных данных із выбранной памяти
  /// </summary>
  [DataContract]
  public class RFIDCommandReadTag : RFIDCommandReadWriteTag
  {

  }

  /// <summary>
  /// Результат чтения выбранных данных из выбранной памяти
  /// </summary>
  [DataContract]
  public class RFIDCommandReadTagResult : RFIDCommandResult
  {
    /// <summary>
    /// 16-ричный формат прочитанных данных
    /// </summary>
    [DataMember(EmitDefaultValue = false, Name = "HEXData")]
    private string hexData
    {
      // Blank text is sent as null, so with EmitDefaultValue false an empty read produces no
      // HEXData element.
      get { return String.IsNullOrWhiteSpace(HEXData) ? null : HEXData; }
      // Stores the received value as it is; a message without the element leaves HEXData null.
      set { HEXData = value; }
    }

    /// <summary>
    /// Not a data member; it travels only through the private hexData property above.
    /// </summary>
    public string HEXData { get; set; }

    /// <summary>
    /// Постраничное чтение данных по всех областях памяти из которых были прочтены
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public ReadDataResult AllMemBanks { get; set; }

    /// <summary>
    /// Структурированные результаты чтения тегов из выбранной памяти для удобного использования в клиентском приложении
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public BusinessDataResult BusinessData { get; set; }
  }
}

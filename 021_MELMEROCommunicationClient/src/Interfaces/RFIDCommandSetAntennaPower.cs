/*
 * Antenna configuration commands. The set command sends a list of AntennaInfo, and the get command
 * sends only an IsPercent flag; the result of the get command returns AntennaInfo entries, while
 * the result of the set command adds nothing to IsOK and Status.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  /// <summary>
  /// Команда на установку выходной мощности антенных портов
  /// </summary>
  [DataContract]
  public class RFIDCommandSetAntennaPower : RFIDCommand
  {
    /// <summary>
    /// Настройки для антенных портов в формате AntennaInfo
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public List<AntennaInfo> ConfigToSet { get; set; }
  }

  /// <summary>
  /// Результат выполнения команды SetAntennaPower
  /// </summary>
  [DataContract]
  public class RFIDCommandSetAntennaPowerResult : RFIDCommandResult
  {
  }


  [DataContract]
  public class RFIDCommandGetAntennaPower : RFIDCommand
  {
    /// <summary>
    /// EmitDefaultValue true, so false is written as well and the receiver always sees the flag.
    /// </summary>
    [DataMember(EmitDefaultValue = true)]
    public bool IsPercent
    {
      get { return this.isPercent; }
      set { this.isPercent = value; }
    }
    /// <summary>
    /// The initializer only sets the default false; a deserialized command takes its value from the
    /// message.
    /// </summary>
    private bool isPercent = false;
  }

  /// <summary>
  /// The AntennaInfo list is omitted when null, so a receiver must handle a missing list.
  /// </summary>
  [DataContract]
  public class RFIDCommandGetAntennaPowerResult : RFIDCommandResult
  {
    /// <summary>
    /// Текущие значения выходной мощности для антенных портов в формате AntennaInfo
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public List<AntennaInfo> AntennasInfo { get; set; }
  }
}

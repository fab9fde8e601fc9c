using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  /// <summary>
  /// Команда на жесткую установку сессионных параметров Gen2 для подключенной антенны
  /// </summary>
  [DataContract]
  public class RFIDCommandSetSession : RFIDCommand
  {
    /// <summary>
    /// Настройки сессионного параметра в формате AntennaInfo
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public List<AntennaInfo> ConfigToSet { get; set; }
  }

  /// <summary>
  /// Результат выполнения команды SetSession
  /// </summary>
  [DataContract]
  public class RFIDCommandSetSessionResult : RFIDCommandResult
  {
  }
}

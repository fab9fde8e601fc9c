using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  /// <summary>
  /// Команда на установку параметров выбранного выхода GPO
  /// </summary>
  [DataContract]
  public class RFIDCommandSetGPO : RFIDCommand
  {
    /// <summary>
    /// Требуемое состояние выхода GPO
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public List<ChannelGPO> ChannelsConfig { get; set; }
  }

  /// <summary>
  /// Результат выполнения команды SetGPO
  /// </summary>
  [DataContract]
  public class RFIDCommandSetGPOResult : RFIDCommandResult
  {
  }
}

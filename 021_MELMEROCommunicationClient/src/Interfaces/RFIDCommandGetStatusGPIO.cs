using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  /// <summary>
  /// Команда получение текущего состояния выходов GPIO
  /// </summary>
  [DataContract]
  public class RFIDCommandGetStatusGPIO : RFIDCommand
  {
  }

  /// <summary>
  /// Результат выполнения команды GetStatusGPIO
  /// </summary>
  [DataContract]
  public class RFIDCommandGetStatusGPIOResult : RFIDCommandResult
  {
    /// <summary>
    /// Состояния входов GPIO
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public List<ChannelGPO> GPIStatus { get; set; }

    /// <summary>
    /// Состояния выходов GPIO в формате ChannelGPO
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public List<ChannelGPO> GPOStatus { get; set; }
  }
}

using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  /// <summary>
  /// Устанавливает в считывателе выбранного кем-либо режима по его ID (управляется отдельно)
  /// </summary>
  [DataContract]
  public class RFIDCommandSetWorkMode : RFIDCommand
  {
    /// <summary>
    /// ID режима в формате Int32
    /// </summary>
    [DataMember(EmitDefaultValue = true)]
    public int WorkModeID { get; set; }
  }

  /// <summary>
  /// Результат установить в считывателе выбранного кем-либо режима по его ID
  /// </summary>
  [DataContract]
  public class RFIDCommandSetWorkModeResult : RFIDCommandResult
  {
  }
}

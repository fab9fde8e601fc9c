using System;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  /// <summary>
  /// Передает в считыватель строку - параметры режима
  /// </summary>
  public class RFIDCommandLoadWorkMode : RFIDCommand
  {
    /// <summary>
    /// Параметры режима
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string WorkModeParameters { get; set; }
  }

  /// <summary>
  /// Результат передачи считывателю данных режима
  /// </summary>
  [DataContract]
  public class RFIDCommandLoadWorkModeResult : RFIDCommandResult
  {
    /// <summary>
    /// ID загруженного режима в формате Int32
    /// </summary>
    [DataMember(EmitDefaultValue = true)]
    public int WorkModeID { get; set; }
  }
}

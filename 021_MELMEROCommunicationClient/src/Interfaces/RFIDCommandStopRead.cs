using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  /// <summary>
  /// Остановить чтение тегов
  /// </summary>
  [DataContract]
  public class RFIDCommandStopRead : RFIDCommand
  {
  }

  /// <summary>
  /// Результат остановки чтения тегов
  /// </summary>
  [DataContract]
  public class RFIDCommandStopReadResult : RFIDCommandResult
  {
  }
}

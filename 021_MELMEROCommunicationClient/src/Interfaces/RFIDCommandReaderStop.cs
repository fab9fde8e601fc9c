using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  /// <summary>
  /// Остановить считыватель
  /// </summary>
  [DataContract]
  public class RFIDCommandReaderStop : RFIDCommand
  {
  }

  /// <summary>
  /// Результат останова считывателя
  /// </summary>
  [DataContract]
  public class RFIDCommandReaderStopResult : RFIDCommandResult
  {
  }
}

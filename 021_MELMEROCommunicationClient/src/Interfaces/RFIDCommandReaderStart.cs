using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  /// <summary>
  /// Запуск считывателя
  /// </summary>
  [DataContract]
  public class RFIDCommandReaderStart : RFIDCommand
  {
  }

  /// <summary>
  /// Результат запуска считывателя
  /// </summary>
  [DataContract]
  public class RFIDCommandReaderStartResult : RFIDCommandResult
  {
  }
}

using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  /// <summary>
  /// Начать считывать теги
  /// </summary>
  [DataContract]
  public class RFIDCommandStartRead : RFIDCommand
  {
  }

  /// <summary>
  /// Результат начала чтения тегов
  /// </summary>
  [DataContract]
  public class RFIDCommandStartReadResult : RFIDCommandResult
  {
  }
}

using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  /// <summary>
  /// Команда передачи считывателю списка тегов, которые он должен найти
  /// </summary>
  [DataContract]
  public class RFIDCommandRegTags : RFIDCommand
  {
    /// <summary>
    /// Список тегов для регистрации- формат SGTIN-96
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public List<RFIDMessageTagData> TagsList { get; set; }
  }

  /// <summary>
  /// Результат выполнения команды RegTags
  /// </summary>
  [DataContract]
  public class RFIDCommandRegTagsResult : RFIDCommandResult
  {
  }
}

using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  /// <summary>
  /// Команда на получение списка в памяти считанных тегов
  /// </summary>
  [DataContract]
  public class RFIDCommandGetTags : RFIDCommand
  {
  }

  /// <summary>
  /// Результат выполнения команды GetTags
  /// </summary>
  [DataContract]
  public class RFIDCommandGetTagsResult : RFIDCommandResult
  {
    /// <summary>
    /// Данные для отправки на сервер (Список считанных тегов) в формате RFIDMessageTag
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public List<RFIDMessageTagData> TagsList { get; set; }
  }
}

using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  /// <summary>
  /// Команда на последовательную запись в метки данных из заранее составленного списка.
  /// </summary>
  [DataContract]
  public class RFIDCommandWriteListTags : RFIDCommandTagOperation
  {
    /// <summary>
    /// Список тегов для записи
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public List<WriteData> Tags { get; set; }
  }

  /// <summary>
  /// Результат записи данных согласно ранее определенного списка.
  /// </summary>
  [DataContract]
  public class RFIDCommandWriteListTagsResult : RFIDCommandResult
  {
    /// <summary>
    /// Подробности результата записи тегов в форме списка - TagID и факт успешности записи.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public List<WriteDataResult> TagsList { get; set; }
  }
}

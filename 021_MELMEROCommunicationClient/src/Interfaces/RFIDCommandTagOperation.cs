/*
 * Abstract base of tag commands: it adds an access password, an antenna, a number of attempts,
 * values to search for, caller context and a read address to the fields of RFIDCommand. Each
 * string member is left out of the message when it is null, while the int members are always
 * written.
 */
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  [DataContract]
  public abstract class RFIDCommandTagOperation : RFIDCommand
  {
    /// <summary>
    /// Left out of the message when null; Clone copies it along with the other properties.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string AccessPassword { get; set; }

    /// <summary>
    /// Номер антенны считывателя
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string ReaderAntenna { get; set; }

    /// <summary>
    /// Количество попыток прочитать определённый тег
    /// </summary>
    [DataMember(EmitDefaultValue = true)]
    public int NumberOfAttempts { get; set; }


    /// <summary>
    /// Поисковое выражение для ищущей команды (Find, Search)
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string RfidTagToSeek { get; set; }

    /// <summary>
    /// Поисковое выражение для ищущей команды (Find, Search)
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string TIDToSeek { get; set; }


    /// <summary>
    /// Параметры контекста инициатора команды
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string ContextParameters { get; set; }

    /// <summary>
    /// String form of the read address; it is not serialized when null.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string AddressReadStr { get; set; }

    /// <summary>
    /// EmitDefaultValue true, so 0 is still written and arrives as 0 on the other side.
    /// </summary>
    [DataMember(EmitDefaultValue = true)]
    public int AddressReadInt { get; set; }
  }
}

/*
 * Command to write data to every tag that matches a mask, plus its result, which adds nothing to
 * the base. The bank goes out as its name string and is always written. HEXData, EPCMask and
 * TxPercent are plain strings with EmitDefaultValue false, so each is left out of the message when
 * null. No format is checked here: whatever text is set is sent as it is.
 */
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
  /// <summary>
  /// Запись содержимого тегов, ID которых совпадает с маской
  /// </summary>
  [DataContract]
  public class RFIDCommandWriteTagByMask : RFIDCommandTagOperation
  {
    /// <summary>
    /// Область памяти метки, в которую надо записать данные
    /// </summary>
    [DataMember(EmitDefaultValue = false, Name = "TagBank")]
    private string SerializedTagBank
    {
      // The getter never returns null, so the bank name is always serialized under TagBank.
      get { return TagBank.ToString(); }
      // On receipt, the name is passed to EnumConverter.GetMemBankByName and the returned value
      // becomes TagBank.
      set { TagBank = EnumConverter.GetMemBankByName(value); }
    }

    /// <summary>
    /// Not a data member; Clone copies it together with the string property, so the copy ends up
    /// with the same bank.
    /// </summary>
    public MemBank TagBank { get; set; }

    /// <summary>
    /// Что записать байт - формат: "1,F,0,b,0,A,5"
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string HEXData { get; set; }

    /// <summary>
    /// Битовая маска для ID которые должны записать -  формат: "10,DD,C,FF, .. ,3,2". Количество байт должно быть чётным, количество запятых - нечётным. Маска задается по аналогии со случаем записи одного тега, только для тегов, которым нужно записать значение - напр. "30FF" и т.д.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string EPCMask { get; set; }

    /// <summary>
    /// Процент имеющегося времени, выделяемый на запись (Для серверов, поддерживающих функцию Throttling)
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string TxPercent { get; set; }
  }

  /// <summary>
  /// Команда с mask - Результат записи тегов подходящих под mask
  /// </summary>
  [DataContract]
  public class RFIDCommandWriteTagByMaskResult : RFIDCommandResult
  {
  }
}

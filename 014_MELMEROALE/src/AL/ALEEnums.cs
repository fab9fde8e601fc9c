/*
 * The states, channel kinds, tag set kinds, memory banks and field kinds the reading service works
 * with, the known EPC URI forms, and the delegate through which it hands reader commands to the
 * server that hosts it.
 */
using MELMERO.CommunicationClient.Interfaces;

namespace MELMERO.ALE.AL
{
    /// <summary>
    /// Состояние спецификации: не определена, определена без запросов, запрошена, выполняется
    /// </summary>
    public enum SpecInfoState
    {
        UnDefined,
        UnRequested,
        Requested,
        Active
    }

    /// <summary>
    /// Канал передачи отчетов и признаков начала/конца считывания
    /// </summary>
    public enum ChannelType
    {
        ND,
        FILE,
        TCP,
        HTTP
    }

    /// <summary>
    /// Признак метки в цикле: в зоне, появилась, исчезла
    /// </summary>
    public enum TagSetType
    {
        CURRENT,
        ADDITIONS,
        DELETIONS
    }

    public enum TagMemoryBank
    {
        TAG,
        RESERVED,
        EPC,
        TID,
        USER
    }

    /// <summary>
    /// Вид имени поля ALE: абсолютный адрес (@bank.length.offset), встроенное имя,
    /// переменное поле (@bank.oid), иначе - поле сведений о метке в базе
    /// </summary>
    public enum ALEFieldType
    {
        UnKnown,
        Absolute,
        Recognized,
        Variable
    }

    /// <summary>
    /// Начало URI метки и число его частей, разделенных точкой
    /// </summary>
    public class UriEPCFormat
    {
        public string UriTemplate { get; set; }

        public int NumParts { get; set; }
    }

    public delegate RFIDCommandResult DlgExecServerCommand(RFIDCommand command);
}

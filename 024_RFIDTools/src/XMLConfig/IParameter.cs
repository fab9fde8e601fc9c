namespace RFIDTools.XMLConfig
{
    /// <summary>
    /// Общее у тега и значения файла конфигурации MELMEROConfig
    /// </summary>
    public interface IParameter
    {
        string Name { get; set; }
        string Description { get; set; }
        bool Active { get; set; }
        bool ActiveSpecified { get; set; }
    }
}

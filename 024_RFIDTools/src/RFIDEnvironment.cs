namespace RFIDTools
{
    /// <summary>
    /// Общие параметры библиотеки: текст успешного завершения операций и строка подключения к БД RFID
    /// </summary>
    public static class RFIDEnvironment
    {
        public const string CommonStatusOK = "OK";

        public static string DBConnectionString { get; set; }
    }
}

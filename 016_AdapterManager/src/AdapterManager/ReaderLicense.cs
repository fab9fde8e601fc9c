namespace AdapterManager
{
    /// <summary>
    /// Модель для лицензирования считывателя
    /// </summary>
    public class ReaderLicense
    {
        /// <summary>
        /// Очистить данные модели
        /// </summary>
        public void Clear()
        {
            Name = string.Empty;
            IsLicensed = false;
            Serial = string.Empty;
        }

        /// <summary>
        /// Модель или тип считывателя
        /// </summary>
        public string Name = string.Empty;

        /// <summary>
        /// Лицензия действительна
        /// </summary>
        public bool IsLicensed = false;

        /// <summary>
        /// Серийный номер считывателя
        /// </summary>
        public string Serial = string.Empty;
    }
}

namespace CommonReader
{
    /// <summary>
    /// Конфигурация антенн Сфера-1
    /// </summary>
    public class AntennaConfig
    {
        public AntennaConfig()//инициализация дефолтных параметров
        {
            Antenna = -1;
            ChannelIndex = 0;
            Rx = 0;
            Tx = 0;
            Session = -1;
        }
        /// <summary>
        /// Антенна
        /// </summary>
        public int Antenna { get; set; }
        /// <summary>
        /// Мощность передатчика
        /// </summary>
        public int Tx { get; set; }
        /// <summary>
        /// Мощность приемника
        /// </summary>
        public int Rx { get; set; }
        /// <summary>
        /// Рабочая частота антенны
        /// </summary>
        public int ChannelIndex { get; set; }

        public int Session { get; set; }
    }
}

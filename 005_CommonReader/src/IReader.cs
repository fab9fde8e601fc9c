using MELMERO.CommunicationClient.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using MELMERO.TagConverter;

namespace CommonReader
{
    /// <summary>
    /// Delegate for client events
    /// </summary>
    /// <param name="eventData"></param>
    public delegate void ReaderEvent(RFIDMessage eventData);
    /// <summary>
    /// Method to receive errors from the reader
    /// </summary>
    /// <param name="errorDetails"></param>
    public delegate void ErrorEventHandle(object errorDetails);
    /// <summary>
    /// Check license
    /// </summary>
    /// <param name="eventData">Whole message</param>
    /// <returns>Is license OK?</returns>
    public delegate bool CheckLicensedEvent(RFIDMessage eventData);
        public enum ConnectionMode
    {
        /// <summary>
        /// Undefine.
        /// </summary>
        [System.ComponentModel.Description("")]
        Undefine,
        /// <summary>
        /// Connect via TCP.
        /// </summary>
        [System.ComponentModel.Description("TCP")]
        TCP,
        /// <summary>
        /// Connect via Serial.
        /// </summary>
        [System.ComponentModel.Description("COM")]
        SERIAL
    }
    /// <summary>
    /// Terminal or direct.
    /// </summary>
    public interface IReader : IDisposable
    {
        #region IReader
        /// <summary>
        /// GetAntennaPower respond from reader.
        /// </summary>
        object ReaderObject { get; set; }
        /// <summary>
        /// Current work mode ID.
        /// </summary>
        int WorkModeID { get; set; }
        /// <summary>
        /// Type of the hardware reader.
        /// </summary>
        string Type { get; }
        /// <summary>
        /// Имя объекта считывателя.<br />
        /// Определяет имя экзмпляра объекта считывателя.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Порт как в настройках так и в подключении и по моему безполезно.
        /// </summary>
        int Port { get; }
        /// <summary>
        /// Имя объекта считывателя.<br />
        /// Определяет COM порт серийный, если работа с этим устройством происходит через COM.
        /// </summary>
        string SerialNumber { get; }
        /// <summary>
        /// Имя объекта считывателя. Определяет MAC адрес, если работа с этим устройством происходит через TCP.
        /// </summary>
        string MACAddress { get; }
        /// <summary>
        /// Был ли запуск считывания
        /// </summary>
        bool Started { get; }
        /// <summary>
        /// Было установлено подключение
        /// </summary>
        bool Connected { get; }
        /// <summary>
        /// Если включено - генерирует события о состоянии считывателя в EventManager.
        /// </summary>
        string EventManager { get; }
        DateTime InitializationTime { get; }
        /// <summary>
        /// Включен ли сторожевой пакет?
        /// </summary>
        bool KeepAliveEnabled { get; }
        DateTime LastEventTime { get; }
        string SerialPort { get; }

        void OnEvent(object sender, RFIDMessage e);

        #endregion IReader

        #region Properties

        /// <summary>
        /// Public key
        /// </summary>
        byte[] LicensePubKey { get; set; }

        /// <summary>
        /// 0 - license is OK
        /// 1 - license is not OK
        /// </summary>
        bool IsLicensed { get; set; }


        /// <summary>
        /// Handler to receive errors from the reader
        /// </summary>
        ErrorEventHandle errorEventHandler { get; set; }

        /// <summary>
        /// Connection string for a DB
        /// </summary>
        string DBConnectionString { get; set; }

        /// <summary>
        /// A delegate for client events
        /// </summary>
        ReaderEvent readerEventHandler { get; set; }


        /// <summary>
        /// A delegate for check license
        /// </summary>
        CheckLicensedEvent checkLicensedEventHandler { get; set; }

        /// <summary>
        /// Last error message
        /// </summary>
        string LastErrMessage { get; set; }
        /// <summary>
        /// Power in dBm. Max power - max power that can be set.
        /// </summary>
        double MaxPower { get; set; }
        /// <summary>
        /// Power in dBm. Min power - min power that can be set.
        /// </summary>
        double MinPower { get; set; }
        /// <summary>
        /// Power in dBm. Step - like 1 dBm, or 0.5 dBm.
        /// </summary>
        double StepPower { get; set; }
        #endregion Properties

        #region Method
        /// <summary>
        /// Start to work with reader. 
        /// </summary>
        void Run();

        void Stop();

        void CheckReader();

        bool ReaderConnect();

        void ReaderDisconnect();

        bool StartRead();

        void StopRead();

        /// <summary>
        /// Проверка состояния подключения. True - если считыватель исправен и готов к работе.
        /// </summary>
        /// <returns></returns>
        bool CheckState();

        /// <summary>
        /// Установка мощности для антенн.
        /// </summary>
        /// <param name="antennas"></param>
        void SetAntennaPower(IList<AntennaConfig> antennas);

        /// <summary>
        /// Проверка лицензии
        /// </summary>
        /// <param name="e"></param>
        /// <returns>true - лицензия валидна</returns>
        bool CheckLicensedEvent(RFIDMessage e);

        bool GetPingResult(ref string status);

        IList<AntennaConfig> GetAntennaPower();

        IList<AntennaConfig> GetAntennaPower(bool isPercent);

        RFIDCommandResult ReadTag(RFIDCommandReadTag command);

        RFIDCommandResult WriteTag(RFIDCommandWriteTag command);

        RFIDCommandResult WriteTagByMask(RFIDCommandWriteTagByMask command);

        RFIDCommandResult WriteListTags(RFIDCommandWriteListTags command);

        RFIDCommandResult LockTag(RFIDCommandLockTag command);

        RFIDCommandResult LockTagComplex(RFIDCommandLockTagComplex command);

        IList<AntennaConfig> GetStartPowers();

        IList<AntennaConfig> SetStartPowers(UInt16[] antennas);

        void ChangeStartPowers(IList<AntennaConfig> antennas, bool isActivate);

        void ChangeStartPowers(IList<AntennaConfig> antennas, bool isActivate, bool isPercent);

        void SetGpo(IList<ChannelGPO> gpo);

        RFIDCommandResult GetStatusGPIO();
        #region work modes
        /// <summary>
        /// Loads the work mode.
        /// </summary>
        /// <param name="workModeParameters">The work mode parameters.</param>
        /// <param name="operationStatus">The operation status.</param>
        /// <returns>System.Int32.</returns>
        int LoadWorkMode(string workModeParameters, out string operationStatus);

        bool SetWorkMode(int workModeID, out string operationStatus);

        /// <summary>
        /// Gets the current work mode.
        /// </summary>
        /// <returns>System.String.</returns>
        string GetCurrentWorkMode();
        #endregion

        #region config
        string GetCurrentConfig();

        RFIDCommandResult GetCapabilities();

        /// <summary>
        /// Returns maximum number of possible antennas.
        /// </summary>
        /// <returns></returns>
        UInt32 GetMaxAntennas();
        /// <summary>
        /// Returns dictionary where key - power level percent (0..100%), value - tx power index.
        /// Also verify power table (e.g. check is all power values used).
        /// </summary>
        /// <returns></returns>
        Dictionary<int, int> GetTransmitPowerIndexes();
        /// <summary>
        /// Returns dictionary where key - Rx sensitivity level percent (0..100%), value - rx power index.
        /// Also verify power table (e.g. check is all power values used).
        /// </summary>
        /// <returns></returns>
        Dictionary<int, int> GetReceiverSensitivityIndexes();

        /// <summary>
        /// Установка сессионной группы для антенн.
        /// </summary>
        /// <param name="antennas"></param>
        void SetSession(IList<AntennaConfig> antennas);
        #endregion
        #region APDU
        /// <summary>
        /// AP DU the load key.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>RFIDCommandResult.</returns>
        RFIDCommandResult APDULoadKey(RFIDCommandAPDULoadKey command);

        /// <summary>
        /// AP DU the authenticate.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>RFIDCommandResult.</returns>
        RFIDCommandResult APDUAuthenticate(RFIDCommandAPDUAuthenticate command);

        /// <summary>
        /// AP DU the read.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>RFIDCommandResult.</returns>
        RFIDCommandResult APDURead(RFIDCommandAPDURead command);

        /// <summary>
        /// AP DU the write.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>RFIDCommandResult.</returns>
        RFIDCommandResult APDUWrite(RFIDCommandAPDUWrite command);

        /// <summary>
        /// Set temperature to the reader
        /// </summary>
        /// <param name="com">RFIDCommandSetCAENTemperature</param>
        /// <returns>RFIDCommandResult</returns>
        RFIDCommandResult SetCAENTemperature(RFIDCommandSetCAENTemperature com);
       /// <summary>
       /// Activates the mem banks.
       /// </summary>
       /// <param name="list">The list.</param>
        void SetActiveMemBanks(List<MemBank> list);
        #endregion
        #region Commands
        /// <summary>
        /// The command get reader type.
        /// </summary>
        /// <returns>RFIDCommandResult.</returns>
        RFIDCommandResult CommandGetReaderType();

        /// <summary>
        /// Выбор
        /// </summary>
        /// <param name="com">command</param>
        /// <returns>RFIDCommandResult</returns>
        RFIDCommandResult Select(RFIDCommandSelect com);
        #endregion Commands
        #endregion Method
    }
}

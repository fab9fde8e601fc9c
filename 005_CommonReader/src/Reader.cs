/*
 * Defines an abstract base for RFID reader drivers. It holds the reader's identity (type, IP,
 * port, and the name and log topic derived from them), a run flag, licensing data and power
 * limits, and it forwards errors and tag events to delegates that the host assigns. Subclasses
 * supply the device work: connecting, reading, state checks and many virtual operations whose base
 * bodies throw NotImplementedException. Tag reads go through ReadTag, which takes lockObject and
 * then calls ReadTagProcAll or ReadTagProcBank. These call the subclass's GetMemBankData step by
 * step until a blank reply, the defaultEnd marker or a length limit, and may attach SGTIN and TID
 * serial data. Writes go through WriteTag, which converts the data to HEX and passes it to
 * WriteTagProc under the same lock. Other helpers ping and ARP the device, parse COM port names,
 * clamp power values and store a power percentage in ini files next to the assembly.
 */
using System;
using System.Net.NetworkInformation;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using MELMERO.CommunicationClient.Interfaces;
using System.Collections.Generic;
using MELMERO.TagConverter;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Diagnostics;
using CommonClasses;


namespace CommonReader
{
    /// <summary>
    /// Base class for all reader drivers. The constructor fixes the reader's identity, and callers
    /// then use Run or Stop, the abstract connect and read methods, and the tag commands, which
    /// subclasses override as the device allows.
    /// </summary>
    public abstract class Reader : IReader, IDisposable
    {
        /// <summary>
        /// Timeout in milliseconds for the single ping that IsHostAccessible sends.
        /// </summary>
        protected const int PING_TIMEOUT = 1000;
        /// <summary>
        /// The field initializer sets this to the object's creation time. The class exposes it only
        /// through LastEventTime, so subclasses must update it themselves.
        /// </summary>
        protected System.DateTime _LastEventTime = DateTime.Now;

        /// <summary>
        /// Вызывает событие, возникшее в результате ошибки
        /// </summary>
        /// <param name="errorDetails">Детали ошибки</param>
        public event ErrorEventHandle OnErrorEvent;

        /// <summary>
        /// Free text holding the most recent error. Nothing in this class assigns it.
        /// </summary>
        public string LastErrMessage { get; set; }

        /// <summary>
        /// Returns the protected _KeepAliveEnabled field, which starts false and can only be
        /// changed by subclasses.
        /// </summary>
        public bool KeepAliveEnabled
        {
            get { return _KeepAliveEnabled; }
        }

        public System.DateTime LastEventTime
        {
            get { return _LastEventTime; }
        }

        public string DBConnectionString { get; set; }

        /// <summary>
        /// Host callback that HandleError forwards every OnErrorEvent invocation to. While it is
        /// null, errors raised through the event go nowhere.
        /// </summary>
        public ErrorEventHandle errorEventHandler { get; set; }
        /// <summary>
        /// Host callback that HandleReaderData calls with each non-null RFIDMessage. The
        /// constructor clears it, so the host must assign it after construction.
        /// </summary>
        public ReaderEvent readerEventHandler { get; set; }
        /// <summary>
        /// Делаем проверку считывателя на валидацию событий
        /// </summary>
        public CheckLicensedEvent checkLicensedEventHandler { get; set; }
        /// <summary>
        /// Set by both the field initializer and the constructor. Either way it records the moment
        /// the reader object was created.
        /// </summary>
        private DateTime _InitializationTime = DateTime.Now;

        public DateTime InitializationTime
        {
            get { return _InitializationTime; }
        }

        /// <summary>
        /// Marker string compared against every GetMemBankData reply. When a reply equals it, the
        /// bank-reading loops stop, and in fixed-length reads the reply is treated as empty.
        /// </summary>
        public const string defaultEnd = "GG";

        //тип считывателя
        public int WorkModeID { get; set; }
        /// <summary>
        /// Log prefix built in the constructor as "Reader_" followed by Name, for example
        /// "Reader_host:5084". It appears in the error messages written by HandleReaderData,
        /// GetMACFromARP and Run.
        /// </summary>
        protected string Topic;
        public string Type {
            get;
            protected set;
        }
        //имя считывателя
        public string Name {
            get;
            protected set;
        }
        //IP/HID
        public string IP {
            get;
            protected set;
        }
        //порт подключения считывателя
        public int Port {
            get;
            protected set;
        }
        /// <summary>
        /// Run flag, inverted: true means stopped. It starts true, Stop sets it, and Run clears it.
        /// Started exposes its negation.
        /// </summary>
        private bool _stopReader = true;
        public bool Started
        {
            get { return !_stopReader; }
        }

        //подключен ли считыватель
        public bool Connected
        {
            get;
            protected set;
        }
        //Серийник считывателя
        public string SerialNumber
        {
            get;
            protected set;
        }
        //Посчитанный MAC адрес считывателя
        public string MACAddress
        {
            get;
            protected set;
        }
        //Свойство только для чтения имени компонента EventsManager который что-то подписывает на событие 
        public string EventManager
        {
            get {
                // Always returns this fixed string, whatever the reader instance.
                return "EventManager"; 
            }
        }
        //свойства -> порт  и лицензия
        public string SerialPort {
            get;
            protected set;
        }
        public byte[] LicensePubKey
        {
            get;
            set;
        }
        public bool IsLicensed
        {
            get;
            set;
        }
        //Максимальная возможная мощность
        public double MaxPower
        {
            get;
            set;
        }
        //Минимальная возможная мощность
        public double MinPower
        {
            get;
            set;
        }
        public double StepPower
        {
            get;
            set;
        }
        public object ReaderObject
        {
            get;
            set;
        }
        /// <summary>
        /// Static, so a single value is shared by every reader instance, unlike ReaderObject, which
        /// belongs to each instance.
        /// </summary>
        public static object FEIGReaderObject
        {
            get;
            set;
        }
        /// <summary>
        /// Read through KeepAliveEnabled. Only this class or a subclass can change it.
        /// </summary>
        protected bool _KeepAliveEnabled = false;
        /// <summary>
        /// Held by WriteTag and ReadTag, so a write and a read on the same reader never run at the
        /// same time.
        /// </summary>
        public readonly object lockObject = new object();
        /// <summary>
        /// Static lock, shared by all readers and taken inside Run.
        /// </summary>
        private static object _lockSubscribe = new object();
        /// <summary>
        /// Loop guard for the word-by-word reads in ReadTagProcAll and ReadTagProcBank. Both set it
        /// true before reading and false when done. It is public, so clearing it from elsewhere
        /// ends the current loop after the step in progress.
        /// </summary>
        public bool isReadTagBank = false;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="readerType">Тип устройства</param>
        /// <param name="readerIP">IP адрес</param>
        /// <param name="readerPort">Порт устройства</param>
        protected Reader(string readerType, string readerIP, int readerPort)
        {
            // The constructor builds Name from IP and port. For example, "host" and 5084 give Name
            // "host:5084" and Topic "Reader_host:5084". It starts unlicensed and disconnected,
            // with no host callbacks.
            IsLicensed = false;
            _InitializationTime = DateTime.Now;
            Type = readerType;
            Name = readerIP + ":" + readerPort;
            IP = readerIP;
            Port = readerPort;
            Topic = "Reader_" + Name;
            Connected = false;
            errorEventHandler = null;
            readerEventHandler = null;
            
            // Routes OnErrorEvent through HandleError, so raising the event reaches whatever
            // errorEventHandler holds at that moment rather than at subscription time.
            OnErrorEvent += HandleError;
        }
        /// <summary>
        /// Деструктор
        /// </summary>
        ~Reader()
        {
            // Finalizer: removes the HandleError subscription and calls Dispose when the object is
            // collected.
            OnErrorEvent -= HandleError;
            Dispose();
        }
        /// <summary>
        /// Инверсия вызовов
        /// </summary>
        /// <param name="errorDetails"></param>
        private void HandleError(object errorDetails)
        {
            // Checks for null first, so raising OnErrorEvent before the host assigns
            // errorEventHandler does nothing.
            if (errorEventHandler != null)
                errorEventHandler(errorDetails);
        }
        /// <summary>
        /// Публикация данных события считывателя
        /// </summary>
        /// <param name="eventData">Данные события</param>
        protected void HandleReaderData(RFIDMessage eventData)
        {
            // Null messages are dropped before they reach the host callback.
            if (eventData == null)
                return;

            // Any exception thrown by the host's handler is caught and logged under Topic. It does
            // not propagate into the subclass code that reported the data.
            try
            {
                if (readerEventHandler != null)
                    readerEventHandler(eventData);
            }
            catch (Exception ex)
            {
                CommonClasses.Log.Write("Ошибка при публикации данных считывателя [" + Topic + "] :\r\n" + ex.Message, System.Diagnostics.EventLogEntryType.Error, CommonClasses.EventIDExceptionsEnum.PublishData_Error);
            }
        }
        /// <summary>
        /// Корректно уничтожаем переменные
        /// </summary>
        public void Dispose()
        {

        }
        /// <summary>
        /// Win32 IP Helper call that resolves an IPv4 address to a hardware address. It returns 0
        /// on success, fills pMacAddr, and updates PhyAddrLen to the number of bytes written.
        /// </summary>
        [DllImport("iphlpapi.dll", ExactSpelling = true)]

        private static extern int SendARP(

            Int32 DestIP,

            Int32 SrcIP,

            Byte[] pMacAddr,

            ref UInt32 PhyAddrLen);
        /// <summary>
        /// Проверка доступности считывателя
        /// </summary>
        /// <param name="hostNameOrAddress">IP или HID адрес считывателя</param>
        /// <returns></returns>
        protected static bool IsHostAccessible(string hostNameOrAddress)
        {
            // Sends one ICMP echo with a PING_TIMEOUT wait. Only an IPStatus.Success reply counts
            // as reachable. A timeout, any other status, or an exception (for example, an
            // unresolvable name) all yield false.
            try
            {
                using (Ping ping = new Ping())
                {
                    PingReply reply = ping.Send(hostNameOrAddress, PING_TIMEOUT);

                    return reply.Status == IPStatus.Success;
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Получение MAC-адреса из ARP
        /// </summary>
        /// <returns></returns>
        protected string GetMACFromARP()
        {
             // Three possible results: null when the host does not answer a ping or SendARP fails,
             // "" when an exception occurs, and otherwise six colon-separated upper-case hex
             // pairs.
             StringBuilder macOfremotedip = new StringBuilder();

            try
            {
                // The ping comes first, so an unreachable reader returns null without an ARP
                // request.
                if (!IsHostAccessible(this.IP))
                    return null;

                // IPAddress.Parse throws on host names, so this method needs IP to be a literal
                // address. A name lands in the catch and returns "".
                IPAddress remoteIP = IPAddress.Parse(this.IP);
                byte[] macAddr = new byte[6];

                uint macAddrLen = (uint)macAddr.Length;

                // Reinterprets the four address bytes in their existing memory order, which is the
                // layout SendARP reads an IPv4 address in.
                Int32 ipInt = BitConverter.ToInt32(remoteIP.GetAddressBytes(), 0);
                if (SendARP(ipInt, 0, macAddr, ref macAddrLen) != 0)
                    return null;

                for (int i = 0; i < macAddr.Length; i++)
                {
                    // A colon is inserted before every byte except the first, so six bytes produce
                    // five separators.
                    if (macOfremotedip.Length > 0)
                        macOfremotedip.Append(":");
                    // Each byte is written as two lower-case hex digits, padded with zero; ToUpper
                    // below converts the whole string afterwards.
                    macOfremotedip.AppendFormat("{0:x2}", macAddr[i]);
                }

                return macOfremotedip.ToString().ToUpper();
            }
            catch (Exception ex)
            {
                // Logging is wrapped in its own try, so a failure to write the log cannot escape
                // this method.
                try
                {
                    CommonClasses.Log.Write("Произошел сбой при работе устройства (GetMACFromARP) [" + Topic + "] :\r\n" + ex.Message, System.Diagnostics.EventLogEntryType.Error, CommonClasses.EventIDExceptionsEnum.VitalReaderReadingError);
                }
                catch { }
                return "";
            }
        }
        /// <summary>
        /// Запуск считывателя на чтение - реализует запуск опрашивающего потока
        /// </summary>
        public virtual void Run()
        {
            // Stop is called first, so the flag is always reset before the reader is marked as
            // running again.
            Stop();
            try
            {
                if (Name != null)
                {
                    lock (_lockSubscribe)
                    { 
                        if (_stopReader)
                        {
                        }
                    }
                    // Waits 20 ms after the lock section before clearing the stop flag. From then
                    // on Started reports true.
                    System.Threading.Thread.Sleep(20);
                    // Only reached when Name is non-null. If a subclass sets Name to null, Run
                    // leaves the reader stopped.
                    _stopReader = false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged under Topic, and a failure of the logger itself is
                // ignored.
                try
                {
                    CommonClasses.Log.Write("Произошел сбой при работе устройства (Run) [" + Topic + "] : " + ex.Message, System.Diagnostics.EventLogEntryType.Error, CommonClasses.EventIDExceptionsEnum.VitalReaderReadingError);
                }
                catch { }
            }
        }

        public void Stop()
        {
            // Only changes the flag. It sends nothing to the device, so ending a read is up to
            // StopRead or a subclass watching Started.
            _stopReader = true;
        }
        /// <summary>
        /// Запуск считывателя
        /// </summary>
        /// <returns></returns>
        public abstract bool ReaderConnect();
        /// <summary>
        /// Останов считывателя
        /// </summary>
        public abstract void ReaderDisconnect();
        /// <summary>
        /// Запуск чтения считывателя
        /// </summary>
        /// <returns></returns>
        public abstract bool StartRead();
        /// <summary>
        /// Остановка чтения считывателя
        /// </summary>
        public abstract void StopRead();

        /// <summary>
        /// Проверяет соединение с считывателем
        /// </summary>
        /// <returns></returns>
        public abstract bool CheckState();
        /// <summary>
        /// Событие, которое возникает при получении данных из Comma
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы</param>
        public abstract void OnEvent(object sender, RFIDMessage e);
        /// <summary>
        /// Проверка считывателя
        /// </summary>
        public void CheckReader()
        {

        }
        /// <summary>
        /// Проводка события с считывателя
        /// </summary>
        /// <param name="e">Событие</param>
        /// <returns>Валидация</returns>
        public bool CheckLicensedEvent(RFIDMessage e)
        {
            // With no host validator assigned, every event counts as unlicensed. Otherwise the
            // validator's answer is returned unchanged.
            if (checkLicensedEventHandler == null)
                return false;
            bool result = checkLicensedEventHandler(e);
            return result;
        }

        /// <summary>
        /// SET мощности антенны - проценты
        /// </summary>
        /// <param name="antennas">Список антенн</param>
        public virtual void SetAntennaPower(IList<AntennaConfig> antennas)
        {
            // This and the other NotImplementedException bodies below are device-specific. Calling
            // one on a subclass that does not override it throws.
            throw new NotImplementedException();
        }

        /// <summary>
        /// SET состояние GPO
        /// </summary>
        /// <param name="gpo">значения</param>
        public virtual void SetGpo(IList<bool> gpo)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Overload taking per-channel GPO settings instead of a plain list of booleans.
        /// </summary>
        public virtual void SetGpo(IList<ChannelGPO> gpo)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// GET состояние GPIO
        /// </summary>
        /// <returns>значения</returns>
        public virtual RFIDCommandResult GetStatusGPIO()
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// GET мощности антеннны - проценты
        /// </summary>
        /// <returns>Список антенн</returns>
        public virtual IList<AntennaConfig> GetAntennaPower(bool isPercent)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// GET мощности антенны - проценты
        /// </summary>
        /// <returns>Список антенн</returns>
        public virtual IList<AntennaConfig> GetAntennaPower()
        {
            // The overload without arguments requests percent values, that is,
            // GetAntennaPower(true).
            return GetAntennaPower(true);

        }

        /// <summary>
        /// Получение HEX из RFID
        /// </summary>
        /// <param name="rfid">RFID для преобразования</param>
        public string GetHexFromRfid(string rfid)
        {
            // Falls back to the input string. If UniTag throws or returns a blank HEX, the caller
            // gets back exactly what it passed in.
            var result = rfid;
            try
            {
                UniTag uniTag = new UniTag(rfid);
                string hexStr = uniTag.getHEX();
                if (!string.IsNullOrWhiteSpace(hexStr))
                    result = hexStr;
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Получение идентификатора из RFID TAG
        /// </summary>
        /// <param name="rfid"></param>
        /// <returns></returns>
        public string GetUrnFromRfid(string rfid)
        {
            // Unlike GetHexFromRfid, the fallback here is an empty string, not the input.
            var result = string.Empty;
            try
            {
                UniTag uniTag = new UniTag(rfid);
                // Builds a second UniTag from the first one's HEX, so the EPC is always taken from
                // the HEX form, whatever form the input was in.
                uniTag = new UniTag(uniTag.getHEX());
                string urn = uniTag.getEPC();
                if (!string.IsNullOrWhiteSpace(urn))
                    result = urn;
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Флаг обработки наличия программного обеспечения SPHERE
        /// </summary>
        public virtual bool WriteTagProc(object cmd, ref string Status)
        {
            // The base version reports failure and leaves Status untouched. WriteTag therefore
            // fails unless a subclass overrides this.
            return false;
        }
        /// <summary>
        /// Запись в RFID TAG
        /// </summary>
        /// <param name="command">Команда</param>
        /// <returns></returns>
        public virtual RFIDCommandResult WriteTag(RFIDCommandWriteTag command)
        {
            // Both possible results are built in advance. One of them is picked according to
            // whether WriteTagProc succeeds.
            var resultError = new RFIDCommandGeneralErrorResult { IsOK = false };
            var resultOk = new RFIDCommandWriteTagResult { IsOK = true, Status = "Success" };

            RFIDCommandResult result = resultError;
            lock (lockObject)
            {
                try
                {
                    // Normalizes the command's data to HEX in place, so WriteTagProc receives HEX
                    // whenever UniTag can convert it, and the original string otherwise.
                    command.HEXData = GetHexFromRfid(command.HEXData);
                    string Status = string.Empty;
                    if (!WriteTagProc(command, ref Status))
                    {
                        // A false return becomes an exception carrying the subclass's Status text.
                        // The catch below then puts that text after "Не обработано\n" in the error
                        // result.
                        throw new Exception(Status);
                    }
                    result = resultOk;
                }
                catch (Exception ex)
                {
                    resultError.Status = "Не обработано\n" + ex.Message;
                    result = resultError;
                }
            }
            return result;
        }
        /// <summary>
        /// Запись в RFID TAG в режиме Маска
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public virtual RFIDCommandResult WriteTagByMask(RFIDCommandWriteTagByMask command)
        {
            // Mask-based writes have no base implementation.
            throw new NotImplementedException();
        }
        /// <summary>
        /// Метод для получения стартовой мощности считывателей, на каждой антенне считывателя.
        /// </summary>
        /// <returns></returns>
        public virtual IList<AntennaConfig> GetStartPowers()
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Метод для получения стартовой мощности считывателей, на каждой антенне считывателя.
        /// </summary>
        /// <param name="antennas">Список антенн</param>
        /// <returns></returns>
        public virtual IList<AntennaConfig> SetStartPowers(ushort[] antennas)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// SET мощности антенны - проценты
        /// </summary>
        /// <param name="antennas">Список антенн</param>
        /// <param name="isActivate">Состояние</param>
        public virtual void ChangeStartPowers(IList<AntennaConfig> antennas, bool isActivate)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Function sets the reader's Mode ID
        /// </summary>
        /// <param name="WorkModeParameters">FEIG's WorkMode parameters in XML format</param>
        /// <param name="OperationStatus"> Result description info</param>
        /// <returns>Return created Mode ID</returns>
        public virtual int LoadWorkMode(string WorkModeParameters, out string OperationStatus)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Function sets the reader's Mode ID
        /// </summary>
        /// <param name="workModeID">FEIG's mode ID</param>
        /// <param name="operationStatus">Result description info</param>
        /// <returns></returns>
        public virtual bool SetWorkMode(int workModeID, out string operationStatus)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Сохранение режима
        /// </summary>
        public virtual string GetCurrentWorkMode()
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Сохранение конфигурации
        /// </summary>
        /// <returns></returns>
        public virtual string GetCurrentConfig()
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Команда получения конфигурационных параметров счтывателя
        /// </summary>
        /// <returns>Результат выполнения</returns>
        public virtual RFIDCommandResult GetCapabilities()
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Получение количества портов
        /// </summary>
        /// <returns></returns>
        public virtual uint GetMaxAntennas()
        {
            // By default, a reader reports a single antenna port.
            return 1;
        }
        /// <summary>
        /// Получение индексов мощности передатчика
        /// </summary>
        public virtual Dictionary<int, int> GetTransmitPowerIndexes()
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Получение индексов чувствительности приемника
        /// </summary>
        public virtual Dictionary<int, int> GetReceiverSensitivityIndexes()
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Метод для установки Session
        /// </summary>
        /// <param name="antennas"></param>
        /// <returns></returns>
        public virtual void SetSession(IList<AntennaConfig> antennas)
        {
            throw new NotImplementedException();
        }

        //------------------------------- APDU ---------------------------------
        /// <summary>
        /// Загрузка Ключа
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public virtual RFIDCommandResult APDULoadKey(RFIDCommandAPDULoadKey command)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Аутентификация
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public virtual RFIDCommandResult APDUAuthenticate(RFIDCommandAPDUAuthenticate command)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Считывание защищенной памяти
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public virtual RFIDCommandResult APDURead(RFIDCommandAPDURead command)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Запись в защищенную память
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public virtual RFIDCommandResult APDUWrite(RFIDCommandAPDUWrite command)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Установка активных банков памяти на считывателе
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public virtual void SetActiveMemBanks(List<MemBank> list)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Установка температуры на считывателе Caen
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public virtual RFIDCommandResult SetCAENTemperature(RFIDCommandSetCAENTemperature command)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Запись диапазона тегов
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public virtual RFIDCommandResult WriteListTags(RFIDCommandWriteListTags command)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Запрос типа считывателя и возможных в нем банков памяти
        /// </summary>
        /// <returns></returns>
        public virtual RFIDCommandResult CommandGetReaderType()
        {
            throw new NotImplementedException();
        }

        public virtual void ChangeStartPowers(IList<AntennaConfig> antennas, bool isActivate, bool isPercent)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Проверка состояния API
        /// </summary>
        /// <returns></returns>
        public virtual bool CheckAPIState()
        {
            // ReadTagProcAll and ReadTagProcBank call this before every read and do not look at
            // the return value.
            return false;
        }
        /// <summary>
        /// Установка состояния API
        /// </summary>
        public virtual void SetAPIState()
        {
        }

        /// <summary>
        /// Runs under lockObject, so it is serialized with WriteTag. Any exception, including one
        /// from the bank readers or GetBusinessData, becomes a general error result whose Status
        /// starts with "Не обработано".
        /// </summary>
        public virtual RFIDCommandResult ReadTag(RFIDCommandReadTag command)
        {
            lock (lockObject)
            {
                try
                {
                    RFIDCommandReadTagResult result = new RFIDCommandReadTagResult();

                    // MemBank.All reads TID and User through ReadTagProcAll and always reports
                    // success. Failures there arrive as exceptions instead of a flag.
                    if (command.TagBank == MemBank.All)
                    {
                        ReadDataResult rdResult = ReadTagProcAll(command);
                        result.IsOK = true;
                        result.Status = "Success";
                        result.AllMemBanks = rdResult;
                    }
                    else
                    {

                        ReadDataResult rdResult = ReadTagProcBank(command);
                        // For a single bank, ReadTagProcBank signals failure by returning a null
                        // MemBankData list, so that null is taken as the failure.
                        result.IsOK = rdResult.MemBankData != null;
                        result.Status = result.IsOK ? "Success" : "Failed";
                        if (result.IsOK)
                            result.HEXData = rdResult.MemBankData.Find(x => x.MemBank == command.TagBank).HEXData;

                        // When business data is enabled, the single bank is wrapped in
                        // AllMemBanks. This gives the TID lookup below a list to search. On a
                        // failed read, the entry's HEXData is null.
                        if (ProgramConfiguration.GetBooleanOnce("PublishTagBusinessData", false))
                        {
                            rdResult = new ReadDataResult();
                            rdResult.MemBankData = new System.Collections.Generic.List<TagMemBankInfo>();
                            rdResult.MemBankData.Add(new TagMemBankInfo { MemBank = command.TagBank, HEXData = result.HEXData });
                            result.AllMemBanks = rdResult;
                        }
                    }
                        

                    if (ProgramConfiguration.GetBooleanOnce("PublishTagBusinessData", false))
                    {
                        string tid = string.Empty;
                        // A TID is present only for an All read or a single TID read. For other
                        // banks, tid stays empty and only the SGTIN is derived.
                        if (result.AllMemBanks.MemBankData.Any(x => x.MemBank == MemBank.TID))
                            tid = result.AllMemBanks.MemBankData.Find(x => x.MemBank == MemBank.TID).HEXData;
                        BusinessDataResult businessData = GetBusinessData(command.RfidTagToSeek, tid);
                        result.BusinessData = businessData;

                    }
                    return result;
                }
                catch (Exception ex)
                {
                    RFIDCommandGeneralErrorResult result = new RFIDCommandGeneralErrorResult();
                    result.IsOK = false;
                    result.Status = "Не обработано\n" + ex.Message;
                    return result;
                }
            }
        }
        /// <summary>
        /// Получение данных памяти
        /// </summary>
        /// <param name="bank"></param>
        /// <param name="addr"></param>
        public virtual string GetMemBankData(MemBank bank, uint addr, int bytes, string RfidTag)
        {
            // The base version returns null. ReadTagProcAll treats that as "no response" and
            // throws on the first TID step, so subclasses must override this for reads to work.
            return null;
        }
        //Доступность считывателя
        public virtual bool GetPingResult(ref string status)
        {
            // The base version reports the reader as not reachable and leaves status unchanged.
            return false;
        }

        /// <summary>
        /// Метод получения данных по всем полям метки для структурированных команд
        /// </summary>
        /// <param name="rfidTag">метка RFID </param>
        /// <returns>Данные по всем банкам памяти</returns>
        public ReadDataResult ReadTagProcAll(RFIDCommandReadTag command)
        {
            // Reads TID and then User into one result. A blank TID reply throws, while a blank
            // User reply only ends the User loop.
            CheckAPIState();

            // Cap on the User bank when it is read two bytes at a time, with a default of 128.
            int MaxUserMemoryBytes = ProgramConfiguration.GetNumeric("MaxUserMemoryBytes", 128);
            ReadDataResult result = new ReadDataResult();
            result.Target = command.RfidTagToSeek;
            result.MemBankData = new System.Collections.Generic.List<TagMemBankInfo>();

            this.isReadTagBank = true;

            StringBuilder stbTID = new StringBuilder();
            string mem = string.Empty;
            uint add = 0;


            // A positive TIDMEMORYLengthReadBytes switches to a single read of that many bytes.
            // Zero or less means step-by-step reading until the defaultEnd marker.
            int fixTIDLength = ProgramConfiguration.GetNumericOnce("TIDMEMORYLengthReadBytes", 0);
            if (fixTIDLength <= 0)
            {
                // Each step asks for 2 bytes and moves the address forward by 1, so the address
                // counts two-byte words. A blank reply throws. The marker ends the loop without
                // being appended.
                while (this.isReadTagBank)
                {
                    mem = this.GetMemBankData(MemBank.TID, add, 2, command.RfidTagToSeek);
                    if (string.IsNullOrWhiteSpace(mem))
                        throw new Exception("Нет ответа от считывателя");
                    if (mem.Equals(defaultEnd))
                    {
                        break;
                    }
                    stbTID.Append(mem);
                    add += 1;
                }
            }
            else
            {
                mem = this.GetMemBankData(MemBank.TID, add, fixTIDLength, command.RfidTagToSeek);
                if (string.IsNullOrWhiteSpace(mem))
                    throw new Exception("Нет ответа от считывателя");

                // In a fixed-length read, a marker reply means the bank is empty, so an empty
                // string is stored instead.
                if (mem.Equals(defaultEnd))
                    mem = string.Empty;

                stbTID.Append(mem);
            }
            result.MemBankData.Add(new TagMemBankInfo { HEXData = stbTID.ToString(), MemBank = MemBank.TID });

            StringBuilder stbUsr = new StringBuilder();
            mem = string.Empty;
            add = 0;

            // USERMEMORYLengthReadBytes chooses between a single fixed-length User read and
            // step-by-step reading, in the same way as for TID.
            int fixUSERLength = ProgramConfiguration.GetNumericOnce("USERMEMORYLengthReadBytes", 0);
            if (fixUSERLength <= 0)
            {
                while (this.isReadTagBank)
                {
                    // The chunk read in the previous pass is appended at the start of the next
                    // one. A chunk that triggers a break (blank, marker or cap) is never appended.
                    stbUsr.Append(mem);
                    mem = this.GetMemBankData(MemBank.User, add, 2, command.RfidTagToSeek);
                    if (string.IsNullOrWhiteSpace(mem))
                    {
                        break;
                    }
                    if (mem.Equals(defaultEnd))
                    {
                        break;
                    }
                    // Example with the default cap of 128: the word at address 64 is read, 128 <=
                    // 64*2 holds, and the loop ends. Words 0 to 63, that is 128 bytes, are kept.
                    if (MaxUserMemoryBytes <= (add * 2))
                        break;
                    add += 1;
                }
            }
            else
            {
                // Unlike the step-by-step User loop, a blank reply in the fixed-length read
                // throws.
                mem = this.GetMemBankData(MemBank.User, add, fixUSERLength, command.RfidTagToSeek);
                if (string.IsNullOrWhiteSpace(mem))
                    throw new Exception("Нет ответа от считывателя");

                if (mem.Equals(defaultEnd))
                    mem = string.Empty;

                stbUsr.Append(mem);
            }
            result.MemBankData.Add(new TagMemBankInfo { HEXData = stbUsr.ToString(), MemBank = MemBank.User });

            // The flag is cleared only on normal completion. An exception above leaves it true.
            this.isReadTagBank = false;

            return result;
        }

        /// <summary>
        /// Метод получения данных по всем полям метки для структурированных команд
        /// </summary>
        /// <param name="rfidTag">метка RFID </param>
        /// <returns>Данные по всем банкам памяти</returns>
        public ReadDataResult ReadTagProcBank(RFIDCommandReadTag command)
        {
            // Reads one bank, command.TagBank, starting at AddressRead. A read failure is reported
            // by setting MemBankData to null rather than by throwing.
            CheckAPIState();

            int MaxUserMemoryBytes = ProgramConfiguration.GetNumeric("MaxUserMemoryBytes", 128);
            ReadDataResult result = new ReadDataResult
            {
                Target = command.RfidTagToSeek,
                MemBankData = new System.Collections.Generic.List<TagMemBankInfo>()
            };

            this.isReadTagBank = true;

            StringBuilder stbTID = new StringBuilder();
            string mem = string.Empty;
            // A negative start address is clamped to 0.
            uint add = (uint)(command.AddressRead < 0 ? 0 : command.AddressRead);

            uint addrBegin = add;
            int byteCount = command.ByteCount;
            // When the command gives no byte count, the configured length is used for TID or User.
            // Other banks fall back to 0, which means step-by-step word reading.
            if (byteCount <= 0)
                byteCount = command.TagBank == MemBank.TID ? ProgramConfiguration.GetNumericOnce("TIDMEMORYLengthReadBytes", 0) :
                    command.TagBank == MemBank.User ? ProgramConfiguration.GetNumericOnce("USERMEMORYLengthReadBytes", 0) : 0;
            if (byteCount <= 0)
            {
                // Step-by-step mode: 2 bytes per word address. A blank reply discards all data
                // read so far by nulling the list. A marker reply just ends the read, keeping what
                // was read, possibly an empty string.
                while (this.isReadTagBank)
                {
                    mem = this.GetMemBankData(command.TagBank, add, 2, command.RfidTagToSeek);
                    if (string.IsNullOrWhiteSpace(mem))
                    {
                        result.MemBankData = null;
                        mem = string.Empty;
                        break;
                    }
                    if (mem.Equals(defaultEnd))
                    {
                        break;
                    }
                    stbTID.Append(mem);
                    add += 1;
                }
            }
            else
            {
                mem = this.GetMemBankData(command.TagBank, add, byteCount, command.RfidTagToSeek);
                // In fixed-length mode, both a blank reply and a marker reply count as failure.
                if (string.IsNullOrWhiteSpace(mem) || mem.Equals(defaultEnd))
                {
                    result.MemBankData = null;
                    mem = string.Empty;
                }
                stbTID.Append(mem);
            }

            // The entry is added only on success, so a successful result always holds exactly one
            // TagMemBankInfo.
            if (result.MemBankData != null)
                result.MemBankData.Add(new TagMemBankInfo { HEXData = stbTID.ToString(), MemBank = command.TagBank });

            this.isReadTagBank = false;

            return result;
        }
        /// <summary>
        /// Метод для получения метод представления в размерности EPC по входному данному режиму 1 - SGTIN-96
        /// </summary>
        /// <param name="tagHEX"></param>
        /// <param name="tid"></param>
        /// <returns></returns>
        public BusinessDataResult GetBusinessData(string tagHEX, string tid)
        {
            // Always returns exactly two entries, SGTIN and SERIAL, in that order. Each is an
            // empty string when it cannot be derived.
            BusinessDataResult result = new BusinessDataResult();
            result.MemBankData = new System.Collections.Generic.List<BusinessDataInfo>();
            result.Target = tagHEX;

            string sgtin = string.Empty;
            string serial = string.Empty;

            if (!string.IsNullOrWhiteSpace(tagHEX))
            {
                // Same double UniTag conversion as GetUrnFromRfid, but without a try. A conversion
                // exception reaches ReadTag's catch and fails the whole read.
                UniTag uniTagIn = new UniTag(tagHEX);
                UniTag uniTagOut = new UniTag(uniTagIn.getHEX());
                sgtin = uniTagOut.getEPC();
            }

            if (!string.IsNullOrWhiteSpace(tid))
            {
                try
                {
                    // A TID that cannot be converted to a serial is only logged as a warning, and
                    // SERIAL stays empty.
                    serial = TIDSerializator.GetSerialDec(tid);
                }
                catch (Exception ex)
                {
                    CommonClasses.Log.Write($"[{IP}:{Port}] - ReadTag{Environment.NewLine}GetBusinessData{Environment.NewLine}TID: {tid}{Environment.NewLine}Exception: {ex.Message}", EventLogEntryType.Warning);
                }
            }
            result.MemBankData.Add(new BusinessDataInfo { Name = "SGTIN", Data = sgtin });
            result.MemBankData.Add(new BusinessDataInfo { Name = "SERIAL", Data = serial });

            return result;
        }

        /// <summary>
        /// Returns TCP only when the name contains four dot-separated groups of 1 to 3 digits.
        /// Names starting with COM or HID, and all other names, yield SERIAL.
        /// </summary>
        public static ConnectionMode GetConnectionMode(string readerName)
        {
            if (System.Text.RegularExpressions.Regex.IsMatch(readerName, @"\b\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}\b"))
                return ConnectionMode.TCP;

            if (readerName.ToUpper().StartsWith("COM") || readerName.ToUpper().StartsWith("HID"))
                return ConnectionMode.SERIAL;

            return ConnectionMode.SERIAL;
        }

        /// <summary>
        /// Gives a COM port number only for serial readers, which have Port of 0 or less. For
        /// example, SerialPort "COM12" returns 12, while "COM", "LPT1" or "COMx" return null.
        /// </summary>
        public int? GetPortNum()
        {
            if (Port > 0)
                return null;
            if (string.IsNullOrWhiteSpace(SerialPort))
                return null;
            if (!SerialPort.ToLower().StartsWith("com"))
                return null;
            if (SerialPort.Length <= 3)
                return null;

            // Drops the first three characters, "com" in any case, and keeps the digits that
            // follow.
            var s = SerialPort.Remove(0, 3);
            int a;
            if (int.TryParse(s, out a))
                return a;

            return null;
        }
        /// <summary>
        /// Выбор тега
        /// </summary>
        /// <param name="com">Команда</param>
        /// <returns></returns>
        public virtual RFIDCommandResult Select(RFIDCommandSelect com)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Блокировка(установка постраничного пароля) тега
        /// </summary> 
        /// <param name="command">Команда</param>
        /// <returns></returns>
        public virtual RFIDCommandResult LockTag(RFIDCommandLockTag command)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Блокировка тега (указанием пароля доступа)
        /// </summary>
        /// <param name="command">Команда</param>
        /// <returns></returns>
        public virtual RFIDCommandResult LockTagComplex(RFIDCommandLockTagComplex command)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Доводка мощности в пределы для работы в процентах
        /// </summary>
        /// <param name="percent"></param>
        /// <returns></returns>
        public virtual int CleanPercent(int pw)
        {
            // Clamps to the range 0 to 100. For example, 150 becomes 100, -5 becomes 0, and 42
            // stays 42.
            var powerValue = pw >= 100 ? 100 : pw <= 0 ? 0 : pw;
            return powerValue;
        }
        /// <summary>
        /// Доводка мощности в пределы для работы в дБ
        /// </summary>
        /// <param name="percent"></param>
        /// <returns></returns>
        public virtual int CleanTx(int pw)
        {
            // Clamps to the range MinPower to MaxPower, cutting fractional limits to int. For
            // example, with MinPower 10 and MaxPower 30.5, 40 becomes 30, 5 becomes 10, and 20
            // stays 20.
            if (pw <= MaxPower && pw >= MinPower)
                return pw;
            else if (pw >= MaxPower)
                return (int)MaxPower;
            else if (pw <= MinPower)
                return (int)MinPower;
            else
                return pw;
        }


        /// <summary>
        /// Сохранение новой мощности в конфиг для отображения при переключении на другой режим
        /// только в проценты
        /// </summary>
        /// <param name="percent"></param>
        /// <returns></returns>
        public virtual void SavePowerToConfig(int percent)
        {
            // CodeBase is a URI, so its directory name begins with the scheme prefix. Everything
            // up to the first backslash is cut off, which leaves a local directory.
            string confPath = Path.GetDirectoryName(Assembly.GetAssembly(GetType()).CodeBase);

            if (confPath != null)
                confPath = confPath.Substring(confPath.IndexOf('\\') + 1);


            try
            {
                // Writes Power/Value into the per-reader file config_{IP}.ini and then into the
                // shared config.ini. Each file is updated only if it already exists, and is never
                // created.
                var fileName = confPath + $"\\config_{IP}.ini";
                if (File.Exists(fileName))
                {
                    CommonClasses.Ini ini = new CommonClasses.Ini(fileName);
                    ini.WriteValue("Power", "Value", percent.ToString());
                }

                fileName = confPath + $"\\config.ini";
                if (File.Exists(fileName))
                {
                    CommonClasses.Ini ini = new CommonClasses.Ini(fileName);
                    ini.WriteValue("Power", "Value", percent.ToString());
                }
            }
            catch (Exception ex)
            {
                // Failures, such as an ini file that cannot be written, are logged as warnings and
                // not rethrown.
                CommonClasses.Log.Write($"[{IP}:{Port}] - SavePowerToConfig\nError - {ex.Message}\nStackTrace - {ex.StackTrace}", EventLogEntryType.Warning);
            }
        }
        /// <summary>
        /// Сохранение новой мощности в конфиг для отображения при переключении на другой режим из клиента
        /// только в проценты
        /// </summary>
        /// <param name="percent"></param>
        /// <returns></returns>
        public virtual void SavePowerToConfig(int percent, int antenna)
        {
            // The path is built the same way as in the single-argument overload.
            string confPath = Path.GetDirectoryName(Assembly.GetAssembly(GetType()).CodeBase);

            if (confPath != null)
                confPath = confPath.Substring(confPath.IndexOf('\\') + 1);

            try
            {
                var fileName = confPath + $"\\config_{IP}.ini";
                if (File.Exists(fileName))
                {
                    CommonClasses.Ini ini = new CommonClasses.Ini(fileName);
                    // Writes both the per-antenna key and the shared key. For example, antenna 2
                    // at 75 percent sets Value2=75 and Value=75, so the last antenna saved also
                    // sets Value.
                    ini.WriteValue("Power", $"Value{antenna}", percent.ToString());
                    ini.WriteValue("Power", $"Value", percent.ToString());
                }

                fileName = confPath + $"\\config.ini";
                if (File.Exists(fileName))
                {
                    CommonClasses.Ini ini = new CommonClasses.Ini(fileName);
                    ini.WriteValue("Power", $"Value{antenna}", percent.ToString());
                    ini.WriteValue("Power", $"Value", percent.ToString());
                }
            }
            catch (Exception ex)
            {
                // Errors are logged as warnings, as in the single-argument overload.
                CommonClasses.Log.Write($"[{IP}:{Port}] - SavePowerToConfig\nError - {ex.Message}\nStackTrace - {ex.StackTrace}", EventLogEntryType.Warning);
            }
        }
    }
}

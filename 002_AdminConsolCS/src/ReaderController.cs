/*
 * The physical readers and logical-reader antennas that the server's configuration file lists
 * (settings PhisicalReaders and LogicalReaders, read and written through AppFileConfiguration), the
 * reader configuration files that the console writes beside the server (<address>.config.xml and
 * <address>.rospec.xml for LLRP readers, <address>.ini for the others), and the commands that the
 * reader windows send to the communication server through one client.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Threading;
using AdminConsolCS.Common;
using MELMERO.CommunicationClient;
using MELMERO.CommunicationClient.Interfaces;

namespace AdminConsolCS
{
    /// <summary>
    /// A single shared instance, made on first use, loads the reader lists and starts a one-second
    /// timer that drains each physical reader's command queue through the shared client.
    /// </summary>
    public class ReaderController
    {
        private static ReaderController instance;
        private Client client;
        /// <summary>
        /// A DispatcherTimer ticks on the thread that created the instance, so queued commands are
        /// sent from that thread.
        /// </summary>
        private readonly DispatcherTimer commandTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };

        /// <summary>
        /// Адрес считывателя, выбранного последним
        /// </summary>
        public static string selectedIP;

        /// <summary>
        /// Типы считывателей, которые консоль настраивает
        /// </summary>
        public static readonly Dictionary<ReaderTypeEnum, string> AccessDic = Enum.GetValues(typeof(ReaderTypeEnum)).Cast<ReaderTypeEnum>()
            .Where(type => type != ReaderTypeEnum.ZeroReader).ToDictionary(type => type, type => type.ToString());

        /// <summary>
        /// The first access builds the instance, which loads the configuration and starts the
        /// command timer.
        /// </summary>
        public static ReaderController Instance
        {
            get { return instance ?? (instance = new ReaderController()); }
        }

        private ReaderController()
        {
            Load();
            commandTimer.Tick += (sender, e) => SendQueuedCommands();
            commandTimer.Start();
        }

        public List<PhysicalReader> PhysicalReaders { get; private set; }

        public List<Antenna> Antennas { get; private set; }

        internal Client Client
        {
            // The TCP client is made on first use and then reused for every command and
            // subscription.
            get { return client ?? (client = new Client(ProtocolType.TCP)); }
        }

        private static AppFileConfiguration Config
        {
            // Each access makes a new AppFileConfiguration over the server configuration file;
            // nothing is cached between calls.
            get { return new AppFileConfiguration(CommServiceHelper.ConfigFile, true); }
        }

        /// <summary>
        /// Перечитывает считыватели и антенны из файла конфигурации сервера
        /// </summary>
        public void Load()
        {
            var config = Config;
            PhysicalReaders = config.GetPhysicalReadersIPs().Select(address => new PhysicalReader(address.Split(':')[0], config.GetPort(address), config.GetType(address), config.GetPhReaderDescription(address))).ToList();
            Antennas = new List<Antenna>();
            string[,] ants = config.GetAntennas();
            // GetAntennas returns rows of number, reader address and logical reader name; a null
            // result leaves the antenna list empty.
            for (int i = 0; ants != null && i < ants.GetLength(0); i++)
                Antennas.Add(new Antenna { Number = ants[i, 0], IP = ants[i, 1], LogicalName = ants[i, 2] });
        }

        public void AddPhysicalReader(string host, int? port, ReaderTypeEnum type, string description)
        {
            var config = Config;
            // The description is written by host after the reader is added, and Load then rebuilds
            // both lists, so PhysicalReaders holds the new reader.
            config.AddPhReader(host, port, type);
            config.UpdatePhDescription(host, description);
            Load();
        }

        public void UpdatePhReader(PhysicalReader reader)
        {
            // The adapter type is written by its enum name, the form that PhysicalReader parses
            // back on Load.
            Config.UpdatePhReader(reader.IP, reader.Port, reader.AdapterType.ToString(), reader.Description);
            Load();
        }

        private void SendQueuedCommands()
        {
            foreach (PhysicalReader reader in PhysicalReaders)
            {
                RFIDCommand command;
                // On each tick every queued command of every reader is sent until the queues are
                // empty, and the results are discarded.
                while (reader.CommandQueue.TryDequeue(out command))
                    Client.ExecCommand(this, command);
            }
        }

        internal static RFIDCommandResult Execute(RFIDCommand command)
        {
            RFIDCommandResult result = Instance.Client.ExecCommand(Instance, command);
            // A null result means the server did not answer, and a result that is not OK becomes
            // an exception carrying its status, so callers get only successful results.
            if (result == null || !result.IsOK) throw new Exception(result == null ? "Нет связи с сервером" : result.Status);
            return result;
        }

        internal static string ConfigFilePath(string host, string kind)
        {
            return Path.Combine(Path.GetDirectoryName(CommServiceHelper.ConfigFile) ?? "", host.Replace(':', '_') + "." + kind);
        }

        /// <summary>
        /// Файл настроек ридера, который подключается по TCP или COM (mode)
        /// </summary>
        public static void AddConfigFile(ReaderTypeEnum type, string mode, string host, bool replace)
        {
            string path = ConfigFilePath(host, "ini");
            // An existing file is kept unless replace is set.
            if (replace || !File.Exists(path))
                File.WriteAllText(path, string.Format("[Reader]{0}Type={1}{0}Mode={2}{0}Address={3}{0}", Environment.NewLine, type, mode, host));
        }

        public static void AddConfigFile(ReaderTypeEnum type, Models model, string host, bool replace)
        {
            int antNum;
            // The antenna count comes from the type's ReaderAntNum attribute. A non-number,
            // including the empty default, gives 1, and 0 or less is raised to 1; "4" gives four
            // antennas.
            AddConfigsFile(type, model, host, int.TryParse(Helpers.GetAttribute<ReaderAntNumAttribute>(type).Value, out antNum) ? Math.Max(1, antNum) : 1, replace);
        }

        /// <summary>
        /// Настройки антенн LLRP-считывателя: config и rospec с antNum антеннами (мощность, сессия)
        /// </summary>
        public static void AddConfigsFile(ReaderTypeEnum type, Models model, string host, int antNum, bool replace)
        {
            foreach (string kind in new[] { "config.xml", "rospec.xml" })
            {
                string path = ConfigFilePath(host, kind);
                // Each of the two files is written or skipped separately, so a missing rospec is
                // created even when config.xml exists.
                if (!replace && File.Exists(path)) continue;
                var xml = new StringBuilder();
                xml.AppendFormat("<{0} xmlns=\"http://www.llrp.org/ltk/schema/core/encoding/xml/1.0\" Type=\"{1}\" Model=\"{2}\">", kind == "config.xml" ? "SET_READER_CONFIG" : "ADD_ROSPEC", type, model);
                // Antenna IDs run from 1 to antNum, and each has its hop table, channel, power
                // index and session set to 1.
                for (int i = 1; i <= antNum; i++)
                    xml.AppendFormat("<AntennaConfiguration><AntennaID>{0}</AntennaID><RFTransmitter><HopTableID>1</HopTableID><ChannelIndex>1</ChannelIndex><TransmitPower>1</TransmitPower></RFTransmitter>" +
                                     "<C1G2InventoryCommand><C1G2SingulationControl><Session>1</Session></C1G2SingulationControl></C1G2InventoryCommand></AntennaConfiguration>", i);
                xml.AppendFormat("</{0}>", kind == "config.xml" ? "SET_READER_CONFIG" : "ADD_ROSPEC");
                File.WriteAllText(path, xml.ToString());
            }
        }

        /// <summary>
        /// Тип считывателя по имени производителя из его возможностей
        /// </summary>
        public static ReaderTypeEnum GetReaderType(string manufacturerName)
        {
            // Manufacturer names are matched in this order against the type name without "Reader",
            // ignoring case, so "Impinj, Inc." gives ImpinjReader. No match, or an empty name,
            // gives LLRPReader.
            foreach (ReaderTypeEnum type in new[] { ReaderTypeEnum.MotorolaReader, ReaderTypeEnum.ImpinjReader, ReaderTypeEnum.AlienReader, ReaderTypeEnum.IntermecReader })
                if (!string.IsNullOrEmpty(manufacturerName) && manufacturerName.IndexOf(type.ToString().Replace("Reader", ""), StringComparison.OrdinalIgnoreCase) >= 0)
                    return type;
            return ReaderTypeEnum.LLRPReader;
        }
    }

    /// <summary>
    /// Физический считыватель из файла конфигурации сервера
    /// </summary>
    public class PhysicalReader
    {
        public PhysicalReader(string ip, int? port, string type, string description)
        {
            IP = ip;
            Port = port;
            Name = port == null ? ip : ip + ":" + port;
            Description = description;
            ReaderTypeEnum adapterType;
            // An unknown or empty type name becomes ZeroReader; Type starts equal to AdapterType.
            AdapterType = Enum.TryParse(type, out adapterType) ? adapterType : ReaderTypeEnum.ZeroReader;
            Type = AdapterType;
        }

        public string Name { get; set; }

        public string IP { get; set; }

        public int? Port { get; set; }

        public string Description { get; set; }

        public ReaderTypeEnum AdapterType { get; set; }

        public ReaderTypeEnum Type { get; set; }

        public Models ModelName { get; set; }

        public bool IsIgnore { get; set; }

        /// <summary>
        /// Число антенн в настройках считывателя
        /// </summary>
        public int PowersNum
        {
            // Counts the power units read from config.xml; a missing file gives 0, and so does a
            // null parse result.
            get { return File.Exists(ReaderController.ConfigFilePath(IP, "config.xml")) ? (XMLDealer.GetPowerUnits(GetConfigFile()) ?? new PowerUnit[0]).Length : 0; }
        }

        /// <summary>
        /// Команды, которые ReaderController отправляет на сервер
        /// </summary>
        public ConcurrentQueue<RFIDCommand> CommandQueue { get; } = new ConcurrentQueue<RFIDCommand>();

        public string GetConfigFile()
        {
            // This throws if the file is missing, unlike PowersNum, which checks first.
            return File.ReadAllText(ReaderController.ConfigFilePath(IP, "config.xml"));
        }

        public string GetRospecFile()
        {
            return File.ReadAllText(ReaderController.ConfigFilePath(IP, "rospec.xml"));
        }

        public uint GetMaxAntennas()
        {
            // The command goes to the physical reader named by Name. Execute throws when there is
            // no answer or the command fails, and the cast assumes the matching result type.
            return ((RFIDCommandGetMaxAntennasResult)ReaderController.Execute(new RFIDCommandGetMaxAntennas { ComandReceiver = RFIDComandReceiver.RFIDPhysicalReader, ReceiverName = Name })).antennas;
        }

        public Dictionary<int, int> GetTransmitPowerIndexes()
        {
            return ((RFIDCommandGetTransmitPowerIndexesResult)ReaderController.Execute(new RFIDCommandGetTransmitPowerIndexes { ComandReceiver = RFIDComandReceiver.RFIDPhysicalReader, ReceiverName = Name })).powerIndexes;
        }

        public Dictionary<int, int> GetReceiverSensitivityIndexes()
        {
            // Sensitivity indexes come back in the result's powerIndexes field, as they do for
            // transmit power.
            return ((RFIDCommandGetReceiverSensitivityIndexesResult)ReaderController.Execute(new RFIDCommandGetReceiverSensitivityIndexes { ComandReceiver = RFIDComandReceiver.RFIDPhysicalReader, ReceiverName = Name })).powerIndexes;
        }
    }

    /// <summary>
    /// Антенна физического считывателя (адрес), отнесенная к логическому считывателю
    /// </summary>
    public class Antenna
    {
        public string IP { get; set; }

        public string Number { get; set; }

        public string LogicalName { get; set; }
    }

    /// <summary>
    /// Настройки одной антенны: мощность передатчика, чувствительность, канал и сессия
    /// </summary>
    public class PowerUnit
    {
        public int Antenna { get; set; }

        public int Power { get; set; }

        public int PowerRx { get; set; }

        public int ChannelIndex { get; set; }

        public int Session { get; set; }
    }

    /// <summary>
    /// Сообщение в очереди подписчика
    /// </summary>
    public class MsgForQueue
    {
        public RFIDMessage Message { get; set; }
    }
}

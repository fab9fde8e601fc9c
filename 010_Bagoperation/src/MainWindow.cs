/*
 * A WPF window that drives an RFID bag issue and receive workflow. On load it reads settings and
 * watches the RFID service through ServiceManager. When the service reports it has started,
 * InitCommands configures the reader over an IPC Client, and OnSubscribe starts a background
 * thread that drains melmeroClient.Messages. GetMessageHelper matches tags by prefix mask: first
 * an operator card, then a bag. Assigning the state property runs SetState, which posts the
 * operator and bag pair through HttpHelper. The fields isOperatorTag, operatorTag, bagTag and
 * isOperationByButton are shared between that background thread and UI event handlers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using MELMERO.CommunicationClient;
using MELMERO.CommunicationClient.Interfaces;
using System.Configuration;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Bagoperation.common;
using System.Windows.Input;
using System.Windows;
using System.ComponentModel;
using System.ServiceProcess;
using System.Threading;

namespace Bagoperation
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Консты
        
        /// <summary>
        /// Used twice in ProcMsgQueue: as the batch bound (j runs 0..20, so up to 21 messages per
        /// pass) and as the 20 ms sleep between passes.
        /// </summary>
        private const int tagForProcess = 20;
        /// <summary>
        /// Passed to ConfigurationManager.RefreshSection in OnSubscribe, so this section of the
        /// config file is read again before each subscription.
        /// </summary>
        public const string str_serviceModelSection = "system.serviceModel";
       
        #endregion
        
        /// <summary>
        /// IPC command channel to the RFID service. InitCommands closes any previous instance and
        /// creates a new one; StopReadCommand and DeleteReader create it only if it is still null.
        /// </summary>
        private MELMERO.CommunicationClient.Client client = null;
        /// <summary>
        /// Reader settings are static, so they are shared at type level rather than per window.
        /// RSSI and timeout keep their defaults when the configuration has no value, and are sent
        /// unchanged as filter data strings.
        /// </summary>
        internal static string readerName = null;
        internal static string readerPower = null;
        internal static string readerRSSI = "-100";
        internal static string readerTimeout = "1500";
        internal static string readerModel = null;

        /// <summary>
        /// Each list is replaced wholesale with all values of its configuration key; this window
        /// does not read them itself.
        /// </summary>
        internal static List<string> readerModels = null;
        internal static List<string> readerPowers = null;
        internal static List<string> readerRSSIs = null;
        internal static List<string> readerTimeouts = null;

        /// <summary>
        /// Manager_PropertyChanged refuses to start the reader unless all four of these are
        /// non-blank.
        /// </summary>
        internal static string serverIP = null;
        internal static string serverPort = null;
        internal static string serverLogin = null;
        internal static string serverPassword = null;

        /// <summary>
        /// Set by InitCommands. It only selects between the normal and the demo-mode status text.
        /// </summary>
        private bool IsLicensed = false;
        /// <summary>
        /// Активен ли чтец
        /// </summary>
        private bool isRun = true;
        /// <summary>
        /// MELMERO Client
        /// </summary>
        private MELMEROClient melmeroClient = null;
        /// <summary>
        /// Буфер для полученных меток
        /// </summary>
        private ConcurrentQueue<RFIDMessageTagData> tagsQueue = new ConcurrentQueue<RFIDMessageTagData>();
        /// <summary>
        /// Маска считывания метки оператора
        /// </summary>
        private string operatorMask = null;
        /// <summary>
        /// Маска считывания метка мешка
        /// </summary>
        private string bagMask = null;
        /// <summary>
        /// Признак считывания метки оператора
        /// </summary>
        private bool isOperatorTag = false;
        /// <summary>
        /// Метка оператора
        /// </summary>
        private string operatorTag = null;
        /// <summary>
        /// bagTag is set when a bag-mask tag arrives in Read state and cleared after a successful
        /// send. isOperationByButton records that Read was entered by checking btnStart. It
        /// suppresses the bag prompt and makes SetState drop the operator after each send.
        /// </summary>
        private string bagTag = null;
        private bool isOperationByButton = false;


        /// <summary>
        /// Bound to lvTags in Window_Loaded. Items are added only through the list's dispatcher,
        /// because tags are processed on the queue thread.
        /// </summary>
        private ObservableCollection<TagOw> obsTags = new ObservableCollection<TagOw>();
        /// <summary>
        /// The tray icon is created here, before Loaded, so ServiceManager receives an existing
        /// icon in Window_Loaded.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            InitializeNotifyIcon();
            
        }

        #region инициализация

        ///Интелект для работы с системным треем
        private System.Windows.Forms.NotifyIcon notifyIcon = null;

        ///Менеджер управления demon'ом
        internal ServiceManager manager = null;

        ///Состояния автомата приложения
        internal AppState state_ = AppState.Default;


        /// <summary>
        /// The setter runs SetState synchronously on whichever thread assigns it, often the queue
        /// thread. Assignments made inside SetState therefore recurse; for example, Send ends by
        /// setting Read or WaitRead.
        /// </summary>
        internal AppState state
        {
            get { return state_; }
            set { state_ = value; SetState(); }
        }


        ///Инициализация интелекта для работы с системным треем
        private void InitializeNotifyIcon()
        {
            // The icon is visible from start-up so that a minimized window, which leaves the
            // taskbar, can be restored by double-click.
            notifyIcon = new System.Windows.Forms.NotifyIcon();
            notifyIcon.Visible = true;
            notifyIcon.DoubleClick += new System.EventHandler(NotifyIcon_DoubleClick);
        }

        #endregion инициализация

        #region События формы

        ///Обработчик события "Загрузка формы"
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //Считывание настроек
            this.ReadCongiguration();

            // Created before any service event can arrive, because the Send state uses it.
            httpHelper = new HttpHelper();

            //Установка менеджера
            manager = new ServiceManager(notifyIcon);
            // The reader is only started from Manager_PropertyChanged. If the service is already
            // running at load, only the waiting message is shown here, and startup waits for the
            // next property change.
            manager.ChangeNotifyIcon();
            manager.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Manager_PropertyChanged);

            lvTags.DataContext = this.obsTags;

            //Проверка запуска демона
            if (!manager.IsStart)
            {
                // isCService false means the reader is not started. It lets the next start
                // notification from the manager begin startup.
                isCService = false;
                gridNoCS.Visibility = System.Windows.Visibility.Visible;
                gridOperation.IsEnabled = false;
            }
            else
            {
                tbGlobalMessage.Dispatcher.Invoke(new Action(() =>
                {
                    this.tbGlobalMessage.Text = "Запускается считыватель...";
                }));
            }
        }
        private uint ants = 1;
        /// <summary>
        /// Common.GetAppSettings fills a key-to-value-list map from the section named after the
        /// namespace, e.g. "Bagoperation.Properties.Settings". Single-value keys take the first
        /// element or keep their current value; list keys take the whole list; unknown keys are
        /// ignored. Masks are upper-cased so that FilterTag, which upper-cases the tag, compares
        /// case-insensitively.
        /// </summary>
        private void ReadCongiguration()
        {
            Dictionary<string, List<string>> Vals = new Dictionary<string, List<string>>();
            if (Common.GetAppSettings(GetType().Namespace + ".Properties.Settings", ref Vals))
            {
                foreach (var val in Vals)
                {
                    switch(val.Key)
                    {
                        case "Reader":
                            readerName = GetValueFromCfg(val.Value, readerName);
                            break;
                        case "ReaderModel":
                            readerModel = GetValueFromCfg(val.Value, readerModel);
                            break;
                        case "Power":
                            readerPower = GetValueFromCfg(val.Value, readerPower);
                            break;
                        case "RSSI":
                            readerRSSI = GetValueFromCfg(val.Value, readerRSSI);
                            break;
                        case "Timeout":
                            readerTimeout = GetValueFromCfg(val.Value, readerTimeout);
                            break;
                        case "OperatorMask":
                            operatorMask = GetValueFromCfg(val.Value, operatorMask).ToUpper();
                            break;
                        case "BagMask":
                            bagMask = GetValueFromCfg(val.Value, bagMask).ToUpper();
                            break;
                        case "ReaderModels":
                            readerModels = val.Value;
                            break;
                        case "ReaderPowers":
                            readerPowers = val.Value;
                            break;
                        case "ReaderRSSIDbm":
                            readerRSSIs = val.Value;
                            break;
                        case "ReaderTimeoutSeconds":
                            readerTimeouts = val.Value;
                            break;
                        case "ServerIP":
                            serverIP = GetValueFromCfg(val.Value, serverIP);
                            break;
                        case "ServerPort":
                            serverPort = GetValueFromCfg(val.Value, serverPort);
                            break;
                        case "ServerLogin":
                            serverLogin = GetValueFromCfg(val.Value, serverLogin);
                            break;
                    }
                }
            }
            else
            {
                return;
            }
        }
        /// <summary>
        /// Returns the first element, or the default for a null or empty list. For example,
        /// ["1500", "2000"] gives "1500".
        /// </summary>
        private string GetValueFromCfg(List<string> val, string defaultVal)
        {
            if (val == null) return defaultVal;
            if (val.Count == 0) return defaultVal;
            return val.First();
        }

        ///Обработчик события, предназначенный для контроля состояния запуска демона
        private void Manager_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            /// Дейтвия при остановленной демоне
            if (manager.IsStop)
            {
                // isCService acts as an edge detector, so the warning overlay is shown only on the
                // transition from running to stopped.
                if (isCService)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.tbGlobalMessage.Dispatcher.Invoke(new Action(() =>
                        {
                            this.tbGlobalMessage.Text = "Для работы необходимо включить службу MELMERO";
                        }));
                        gridNoCS.Visibility = System.Windows.Visibility.Visible;
                        gridOperation.IsEnabled = false;
                        this.UpdateLayout();
                    }));                    
                }
                isCService = false;
            }
            /// Действия при запущенной демоне
            if (manager.IsStart)
            {
                // Startup runs only while the reader is marked not started. isStartReader makes an
                // event that arrives during an ongoing startup return immediately; this return
                // sits outside the try, so it leaves the flag of the running startup intact.
                if (!isCService)
                {
                    if (isStartReader) return;
                    isStartReader = true;
                    try
                    {
                        // Missing connection settings stop startup with a message. isCService
                        // stays false, so a later manager notification retries. The finally below
                        // still clears isStartReader.
                        if (string.IsNullOrWhiteSpace(serverPassword) || string.IsNullOrWhiteSpace(serverLogin) || string.IsNullOrWhiteSpace(serverPort) || string.IsNullOrWhiteSpace(serverIP))
                        {
                            this.tbGlobalMessage.Dispatcher.Invoke(new Action(() =>
                            {
                                this.tbGlobalMessage.Text = "Укажите настройки соединения с АС УМСИ";
                            }));
                            return;
                        }
                        this.tbGlobalMessage.Dispatcher.Invoke(new Action(() =>
                        {
                            this.tbGlobalMessage.Text = "Запускается считыватель...";
                        }));

                        // MELMEROClient is created only after the reader is configured. isCService
                        // becomes true even if OnSubscribe fails; in that case only the card
                        // prompt is skipped.
                        if (StartReader())
                        {
                            melmeroClient = new MELMEROClient();
                            if (OnSubscribe()) this.tbMessage.Dispatcher.Invoke(new Action(() =>
                            {
                                this.tbMessage.Text = "Поднесите карту оператора к антенне";
                            }));
                            isCService = true;
                            this.Dispatcher.Invoke(new Action(() =>
                                {

                                    gridNoCS.Visibility = System.Windows.Visibility.Hidden;
                                    gridOperation.IsEnabled = true;
                                    this.UpdateLayout();
                                }));
                            
                        }
                        else
                        {
                            tbGlobalMessage.Dispatcher.Invoke(new Action(() =>
                            {
                                tbGlobalMessage.Text = "Не удалось запустить считыватель";
                            }));
                        }
                    }
                    finally
                    {
                        isStartReader = false;
                    }
                }
            }
        }

        ///Обработчик события "Выгрузка формы"
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The icon is hidden and disposed so it does not stay in the tray after exit.
            if (notifyIcon != null)
            {
                notifyIcon.Icon = null;
                notifyIcon.Visible = false;
                notifyIcon.Dispose();
            }
            try
            {
                // DeleteReader throws when the service is stopped or the reader name is blank.
                // Those exceptions are swallowed so that closing always proceeds.
                DeleteReader();
            }
            catch { }
        }
#endregion события формы

        /// <summary>
        /// SetState(Read) also sets IsChecked, which raises this handler again. Because state is
        /// then already Read, only the caption changes, and isOperationByButton stays false for
        /// card-initiated sessions.
        /// </summary>
        private void btnStart_Checked(object sender, RoutedEventArgs e)
        {
            if (state != AppState.Read)
            {
                isOperationByButton = true;
                state = AppState.Read;
            }
            btnStart.Content = "Закончить выдачу/прием";
        }

        /// <summary>
        /// WaitRead is applied before isOperationByButton is reset. This handler also runs when a
        /// send fails twice and when a write window is opened, since those paths uncheck the
        /// button.
        /// </summary>
        private void btnStart_Unchecked(object sender, RoutedEventArgs e)
        {
            btnStart.Content = "Начать выдачу/прием";
            state = AppState.WaitRead;
            isOperationByButton = false;
        }
        private bool isStartReader = false;

        /// <summary>
        /// Запуск считывателя
        /// </summary>
        /// <returns>Результат выполнения</returns>
        private bool StartReader()
        {
            bool result = false;
            try
            {
                string status = InitCommands();
                tbGlobalMessage.Dispatcher.Invoke(new Action(() =>
                {
                    tbGlobalMessage.Text = status;
                }));
                result = true;
            }
            catch (Exception ex)
            {
                OnError(ex);
            }
            return result;
        }

        /// <summary>
        /// Sends the configuration sequence: init the physical reader, query the antenna count, set
        /// power, set the RSSI filter, set the timeout filter, then check the license. Each step
        /// aborts with an exception on a non-OK result, so later steps never run on a
        /// half-configured reader.
        /// </summary>
        private string InitCommands()
        {
            if (string.IsNullOrWhiteSpace(readerName)) throw new Exception("Не указан адрес считывателя.");
            if (string.IsNullOrWhiteSpace(readerModel)) throw new Exception("Не указана модель считывателя.");

            if (client != null)
            {
                client.Close();
            }

            if (!manager.IsStart) throw new Exception("Служба RFID недоступна");

            RFIDCommandResult res = null;
            client = new Client(ProtocolType.IPC);
            /////Инициализация считывателя
            RFIDCommandInitPhysicalReader Init = new RFIDCommandInitPhysicalReader();
            Init.ComandReceiver = RFIDComandReceiver.RFIDSystem;
            Init.Name = readerName;
            Init.Type = readerModel;
            res = client.ExecCommand(this, Init);
            if (!res.IsOK) throw new Exception("Не удалось запустить считыватель");

            /// Получить количество антенн
            RFIDCommandGetMaxAntennas Ant = new RFIDCommandGetMaxAntennas();
            Ant.ComandReceiver = RFIDComandReceiver.RFIDPhysicalReader;
            Ant.ReceiverName = readerName;
            res = client.ExecCommand(this, Ant);
            if (!res.IsOK) throw new Exception("Не удалось запустить считыватель");
            // The antenna count is stored for the power loop below and is later passed to
            // WinWrite.
            ants = ((RFIDCommandGetMaxAntennasResult)res).antennas;

            /// Установить мощности РЧ для всех антенн
            RFIDCommandSetAntennaPower Power = new RFIDCommandSetAntennaPower();
            Power.ComandReceiver = RFIDComandReceiver.RFIDPhysicalReader;
            Power.ReceiverName = readerName;
            List<AntennaInfo> powers = new List<AntennaInfo>();
            // Antennas are numbered from 1. For example, ants = 4 with power "30" produces entries
            // for antennas 1, 2, 3 and 4, each with Tx 30.
            for (int i = 0; i < ants; i++)
            {
                powers.Add(new AntennaInfo() { Antenna = i + 1, Tx = int.Parse(readerPower) });
            }
            Power.ConfigToSet = powers;
            res = client.ExecCommand(this, Power);
            if (!res.IsOK) throw new Exception("Не удалось запустить считыватель");

            /// Установить RSSI фильтр
            RFIDCommandSetFiltersData SetFilter = new RFIDCommandSetFiltersData();
            SetFilter.ComandReceiver = RFIDComandReceiver.RFIDSystem;
            SetFilter.FilterName = "AccumulateFilter";
            SetFilter.OptionName = "MinRSSI";
            SetFilter.Data = readerRSSI;
            res = client.ExecCommand(this, SetFilter);
            if (!res.IsOK) throw new Exception("Не удалось запустить считыватель");

            /// Установить Таймаут фильтр
            RFIDCommandSetFiltersData SetFilterTimeout = new RFIDCommandSetFiltersData();
            SetFilterTimeout.ComandReceiver = RFIDComandReceiver.RFIDSystem;
            SetFilterTimeout.FilterName = "AccumulateFilter";
            SetFilterTimeout.OptionName = "Timeout";
            SetFilterTimeout.Data = readerTimeout;
            res = client.ExecCommand(this, SetFilterTimeout);
            if (!res.IsOK) throw new Exception("Не удалось запустить считыватель");

            // A reader of model "TCPReader" skips the license query and counts as licensed.
            if (readerModel.Equals("TCPReader"))
            {
                IsLicensed = true;
            }
            else
            {
                /// Лицензия считывателя проверяется только для физических считывателей
                RFIDCommandGetPhysicalReaderLicenseStatus GetLicense = new RFIDCommandGetPhysicalReaderLicenseStatus();
                GetLicense.ComandReceiver = RFIDComandReceiver.RFIDPhysicalReader;
                GetLicense.ReceiverName = readerName;
                res = client.ExecCommand(this, GetLicense);
                // Only a typed license result with IsOK marks the reader licensed; any other
                // result type means demo mode.
                if (res is RFIDCommandGetPhysicalReaderLicenseStatusResult)
                {
                    RFIDCommandGetPhysicalReaderLicenseStatusResult GetLicenseRes = (RFIDCommandGetPhysicalReaderLicenseStatusResult)res;
                    IsLicensed = GetLicenseRes.IsOK;
                }
                else
                {
                    IsLicensed = false;
                }
            }
            string strStatus = string.Empty;
            if (IsLicensed) strStatus = string.Format("Считыватель {0} запущен успешно.", readerName);
            else strStatus = string.Format("Считыватель {0} работает в ДЕМОНСТРАЦИОННОМ режиме.", readerName);
            return strStatus;
        }
        /// <summary>
        /// Throws if the service is down or no reader name is set. It creates a client if none
        /// exists and returns the service's OK flag for the stop command.
        /// </summary>
        public bool StopReadCommand()
        {
            if (!manager.IsStart) throw new Exception("Служба RFID недоступна");
            if (string.IsNullOrWhiteSpace(readerName)) throw new Exception("Не указан адрес считывателя.");

            string msg = string.Empty;
            RFIDCommandResult resp = null;
            if (client == null)
            {
                client = new Client(ProtocolType.IPC);
            }
            RFIDCommandStopRead Command = new RFIDCommandStopRead();
            Command.ComandReceiver = RFIDComandReceiver.RFIDPhysicalReader;
            Command.ReceiverName = readerName;

            resp = client.ExecCommand(null, Command);
            return resp.IsOK;
        }
        /// <summary>
        /// Removes the physical reader named readerName from the service and returns whether the
        /// service accepted it. It has the same preconditions as StopReadCommand.
        /// </summary>
        public bool DeleteReader()
        {
            if (!manager.IsStart) throw new Exception("Служба RFID недоступна");
            if (string.IsNullOrWhiteSpace(readerName)) throw new Exception("Не указан адрес считывателя.");

            if (client == null)
            {
                client = new Client(ProtocolType.IPC);
            }
            RFIDCommandRemovePhysicalReader Delete = new RFIDCommandRemovePhysicalReader();
            Delete.ComandReceiver = RFIDComandReceiver.RFIDPhysicalReader;
            Delete.ReceiverName = readerName;
            RFIDCommandResult result = client.ExecCommand(new Object(), Delete);
            return result.IsOK;
        }
        /// Обработчик события "Нажатие на системный трей"
        private void NotifyIcon_DoubleClick(object sender, EventArgs e)
        {
            this.Visibility = System.Windows.Visibility.Visible;
            Show();
            WindowState = System.Windows.WindowState.Normal;
            // The window handle is looked up by its title and forced to the foreground, so a
            // window restored from the tray comes to the front.
            IntPtr hWnd = NativeMethods.FindWindowByCaption(IntPtr.Zero, Title);
            Common.ForceForegroundWindow(hWnd);
        }


        /// <summary>
        /// Polls the logical reader for its accumulated tags and feeds each one through
        /// melmeroClient.OnMessageEvent as an inbound tag message. It needs melmeroClient, which
        /// exists only after a successful StartReader, and it silently does nothing on a non-OK
        /// result.
        /// </summary>
        private void GetTagsOnReader()
        {
            RFIDCommandGetTags GetTagsCommand = new RFIDCommandGetTags();
            GetTagsCommand.ComandReceiver = RFIDComandReceiver.RFIDLogicalReader;
            GetTagsCommand.ReceiverName = readerName;
            RFIDCommandResult result = melmeroClient.ComClient.ExecCommand(this, GetTagsCommand);
            if (!result.IsOK) return;

            foreach (var m in ((RFIDCommandGetTagsResult)result).TagsList)
            {
                RFIDMessageTagData resMessage = new RFIDMessageTagData()
                {
                    Direction = RFIDMessage.TagDirection.IN,
                    MessageFrom = GetTagsCommand.ReceiverName,
                    MessageNumber = GetTagsCommand.MessageID,
                    Reader = GetTagsCommand.ReceiverName,
                    RfidTag = m.RfidTag,
                    Count = m.Count,
                    RSSI = m.RSSI,
                    CreationDate = ((RFIDMessage)m).CreationDate,
                    Antenna = m.Antenna,
                    MemBankInfo = m.MemBankInfo
                };
                melmeroClient.OnMessageEvent(this, resMessage);
                Thread.Sleep(0);
            }
        }
        /// <summary>
        /// Действия на возможные ошибки
        /// </summary>
        /// <param name="ex"></param>
        private void OnError(Exception ex)
        {
            // Shows a modal box with the exception message only.
            MessageBox.Show(ex.Message, "Внимание!", MessageBoxButton.OK);
        }
        private Thread ProcMsgQueueThread;
        /// <summary>
        /// Runs on the background thread started by OnSubscribe. Each pass drains at most 21
        /// messages, then sleeps 20 ms, so a burst of 50 messages takes three passes.
        /// Thread.Sleep(0) yields the time slice between messages.
        /// </summary>
        private void ProcMsgQueue()
        {
            while (isRun)
            {
                RFIDMessage msg;
                int j = 0;
                while (j <= tagForProcess && melmeroClient.Messages.TryDequeue(out msg))
                {
                    GetMessageHelper(msg);
                    j++;
                    Thread.Sleep(0);
                }
                Thread.Sleep(tagForProcess);
            }
        }

        /// <summary>
        /// Runs on the queue thread. Non-tag messages are ignored. Until an operator is known, only
        /// operator-mask tags count; after that, only bag-mask tags count, and only while state is
        /// Read. Setting Send performs the HTTP post synchronously, so new messages wait in the
        /// queue until it returns.
        /// </summary>
        private void GetMessageHelper(RFIDMessage msg)
        {
            if (!(msg is RFIDMessageTagData)) return;
            RFIDMessageTagData m = msg as RFIDMessageTagData;
            if (m == null) return;

            if (isOperatorTag)
            {
                if (state != AppState.Read) return;
                if (FilterTag(m.RfidTag, bagMask))
                {
                    bagTag = m.RfidTag;
                    this.lvTags.Dispatcher.Invoke(new Action(() =>
                    {
                        this.obsTags.Add(new TagOw() { Mode = "Мешок", Rfid = this.bagTag });
                    }));
                    this.tbMessage.Dispatcher.Invoke(new Action(() =>
                    {
                        this.tbMessage.Text = "";
                    }));
                    state = AppState.Send;
                }
            }
            else
            {
                // Example: with mask "E200", tag "e2001234" is upper-cased to "E2001234", matches,
                // and becomes the operator. Setting Read then prompts for a bag.
                if (FilterTag(m.RfidTag, operatorMask))
                {
                    isOperatorTag = true;
                    operatorTag = m.RfidTag;
                    this.lvTags.Dispatcher.Invoke(new Action(() =>
                    {
                        this.obsTags.Add(new TagOw() { Mode = "Оператор", Rfid = this.operatorTag });
                    }));
                    this.tbOperatorName.Dispatcher.Invoke(new Action(() =>
                    {
                        this.tbOperatorName.Text = "Оператор: " + operatorTag;
                    }));
                    this.tbMessage.Dispatcher.Invoke(new Action(() =>
                    {
                        this.tbMessage.Text = "Поднесите мешок к антенне";
                    }));
                    state = AppState.Read;
                }
            }
        }
        /// <summary>
        /// Executes on the thread that assigned state, so every UI change goes through a
        /// Dispatcher.Invoke.
        /// </summary>
        private void SetState()
        {
            switch (state)
            {
                case AppState.Read:
                    this.btnStart.Dispatcher.Invoke(new Action(() =>
                    {
                        btnStart.IsChecked = true;
                    }));
                    // Entering Read checks btnStart, which raises btnStart_Checked on the UI
                    // thread. The bag prompt is shown only for card-started sessions;
                    // GetMessageHelper has already shown it in that case.
                    if (!isOperationByButton) this.tbMessage.Dispatcher.Invoke(new Action(() =>
                    {
                        this.tbMessage.Text = "Поднесите мешок к антенне";
                    }));
                    break;
                case AppState.Send:
                    this.tbMessage.Dispatcher.Invoke(new Action(() =>
                    {
                        this.tbMessage.Text = "Отправка сообщения в АС УМСИ...";
                    }));
                    this.tbSendMsg.Dispatcher.Invoke(new Action(() =>
                    {
                        this.tbSendMsg.Text = "";
                    }));
                    string status = string.Empty;
                    // Makes up to two attempts. After the first failure the text shows attempt
                    // number i + 2 = 2. After the second failure, unchecking the button triggers
                    // btnStart_Unchecked, which moves the state to WaitRead, and the method
                    // returns before bagTag is cleared.
                    for (int i = 0; i < 2; i++)
                    {
                        if (!SendHttpMessage(ref status))
                        {
                            this.tbMessage.Dispatcher.Invoke(new Action(() =>
                            {
                                this.tbMessage.Text = "Не удалось отправить сообщение в АС УМСИ. " + status + " Попытка №" + (i + 2).ToString();
                            }));
                            status = string.Empty;
                            if (i == 1)
                            {
                                this.tbSendMsg.Dispatcher.Invoke(new Action(() =>
                                {
                                    this.tbSendMsg.Text = "Не удалось отправить сообщение в АС УМСИ. Проверьте настройки соединения";
                                    this.btnStart.IsChecked = false;
                                }));
                                return;
                            }
                        }
                        else
                        {
                            this.tbSendMsg.Dispatcher.Invoke(new Action(() =>
                            {
                                this.tbSendMsg.Text = "";
                            }));
                            break;
                        }
                    }
                    bagTag = null;
                    // A card-started session keeps its operator and returns to Read for the next
                    // bag. A button-started session drops the operator and waits for a new card.
                    // Either assignment recurses into SetState.
                    isOperatorTag = !isOperationByButton;
                    if (!isOperatorTag)
                    {
                        operatorTag = null;
                        state = AppState.WaitRead;
                    }
                    else
                    {
                        state = AppState.Read;
                    }
                    break;
                case AppState.WaitRead:
                    this.tbMessage.Dispatcher.Invoke(new Action(() =>
                    {
                        this.tbMessage.Text = "Поднесите карту оператора к антенне";
                    }));
                    this.tbOperatorName.Dispatcher.Invoke(new Action(() =>
                    {
                        this.tbOperatorName.Text = "";
                    }));
                    // Clearing the flag makes the next operator-mask tag start a new session.
                    isOperatorTag = false;
                    break;
            }
        }
        /// <summary>
        /// Posts the current operator and bag tags; on failure the helper writes a reason into
        /// status, which SetState appends to the message.
        /// </summary>
        private bool SendHttpMessage(ref string status)
        {
            return httpHelper.SendPost(operatorTag, bagTag, ref status);
        }
        private HttpHelper httpHelper;

        /// <summary>
        /// A prefix match on the upper-cased tag. A blank tag or blank mask never matches, so an
        /// empty mask disables that step of the workflow.
        /// </summary>
        private bool FilterTag(string rfidTag, string operatorMask)
        {
            if (string.IsNullOrWhiteSpace(rfidTag)) return false;
            if (string.IsNullOrWhiteSpace(operatorMask)) return false;

            return rfidTag.ToUpper().StartsWith(operatorMask);
        }

        /// <summary>
        /// Acts only when the sender is a ListViewItem bound to a TagOw. Unchecking btnStart first
        /// ends the current operation through btnStart_Unchecked. The write window is then opened
        /// modelessly with the tag, manager, antenna count and reader name.
        /// </summary>
        private void lvTags_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender == null) return;
            if (!(sender is ListViewItem)) return;
            ListViewItem lvi = sender as ListViewItem;
            if (lvi == null) return;
            TagOw tagOw = lvi.DataContext as TagOw;
            if (tagOw == null) return;
            string rfidTag = tagOw.Rfid;
            this.btnStart.Dispatcher.Invoke(new Action(() =>
            {
                this.btnStart.IsChecked = false;
            }));
            wins.WinWrite winWrite = new wins.WinWrite(rfidTag, manager, ants, readerName);
            winWrite.Show();
        }

        /// <summary>
        /// Same as the right-click path, but it uses the list's selected item and opens the write
        /// window modally.
        /// </summary>
        private void menuWrite_Click(object sender, RoutedEventArgs e)
        {
            if (sender == null) return;
            TagOw tagOw = this.lvTags.SelectedItem as TagOw;
            if (tagOw == null) return;
            string rfidTag = tagOw.Rfid;
            this.btnStart.Dispatcher.Invoke(new Action(() =>
            {
                this.btnStart.IsChecked = false;
            }));
            wins.WinWrite winWrite = new wins.WinWrite(rfidTag, manager, ants, readerName);
            winWrite.ShowDialog();
        }

        /// <summary>
        /// Configuration is reread before the options dialog opens, so the static fields hold
        /// current settings. Nothing here restarts the reader.
        /// </summary>
        private void menuMainItem_Click(object sender, RoutedEventArgs e)
        {
            ReadCongiguration();
            wins.WinOptions winOptions = new wins.WinOptions();
            winOptions.ShowDialog();
        }


        /// <summary>
        /// True once the reader has been started by Manager_PropertyChanged; it is used there to
        /// react only to transitions of the service state.
        /// </summary>
        private bool isCService = false;

#region MELMERO

        /// <summary>
        /// Подписаться на события
        /// </summary>
        /// <returns>Результат выполнения</returns>
        private bool OnSubscribe()
        {
            bool result = false;

            ConfigurationManager.RefreshSection(str_serviceModelSection);

            try
            {
                isRun = true;
                if (ProcMsgQueueThread == null || !ProcMsgQueueThread.IsAlive)
                {
                    ProcMsgQueueThread = new Thread(ProcMsgQueue);
                    ProcMsgQueueThread.IsBackground = true;
                    ProcMsgQueueThread.Start();
                }

                melmeroClient.SubscribeEvent();
                melmeroClient.Subscribe(readerName);

                result = true;
            }
            catch (Exception ex)
            {
                OnError(ex);
            }

            return result;
        }
#endregion MELMERO        

        /// <summary>
        /// A minimized window leaves the taskbar and stays reachable through the tray icon's
        /// double-click.
        /// </summary>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            if (WindowState == System.Windows.WindowState.Minimized)
            {
                ShowInTaskbar = false;
            }
            else
            {
                ShowInTaskbar = true;
            }
        }
    }
}

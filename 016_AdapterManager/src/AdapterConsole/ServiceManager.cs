/*
 * Finds the installed driver service, preferring a name containing "CommunicationServer(MELMERO)"
 * and falling back to "CommunicationServer", and polls its state every second from a timer. Each
 * poll stores the state in static fields, raises property-change notifications for bindings, and
 * updates the tray icon and its Start/Stop menu items when the state changes. Start, stop and
 * restart run on thread-pool tasks that block until the polled Status reaches the target state or
 * about 30 seconds pass. License work goes to the driver: loading a license file over SOAP, and
 * fetching serial numbers or testing a reader through a static HTTP client shared by every
 * instance. The constructor must find the service before it resolves paths and starts the timer.
 */
using AdapterManager;
using static AdapterManager.Common;
using AsyncStatus = Bagoperation.common.AsyncStatus;
using MELMERO.CommunicationClient.Interfaces;
using RFIDTools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using drawing = System.Drawing;
using MessageBox = System.Windows.MessageBox;

namespace AdapterConsole
{
    /// <summary>
    /// Keeps the driver state for the tray application and raises PropertyChanged, often from the
    /// timer's thread-pool thread. The status fields, the client and the reader license are static,
    /// so every instance reads and writes the same values.
    /// </summary>
    public class ServiceManager:IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Имена службы драйвера для поиска
        /// </summary>
        private const string serviceNameSeek1 = "CommunicationServer(MELMERO)";//CommunicationServer(MELMERO)
        /// <summary>
        /// The fallback name is part of the preferred one, so a service matching the first name
        /// also matches this one. CheckState therefore tests the first name on its own before it
        /// tries this one.
        /// </summary>
        private const string serviceNameSeek2 = "CommunicationServer";//CommunicationServer

        /// <summary>
        /// Клиент связи с драйвером
        /// </summary>
        internal static global::MELMERO.CommunicationClient.Client client;

        /// <summary>
        /// Путь до конфигурационного файла драйвера
        /// </summary>
        public static string ConfigFile = null;

        /// <summary>
        /// Имя службы драйвера
        /// </summary>
        public string Name = null;

        /// <summary>
        /// Путь до исполняемого файла драйвера
        /// </summary>
        public string ConfigPath = null;

        /// <summary>
        /// Время периодической проверки состояния драйвера (миллисекунды)
        /// </summary>
        private double interval = 1000;

        /// <summary>
        /// Таймер проверки состояния драйвера
        /// </summary>
        private System.Timers.Timer timer = null;

        /// <summary>
        /// Время ожидания выполнения команд управления драйвером
        /// </summary>
        private TimeSpan waitTimeSpan = new TimeSpan(0, 0, 30);

        /// <summary>
        /// Обработчик иконки в трее (для изменения image)
        /// </summary>
        public NotifyIcon notifyIcon = null;

        /// <summary>
        /// Статус драйвера
        /// </summary>
        private static ServiceControllerStatus? status_ = null;

        /// <summary>
        /// предыдущим статус драйвера
        /// </summary>
        private static ServiceControllerStatus? oldStatus_ = null;

        /// <summary>
        /// Лицензия текущего считывателя
        /// </summary>
        public static ReaderLicense curReaderLicense = new ReaderLicense();

        /// <summary>
        /// Установлен ли в системе драйвер (false, если нет)
        /// </summary>
        private bool isInstalled = false;
        /// <summary>
        /// The setter notifies on every assignment, even when the value has not changed. CheckState
        /// assigns it once or twice on each tick.
        /// </summary>
        public bool IsInstalled
        {
            get
            {
                return isInstalled;
            }
            set
            {
                isInstalled = value;
                OnPropertyChanged("IsInstalled");
            }
        }
        /// <summary>
        /// The getter and setter work on the static status_, so every instance shares one value.
        /// IsStart and IsStop have no notifications of their own and rely on this setter to refresh
        /// bindings.
        /// </summary>
        public ServiceControllerStatus? Status
        {
            get { return status_; }
            set
            {
                status_ = value;
                OnPropertyChanged("Status");
                OnPropertyChanged("IsStart");
                OnPropertyChanged("IsStop");
            }
        }

        /// <summary>
        /// Инициализировать объект
        /// </summary>
        /// <param name="notifyIcon">обработчик иконки в трее</param>
        public ServiceManager(NotifyIcon notifyIcon)
        {
            // CheckState reaches ChangeNotifyIcon on the first state it reads, so the icon and its
            // ContextMenu must be set before the call.
            this.notifyIcon = notifyIcon;
            // Runs once on the calling thread to fill Name before any path lookup. If no matching
            // service exists, Name stays null, the paths below stay null, and the timer still
            // starts so a later install is picked up.
            CheckState();
            if (!string.IsNullOrWhiteSpace(Name))
            {
                // ConfigPath gets the full executable path from PathName, not its folder. For a
                // PathName of "C:\Drv\srv.exe" in quotes, it becomes C:\Drv\srv.exe, and
                // ConfigFile becomes C:\Drv\srv.exe.config.
                ConfigPath = GetPath(Name);
                ConfigFile = GetServiceExeFile(Name);
            }
            InitPeriodicCheck();            
        }

        /// <summary>
        /// Инициализировать потоки проверки состояния
        /// </summary>
        private void InitPeriodicCheck()
        {
            //Запуск таймера
            timer = new System.Timers.Timer(interval);
            // System.Timers.Timer raises Elapsed on a thread-pool thread and repeats every
            // interval. CheckState and the PropertyChanged and icon updates it triggers therefore
            // run off the UI thread, and a slow check can overlap the next tick.
            timer.Elapsed += CheckStateProc;
            timer.Start();            
        }

        /// <summary>
        /// Процедура периодической проверки статуса
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckStateProc(object sender, System.Timers.ElapsedEventArgs e)
        {
            CheckState();

        }

        /// <summary>
        /// Проверить состояние драйвера
        /// </summary>
        private void CheckState()
        {
            //Получаем системные службы на данном компьютере
            ServiceController[] services = ServiceController.GetServices();

            ServiceController svc = null;
            // Contains matches part of a name, and First takes the first match in the order
            // GetServices returns, so the Name found is not an exact-name lookup.
            IsInstalled = services.Any(x => x.ServiceName.Contains(serviceNameSeek1));
            if (IsInstalled)
                svc = services.First(x => x.ServiceName.Contains(serviceNameSeek1));
            else
            {
                IsInstalled = services.Any(x => x.ServiceName.Contains(serviceNameSeek2));
                if (IsInstalled)
                    svc = services.First(x => x.ServiceName.Contains(serviceNameSeek2));
            }
            // When nothing matches, the method returns before touching Name or the status. The
            // last known Name and Status stay as they were while IsInstalled becomes false.
            if (svc == null) return;
            this.Name = svc.ServiceName;
            // The field is written directly, without notification, so it can be compared with the
            // last value first. GetServiceState returns null for a blank name or an
            // ArgumentException.
            status_ = GetServiceState(Name);
            //Если статус драйвера изменился то изменить иконку
            if (status_ != oldStatus_)
            {
                // Notifications and the icon change run only on a real change. oldStatus_ starts
                // as null, so the first non-null state always updates the icon. A null reading
                // equal to a null old state updates nothing.
                Status = status_;
                oldStatus_ = status_;
                ChangeNotifyIcon(Status);
            }
        }

        /// <summary>
        /// Дождаться изменения статуса драйвера
        /// </summary>
        /// <param name="svc">драйвер</param>
        /// <param name="waitStatus">статус ожидания</param>
        private void CheckServiceStatus(ServiceController svc, ServiceControllerStatus waitStatus)
        {
            //Засечь период для проверки  ожидания         
            var curInterval = DateTime.Now;
            //Ожидать команду управления
            do
            {
                //Выход по истечению таймаута
                if (curInterval.AddSeconds(30).CompareTo(DateTime.Now) < 1)
                {
                    // The deadline test runs before each sleep. It breaks once start time plus 30
                    // seconds is no later than now.
                    break;
                }
                // The loop reads the Status property, which only the timer's CheckState refreshes,
                // and not svc. Because of the do-while form it always sleeps at least once. If the
                // timer sees Running at 1.2 s, the loop exits after the 1.5 s check.
                Thread.Sleep(500);
            }
            while (Status != waitStatus);

            // After the loop, the result is judged by the controller's own Status, not the polled
            // one. A mismatch raises a TimeoutException, which StartService, StopService and
            // RestartService turn into false.
            if (svc.Status != waitStatus)
                throw new System.ServiceProcess.TimeoutException("Истекло время ожидания статуса сервиса драйвера.");
        }

        /// <summary>
        /// Запустить драйвер
        /// </summary>
        internal async Task<bool> Start()
        {
            // The task is created cold and started on the default scheduler, so the blocking wait
            // in StartService runs on the thread pool and not on the caller's thread. Stop and
            // Restart below do the same.
            var d = new Task<bool>(this.StartService);
            d.Start();
            return await d;
        }
        /// <summary>
        /// Остановить драйвер
        /// </summary>
        internal async Task<bool> Stop()
        {
            var d = new Task<bool>(this.StopService);
            d.Start();
            return await d;
        }
        /// <summary>
        /// Перезапустить драйвер
        /// </summary>
        internal async Task<bool> Restart()
        {
            var d = new Task<bool>(this.RestartService);
            d.Start();
            return await d;
        }
        /// <summary>
        /// Установить файл лицензии
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        internal async Task<bool> CopyLicense(string filePath)
        {
            // Everything up to the awaited Restart runs on the caller's thread, so the message
            // boxes appear there. The outer catch turns any exception into an error box and false.
            // Declined prompts return true.
            try
            {
                string BinaryFolder = string.Empty;
                using (var serviceController = new ServiceController(this.Name))
                {
                    // The instance GetPath looks up the folder by this.Name through WMI. The
                    // ServiceController opened around it is not used. An empty folder, for example
                    // when no service matches, skips the whole branch and still returns true.
                    BinaryFolder = GetPath();
                }
                if (!string.IsNullOrWhiteSpace(BinaryFolder))
                {
                    string licFilePath = Path.Combine(BinaryFolder, "license.key");
                    if (File.Exists(licFilePath))
                    {
                        var wResult = MessageBox.Show("Перезаписать существующий файл лицензии?", "Универсальный драйвер RFID", MessageBoxButton.YesNo);
                        // Any answer other than Yes or OK leaves the existing license.key
                        // untouched and returns true.
                        if (wResult != MessageBoxResult.OK && wResult != MessageBoxResult.Yes)
                            return true;
                    }
                    try
                    {
                        // object.Equals compares the two paths as exact, case-sensitive strings.
                        // If the chosen file is already the driver's license.key, no command is
                        // sent and only the confirmation box is shown.
                        if (!Equals(filePath, licFilePath))
                        {
                            // The driver itself loads the file by the given path. A result that is
                            // not OK is turned into an exception carrying the driver's Status
                            // text.
                            var fileCommand = new Bagoperation.ComServerSOAP.RFIDCommandLoadLicenseFile() { ComandReceiver = "SERVER", FileName = filePath };
                            using (var service = new Bagoperation.ComServerSOAP.UserService())
                            {
                                var resultCommand = service.ExecCommand(fileCommand);
                                if (!resultCommand.IsOK)
                                    throw new Exception(resultCommand.Status);
                                resultCommand = null;
                            }
                            fileCommand = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        // This catch shows the error and lets execution continue to the restart
                        // prompt and confirmation below.
                        MessageBox.Show("Файл лицензии не установлен. " + Environment.NewLine + ex.Message, "Ошибка");
                    }
                    // A new license takes effect only after a restart, so a restart is offered
                    // only while the polled Status is Running. The method returns true whether or
                    // not the user agrees. Otherwise it falls through to the plain confirmation.
                    if (!Equals(filePath, licFilePath) && this.Status == ServiceControllerStatus.Running)
                    {
                        var wResult = MessageBox.Show(string.Format("Файл лицензии установлен.\r\nИзменения вступят в силу после перезапуска драйвера RFID.\r\nПерезапустить драйвер?"), "Универсальный драйвер RFID", MessageBoxButton.YesNo);
                        if (wResult != MessageBoxResult.OK && wResult != MessageBoxResult.Yes)
                            return true;
                        await Restart();
                        return true;
                    }
                    MessageBox.Show("Файл лицензии установлен.", "Универсальный драйвер RFID");
                    licFilePath = null;
                }
                return true;

            }
            catch (Exception ex)
            {
                MessageBox.Show("Файл лицензии не установлен. " + Environment.NewLine + ex.Message, "Ошибка");
                return false;
            }
        }

        /// <summary>
        /// Сохранить лицензионные данные в файле
        /// </summary>
        /// <remarks>сетевой запрос</remarks>
        /// <returns></returns>
        public async Task<bool> GetLicData()
        {
            // Runs SaveLicenseData on a thread-pool task, so its prompts, file dialog and network
            // call do not block the caller.
            var d = new Task<bool>(this.SaveLicenseData);
            d.Start();
            return await d;
        }
        /// <summary>
        /// Получить серийные номера
        /// </summary>
        /// <remarks>сетевой запрос</remarks>
        /// <returns></returns>
        public async Task<List<string>> GetSerialNumbersData()
        {
            // The result is null when the driver stays stopped, the call fails or an exception
            // occurs. It can also be null or empty when the driver reports no serial numbers.
            var d = new Task<List<string>>(this.LoadSerialNumbers);
            d.Start();
            return await d;
        }


        /// <summary>
        /// Получить лицензию считывателя
        /// </summary>
        /// <remarks>сетевой запрос</remarks>
        /// <returns></returns>
        internal async Task<AsyncStatus> TestReaderAsync(string readerType, string readerAddress)
        {            
            var d = new Task<AsyncStatus>(() =>
            {
                // A null Status, meaning the state is unknown, is treated as stopped. Exceptions
                // from Start or from CheckServiceStatus are raised outside the try below, so they
                // reach the awaiting caller instead of becoming a status value.
                if (Status == null || Status != ServiceControllerStatus.Running)
                {
                    var wResult = MessageBox.Show("Драйвер RFID остановлен. Запустить?", "Универсальный драйвер RFID", MessageBoxButton.YesNo);
                    if (wResult == MessageBoxResult.Yes)
                    {
                        using (ServiceController svc = new ServiceController(this.Name))
                        {                                                        
                            svc.Start();
                            CheckServiceStatus(svc, ServiceControllerStatus.Running);
                        }
                    }
                    else
                    {
                        return AsyncStatus.ServerFailed;
                    }
                }
            // The static license is cleared first, so after a failure callers see an empty record
            // rather than data from an earlier reader.
            curReaderLicense.Clear();
            AsyncStatus intResult = AsyncStatus.ReaderFailed;
            MELMERO.CommunicationClient.Interfaces.RFIDCommandResult answer = null;
            // Records whether a client was already shared. Only a client created here is closed
            // and cleared in the finally block. A client left by SaveLicenseData or
            // LoadSerialNumbers is reused and stays open.
            var clientExists = ServiceManager.client != null;
            try
            {
                if (string.IsNullOrWhiteSpace(readerAddress))
                    throw new Exception("Не указан адрес считывателя.");
                if (!clientExists)
                {
                    // intResult holds the status returned if an exception follows. A failure while
                    // constructing the client returns ServerFailed. An empty address throws while
                    // intResult is still the initial ReaderFailed, so it returns ReaderFailed.
                    intResult = AsyncStatus.ServerFailed;
                    ServiceManager.client = new global::MELMERO.CommunicationClient.Client(ProtocolType.HTTP);
                }
                if (Status == null || Status != ServiceControllerStatus.Running)
                {
                    intResult = AsyncStatus.ServerFailed;
                }
                // From here on, every failure returns ReaderFailed, whether the init answer is not
                // OK or a command throws. A null readerType throws at the Equals below and is
                // caught the same way.
                intResult = AsyncStatus.ReaderFailed;
                RFIDCommandInitPhysicalReader reader = new RFIDCommandInitPhysicalReader();
                reader.ComandReceiver = RFIDComandReceiver.RFIDSystem;
                reader.Name = readerAddress;
                reader.Type = readerType;
                // The reader is registered with the driver under its address. If registration
                // fails, the method returns before the remove command, but the finally block still
                // runs.
                answer = ServiceManager.client.ExecCommand(null, reader);
                if (!answer.IsOK)
                    return intResult;

                // The comparison is exact and case-sensitive. "TCPReader" is marked licensed with
                // an empty serial and never queried. Every other type asks the physical reader for
                // its license status.
                if (readerType.Equals("TCPReader"))
                {
                    curReaderLicense.Name = readerAddress;
                    curReaderLicense.IsLicensed = true;
                    curReaderLicense.Serial = string.Empty;
                }
                else
                {
                    RFIDCommandGetPhysicalReaderLicenseStatus statusReader = new RFIDCommandGetPhysicalReaderLicenseStatus();
                    statusReader.ComandReceiver = RFIDComandReceiver.RFIDPhysicalReader;
                    statusReader.ReceiverName = readerAddress;
                    answer = ServiceManager.client.ExecCommand(null, statusReader);
                    // Only an answer of the license-status result type is trusted. There,
                    // IsLicensed follows its IsOK and Serial its SerialNumber. Any other answer
                    // marks the reader unlicensed.
                    if (answer is RFIDCommandGetPhysicalReaderLicenseStatusResult)
                    {
                        var curLic = (RFIDCommandGetPhysicalReaderLicenseStatusResult)answer;

                        curReaderLicense.Name = readerAddress;
                        curReaderLicense.IsLicensed = (curLic).IsOK;
                        curReaderLicense.Serial = curLic.SerialNumber;
                    }
                    else
                    {
                        curReaderLicense.Name = readerAddress;
                        curReaderLicense.IsLicensed = false;
                        curReaderLicense.Serial = string.Empty;
                    }
                }
                // Waits half a second before removing the temporary reader registration. The
                // answer to the removal is not checked.
                Thread.Sleep(500);
                RFIDCommandRemovePhysicalReader readerRem = new RFIDCommandRemovePhysicalReader();
                readerRem.ComandReceiver = RFIDComandReceiver.RFIDPhysicalReader;
                readerRem.ReceiverName = readerAddress;
                answer = ServiceManager.client.ExecCommand(new object(), readerRem);
            }
            catch
            {
                return intResult;
            }
            finally
            {
                if (!clientExists)
                {
                    if (ServiceManager.client != null)
                    {
                        ServiceManager.client.Close();
                        ServiceManager.client = null;
                    }
                }
            }
            // Reached only after a successful init. It maps the stored flag to OK or
            // NoLicenseForReader.
            return curReaderLicense.IsLicensed ? AsyncStatus.OK : AsyncStatus.NoLicenseForReader;
            });
            d.Start();
            return await d;
        }

        /// <summary>
        /// Сохранить лицензионные данные в файле
        /// </summary>
        /// <remarks>сетевой запрос</remarks>
        /// <returns></returns>
        private bool SaveLicenseData()
        {
            try
            {
                // A null Status also differs from Running, so an unknown state leads to the start
                // prompt. Declining returns false.
                if (Status != ServiceControllerStatus.Running)
                {
                    var wResult = MessageBox.Show("Драйвер RFID остановлен. Запустить?", "Универсальный драйвер RFID", MessageBoxButton.YesNo);
                    if (wResult == MessageBoxResult.Yes)
                    {
                        using (var serviceController = new ServiceController(Name))
                        {
                            serviceController.Start();
                            CheckServiceStatus(serviceController, ServiceControllerStatus.Running);
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                // Any shared client is closed and replaced by a fresh HTTP client, which stays
                // open in the static field after the method returns. A later TestReaderAsync then
                // finds it and does not close it.
                if (client != null)
                {
                    client.Close();
                    client = null;
                }
                client = new global::MELMERO.CommunicationClient.Client(ProtocolType.HTTP);

                var readerRem = new RFIDCommandGetLicenseData();
                readerRem.ComandReceiver = RFIDComandReceiver.RFIDSystem;
                // This instance is passed as the first argument, where TestReaderAsync passes null
                // or a new object.
                var answer = client.ExecCommand(this, readerRem);
                //Если успешно
                if (answer.IsOK)
                {
                    //То возвращаем информацию по нему
                    if (answer is RFIDCommandGetLicenseDataResult)
                    {
                        RFIDCommandGetLicenseDataResult resultCommand = answer as RFIDCommandGetLicenseDataResult;
                        if (resultCommand.SerialNumbers != null && resultCommand.SerialNumbers.Count > 0)
                        {
                            var wResult = MessageBox.Show("Сохранить данные для лицензии в файл?", "Универсальный драйвер RFID", MessageBoxButton.YesNo);
                            if (wResult == MessageBoxResult.Yes)
                            {
                                // An open-file dialog is used to pick the target file. It starts
                                // in the current directory with SerialNumbersRFID.txt as the
                                // default name.
                                OpenFileDialog svd = new OpenFileDialog();
                                svd.InitialDirectory = Directory.GetCurrentDirectory();
                                svd.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
                                svd.FileName = Path.Combine(svd.InitialDirectory, "SerialNumbersRFID.txt");
                                svd.RestoreDirectory = true;
                                if (svd.ShowDialog() == DialogResult.OK)
                                {
                                    var myFilePath = svd.FileName;

                                    //If not exist file path create new file
                                    if (!File.Exists(myFilePath))
                                        File.Create(myFilePath);

                                    // Lines are appended, so saving twice to the same file adds
                                    // the serial numbers again after the existing content.
                                    File.AppendAllLines(myFilePath, resultCommand.SerialNumbers);
                                }
                            }
                            else
                            {
                                // If the user declines to save, the serial numbers are shown in a
                                // box, one per line.
                                var buf = new StringBuilder();
                                foreach (var ln in resultCommand.SerialNumbers)
                                {
                                    buf.AppendLine(ln);
                                }
                                System.Windows.Forms.MessageBox.Show(buf.ToString());
                            }
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("Нет данных для лицензии.", "Универсальный драйвер RFID.");
                        }
                    }
                    // Returns true for any OK answer. This includes answers of an unexpected type,
                    // which show nothing, and an empty serial list, which shows the no-data
                    // message.
                    return true;
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Ошибка получения данных для лицензии." + Environment.NewLine + answer.Status, "Универсальный драйвер RFID.");
                    return false;
                }
            }
            catch
            {
                // Any exception, including a timeout while starting the driver, returns false
                // without a message.
                return false;
            }
        }
        /// <summary>
        /// Получить серийные номера
        /// </summary>
        /// <remarks>сетевой запрос</remarks>
        /// <returns></returns>
        private List<string> LoadSerialNumbers()
        {
            try
            {
                // Uses the same start prompt and client replacement as SaveLicenseData. The new
                // client likewise stays open in the static field.
                if (Status != ServiceControllerStatus.Running)
                {
                    var wResult = MessageBox.Show("Драйвер RFID остановлен. Запустить?", "Универсальный драйвер RFID", MessageBoxButton.YesNo);
                    if (wResult == MessageBoxResult.Yes)
                    {
                        using (var serviceController = new ServiceController(Name))
                        {
                            serviceController.Start();
                            CheckServiceStatus(serviceController, ServiceControllerStatus.Running);
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                if (client != null)
                {
                    client.Close();
                    client = null;
                }
                client = new global::MELMERO.CommunicationClient.Client(ProtocolType.HTTP);

                var readerRem = new RFIDCommandGetLicenseData();
                readerRem.ComandReceiver = RFIDComandReceiver.RFIDSystem;
                var answer = client.ExecCommand(this, readerRem);
                //Если успешно
                if (answer.IsOK)
                {
                    //To retrun serial numbers
                    if (answer is RFIDCommandGetLicenseDataResult)
                    {
                        RFIDCommandGetLicenseDataResult resultCommand = answer as RFIDCommandGetLicenseDataResult;
                        // The list is returned as the driver supplied it, so it may be null or
                        // empty even on success.
                        return resultCommand.SerialNumbers;
                    }
                    // An OK answer of an unexpected type yields null, the same value as a failure,
                    // so callers cannot tell these cases apart.
                    return null;
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Ошибка получения данных для лицензии." + Environment.NewLine + answer.Status, "Универсальный драйвер RFID.");
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }
        private bool StartService()
        {
            try
            {
                using (ServiceController svc = new ServiceController(this.Name))
                {
                    // ServiceController.Start raises InvalidOperationException when the service
                    // cannot be started or does not exist. Both catch blocks map every exception,
                    // including the wait's timeout, to false.
                    svc.Start();
                    CheckServiceStatus(svc, ServiceControllerStatus.Running);
                    return true;
                }
            }
            catch (System.InvalidOperationException)
            {
                return false;
            }
            catch
            {
                return false;
            }
        }
        private bool StopService()
        {
            try
            {
                using (ServiceController svc = new ServiceController(this.Name))
                {
                    // Stops the service and waits for the polled Stopped state. Any failure or
                    // timeout returns false.
                    svc.Stop();
                    CheckServiceStatus(svc, ServiceControllerStatus.Stopped);
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
        private bool RestartService()
        {
            try
            {
                using (ServiceController svc = new ServiceController(this.Name))
                {
                    svc.Stop();
                    CheckServiceStatus(svc, ServiceControllerStatus.Stopped);
                    // Returns true right after issuing Start, without waiting for Running. The
                    // timer's next checks report the state as it arrives.
                    svc.Start();
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Получить путь до конфигурационного файла сервиса
        /// </summary>
        /// <param name="svcName"></param>
        /// <returns></returns>
        public static string GetServiceExeFile(string svcName)
        {
            string servicePath = GetPath(svcName);

            // Only a path longer than one character gets the ".config" suffix. An empty or
            // one-character path is returned unchanged.
            if (!string.IsNullOrEmpty(servicePath) && servicePath.Length > 1)
            {
                servicePath = string.Format("{0}.config", servicePath);
            }

            return servicePath;
        }

        /// <summary>
        /// Путь до папки с драйвером
        /// </summary>
        /// <returns></returns>
        private string GetPath()
        {
            // Stays empty when no service matches, and CopyLicense treats that as nothing to do.
            string path = string.Empty;
            using (ManagementClass mgmt = new ManagementClass("Win32_Service"))
            using (ManagementObjectCollection instances = mgmt.GetInstances())
            {
                // Enumerates every Win32_Service instance and disposes each one. The name match is
                // exact and case-sensitive, unlike the Contains search in CheckState.
                foreach (ManagementObject svo in instances)
                {
                    using (svo)
                    {
                        //match by name service
                        if (svo.GetPropertyValue("Name").ToString().Equals(this.Name))
                        {
                            //Get path file service 
                            string temppath = svo.GetPropertyValue("PathName").ToString().Trim(new char[] { '"' });
                            //Get path folder service
                            temppath = Path.GetDirectoryName(temppath);

                            return temppath;
                        }
                    }
                }
            }
            return path;
        }

        /// <summary>
        /// Изменить иконку statusBarItem на иконку соответсвтующую статусу сервиса
        /// </summary>
        public void ChangeNotifyIcon()
        {
            // Public entry point for redrawing the icon from the current shared Status, for
            // example after the menu is rebuilt.
            ChangeNotifyIcon(Status);
        }

        /// <summary>
        /// Изменить иконку statusBarItem на иконку соответсвтующую статусу сервиса
        /// </summary>
        /// <param name="status">статус сервиса</param>
        private void ChangeNotifyIcon(ServiceControllerStatus? status)
        {
            string uriTemplate = "pack://application:,,,/AdapterManager;component/pics/{0}";
            string uriPath;
            // Running selects the green icon and Stopped the red one. Pending states and a null
            // status fall back to the default icon.
            if (status == ServiceControllerStatus.Running)
                uriPath = "ERFIDgreen.ico";
            else if (status == ServiceControllerStatus.Stopped)
                uriPath = "ERFIDred.ico";
            else
                uriPath = "MELMERO.ico";
            uriPath = string.Format(uriTemplate, uriPath);
            Uri uri = new Uri(uriPath);
            // The icon is read from a WPF pack resource in the AdapterManager assembly, so a WPF
            // Application must be able to resolve that URI.
            using (var uriStream = System.Windows.Application.GetResourceStream(uri).Stream)
            {
                notifyIcon.Icon = new drawing.Icon(uriStream);
            }

            System.Windows.Forms.Menu.MenuItemCollection col = notifyIcon.ContextMenu.MenuItems;
            foreach (System.Windows.Forms.MenuItem itm in col)
            {
                // Menu items are matched by their exact caption. During pending states or a null
                // status, both Stop and Start are disabled.
                switch (itm.Text)
                {
                    case "Стоп": itm.Enabled = status == ServiceControllerStatus.Running; break;
                    case "Старт": itm.Enabled = status == ServiceControllerStatus.Stopped; break;
                    default:
                        break;
                }
            }
        }

        public static string GetPath(string svcName)
        {
            string binPath = string.Empty;

            if (!string.IsNullOrWhiteSpace(svcName))
            {
                //Serch service by name
                string wmiServicePath = "Win32_Service.Name='{0}'";

                // The service name is placed in the WMI object path as it is given, between single
                // quotes.
                var windowsService = String.Format(wmiServicePath, svcName);
                var path = new ManagementPath(windowsService);

                // Make WMI call
                using (var managementObject = new ManagementObject(path))
                {
                    // PathName is read only when the WMI object has properties and the value is
                    // not null. Otherwise the result stays empty.
                    if (managementObject.Properties.Count > 0)
                    {
                        var vl = managementObject.Properties["PathName"];
                        if (vl != null)
                        {
                            var lv = vl.Value;
                            if (lv != null)
                            {
                                binPath = vl.Value.ToString();
                            }
                        }
                    }
                }
            }

            // Every double quote becomes a space before the ends are trimmed, so only the outer
            // quotes disappear completely. "C:\Drv\srv.exe" -k in quotes gives C:\Drv\srv.exe  -k,
            // with two spaces.
            binPath = binPath.Replace('"', ' ').Trim();
            return binPath;
        }

        public void Dispose()
        {
            // Only the polling timer is released here. The static client and the static state
            // fields outlive the instance.
            if (timer != null) timer.Dispose();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public bool IsStart
        {
            get
            {
                // Derived from Status on each read. The null test and the comparison give the same
                // result, so null reads as false.
                return Status != null && Status == ServiceControllerStatus.Running;
            }
        }

        public bool IsStop
        {
            get
            {
                return Status != null && Status == ServiceControllerStatus.Stopped;
            }
        }
        public static ServiceControllerStatus? GetServiceState(string svcName)
        {
            // A blank name yields null, which CheckState compares like any other state.
            if (string.IsNullOrWhiteSpace(svcName))
                return null;
            try
            {
                using (ServiceController svc = new ServiceController(svcName))
                {
                    return svc.Status;
                }
            }
            catch (System.ArgumentException)
            {
                // Only ArgumentException is mapped to null. Other exceptions from reading Status
                // reach the caller.
                return null;
            }
        }
        
        
    }
}

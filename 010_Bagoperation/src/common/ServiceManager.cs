/*
 * Tracks and controls the Windows service of the RFID communication server for a tray application.
 * It finds the service by name, polls its state every second, and mirrors that state into
 * change-notifying properties, the tray icon and the start/stop menu items. The constructor
 * discovers the service first, then reads its paths through WMI, then starts the polling timer, so
 * Name is known before any start, stop or license call uses it. Start, stop, restart and the
 * license and reader queries run their blocking work on thread-pool tasks. Those that need the
 * service running offer to start it and wait on the Status the timer refreshes. Reader and license
 * queries share one static communication client, while license installation goes to the
 * ComServerSOAP user service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using Forms = System.Windows.Forms;

using MELMERO.CommunicationClient.Interfaces;
using MELMERO.CommunicationClient;

namespace Bagoperation.common
{
    /// <summary>
    /// Properties are updated from the System.Timers.Timer Elapsed handler, so PropertyChanged can
    /// be raised on a thread-pool thread rather than the UI thread.
    /// </summary>
    public class ServiceManager : IDisposable, INotifyPropertyChanged
    {
        public const string icoStopFile = "ERFIDred.ico";
        public const string icoStartFile = "ERFIDgreen.ico";
        public const string icoFile = "MELMERO.ico";
        public const string str_start = "Старт";
        public const string str_stop = "Стоп";
        /// <summary>
        /// The {0} slot takes one of the icon file names chosen in ChangeNotifyIcon; for example
        /// icoStartFile yields the pack URI ending in pics/ERFIDgreen.ico.
        /// </summary>
        public const string resourcePicsUriString = "pack://application:,,,/Bagoperation;component/pics/{0}";
        public const string str_keyFileDlg = "key files (*.key)|*.key|All files (*.*)|*.*";
        public const string str_txtFileDlg = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
        /// <summary>
        /// Searched first and matched by substring, so any service whose name contains this text
        /// qualifies and wins over serviceNameSeek2.
        /// </summary>
        const string serviceNameSeek1 = "CommunicationServer(MELMERO)";
        /// <summary>
        /// Fallback used only when no service matches serviceNameSeek1; every name containing
        /// serviceNameSeek1 also contains this shorter text, which is why the longer pattern must
        /// be tried first.
        /// </summary>
        const string serviceNameSeek2 = "CommunicationServer";
        /// <summary>
        /// Static, so one client is shared by all instances and by other code in the assembly;
        /// GetLicDataEx and GetSerialNumbersDataEx replace it and leave the new one open, while
        /// TestReaderAsync closes only a client it created itself.
        /// </summary>
        internal static Client client = null;
        
        //-----------------------------------------CommonProperties---------------------------
        public string Name = null;
        /// <summary>
        /// Static and set by each constructor from GetServiceExeFile, so the last constructed
        /// manager determines its value for everyone.
        /// </summary>
        public static string ConfigFile = null;
        /// <summary>
        /// Holds the service's full executable path as returned by GetPath(string), not its
        /// directory.
        /// </summary>
        public string ConfigPath = null;

        /// <summary>
        /// Polling period in milliseconds; each tick re-enumerates all services in CheckState.
        /// </summary>
        private double interval = 1000d; //период проверки состояния службы (в миллисек.)
        private System.Timers.Timer timer = null;

        //время ожидания загрузки сервиса драйвера
        private TimeSpan waitTimeSpan = new TimeSpan(0, 0, 30);

        /// <summary>
        /// Must not be null: ChangeNotifyIcon assigns its Icon unconditionally, and the constructor
        /// may reach that code through CheckState.
        /// </summary>
        public NotifyIcon notifyIcon = null;

        //-----------------------------------------------------------------------
        private bool isInstalled = false;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is unchanged;
        /// since CheckState assigns it on every tick, listeners are notified about once per second.
        /// </summary>
        public bool IsInstalled
        {
            get { return isInstalled; }
            set
            {
                isInstalled = value;
                OnPropertyChanged("IsInstalled");
            }
        }

        /// <summary>
        /// Both backing fields are static and therefore shared by all instances; oldStatus_
        /// remembers the last status already published, so CheckState only notifies on a change.
        /// </summary>
        static ServiceControllerStatus? status_ = null;
        static ServiceControllerStatus? oldStatus_ = null;
        public ServiceControllerStatus? Status
        {
            get { return status_; }
            set
            {
                // IsStart and IsStop are derived from Status, so their change notifications must
                // be raised here as well, or bound controls would not refresh.
                status_ = value;
                OnPropertyChanged("Status");
                OnPropertyChanged("IsStart");
                OnPropertyChanged("IsStop");
            }
        }

        /// <summary>
        /// Filled by TestReaderAsync and cleared at the start of each test, so it only describes
        /// the most recently tested reader.
        /// </summary>
        public static ReaderLicense curReaderLicense = new ReaderLicense { };

        //-----------------------------EventsAdditional--------------------------
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }


        /// <summary>
        /// Order matters: CheckState must run first to discover Name, and the config paths can only
        /// be resolved after that.
        /// </summary>
        public ServiceManager(NotifyIcon notifyIcon)
        {
            this.notifyIcon = notifyIcon;
            CheckState();

            // When no matching service exists, Name stays null and both path fields keep their
            // previous values.
            if (!string.IsNullOrWhiteSpace(Name))
            {
                ConfigPath = GetPath(Name);
                ConfigFile = GetServiceExeFile(Name);
            }

            InitPeriodicCheck();
        }


        private void InitPeriodicCheck()
        {
            // Without a SynchronizingObject, Elapsed fires on thread-pool threads, so CheckState
            // can run concurrently with the control methods.
            timer = new System.Timers.Timer(interval);
            timer.Elapsed += new ElapsedEventHandler(CheckStateProc);
            timer.Start();
        }
        private void CheckStateProc(Object sender, ElapsedEventArgs e)
        {
            CheckState();
        }

        /// <summary>
        /// Проверка состояния службы драйвера.
        /// </summary>
        private void CheckState()
        {
            // Service discovery repeats on every tick, so a service installed or removed while the
            // application runs is picked up within one interval.
            var sers = ServiceController.GetServices();
            ServiceController ser = null;

            //проверяем драйвер СОМ
            IsInstalled = sers.Any(x => x.ServiceName.Contains(serviceNameSeek1));
            if (IsInstalled)
                ser = sers.First(x => x.ServiceName.Contains(serviceNameSeek1));
            else
            {
                //проверяем драйвер RFID
                IsInstalled = sers.Any(x => x.ServiceName.Contains(serviceNameSeek2));
                if (IsInstalled)
                    ser = sers.First(x => x.ServiceName.Contains(serviceNameSeek2));
            }

            // With no matching service, Name and Status keep whatever the previous tick left in
            // them.
            if (ser == null) return;

            Name = ser.ServiceName;

            // The raw field is written first so that the comparison below can decide whether the
            // setter, with its notifications and icon update, is needed. For example, Running
            // followed by Running does nothing, while Running followed by StopPending publishes
            // the new status and switches to the default icon.
            status_ = GetServiceState(Name);
            if (status_ != oldStatus_)
            {
                //статус драйвера изменился
                Status = status_;
                oldStatus_ = status_;
                ChangeNotifyIcon(Status);
            }
        }
        /// <summary>
        /// Проверка состояния сервиса драйвера на соответствие заданному
        /// </summary>
        /// <param name="svc">сервис драйвера</param>
        /// <param name="waitStatus">Статус</param>
        private void CheckServiceStatus(ServiceController svc, ServiceControllerStatus waitStatus)
        {
            // Waits on the shared Status property, which only the timer refreshes, rather than
            // polling the controller directly.
            DateTime serviceStartTime = DateTime.Now;

            //ожидаем заданный статус сервиса драйвера
            do
            {

                // True once 30 seconds have passed. For example, with a start at t0, the check at
                // t0+30 s gives CompareTo of 0 or less and leaves the loop, which allows about 60
                // polls of 500 ms.
                if (serviceStartTime.AddSeconds(30).CompareTo(DateTime.Now) < 1)
                {
                    break;
                }
                // Being a do-while, the loop always sleeps at least once before Status is first
                // compared.
                Thread.Sleep(500);
            }
            while (!(Status == waitStatus));

            // Breaking out on timeout does not throw by itself; only this comparison on the
            // controller raises the TimeoutException that the fn_Svc methods turn into false.
            if (svc.Status != waitStatus)
                throw new System.ServiceProcess.TimeoutException("Истекло время ожидания статуса сервиса драйвера.");
        }

        //--------------------------------Methods-----------------------------
        /// <summary>
        /// Start (Windows service)
        /// </summary>
        /// <returns></returns>
        internal async Task<bool> Start()
        {
            // A cold task started on the default scheduler, so the blocking start-and-wait runs on
            // a thread-pool thread and the caller only awaits it; the same pattern is used by
            // Stop, Restart and the license methods.
            Task<bool> awaiter = new Task<bool>(() => fn_SvcStart());

            awaiter.Start();
            return await awaiter;
        }
        /// <summary>
        /// Stop (Windows service)
        /// </summary>
        /// <returns></returns>
        internal async Task<bool> Stop()
        {
            Task<bool> awaiter = new Task<bool>(() => fn_SvcStop());

            awaiter.Start();
            return await awaiter;
        }
        /// <summary>
        /// Restart (Windows service)
        /// </summary>
        /// <returns></returns>
        internal async Task<bool> Restart()
        {
            Task<bool> awaiter = new Task<bool>(() => fn_SvcRestart());

            awaiter.Start();
            return await awaiter;
        }

        /// <summary>
        /// Установка файла лицензии в папку установки драйвера и перезапуск драйвера.
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        internal async Task<bool> CopyLicense(string filePath)
        {
            //Get the Real path of the Service
            string path = string.Empty;
            using (ServiceController sc = new ServiceController(Name))
            {
                // GetPath() looks the service up by Name through WMI and returns the directory of
                // its executable, or an empty string when nothing matches; in that case the method
                // returns true without doing anything.
                path = GetPath();
            }
            if (!string.IsNullOrWhiteSpace(path))
            {
                // The installed license always lands under the fixed name license.key beside the
                // service executable.
                string newfilePath = Path.Combine(path, "license.key");
                if (File.Exists(newfilePath))
                {//существует файл лицензии.
                    MessageBoxResult rt = System.Windows.MessageBox.Show("Перезаписать существующий файл лицензии?","Универсальный драйвер RFID", MessageBoxButton.YesNo);
                    // Declining to overwrite counts as a completed operation, so true is returned
                    // rather than false.
                    if (!((rt == MessageBoxResult.OK) || (rt == MessageBoxResult.Yes))) return true;//завершение операции
                }
                //перезаписываем файл лицензии
                try
                {
                    // Plain string equality: if the user picked the very file already installed,
                    // no command is sent and only the confirmation below is shown.
                    if (!Equals(filePath, newfilePath))
                    {
                        // The copy is not done locally; the server receives the chosen file path
                        // and loads the license itself, so the path must be reachable from the
                        // service's side.
                        Bagoperation.ComServerSOAP.RFIDCommandLoadLicenseFile comm = new Bagoperation.ComServerSOAP.RFIDCommandLoadLicenseFile { ComandReceiver = "SERVER", FileName = filePath };
                        using (var dr = new Bagoperation.ComServerSOAP.UserService())
                        {
                            Bagoperation.ComServerSOAP.RFIDCommandResult rtComm = dr.ExecCommand(comm);
                            // A non-OK result is turned into an exception whose message is the
                            // server's status text, so both failure paths share the single error
                            // dialog below.
                            if (!rtComm.IsOK) throw new Exception(rtComm.Status);
                        }
                    }
                }
                catch (Exception err)
                {   //не установлен файл лицензи
                    Exception ex = err;
                    System.Windows.MessageBox.Show("Файл лицензии не установлен. " + Environment.NewLine + ex.Message, "Ошибка");
                    return false;
                }
                //необходим перезапуск драйвера если он запущен
                if ((!Equals(filePath, newfilePath)) && (Status == ServiceControllerStatus.Running))
                {
                    MessageBoxResult rt = System.Windows.MessageBox.Show(string.Format("Файл лицензии установлен.\r\nИзменения вступят в силу после перезапуска драйвера RFID.\r\nПерезапустить драйвер?", new object[] { }), "Универсальный драйвер RFID", MessageBoxButton.YesNo);
                    if (!((rt == MessageBoxResult.OK) || (rt == MessageBoxResult.Yes))) return true;//завершение операции
                    // The Restart result is not inspected, so the method reports true even when
                    // the restart fails.
                    await this.Restart();//перезапуск драйвера
                    return true;
                }
                else
                {//драйвер не запущен или файл выбранной лицензии совпадает с текущим
                    System.Windows.MessageBox.Show("Файл лицензии установлен.", "Универсальный драйвер RFID");
                }
                newfilePath = null;
            }
            return true;
        }
        /// <summary>
        /// Запрос кодов для выдачи лицензии.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> GetLicData()
        {
            Task<bool> awaiter = new Task<bool>(() => GetLicDataEx());

            awaiter.Start();
            return await awaiter;
        }

        /// <summary>
        /// Запрос серийных номеров считывателей.
        /// </summary>
        /// <returns></returns>
        public async Task<List<string>> GetSerialNumbersData()
        {
            Task<List<string>> awaiter = new Task<List<string>>(() => GetSerialNumbersDataEx());

            awaiter.Start();
            return await awaiter;
        }

        #region Работа с драйвером (ReaderForm)
        /// <summary>
        /// Запрос сведений о лицензии для считывателя(таймаут)из базы драйвера
        /// </summary>
        /// <param name="readerType">Тип считывателя</param>
        /// <param name="readerAddress">IP  или серийный номер считывателя</param>
        /// <returns></returns>
        internal async Task<AsyncStatus> TestReaderAsync(string readerType, string readerAddress)
        {
            // Runs on a thread-pool thread, so the message boxes below are shown from that worker
            // thread.
            Task<AsyncStatus> awaiter = new Task<AsyncStatus>(() =>
            {
                //проверка состояния драйвера
                ServiceControllerStatus? status = Status;
                // A null status, meaning the service was not found, is treated the same as a
                // stopped service.
                if ((status == null) || (status != ServiceControllerStatus.Running)) 
                {
                    System.Windows.MessageBoxResult mes = System.Windows.MessageBox.Show("Драйвер RFID остановлен. Запустить?", "Внимание!", System.Windows.MessageBoxButton.YesNo);
                    if (mes == System.Windows.MessageBoxResult.Yes)
                    {
                        using (ServiceController sc = new ServiceController(Name))
                        {
                            sc.Start();
                            CheckServiceStatus(sc, ServiceControllerStatus.Running);
                        }
                    }
                    else
                    {
                        return AsyncStatus.ServerFailed;
                    }
                }

                // Cleared before any check can fail, so after an early return the shared license
                // record is left empty rather than holding an earlier reader's data.
                curReaderLicense.Clear();
                AsyncStatus rt = AsyncStatus.ReaderFailed;
                RFIDCommandResult res = null;
                // Remembers whether a client already existed, so the finally block closes only a
                // client created by this call and leaves a shared one open.
                bool client_isExist = client != null;
                try
                {
                    if (string.IsNullOrWhiteSpace(readerAddress)) throw new Exception("Не указан адрес считывателя.");
                    if (!client_isExist)
                    {
                        rt = AsyncStatus.ServerFailed;
                        client = new Client(MELMERO.CommunicationClient.Interfaces.ProtocolType.HTTP);
                    }
                    status = Status;
                    if ((status == null) || (status != ServiceControllerStatus.Running))
                    {
                        rt = AsyncStatus.ServerFailed;
                    }
                    // From here on, any failure or exception is reported as ReaderFailed;
                    // ServerFailed is returned from the catch only when the Client constructor
                    // itself throws, and a blank address is reported as ReaderFailed.
                    rt = AsyncStatus.ReaderFailed;
                    var comm1 = new MELMERO.CommunicationClient.Interfaces.RFIDCommandInitPhysicalReader();
                    comm1.ComandReceiver = MELMERO.CommunicationClient.Interfaces.RFIDComandReceiver.RFIDSystem;
                    comm1.Name = readerAddress;
                    comm1.Type = readerType;
                    res = client.ExecCommand(null, comm1);
                    // If the reader cannot be initialised, the method returns without sending the
                    // remove command below.
                    if (!res.IsOK) return rt;
                    // TCP readers are recorded as licensed with an empty serial and no license
                    // query; every other type is checked with the server.
                    if (readerType.Equals("TCPReader"))
                    {
                        curReaderLicense.Name = readerAddress;
                        curReaderLicense.IsLicensed = true;
                        curReaderLicense.Serial = string.Empty;
                    }
                    else
                    {
                        var comm2 = new MELMERO.CommunicationClient.Interfaces.RFIDCommandGetPhysicalReaderLicenseStatus();
                        comm2.ComandReceiver = MELMERO.CommunicationClient.Interfaces.RFIDComandReceiver.RFIDPhysicalReader;
                        comm2.ReceiverName = readerAddress;
                        res = client.ExecCommand(null, comm2);
                        // Any result of another type, including a plain failure result, leaves the
                        // reader marked unlicensed.
                        if (res is MELMERO.CommunicationClient.Interfaces.RFIDCommandGetPhysicalReaderLicenseStatusResult)
                        {
                            MELMERO.CommunicationClient.Interfaces.RFIDCommandGetPhysicalReaderLicenseStatusResult cRes = (MELMERO.CommunicationClient.Interfaces.RFIDCommandGetPhysicalReaderLicenseStatusResult)res;
                            curReaderLicense.Name = readerAddress;
                            curReaderLicense.IsLicensed = cRes.IsOK;
                            curReaderLicense.Serial = cRes.SerialNumber;
                        }
                        else
                        {
                            curReaderLicense.Name = readerAddress;
                            curReaderLicense.IsLicensed = false;
                            curReaderLicense.Serial = string.Empty;
                        }
                    }
                    // Pauses half a second before the remove command; the remove result is not
                    // checked and does not affect the returned status.
                    Thread.Sleep(500);
                    var comm3 = new MELMERO.CommunicationClient.Interfaces.RFIDCommandRemovePhysicalReader();
                    comm3.ComandReceiver = MELMERO.CommunicationClient.Interfaces.RFIDComandReceiver.RFIDPhysicalReader;
                    comm3.ReceiverName = readerAddress;
                    res = client.ExecCommand(new object(), comm3);
                }
                catch
                {// сообщения об ошибках на вызывающей стороне
                    // Error messages are shown by the caller, so only the status code reached so
                    // far is returned.
                    return rt;
                }
                finally
                {
                    if (!client_isExist)
                    {
                        if (client != null)
                        {
                            client.Close();
                            client = null;
                        }
                    }
                }
                // Maps the stored flag to the final code: OK for a licensed reader,
                // NoLicenseForReader otherwise.
                return (curReaderLicense.IsLicensed? AsyncStatus.OK : AsyncStatus.NoLicenseForReader);
            });

            awaiter.Start();
            return await awaiter;
        }
       #endregion

        #region Inner function
        /// <summary>
        /// Start (Windows service)
        /// </summary>
        /// <returns></returns>
        private bool fn_SvcStart()
        {
            try
            {
                // Name must already be set by CheckState; any failure, including the timeout from
                // CheckServiceStatus, ends in false.
                using (ServiceController sc = new ServiceController(Name))
                {
                    sc.Start();
                    CheckServiceStatus(sc, ServiceControllerStatus.Running);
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
        /// <summary>
        /// Stop (Windows service)
        /// </summary>
        /// <returns></returns>
        private bool fn_SvcStop()
        {
            try
            {
                using (ServiceController sc = new ServiceController(Name))
                {
                   
                    sc.Stop();
                    CheckServiceStatus(sc, ServiceControllerStatus.Stopped);
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Restart (Windows service)
        /// </summary>
        /// <returns></returns>
        private bool fn_SvcRestart()
        {
            try
            {
                using (ServiceController sc = new ServiceController(Name))
                {
                    // Waits for Stopped before starting, because starting a service that is still
                    // stopping fails.
                    sc.Stop();
                    CheckServiceStatus(sc, ServiceControllerStatus.Stopped);
                    // Returns true once the start request is sent, without waiting for Running;
                    // the timer reports the later state.
                    sc.Start();
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

		/// <summary>
		/// Запрос кодов для выдачи лицензии
		/// </summary>
        bool GetLicDataEx()
        {
            try
            {
                ServiceControllerStatus? status = Status;
                if ((status == null) || (status != ServiceControllerStatus.Running))
                {
                    MessageBoxResult mes = System.Windows.MessageBox.Show("Драйвер RFID остановлен. Запустить?", "Внимание!", MessageBoxButton.YesNo);
                    if (mes == MessageBoxResult.Yes)
                    {
                        using (ServiceController sc = new ServiceController(Name))
                        {
                            sc.Start();
                            CheckServiceStatus(sc, ServiceControllerStatus.Running);
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                // Always replaces the shared client with a fresh one, which stays open in the
                // static field after this method returns.
                if (client != null) {
                    client.Close();
                    client = null;
                }
                client = new Client(MELMERO.CommunicationClient.Interfaces.ProtocolType.HTTP);
                var comm = new MELMERO.CommunicationClient.Interfaces.RFIDCommandGetLicenseData();
                comm.ComandReceiver = MELMERO.CommunicationClient.Interfaces.RFIDComandReceiver.RFIDSystem;
                // The manager itself is passed as the first argument here, whereas TestReaderAsync
                // passes null or a new object.
                RFIDCommandResult rt = client.ExecCommand(this, comm);
                if (rt.IsOK)
                {
                    // A successful result of another type is still reported as true, with nothing
                    // shown to the user.
                    if (rt is MELMERO.CommunicationClient.Interfaces.RFIDCommandGetLicenseDataResult)
                    {
                        var lr = rt as MELMERO.CommunicationClient.Interfaces.RFIDCommandGetLicenseDataResult;
                        if ((lr.SerialNumbers != null) && (lr.SerialNumbers.Count > 0))
                        {//выгружаем только серийные номера
                            //выбрать Да - по серийным номерам создать файл формата *.txt, который сохранить где-нибудь у себя, потом с файлом обратиться к нам. 
                            //выбрать Нет - просто просмотреть серийные номера.
                            System.Windows.MessageBoxResult mes = System.Windows.MessageBox.Show("Сохранить данные для лицензии в файл?", "Внимание!", MessageBoxButton.YesNo);
                            if (mes == System.Windows.MessageBoxResult.Yes)
                            {//создание файла с кодами
                                OpenFileDialog ofd = new OpenFileDialog();
                                ofd.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
                                ofd.Filter = str_txtFileDlg;
                                ofd.FileName = Path.Combine(ofd.InitialDirectory, "SerialNumbersRFID.txt");
                                ofd.RestoreDirectory = true;
                                ofd.CheckFileExists = false;
                                DialogResult dlgResult = DialogResult.None;
                                // Task code runs on an MTA thread-pool thread, but a WinForms file
                                // dialog needs an STA thread, so a dedicated STA thread shows it
                                // and Join blocks until the dialog closes.
                                Thread dlgThread = new Thread(() => dlgResult = ofd.ShowDialog());
                                dlgThread.SetApartmentState(ApartmentState.STA);
                                dlgThread.Start();
                                dlgThread.Join();
                                if (dlgResult == DialogResult.OK)
                                {
                                    string file = ofd.FileName;
                                    // The file is created if it is missing, and the serial numbers
                                    // are appended, so an existing file keeps its earlier
                                    // contents.
                                    if (!File.Exists(file))
                                        File.Create(file).Dispose();
                                    File.AppendAllLines(file, lr.SerialNumbers);
                                }
                            }
                            else
                            {
                                StringBuilder sb = new StringBuilder();
                                foreach (string sn in lr.SerialNumbers)
                                {
                                    sb.AppendLine(sn);
                                }
                                System.Windows.Forms.MessageBox.Show(sb.ToString());
                            }
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("Нет данных для лицензии.", "Универсальный драйвер RFID.");
                        }
                    }
                    return true;
                }
                // Reached only for a non-OK result; the server's status text is included in the
                // message.
                System.Windows.Forms.MessageBox.Show("Ошибка получения данных для лицензии." + System.Environment.NewLine + rt.Status, "Универсальный драйвер RFID.");
                return false;
            }
            catch
            {
                return false;
            }
        }

		/// <summary>
		/// Запрос серийных номеров считывателей
		/// </summary>
        List<string> GetSerialNumbersDataEx()
        {
            try
            {
                ServiceControllerStatus? status = Status;
                // Uses the same start prompt and wait as GetLicDataEx, and a declined start
                // returns null, as does every other failure.
                if ((status == null) || (status != ServiceControllerStatus.Running))
                {
                    MessageBoxResult mes = System.Windows.MessageBox.Show("Драйвер RFID остановлен. Запустить?", "Внимание!", MessageBoxButton.YesNo);
                    if (mes == MessageBoxResult.Yes)
                    {
                        using (ServiceController sc = new ServiceController(Name))
                        {
                            sc.Start();
                            CheckServiceStatus(sc, ServiceControllerStatus.Running);
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                // Like GetLicDataEx, replaces the shared client and leaves the new one open.
                if (client != null)
                {
                    client.Close();
                    client = null;
                }
                client = new Client(MELMERO.CommunicationClient.Interfaces.ProtocolType.HTTP);
                var comm = new MELMERO.CommunicationClient.Interfaces.RFIDCommandGetLicenseData();
                comm.ComandReceiver = MELMERO.CommunicationClient.Interfaces.RFIDComandReceiver.RFIDSystem;
                RFIDCommandResult rt = client.ExecCommand(this, comm);
                if (rt.IsOK)
                {
                    if (rt is MELMERO.CommunicationClient.Interfaces.RFIDCommandGetLicenseDataResult)
                    {
                        var lr = rt as MELMERO.CommunicationClient.Interfaces.RFIDCommandGetLicenseDataResult;
                        // Can be null or empty when the server reports no serial numbers; callers
                        // receive the server's list as is.
                        return lr.SerialNumbers;
                    }
                    return null;
                }
                System.Windows.Forms.MessageBox.Show("Ошибка получения данных для лицензии." + System.Environment.NewLine + rt.Status, "Универсальный драйвер RFID.");
                return null;
            }
            catch
            {
                return null;
            }
        }
        #endregion
        #region Работа с сервисом
        /// <summary>
        /// False while Status is null or in any pending state, so IsStart and IsStop can both be
        /// false at once.
        /// </summary>
        public bool IsStart
        {
            get
            {
                return Status.HasValue && Status.Value == ServiceControllerStatus.Running;
            }
        }
        public bool IsStop
        {
            get
            {
                return Status.HasValue && Status.Value == ServiceControllerStatus.Stopped;
            }
        }

        /// <summary>
        /// Чтение статуса драйвера(сервиса).
        /// Name - имя драйвера(сервиса).
        /// </summary>
        /// <param name="svcName">Имя драйвера(сервиса).</param>
        /// <returns>Статус</returns>
        public static ServiceControllerStatus? GetServiceState(string svcName)
        {
            // A blank name returns null without creating a controller.
            if (string.IsNullOrWhiteSpace(svcName)) return null;
            try
            {
                using (ServiceController svcController = new ServiceController(svcName))
                {
                    return svcController.Status;      // returns the Service status
                }
            }
            catch (ArgumentException)  // Service name not found
            {
                // Only ArgumentException is mapped to null; any other exception from reading the
                // status reaches the caller.
                return null;
            }
        }

        public void Dispose()
        {
            // Stops the periodic checks; the shared static client and the notify icon are not
            // touched here.
            if (timer != null) timer.Dispose();
        }

        private string GetPath()
        {
            string path = String.Empty;

            // Enumerates every Win32_Service instance and compares names with exact,
            // case-sensitive equality, unlike the substring match used in CheckState.
            ManagementClass wmiClass = new ManagementClass("Win32_Service");

            foreach (ManagementObject service in wmiClass.GetInstances())
            {
                if (service.GetPropertyValue("Name").ToString().Equals(Name))
                {
                    // Quotes are trimmed only at the ends before taking the directory. For
                    // example, a PathName of "C:\Svc\srv.exe" in quotes yields C:\Svc.
                    string temp = service.GetPropertyValue("PathName").ToString().Trim('"');
                    temp = Path.GetDirectoryName(temp);
                    return temp;
                }
            }
            return path;
        }
        public void ChangeNotifyIcon()
        {
            ChangeNotifyIcon(Status);
        }

        private void ChangeNotifyIcon(ServiceControllerStatus? status)
        {
            // Running selects the start icon and Stopped the stop icon; null and every pending
            // state fall back to icoFile.
            var iconString = string.Format(resourcePicsUriString, status == ServiceControllerStatus.Running ? icoStartFile : (status == ServiceControllerStatus.Stopped ? icoStopFile : icoFile));
            var uri = new Uri(iconString);
            using (var s = System.Windows.Application.GetResourceStream(uri).Stream)
            {
                notifyIcon.Icon = new Icon(s);
            }

            // The icon is updated even when there is no context menu; only the menu-item update is
            // skipped.
            if (notifyIcon.ContextMenu == null) return;
            var mnuItems = notifyIcon.ContextMenu.MenuItems;

            foreach (Forms.MenuItem mnuItem in mnuItems)
            {
                // Items are matched by their caption text against str_stop and str_start, so those
                // captions must stay identical to the constants; other items are left unchanged.
                switch (mnuItem.Text)
                {
                    case str_stop:
                        mnuItem.Enabled = status == ServiceControllerStatus.Running;
                        break;
                    case str_start:
                        mnuItem.Enabled = status == ServiceControllerStatus.Stopped;
                        break;
                }
            }
        }

        public static string GetPath(string svcName)
        {
            var path = string.Empty;
            if (!string.IsNullOrWhiteSpace(svcName))
            {
                // Builds a WMI object path for the named service, giving direct access to it
                // instead of enumerating every service as GetPath() does.
                string serviceWmi = @"Win32_Service.Name='" + svcName + @"'";
                ManagementPath serviceWmiPath = new ManagementPath(serviceWmi);

                using (ManagementObject service = new ManagementObject(serviceWmiPath))
                {
                    if (service.Properties.Count > 0)
                    {
                        PropertyData prop = service.Properties["PathName"];
                        if (prop != null)
                        {
                            var val = prop.Value;
                            if (val != null)
                            {
                                path = prop.Value.ToString();
                            }
                        }
                    }
                }
            }
            // Every quote character is replaced by a space and the ends are trimmed. For example,
            // a quoted C:\Svc\srv.exe becomes C:\Svc\srv.exe, and an unknown or blank name gives
            // an empty string.
            path = path.Replace('"', ' ').Trim();
            return path;
        }
        public static string GetServiceExeFile(string svcName)
        {
            var strPath = GetPath(svcName);
            // Appends .config to the full executable path. For example, C:\Svc\srv.exe becomes
            // C:\Svc\srv.exe.config, while an empty path is returned unchanged.
            if (!string.IsNullOrEmpty(strPath) && (strPath.Length > 1))
            {
                strPath = string.Format("{0}.config", strPath);
            }
            return strPath;
        }
        #endregion
    }
}

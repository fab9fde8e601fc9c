/*
 * Wraps one installed Windows service and its XML .config file for the admin screens. Init finds
 * the service through the service controller and WMI, derives the config path from the service's
 * executable path, and copies addresses, ports, database, mail and client-owner settings from that
 * file into NetObj, DBObj, MailObj and ClientOwnerObject. Screens change those objects through the
 * Set methods. SaveConfigFile or SaveConfigFileClientOwnerData then write them back: they reload
 * the file, edit setting nodes and save, then rewrite addresses and ports as text in the config
 * and in every file listed in ExtConfigsFiles. ConfigFile, DBObj, ServiceSection and
 * ExtConfigsFiles are static, so all instances and the static helpers share them, and Init must
 * run first because it sets ConfigFile. The class also starts and stops the service, reports its
 * status, lists filter DLLs and sends licence files to the server through a SOAP call.
 */
using System;
using System.IO;
using System.Xml;
using System.Net;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Configuration;
using System.ServiceProcess;
using System.ServiceModel.Configuration;
using System.ServiceModel.Channels;
using System.Xml.XPath;
using System.Windows;
using AdminConsolCS.Windows;
using Bagoperation.ComServerSOAP;
using ClientOwnerObject = AdapterManager.ClientOwnerObject;

namespace AdminConsolCS.Common
{
    public class CommServiceHelper : DependencyObject, IServiceHelper, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Full WCF service names used as keys in system.serviceModel/services. Init reads the IP
        /// and ports from their net.tcp base addresses, and the GetPort helpers use them again in
        /// SaveConfigFile to find the current ports before rewriting them.
        /// </summary>
        private const string PubName = "MELMERO.CommunicationServer.PubSubCode.Publishing";
        private const string SubName = "MELMERO.CommunicationServer.PubSubCode.Subscription";
        private const string CmdName = "MELMERO.CommunicationServer.PubSubCode.CommandProcessor";
        /// <summary>
        /// Name of the applicationSettings child, read by Init from the admin console's own
        /// settings. ClearArrayOfStringValue and AddArrayOfStringValue look up MailTo under it,
        /// while GetValue and SetValue use a fixed section path instead. It is static, so the last
        /// Init wins for all instances.
        /// </summary>
        public static string ServiceSection;
        /// <summary>
        /// Folder of the service executable, set by Init; the licence copy places license.key and
        /// its .bak here.
        /// </summary>
        public string ConfigDirectory = String.Empty;
        /// <summary>
        /// These explicit interface properties keep their own values, separate from the public
        /// ConfigDirectory field and the static ConfigFile, so code going through IServiceHelper
        /// does not see what Init sets.
        /// </summary>
        string IServiceHelper.ConfigDirectory { get; set; }
        string IServiceHelper.ConfigFile { get; set; }
        public bool IsXMLConfig { get { return false; } }
        /// <summary>
        /// Last status read through the State getter; GetServiceState falls back to it when given a
        /// blank name. It is static, so all instances share it.
        /// </summary>
        private static ServiceControllerStatus oldStatus = ServiceControllerStatus.ContinuePending;
        #region private props
        private IPAddress _ipAddress = new IPAddress(new byte[] { 127, 0, 0, 1 });
        private XmlDocument _xmlConfigFile;
        private XPathNavigator _pathNavigator;
        /// <summary>
        /// Full path of the service's .config file, derived from its executable path in Init. It is
        /// static because the static GetValue and GetConnectionString read it; until it is set,
        /// GetValue returns false and GetConnectionString returns null.
        /// </summary>
        internal static string ConfigFile = null;
        public NetObject NetObj = new NetObject();
        /// <summary>
        /// Extra configuration files whose addresses and ports SaveConfigFile rewrites along with
        /// the service's own file; shared by all instances.
        /// </summary>
        public static List<string> ExtConfigsFiles = new List<string>(4);
        /// <summary>
        /// Static, so database settings parsed by Init and changed by the Set methods are shared by
        /// every instance and read back by SaveConfigFile.
        /// </summary>
        public static DBOptions DBObj = new DBOptions();
        private MailObject mailObj = new MailObject();
        private ClientOwnerObject clientOwnerObject = new ClientOwnerObject();
        private ServiceControllerStatus state = ServiceControllerStatus.Paused;
        private bool isInstalled = false;
        private TimeSpan statusTimeout = new TimeSpan(0, 0, 0, 0, 2000);
        /// <summary>
        /// Set just before StartStopService retries a start after killing the service process. If
        /// that retry also fails with InvalidOperationException, the flag is cleared and false is
        /// returned instead of retrying again, which limits the recursion to one retry.
        /// </summary>
        private static bool isStartAgain;
        private EventLogViewer eventLog;
        public EventLogViewer EventLog
        {
            get
            {
                // Created on first use with the current JournalEventsName. If Init returned early,
                // that name is still null when the viewer is created here; a completed Init
                // replaces it with a viewer for the fixed journal name.
                if (eventLog == null)
                {
                    eventLog = new EventLogViewer(null, JournalEventsName);
                }
                return eventLog;
            }
            set { eventLog = value; }
        }
        #endregion
        #region public props
        public string JournalEventsName { get; set; }
        public string Name { get; set; }//имя Communication Automation Server
        public MailObject MailObj
        {
            get { return mailObj; }
            set
            {
                mailObj = value;
                OnPropertyChanged("MailObj");
            }
        }
        public ClientOwnerObject ClientOwnerObject
        {
            get { return clientOwnerObject; }
            set
            {
                clientOwnerObject = value;
                OnPropertyChanged("ClientOwnerObject");
            }
        }
        public ServiceControllerStatus State
        {
            get
            {
                // Reading State also copies it into the static oldStatus, which GetServiceState
                // returns when it has no service name. Start and Stop read State, so they refresh
                // that fallback too.
                oldStatus = state;
                return state;
            }
            set
            {
                state = value;
                OnPropertyChanged("State");
            }
        }
        public bool IsInstalled { get { return isInstalled; } set { isInstalled = value; } }
        public string StringIPAddress { get; set; }
        public string FilterDirectory { get; set; }
        /// <summary>
        /// Becomes true only when Init reaches the end of the installed-service path with a
        /// readable config file; every early return or caught exception leaves it false.
        /// </summary>
        public bool Initialized { get; private set; }
        public List<string> Filters { get; set; }
        public XmlDocument XmlDoc { get { return _xmlConfigFile; } }
        public ServiceType SType { get; set; }
        public string Description { get; set; }
        #endregion
        #region constructor
        public CommServiceHelper()
        {
            Init();
        }
        public CommServiceHelper(string name)
        {
            this.Name = name;
            Init();
        }
        #endregion
        /// <summary>
        /// Reads the service name and section from the admin console's settings and checks that the
        /// service is installed. It then loads the service's .config and fills NetObj, DBObj,
        /// Filters, ClientOwnerObject and MailObj in that order. A missing publishing, subscription
        /// or command address returns early, which skips the later settings as well as Initialized,
        /// Description, JournalEventsName, EventLog and SType. InvalidOperationException, which
        /// ServiceController raises for a service name that is not installed, is swallowed; any
        /// other exception is shown in a message box.
        /// </summary>
        private void Init()
        {
            try
            {
                Initialized = false;
                List<String> paths;
                // Template for one applicationSettings value: {0} is the settings section and {1}
                // the setting name, giving for example setting[@name = 'ServiceName']/value under
                // that section.
                const string xPath = "configuration/applicationSettings/{0}/setting[@name = '{1}']/value";
                string serviceName = string.Format(xPath, "MELMERO.CommunicationServer.Properties.Settings", "ServiceName");
                // XMLDealer.GetValue reads the admin console's own config, and only its first
                // result is used. On failure Name becomes empty, so IsServiceInstalled below
                // returns false and Init takes the not-installed branch.
                if (XMLDealer.GetValue(XMLDealer.adminConsoleFilePath, serviceName, null, null, out paths))
                    Name = paths[0];
                else
                    Name = "";
                serviceName = string.Format(xPath, "MELMERO.CommunicationServer.Properties.Settings", "ServiceSection");
                if (XMLDealer.GetValue(XMLDealer.adminConsoleFilePath, serviceName, null, null, out paths))
                    ServiceSection = paths[0];
                else
                    ServiceSection = "";

                if (IsServiceInstalled(Name))
                {
                    //Полный путь к конфигурации
                    IsInstalled = true;
                    // The WMI PathName may be quoted: quotes become spaces and are trimmed, then
                    // everything from the last backslash on is cut. For example, a quoted
                    // "C:\Svc\Server.exe" gives C:\Svc.
                    ConfigDirectory = GetPath(Name).Replace('"', ' ').Trim();
                    ConfigDirectory = ConfigDirectory.Substring(0, ConfigDirectory.LastIndexOf('\\'));
                    // Same WMI path with its quotes and any arguments dropped and .config
                    // appended, for example C:\Svc\Server.exe.config. Every later GetValue call
                    // opens this static path.
                    ConfigFile = GetServiceExeFile(Name);
                    // Filters starts as an empty list so it is never null on the installed path,
                    // even when no FilterDirectory setting exists.
                    Filters = new List<string>();
                    if (File.Exists(ConfigFile))
                    {
                        // XmlResolver is null so no external entities or DTDs are fetched while
                        // loading. This in-memory copy and its navigator serve only the list
                        // overload of GetValue (MailTo); the string GetValue calls reopen the file
                        // each time.
                        _xmlConfigFile = new XmlDocument { XmlResolver = null };
                        using (FileStream confStream = new FileStream(ConfigFile, FileMode.Open))
                            _xmlConfigFile.Load(confStream);
                        //iterator.
                        _pathNavigator = _xmlConfigFile.CreateNavigator();
                        //Initialize main section
                        #region первичная инициализация
                        string tmpIP;
                        if (GetValue(
                            string.Format("configuration/system.serviceModel/services/service[@name = '{0}']/host/baseAddresses/add",
                            PubName), "baseAddress", "net.tcp://", out tmpIP))
                        {
                            String[] urls = tmpIP.Split(new string[] { "://", ":", "/" }, StringSplitOptions.RemoveEmptyEntries);
                            if (urls.Length >= 3)
                            {
                                StringIPAddress = urls[1];
                                // The host must be four dotted decimal parts. A name such as
                                // localhost, or fewer than four parts, throws, and the general
                                // catch shows the message and leaves Initialized false.
                                String[] str_ip = StringIPAddress.Split('.');
                                byte[] ip = { (byte)Convert.ToInt16(str_ip[0]), (byte)Convert.ToInt16(str_ip[1]), (byte)Convert.ToInt16(str_ip[2])
                                                    , (byte)Convert.ToInt16(str_ip[3])};
                                NetObj.IPAddress = new IPAddress(ip);
                                int tmpInt;
                                // A non-numeric port keeps the previous NetObj.PortPub value.
                                if (int.TryParse(urls[2], out tmpInt)) NetObj.PortPub = tmpInt;
                            }
                        }
                        else return;
                        // Subscription and command addresses are parsed the same way, but only
                        // their ports are kept; the publishing address supplies the only stored
                        // host.
                        if (GetValue(
                            string.Format("configuration/system.serviceModel/services/service[@name = '{0}']/host/baseAddresses/add"
                            , SubName), "baseAddress", "net.tcp://", out tmpIP))
                        {
                            String[] urls = tmpIP.Split(new string[] { "://", ":", "/" }, StringSplitOptions.RemoveEmptyEntries);
                            if (urls.Length >= 3)
                            {
                                int tmpInt;
                                if (int.TryParse(urls[2], out tmpInt)) NetObj.PortSub = tmpInt;
                            }
                        }
                        else return;
                        if (GetValue(
                            string.Format("configuration/system.serviceModel/services/service[@name = '{0}']/host/baseAddresses/add"
                            , CmdName), "baseAddress", "net.tcp://", out tmpIP))
                        {
                            String[] urls = tmpIP.Split(new string[] { "://", ":", "/" }, StringSplitOptions.RemoveEmptyEntries);
                            if (urls.Length >= 3)
                            {
                                int tmpInt;
                                if (int.TryParse(urls[2], out tmpInt)) NetObj.PortCmd = tmpInt;
                            }
                        }
                        else return;
                        string dbStr;
                        // The connection string is stored whole, then split on ; and = into
                        // keyword and value pairs, with keywords trimmed and matched without
                        // regard to case. For Data Source=srv;Initial Catalog=rfid;Integrated
                        // Security=SSPI this sets DBServer to srv, DBName to rfid and IsWinAuth to
                        // true, and clears DBUser and DBPassword. Other keywords are ignored.
                        if (GetValue("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = 'ConnectionString']/value", null, null, out dbStr))
                        {
                            DBObj.DBConnectionString = dbStr;
                            const char checkSplit = ';';
                            const char checkSplit2 = '=';
                            String[] DBStrSP = DBObj.DBConnectionString.Split(checkSplit);
                            if (DBStrSP.Length != 0)
                            {
                                for (int i = 0; i < DBStrSP.Length; i++)
                                {
                                    String str = DBStrSP[i];
                                    String[] parameters = str.Split(checkSplit2);
                                    // Pieces without an =, such as the empty piece after a
                                    // trailing ;, are skipped.
                                    if (parameters.Length > 1)
                                    {
                                        String param = parameters[0].ToLower().Trim();
                                        String val = parameters[1].Trim();
                                        if (!String.IsNullOrWhiteSpace(param))
                                        {
                                            switch (param)
                                            {
                                                case "data source":
                                                    DBObj.DBServer = val;
                                                    OnPropertyChanged("DBServer");
                                                    break;
                                                case "initial catalog":
                                                    DBObj.DBName = val;
                                                    OnPropertyChanged("DBName");
                                                    break;
                                                case "user id":
                                                    DBObj.DBUser = val;
                                                    OnPropertyChanged("DBUser");
                                                    break;
                                                case "password":
                                                    DBObj.DBPassword = val;
                                                    OnPropertyChanged("DBPassword");
                                                    break;
                                                case "integrated security":
                                                    // Windows authentication is on for sspi or true in
                                                    // any case; any other value sets it to false.
                                                    DBObj.IsWinAuth = (val.ToLower().Equals("sspi") || val.ToLower().Equals("true"));
                                                    OnPropertyChanged("IsWinAuth");
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // WriteToDB changes only when the text parses as a Boolean, such as True
                        // or false in any case; otherwise the previous value stays.
                        if (GetValue("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = 'WriteToDB']/value", null, null, out dbStr))
                        {
                            bool tmp;
                            if (bool.TryParse(dbStr, out tmp))
                            {
                                DBObj.WriteToDB = tmp;
                            }
                        }
                        // The filter list comes from the configured folder; a missing folder
                        // yields an empty list.
                        if (GetValue("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = 'FilterDirectory']/value", null, null, out dbStr))
                        {
                            FilterDirectory = dbStr;
                            Filters = GetFiltersNames(FilterDirectory);
                        }
                        if (GetValue("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = 'ClientOwnerID']/value", null, null, out dbStr))
                        {
                            ClientOwnerObject.ClientOwnerID = dbStr;
                        }

                        // Unlike WriteToDB, an unparsable SendMail value forces false instead of
                        // keeping the old value. A missing setting leaves it unchanged.
                        if (GetValue("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = 'SendMail']/value", null, null, out dbStr))
                        {
                            bool tmp;
                            if (bool.TryParse(dbStr, out tmp))
                            {
                                MailObj.SendMail = tmp;
                            }
                            else MailObj.SendMail = false;
                        }
                        if (GetValue("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = 'MailServerName']/value", null, null, out dbStr))
                        {
                            MailObj.MailServerName = dbStr;
                        }
                        if (GetValue("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = 'MailServerPort']/value", null, null, out dbStr))
                        {
                            MailObj.MailServerPort = dbStr;
                        }
                        if (GetValue("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = 'MailUser']/value", null, null, out dbStr))
                        {
                            MailObj.MailUser = dbStr;
                        }
                        if (GetValue("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = 'MailPassword']/value", null, null, out dbStr))
                        {
                            MailObj.MailPassword = dbStr;
                        }
                        if (GetValue("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = 'MailFrom']/value", null, null, out dbStr))
                        {
                            MailObj.MailFrom = dbStr;
                        }
                        List<string> lstStr;
                        // The list overload of GetValue runs against the document loaded above and
                        // returns the text of every string element under MailTo's ArrayOfString.
                        // The entries are appended to whatever MailTo already holds.
                        if (GetValue("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = 'MailTo']/value/ArrayOfString/string"
                            , null, null, out lstStr))
                        {
                            MailObj.MailTo.AddRange(lstStr);
                        }
                        #endregion
                    }
                    else
                    {
                        // With no config file, an alert is shown and Init returns. IsInstalled
                        // stays true, Initialized stays false, and the descriptive properties are
                        // left unset.
                        AlertWindow.Show("В выбранной директории отсутствует файл конфигурации коммуникационного сервера RALTAZA.", "Ошибка");
                        return;
                    }
                    Initialized = true;
                }
                else
                {
                    Initialized = false;
                    IsInstalled = false;
                }
                // Reached on both the initialized and the not-installed paths; these values are
                // fixed and not read from the config.
                Description = "Сервер коммуникаций";
                JournalEventsName = "MELMERO Communication Server";
                EventLog = new EventLogViewer(null, JournalEventsName);
                SType = ServiceType.CommunicationServer;
            }
            catch (InvalidOperationException) { }
            catch (Exception ex)
            { System.Windows.MessageBox.Show(ex.Message, "Ошибка"); }
        }
        /// <summary>
        /// Reads the connection string straight from the file at ConfigFile, so it reflects what is
        /// on disk and not unsaved changes in DBObj. It returns null when ConfigFile is unset or
        /// the setting is missing.
        /// </summary>
        public static string GetConnectionString()
        {
            string dbStr = string.Empty;
            GetValue("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = 'ConnectionString']/value", null, null, out dbStr);
            return dbStr;
        }
        /// <summary>
        /// Lists the files matching *Filter*.dll in the top level of dir and returns their names
        /// without folder and .dll; for C:\F\TagFilter.dll the entry is TagFilter. A missing folder
        /// gives an empty list, never null.
        /// </summary>
        public List<string> GetFiltersNames(string dir)
        {
            List<string> res = new List<string>();
            String[] files = null;
            if (Directory.Exists(dir)) files = Directory.GetFiles(dir, "*Filter*.dll");
            if (files != null)
            {
                for (int i = 0; i < files.Length; i++)
                {
                    string[] tmp = files[i].Split('\\');
                    if (tmp.Length != 0)
                    {
                        res.Add(tmp[tmp.Length - 1].Replace(".dll", ""));
                    }
                }
            }
            return res;
        }
        public void ReloadConfig()
        {
            // Drops this process's cached system.serviceModel section so that the next read
            // through ConfigurationManager goes back to the file.
            ConfigurationManager.RefreshSection("system.serviceModel");
        }
        /// <summary>
        /// Asks the service controller for the current status of Name. A blank Name returns Paused
        /// without contacting any service, so Paused can also mean that no name is set.
        /// </summary>
        public ServiceControllerStatus GetCommunicationServiceStatus()
        {
            ServiceControllerStatus ret = ServiceControllerStatus.Paused;
            if (!String.IsNullOrWhiteSpace(Name))
            {
                using (ServiceController sc = new ServiceController(Name))
                {
                    //https://msdn.microsoft.com/ru-ru/library/system.serviceprocess.servicecontroller.status%28v=vs.110%29.aspx
                    ret = sc.Status;
                }
            }
            return ret;
        }
        /// <summary>
        /// Toggles the named service: a Stopped service is started, and any other status gets Stop.
        /// Each direction waits up to 30 seconds for the target status. On success it returns true
        /// and passes true for a start or false for a stop to
        /// CallBacks.callbackSubscribeEventHandler. A timeout or a blank name returns false.
        /// </summary>
        public bool StartStopService(string svcName)
        {
            bool ret = false;
            if (!String.IsNullOrWhiteSpace(svcName))
            {
                using (ServiceController sc = new ServiceController(svcName))
                {
                    if (sc.Status == ServiceControllerStatus.Stopped)
                    {
                        try
                        {
                            sc.Start();
                            sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                            ret = true;
                            CallBacks.callbackSubscribeEventHandler(true);
                        }
                        catch (System.ServiceProcess.TimeoutException)
                        {
                            ret = false;
                        }
                        catch (InvalidOperationException)
                        {
                            // On the retry, a second InvalidOperationException clears the flag and
                            // returns false without killing the process again.
                            if (isStartAgain)
                            {
                                isStartAgain = false;
                                return false;
                            }
                            //виндовз считает что старт не удался и сервис всё ещё работает (тормоз, ждёт, что остановится);
                            System.Management.ManagementObject mo = new System.Management.ManagementObject("Win32_service.Name='" + sc.ServiceName + "'");
                            Object o = mo.GetPropertyValue("ProcessId");
                            // WMI returns ProcessId as a boxed uint, so it must be unboxed as uint
                            // before converting; casting the object straight to int would throw
                            // InvalidCastException.
                            int ProcessId = (int)(uint)o;
                            System.Diagnostics.Process p = System.Diagnostics.Process.GetProcessById(ProcessId);
                            p.Kill();
                            // The two-second pause gives the killed process time to exit before
                            // the start is repeated.
                            Thread.Sleep(2000);
                            isStartAgain = true;
                            ret = StartStopService(svcName);
                            isStartAgain = false;
                        }
                    }
                    else
                    {
                        // Stop is called outside the try, so an InvalidOperationException it
                        // raises goes to the caller; only a timeout during the wait is caught.
                        sc.Stop();
                        try
                        {
                            sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                            ret = true;
                            CallBacks.callbackSubscribeEventHandler(false);
                        }
                        catch (System.ServiceProcess.TimeoutException)
                        {
                            ret = false;
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Reading Status acts only as a probe: for an unknown service it throws
        /// InvalidOperationException, which this method does not catch. It therefore returns true
        /// or throws, and returns false only for a blank name; Init relies on its own catch for the
        /// not-installed case.
        /// </summary>
        public static bool IsServiceInstalled(string svcName)
        {
            bool ret = false;
            if (!String.IsNullOrWhiteSpace(svcName))
            {
                using (ServiceController sc = new ServiceController(svcName))
                {
                    //ObjectNotFound Exception вылетит в случае, если svcName не установлен (Будет обработано в Init());
                    ServiceControllerStatus status = sc.Status;
                    ret = true;
                }
            }
            return ret;
        }
        /// <summary>
        /// Static status check by name. With a blank name it returns oldStatus, which holds the
        /// value last read through any instance's State property, or ContinuePending before any
        /// read.
        /// </summary>
        public static ServiceControllerStatus GetServiceState(string svcName)
        {
            ServiceControllerStatus ret = oldStatus;
            if (!String.IsNullOrWhiteSpace(svcName))
            {
                using (ServiceController sc = new ServiceController(svcName))
                {
                    //https://msdn.microsoft.com/ru-ru/library/system.serviceprocess.servicecontroller.status%28v=vs.110%29.aspx
                    ret = sc.Status;
                }
            }
            return ret;
        }
        /// <summary>
        /// Возвращает полный путь к запускаемому файлу CommunicationServer.exe
        /// </summary>
        public static string GetPath(string svcName)
        {
            // Reads PathName of the Win32_Service WMI object, which is the command line that
            // launches the service and may be quoted. Returns an empty string for a blank name or
            // when the property or its value is missing.
            string ret = string.Empty;
            if (!String.IsNullOrWhiteSpace(svcName))
            {
                string path = string.Format("Win32_Service.Name='{0}'", svcName);
                System.Management.ManagementPath p = new System.Management.ManagementPath(path);
                using (System.Management.ManagementObject ManagementObj = new System.Management.ManagementObject(p))
                {
                    if (ManagementObj.Properties.Count > 0)
                    {
                        System.Management.PropertyData data = ManagementObj.Properties["PathName"];
                        if (data != null && data.Value != null)
                        {
                            ret = data.Value.ToString();
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Turns the executable path from GetPath into the path of its .config by dropping the
        /// quotes and any arguments after them and appending .config, so a quoted "C:\Svc\Server.exe" becomes
        /// C:\Svc\Server.exe.config. A result of length 0 or 1 is returned unchanged.
        /// </summary>
        public static string GetServiceExeFile(string svcName)
        {
            string ret = GetPath(svcName);
            if (!String.IsNullOrEmpty(ret) && ret.Length > 1)
            {
                if (ret.StartsWith("\""))
                {
                    int end = ret.IndexOf('"', 1);
                    ret = end > 0 ? ret.Substring(1, end - 1) : ret.Substring(1);
                }
                ret = string.Format("{0}.config", ret);
            }
            return ret;
        }
        #region set config props before save changes
        /// <summary>
        /// Контролируемый метод, устанавливает данные для коммуникасионного сервера
        /// </summary>
        public void SetStringIPAddress(string str)
        {
            // The Set methods change only the in-memory objects, and nothing reaches disk until
            // SaveConfigFile. A null argument means keep the current value.
            if (str != null) StringIPAddress = str;
        }
        /// <summary>
        /// Контролируемый метод, устанавливает данные для коммуникасионного сервера
        /// </summary>
        public void SetPortPub(string str)
        {
            // Ports are parsed as int; null or text that does not parse leaves the port as it was.
            if (str != null)
            {
                int s;
                if (int.TryParse(str, out s))
                {
                    NetObj.PortPub = s;
                }
            }
        }
        /// <summary>
        /// Контролируемый метод, устанавливает данные для коммуникасионного сервера
        /// </summary>
        public void SetPortSub(string str)
        {
            if (str != null)
            {
                int s;
                if (int.TryParse(str, out s)) NetObj.PortSub = s;
            }
        }
        public void SetPortCmd(string str)
        {
            if (str != null)
            {
                int s;
                if (int.TryParse(str, out s)) NetObj.PortCmd = s;
            }
        }
        public void SetDBConnectionString(string str)
        {
            // Replaces only the raw connection string; DBServer, DBName, DBUser and DBPassword
            // keep their old values.
            if (str != null) DBObj.DBConnectionString = str;
        }
        public void SetDBConnectionString(string server, string db, string user, string pass, bool isWinAuth)
        {
            // Builds the string from parts. With isWinAuth true, server srv and db rfid it gives
            // Data Source=srv;Integrated Security=sspi;Initial Catalog=rfid;Persist Security
            // Info=True, and user and pass are ignored. Otherwise User ID and Password are added
            // after Persist Security Info. Like the other overload, it leaves DBObj's separate
            // fields unchanged.
            string connectionString;
            if (isWinAuth)
            {
                connectionString = string.Format("Data Source={0};Integrated Security=sspi;Initial Catalog={1};Persist Security Info=True",
                    server, db);
            }
            else
            {
                connectionString = string.Format("Data Source={0};Initial Catalog={1};Persist Security Info=True; User ID={2};Password={3}",
                    server, db, user, pass);
            }
            DBObj.DBConnectionString = connectionString;
        }
        public void SetWriteToDB(bool? str)
        {
            // A null value keeps the current flag.
            if (str != null) DBObj.WriteToDB = str.Value;
        }
        /// <summary>
        /// Контролируемый метод, устанавливает данные для почтового сервера
        /// </summary>
        public void SetMailUser(string str)
        {
            if (str != null) MailObj.MailUser = str;
        }
        /// <summary>
        /// Контролируемый метод, устанавливает данные для почтового сервера
        /// </summary>
        public void SetMailFrom(string str)
        {
            if (str != null) MailObj.MailFrom = str;
        }
        /// <summary>
        /// Контролируемый метод, устанавливает данные для почтового сервера
        /// </summary>
        public void SetMailServerName(string str)
        {
            if (str != null) MailObj.MailServerName = str;
        }
        /// <summary>
        /// Контролируемый метод, устанавливает данные для почтового сервера
        /// </summary>
        public void SetSendMail(bool? str)
        {
            if (str != null) MailObj.SendMail = str.Value;
        }
        /// <summary>
        /// Контролируемый метод, устанавливает данные для почтового сервера
        /// </summary>
        public void SetMailPassword(string str)
        {
            if (str != null)
            {
                MailObj.MailPassword = str;
            }
        }
        #endregion
        #region Set changed section data
        public void SaveConfigFileClientOwnerData()
        {
            // Reloads the config from disk, replacing the document Init kept (though
            // _pathNavigator still walks the old one), then sets only ClientOwnerID and saves. The
            // save comes after the using block because the FileStream opened with FileMode.Open
            // shares the file only for reading while it is open.
            _xmlConfigFile = new XmlDocument { XmlResolver = null };
            using (FileStream confStream = new FileStream(CommServiceHelper.ConfigFile, FileMode.Open))
            {
                _xmlConfigFile.Load(confStream);
                SetValue("ClientOwnerID", null, null, ClientOwnerObject.ClientOwnerID);
            }
            _xmlConfigFile.Save(ConfigFile);
        }
        public void SaveConfigFile()
        {
            // Saves in three stages that must keep this order. First, setting values are written
            // through the DOM and saved. Next, addresses and ports are rewritten as text in the
            // saved file and in each ExtConfigsFiles entry. Last, MailTo is cleared and rebuilt
            // with separate load and save cycles. Each stage after the first reloads the file from
            // disk, so it sees the output of the one before.
            _xmlConfigFile = new XmlDocument { XmlResolver = null };
            using (FileStream confStream = new FileStream(CommServiceHelper.ConfigFile, FileMode.Open))
            {
                _xmlConfigFile.Load(confStream);
                SetValue("ConnectionString", null, null, DBObj.DBConnectionString);
                SetValue("WriteToDB", null, null, DBObj.WriteToDB.ToString());
                SetValue("MailServerName", null, null, MailObj.MailServerName);
                SetValue("MailServerPort", null, null, MailObj.MailServerPort.ToString());
                SetValue("SendMail", null, null, MailObj.SendMail.ToString());
                SetValue("MailPassword", null, null, MailObj.MailPassword);
                SetValue("MailUser", null, null, MailObj.MailUser);
                SetValue("MailFrom", null, null, MailObj.MailFrom);
            }
            _xmlConfigFile.Save(ConfigFile);
            //переписываю ip-адреса на контролируемые
            XMLDealer.ReplacePattern("(\\/\\/){1}(\\d{1,3}\\.{1})(\\d{1,3}\\.{1})(\\d{1,3}\\.{1})(\\d{1,3})",
                "//" + StringIPAddress, ConfigFile);

            // Old port numbers come from GetPort with no file, which opens this program's own
            // application configuration rather than ConfigFile. Each old port found, such as :8001, is
            // then given to ReplacePattern with the new port, such as :9001. GetPortPub also sets
            // NetObj.IPAddress from the publishing host in that configuration.
            int? oldPort = GetPortPub();
            if (oldPort != null) XMLDealer.ReplacePattern("(:" + oldPort + "){1}", ":" + NetObj.PortPub, ConfigFile);
            oldPort = GetPortSub();
            if (oldPort != null) XMLDealer.ReplacePattern("(:" + oldPort + "){1}", ":" + NetObj.PortSub, ConfigFile);
            oldPort = GetPortCmd();
            if (oldPort != null) XMLDealer.ReplacePattern("(:" + oldPort + "){1}", ":" + NetObj.PortCmd, ConfigFile);
            // Each extra file gets the same IP rewrite. Its old ports are then looked up in that
            // file, first under the server service names and again under the client interface
            // names. Each port found is rewritten to the matching NetObj port, and a name that is
            // absent gives null, so that rewrite is skipped. All six lookups pass isUpdateNetObj
            // true, so NetObj.IPAddress ends up as the host of the last net.tcp address found.
            string[] files = ExtConfigsFiles.ToArray();
            for (int i = 0; i < files.Length; i++)
            {
                string dealerFile = files[i];
                XMLDealer.ReplacePattern("(\\/\\/){1}(\\d{1,3}\\.{1})(\\d{1,3}\\.{1})(\\d{1,3}\\.{1})(\\d{1,3})",
                    "//" + StringIPAddress, dealerFile);
                int? tmpPort = GetPortPub(dealerFile, PubName);
                if (tmpPort != null) XMLDealer.ReplacePattern("(:" + tmpPort + "){1}", ":" + NetObj.PortPub, dealerFile);
                tmpPort = GetPortSub(dealerFile, SubName);
                if (tmpPort != null) XMLDealer.ReplacePattern("(:" + tmpPort + "){1}", ":" + NetObj.PortSub, dealerFile);
                tmpPort = GetPortCmd(dealerFile, CmdName);
                if (tmpPort != null) XMLDealer.ReplacePattern("(:" + tmpPort + "){1}", ":" + NetObj.PortCmd, dealerFile);
                //клиентский файл конфигурации
                tmpPort = GetPortPub(dealerFile, "MELMERO.CommunicationClient.Interfaces.IEvent");
                if (tmpPort != null) XMLDealer.ReplacePattern("(:" + tmpPort + "){1}", ":" + NetObj.PortPub, dealerFile);
                tmpPort = GetPortSub(dealerFile, "MELMERO.CommunicationClient.Interfaces.ISubscription");
                if (tmpPort != null) XMLDealer.ReplacePattern("(:" + tmpPort + "){1}", ":" + NetObj.PortSub, dealerFile);
                tmpPort = GetPortCmd(dealerFile, "MELMERO.CommunicationClient.Interfaces.IERFIDCommand");
                if (tmpPort != null) XMLDealer.ReplacePattern("(:" + tmpPort + "){1}", ":" + NetObj.PortCmd, dealerFile);
            }
            // MailTo is rebuilt from MailObj.MailTo after the text rewrites: all string entries
            // are removed, then each address is appended with its own load and save, so three
            // addresses mean four saves. An empty MailTo leaves the list empty in the file.
            ClearArrayOfStringValue("MailTo");
            if (MailObj.MailTo != null && MailObj.MailTo.Count > 0)
            {
                for (int i = 0; i < MailObj.MailTo.Count; i++)
                {
                    AddArrayOfStringValue("MailTo", MailObj.MailTo[i]);
                }
            }
        }
        /// <summary>
        /// Keeps the current license.key as license.key.bak, overwriting any older backup, then
        /// copies the chosen file over license.key in ConfigDirectory. If the chosen file does not
        /// exist, the backup is still made and license.key is left as it was.
        /// </summary>
        private void CopyLicnseFile(string str)
        {
            if (File.Exists(Path.Combine(ConfigDirectory, "license.key"))) File.Copy(Path.Combine(ConfigDirectory, "license.key"), Path.Combine(ConfigDirectory, "license.key.bak"), true);
            if (File.Exists(str)) File.Copy(str, Path.Combine(ConfigDirectory, "license.key"), true);
        }
        /// <summary>
        /// Sends a load-licence command for file str to the server through the UserService SOAP
        /// proxy, making up to three attempts with no pause between them. A result that is not OK
        /// is raised as an Exception carrying its status, so it counts as a failure like a
        /// transport error. Access and I/O errors keep their message only on the last attempt,
        /// while other errors keep every message. After three failures the last kept message is
        /// shown and false is returned.
        /// </summary>
        internal bool SetLicense(string str)
        {
            const int MaxRetriesCount = 3;

            string lastMsg = string.Empty;
            for (int i = 0; i < MaxRetriesCount; i++)
            {
                try
                {
                    RFIDCommandLoadLicenseFile rc = new RFIDCommandLoadLicenseFile { ComandReceiver = "SERVER", FileName = str };
                    using (UserService usSoap = new UserService())
                    {
                        RFIDCommandResult res = usSoap.ExecCommand(rc);
                        if (!res.IsOK) throw new Exception(res.Status);
                    }
                    return true;
                }
                catch (UnauthorizedAccessException ex)
                {
                    if (i == MaxRetriesCount - 1) lastMsg = ex.Message;
                    continue;
                }
                catch (IOException ex)
                {
                    if (i == MaxRetriesCount - 1) lastMsg = ex.Message;
                    continue;
                }
                catch (Exception ex)
                {
                    lastMsg = ex.Message;
                    continue;
                }
            }
            AlertWindow.Show(string.Format("Не удалось переписать файл лицензии.{0}{1}", Environment.NewLine, lastMsg), "Внимание");
            return false;
        }
        #endregion
        #region private methods
        private static bool GetValue(string path, string attribute, string filter, out string value)
        {
            value = null;
            if (path == null) return false;
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            if (!String.IsNullOrWhiteSpace(ConfigFile))
            {
                using (FileStream confStream = new FileStream(ConfigFile, FileMode.Open))
                    doc.Load(confStream);

                XPathNavigator nav = doc.CreateNavigator();
                // Evaluate is cast to a node iterator, so path must select nodes; an XPath that
                // yields a string, number or Boolean throws InvalidCastException.
                XPathNodeIterator iter = (XPathNodeIterator)nav.Evaluate(path);
                if (iter != null) while (iter.MoveNext())
                    {
                        if (iter.Current != null)
                        {
                            if (attribute != null)
                            {
                                string tmp = iter.Current.GetAttribute(attribute, "");
                                if (filter != null)
                                {
                                    if (tmp.Contains(filter))
                                    {
                                        value = tmp;
                                        return true;
                                    }
                                }
                                else
                                {
                                    value = tmp;
                                    return true;
                                }
                            }
                            else
                            {
                                value = iter.Current.Value;
                                return true;
                            }
                        }
                    }
            }
            return false;
        }
        /// <summary>
        /// Same lookup as the private overload but on the given file, which is opened directly, so
        /// a missing file throws FileNotFoundException.
        /// </summary>
        public static bool GetValue(string path, string attribute, string filter, string configFile, out string value)
        {
            value = null;
            if (path == null) return false;
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            using (FileStream confStream = new FileStream(configFile, FileMode.Open))
                doc.Load(confStream);
            XPathNavigator nav = doc.CreateNavigator();
            XPathNodeIterator iter = (XPathNodeIterator)nav.Evaluate(path);
            if (iter != null) while (iter.MoveNext())
                {
                    if (iter.Current != null)
                    {
                        if (attribute != null)
                        {
                            string tmp = iter.Current.GetAttribute(attribute, "");
                            if (filter != null)
                            {
                                if (tmp.Contains(filter))
                                {
                                    value = tmp;
                                    return true;
                                }
                            }
                            else
                            {
                                value = tmp;
                                return true;
                            }
                        }
                        else
                        {
                            value = iter.Current.Value;
                            return true;
                        }
                    }
                }
            return false;
        }
        /// <summary>
        /// Collects every match rather than the first, from the document Init loaded into
        /// _pathNavigator, so it sees the file as it was at Init time. Unlike the string overloads,
        /// filter also applies to node text. It returns true only for a non-empty list; when the
        /// path is valid but nothing matches, value is an empty list, not null.
        /// </summary>
        private bool GetValue(string path, string attribute, string filter, out List<string> value)
        {
            value = null;
            if (string.IsNullOrWhiteSpace(path)) return false;
            value = new List<string>();
            XPathNodeIterator iter = (XPathNodeIterator)_pathNavigator.Evaluate(path);
            if (iter == null) return false;
            while (iter.MoveNext())
            {
                if (iter.Current == null) continue;
                if (string.IsNullOrWhiteSpace(attribute))
                {
                    if (string.IsNullOrWhiteSpace(filter) || iter.Current.Value.Contains(filter))
                        value.Add(iter.Current.Value);
                }
                else
                {
                    string tmp = iter.Current.GetAttribute(attribute, string.Empty);
                    if (string.IsNullOrWhiteSpace(filter) || tmp.Contains(filter)) value.Add(tmp);
                }
            }
            return value.Count > 0;
        }
        /// <summary>
        /// Edits the in-memory _xmlConfigFile, which the caller loads first and saves afterward.
        /// path is only the setting name, wrapped into the fixed section XPath. For example,
        /// SetValue("WriteToDB", null, null, "True") sets the text of every matching value element
        /// to True. A setting name that is absent changes nothing.
        /// </summary>
        private void SetValue(string path, string attribute, string filter, string value)
        {
            path = string.Format("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = '{0}']/value", path);
            XmlNodeList nodeList = _xmlConfigFile.SelectNodes(path);
            if (nodeList != null) for (int i = 0; i < nodeList.Count; i++)
                {
                    XmlNode node = nodeList[i];
                    if (attribute != null)
                    {
                        if (node.Attributes == null) continue;
                        if (filter != null)
                        {
                            if (node.Attributes[attribute].Value.Contains(filter)) node.Attributes[attribute].Value = value;
                        }
                        else node.Attributes[attribute].Value = value;
                    }
                    else
                    {
                        if (filter != null)
                        {
                            if (node.Value.Contains(filter)) node.Value = value;
                        }
                        else node.InnerText = value;
                    }
                }
        }
        private int? GetPort(string cfgFile, string name, bool isUpdateNetObj)
        {
            // Get the application configuration file.
            Configuration config = string.IsNullOrWhiteSpace(cfgFile) ? ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None) : ConfigurationManager.OpenExeConfiguration(cfgFile);
            ServiceModelSectionGroup group = ServiceModelSectionGroup.GetSectionGroup(config);
            ServiceElementCollection services = group.Services.Services;
            if (services == null || services.Count == 0) return null;
            if (!String.IsNullOrWhiteSpace(name) && !services.ContainsKey(name)) return null;
            ServiceElement myServiceElement = String.IsNullOrWhiteSpace(name) ? services[0] : services[name];
            BaseAddressElementCollection baseAddresses = myServiceElement.Host.BaseAddresses;
            foreach (BaseAddressElement baseAddressElement in baseAddresses)
            {
                if (!baseAddressElement.BaseAddress.StartsWith("net.tcp")) continue;
                Uri uri;
                if (!Uri.TryCreate(baseAddressElement.BaseAddress, UriKind.Absolute, out uri))
                    return null;
                if (isUpdateNetObj) NetObj.IPAddress = IPAddress.Parse(uri.Host);
                return uri.Port;
            }
            return null;
        }
        /// <summary>
        /// Port lookups in this program's own configuration; of the three, only the publishing
        /// lookup updates NetObj.IPAddress.
        /// </summary>
        private int? GetPortPub()
        {
            return GetPort(null, PubName, true);
        }
        private int? GetPortSub()
        {
            return GetPort(null, SubName, false);
        }
        private int? GetPortCmd()
        {
            return GetPort(null, CmdName, false);
        }
        /// <summary>
        /// Lookups in an extra config file; all three update NetObj.IPAddress from the address they
        /// find.
        /// </summary>
        private int? GetPortPub(string configFile, string PubName_)
        {
            return GetPort(configFile, PubName_, true);
        }
        private int? GetPortSub(string configFile, string SubName_)
        {
            return GetPort(configFile, SubName_, true);
        }
        private int? GetPortCmd(string configFile, string CmdName_)
        {
            return GetPort(configFile, CmdName_, true);
        }
        /// <summary>
        /// Loads ConfigFile and walks configuration/applicationSettings/ServiceSection to the
        /// setting whose name attribute equals nodeName, compared case-sensitively. It removes
        /// every string element under that setting's value/ArrayOfString and saves. A missing level
        /// returns without saving. The empty ArrayOfString element stays, and AddArrayOfStringValue
        /// needs it, since it adds nothing without one.
        /// </summary>
        private void ClearArrayOfStringValue(string nodeName)
        {
            XmlDocument docScript = new XmlDocument { XmlResolver = null };
            docScript.Load(ConfigFile);
            XmlNode configNode = docScript.SelectSingleNode("configuration");
            if (configNode == null) return;
            XmlNode appNode = configNode.SelectSingleNode("applicationSettings");
            if (appNode == null) return;
            XmlNode scriptNode = appNode.SelectSingleNode(ServiceSection);
            if (scriptNode == null) return;
            XmlNodeList nodes = scriptNode.ChildNodes;
            if (nodes == null || nodes.Count == 0) return;
            for (int i = 0; i < nodes.Count; i++)
            {
                XmlElement xe = nodes[i] as XmlElement;
                if (xe == null || xe.Attributes["name"] == null || !xe.Attributes["name"].Value.Equals(nodeName)) continue;
                XmlNode val = xe.SelectSingleNode("value");
                if (val == null) continue;
                XmlNode tmp = val.SelectSingleNode("ArrayOfString");
                if (tmp == null) continue;
                XmlNodeList tmpNodes = tmp.SelectNodes("string");
                if (tmpNodes == null || tmpNodes.Count == 0) continue;
                for (int j = 0; j < tmpNodes.Count; j++)
                {
                    XmlElement el = tmpNodes[j] as XmlElement;
                    if (el == null) continue;
                    XmlElement removeChild = el;
                    tmp.RemoveChild(removeChild);
                }
            }
            docScript.Save(ConfigFile);
        }
        /// <summary>
        /// Appends one string entry to the ArrayOfString of the setting named nodeName under
        /// ServiceSection by extending its InnerXml. If ArrayOfString is missing, nothing is added.
        /// The file is saved once for each setting with that name, whether or not an entry was
        /// added.
        /// </summary>
        private void AddArrayOfStringValue(string nodeName, string itemValue)
        {
            XmlDocument docScript = new XmlDocument { XmlResolver = null };
            docScript.Load(ConfigFile);
            XmlNode configNode = docScript.SelectSingleNode("configuration");
            if (configNode == null) return;
            XmlNode appNode = configNode.SelectSingleNode("applicationSettings");
            if (appNode == null) return;
            XmlNode scriptNode = appNode.SelectSingleNode(ServiceSection);
            if (scriptNode == null || scriptNode.ChildNodes == null || scriptNode.ChildNodes.Count == 0) return;
            XmlNodeList nodesList = scriptNode.ChildNodes;
            for (int i = 0; i < nodesList.Count; i++)
            {
                XmlElement xe = nodesList[i] as XmlElement;
                if (xe == null) continue;
                if (xe.Attributes["name"] == null || !xe.Attributes["name"].Value.Equals(nodeName)) continue;
                XmlNode val = xe.SelectSingleNode("value");
                XmlNode xnVal = xe.SelectSingleNode("value");
                if (xnVal != null)
                {
                    XmlElement xnFilt = (XmlElement)xnVal.SelectSingleNode("ArrayOfString");
                    if (xnFilt != null)
                    {
                        xnFilt.InnerXml = xnFilt.InnerXml + "<string>" + System.Security.SecurityElement.Escape(itemValue) + "</string>";
                        if (val != null) val.AppendChild(xnFilt);
                    }
                }
                docScript.Save(ConfigFile);
            }
        }
        private void OnPropertyChanged(string info)
        {
            // Does nothing when no handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion
        #region IServiceHelper Members
        /// <summary>
        /// Start and Stop act only on an installed service, and only when the stored State differs
        /// from the target. State is not refreshed from the service here, so it reflects whatever
        /// was last assigned. Both pass the service name to ServiceHelper.StartStopService.
        /// </summary>
        public void Start()
        {
            if (IsInstalled)
                if (State != ServiceControllerStatus.Running) ServiceHelper.StartStopService(Name);
        }
        public void Stop()
        {
            if (IsInstalled)
                if (State != ServiceControllerStatus.Stopped) ServiceHelper.StartStopService(Name);
        }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Disposes the event log viewer only if one was created; isManaged does not change what is
        /// released.
        /// </summary>
        protected virtual void Dispose(bool isManaged)
        {
            if (eventLog != null) eventLog.Dispose();
        }

        #endregion
    }
}

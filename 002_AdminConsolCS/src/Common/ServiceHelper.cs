/*
 * Wraps one Windows service for the console: it resolves the service name, checks whether the
 * service exists, finds its install folder and configuration files, and starts or stops it. Each
 * constructor sets SType, the journal name and Description from attributes on the ServiceType
 * value. It then gets the service name from MainWindow.options, from an explicit argument, or from
 * the console's XML settings. Initialized is set only when a name is found, and IsInstalled,
 * ConfigDirectory, ConfigFile and ExeConfig only when the service controller can read the
 * service's status. StartStopService serializes every start or stop behind one shared static lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Management;
using System.ServiceProcess;
using System.Windows;
using System.Windows.Controls;
using AdminConsolCS.Windows;

namespace AdminConsolCS.Common
{
  class ServiceHelper : INotifyPropertyChanged, IServiceHelper, IDisposable
  {
        private EventLogViewer eventLog;
    
      public string JournalEventsName { get; set; }
      /// <summary>
      /// Created from JournalEventsName on first read if nothing was assigned. Most constructor
      /// paths assign it up front, and Dispose releases whatever instance is held.
      /// </summary>
      public EventLogViewer EventLog
      {
        get
        {
            if (eventLog == null)
            {
                eventLog = new EventLogViewer(null, JournalEventsName);
            }
            return eventLog;
        }
        set
        {
            eventLog = value;
        }
      }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Имя файла конфигурации службы
    /// </summary>
    public string ExeConfig { get; set; }

    public string Name { get; set; }

    /// <summary>
    /// Служба установлена в ОС
    /// </summary>
    public bool IsInstalled { get; set; }

    /// <summary>
    /// Информация о службе инициализирована
    /// </summary>
    public bool Initialized { get; set; }

    /// <summary>
    /// Папка установки
    /// </summary>
    public string ConfigDirectory { get; set; }

    /// <summary>
    /// Файл конфигурации
    /// </summary>
    public string ConfigFile { get; set; }

    public ServiceType SType { get; set; }

    /// <summary>
    /// True for the two service kinds whose settings live in Config.xml, the same cases for which
    /// GetServiceConfigFile returns a path.
    /// </summary>
    public bool IsXMLConfig
    {
        get
        {
            switch (SType)
            {
                case ServiceType.COMERFIDSync:
                case ServiceType.WCFClientRFID:
                    return true;
                case ServiceType.CommunicationServer:
                case ServiceType.NoService:
                default:
                    return false;
            }
        }
    }


    /// <summary>
    /// Описание для вывода пользователю
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Соответствующий элемент TabItem
    /// </summary>
    public TabItem TabItem { get; set; }

    /// <summary>
    /// Holds the status last assigned through the setter and starts as Paused. Start and Stop
    /// query the service instead of using this cached value. Reading it also copies the
    /// value into the static oldStatus, which all instances share.
    /// </summary>
    public System.ServiceProcess.ServiceControllerStatus State
    {
      get
      {
        oldStatus = state;
        return state;
      }
      set
      {
        state = value;
        OnPropertyChanged("State");
      }
    }
      ServiceControllerStatus state = ServiceControllerStatus.Paused;

      public ServiceHelper(ServiceType serviceType)
      {
          Init(serviceType);
      }

      public ServiceHelper(ServiceType serviceType, string name)
      {
          Init(serviceType, name);
      }

      /// <summary>
      /// Looks up the service name under the enum's section name in MainWindow.options and takes
      /// the first entry. A missing section, an empty list or a blank name returns early with
      /// Initialized and IsInstalled both false.
      /// </summary>
      private void Init(ServiceType serviceType)
      {
          SType = serviceType;
          JournalEventsName = Helpers.GetAttribute<JournalNameAttribute>(SType).Value;
          Description = Helpers.GetAttribute<System.ComponentModel.DescriptionAttribute>(SType).Description;
          EventLog = new EventLogViewer(null, JournalEventsName);
          try
          {
              Initialized = false;
              IsInstalled = false;
              var section = Helpers.GetAttribute<SectionNameAttribute>(SType).Value;
              if (!MainWindow.options.ContainsKey(section)) return;
              var serviceName = MainWindow.options[section];
              if (serviceName == null || serviceName.Count==0) return;
              Name = serviceName[0];
              if (string.IsNullOrWhiteSpace(Name)) return;
              // Initialized only means a name is known; the service may still be absent from this
              // machine.
              Initialized = true;
              if (IsServiceInstalled(Name))
              {
                  IsInstalled = true;
                  // The WMI PathName is the service command line. Quotes become spaces and are
                  // trimmed, then everything from the last backslash on is cut, so a quoted
                  // "C:\Svc\app.exe" becomes C:\Svc\app.exe and then the folder C:\Svc.
                  ConfigDirectory = GetPath(Name).Replace('"', ' ').Trim();
                  ConfigDirectory = ConfigDirectory.Substring(0, ConfigDirectory.LastIndexOf('\\'));
                  ConfigFile = GetServiceConfigFile(ConfigDirectory, SType);
                  // Named after the journal name, so folder C:\Svc with journal name X gives
                  // C:\Svc\X.exe.config.
                  ExeConfig = Path.Combine(ConfigDirectory, JournalEventsName + ".exe.config");
              }
          }
          catch (InvalidOperationException)
          {
          }
          catch (Exception ex)
          {
              // An InvalidOperationException is silently ignored. Any other failure during
              // discovery is shown in a message box, and the flags stay as they were when it
              // happened.
              MessageBox.Show(ex.Message, "Ошибка");
          }
      }

      /// <summary>
      /// Same discovery as the other overload, but the caller supplies the service name instead of
      /// MainWindow.options, and a blank name leaves the helper uninitialized.
      /// </summary>
      private void Init(ServiceType serviceType, string name)
      {
          SType = serviceType;
          JournalEventsName = Helpers.GetAttribute<JournalNameAttribute>(SType).Value;
          Description = Helpers.GetAttribute<System.ComponentModel.DescriptionAttribute>(SType).Description;
          Name = name;
          EventLog = new EventLogViewer(null, JournalEventsName);
          try
          {
              Initialized = false;
              IsInstalled = false;
              if (string.IsNullOrWhiteSpace(Name)) return;
              Initialized = true;
              if (IsServiceInstalled(Name))
              {
                  IsInstalled = true;
                  ConfigDirectory = GetPath(Name).Replace('"', ' ').Trim();
                  ConfigDirectory = ConfigDirectory.Substring(0, ConfigDirectory.LastIndexOf('\\'));
                  ConfigFile = GetServiceConfigFile(ConfigDirectory, SType);
                  ExeConfig = Path.Combine(ConfigDirectory, JournalEventsName + ".exe.config");
              }
          }
          catch (InvalidOperationException)
          {
          }
          catch (Exception ex)
          {
              MessageBox.Show(ex.Message, "Ошибка");
          }
      }

      public ServiceHelper(string serviceSection, string serviceType)
      {
          Init(serviceSection, serviceType);
      }

      /// <summary>
      /// Parses an INI-style file into a map from section name to key to value, for WCFClientRFID
      /// only. For any other type, or when the file does not exist, it returns null rather than an
      /// empty dictionary.
      /// </summary>
      public Dictionary<string, Dictionary<string, string>> FillConfigs(string path, ServiceType type)
      {
          Dictionary<string, Dictionary<string, string>> section = null;
          switch (type)
          {
              case ServiceType.WCFClientRFID:

                  if (File.Exists(path))
                  {
                      section = new Dictionary<string, Dictionary<string, string>>();
                      using (var streamReader = new StreamReader(path, System.Text.Encoding.UTF8))
                      {
                          string sectionName = string.Empty;
                          Dictionary<string, string> settings = new Dictionary<string, string>();
                          while (!streamReader.EndOfStream)
                          {
                              var line = streamReader.ReadLine();
                              if (!string.IsNullOrWhiteSpace(line))
                              {
                                  // A header is a line holding only a bracketed run of word
                                  // characters. The name is taken by dropping the trimmed line's
                                  // first and last characters, so "[General]" gives General, and the
                                  // brackets must be the first and last characters of the trimmed line.
                                  if (System.Text.RegularExpressions.Regex.IsMatch(line, @"^\s*[[](\w)+[]]\s*$", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace))
                                  {
                                      // A section is stored only when the next header arrives or
                                      // the file ends. Pairs read before the first header are not
                                      // stored on their own; they stay in the dictionary that
                                      // becomes the first section's.
                                      if (!String.IsNullOrWhiteSpace(sectionName))
                                      {
                                          section.Add(sectionName, settings);
                                          settings = new Dictionary<string, string>();
                                      }
                                      sectionName = line.Trim().Substring(1, line.Trim().Length - 2);
                                  }
                                  else
                                  {
                                      try
                                      {
                                          // Splits at the first '=' only, so "a=b=c" stores key a
                                          // with value b=c. Lines without '=' are skipped, and
                                          // keys and values are not trimmed.
                                          var strings = line.Split(new[] { '=' }, 2);
                                          if (strings.Length == 2)
                                          {
                                              settings.Add(strings[0], strings[1]);
                                          }
                                      }
                                      catch (Exception ex)
                                      {
                                          // A repeated key makes Add throw; the error is logged
                                          // and that line is skipped, so the first value is kept.
                                          MainWindow.ErrorMessageLog(ex, System.Reflection.MethodInfo.GetCurrentMethod());
                                      }
                                  }
                              }
                          }
                          // Stores the last section, which has no following header to trigger it.
                          if (!String.IsNullOrWhiteSpace(sectionName))
                          {
                              section.Add(sectionName, settings);
                          }
                      }
                  }

                  break;
              default: break;
          }
          return section;
      }

      private void Init(string serviceSection)
      {
          Init(serviceSection, serviceSection);
      }

      /// <summary>
      /// The type key picks SType and the journal name. The section key can override Description
      /// with a fixed label for the numbered application-server entries. The service name is then
      /// read from the console's own settings file, using the section key as the setting name.
      /// </summary>
      private void Init(string serviceSection, string serviceType)
      {
          try
          {
              switch (serviceType)
              {
                  case "WCFClientServiceName":
                      // For this key no attribute description is read, so Description comes only
                      // from the section switch below.
                      SType=ServiceType.WCFClientRFID;
                      JournalEventsName = Helpers.GetAttribute<JournalNameAttribute>(SType).Value;
                      break;
                  case "ServiceName":
                      SType=ServiceType.CommunicationServer;
                      JournalEventsName = Helpers.GetAttribute<JournalNameAttribute>(SType).Value;
                      Description = Helpers.GetAttribute<System.ComponentModel.DescriptionAttribute>(SType).Description;
                      break;
                  case "COMERFIDSyncName":
                      SType = ServiceType.COMERFIDSync;
                      JournalEventsName = Helpers.GetAttribute<JournalNameAttribute> (SType).Value;
                      Description = Helpers.GetAttribute<System.ComponentModel.DescriptionAttribute>(SType).Description;
                      break;
                  case "MELMERO Admin Console":
                      SType=ServiceType.NoService;
                      JournalEventsName = Helpers.GetAttribute<JournalNameAttribute>(SType).Value;
                      Description = Helpers.GetAttribute<System.ComponentModel.DescriptionAttribute>(SType).Description; 
                      break;
                  default :
                      // Unknown keys fall back to NoService without setting the journal name.
                      SType=ServiceType.NoService;
                      break;
              }
              switch (serviceSection)
              {
                  case "WCFClientServiceName": Description = "Сервер приложений"; break;
                  case "WCFClientServiceName2": Description = "Сервер приложений 2"; break;
                  case "WCFClientServiceName3": Description = "Сервер приложений 3"; break;
              }
              Initialized = false;
              IsInstalled = false;
              List<string> serviceName;
              // XPath to the value element of the setting whose name equals serviceSection inside
              // the fixed applicationSettings group.
              var x = string.Format("configuration/applicationSettings/{0}/setting[@name = '{1}']/value", "MELMERO.CommunicationServer.Properties.Settings", serviceSection);
              if (XMLDealer.GetValue(XMLDealer.adminConsoleFilePath, x, null, null, out serviceName))
              {
                  // Only the first matched value is used.
                  Name = serviceName[0];
              }
              else { Name = "";}
              if (!string.IsNullOrWhiteSpace(Name))
              {
                  // On this path the event log viewer is created only when a name was found.
                  EventLog = new EventLogViewer(null, JournalEventsName);
                  Initialized = true;
                  if (IsServiceInstalled(Name))
                  {
                      IsInstalled=true;
                      ConfigDirectory = GetPath(Name).Replace('"',' ').Trim();
                      ConfigDirectory = ConfigDirectory.Substring(0, ConfigDirectory.LastIndexOf('\\'));
                      ConfigFile = GetServiceConfigFile(ConfigDirectory, SType);
                      ExeConfig=Path.Combine(ConfigDirectory, JournalEventsName + ".exe.config");
                  }
              }
          }
          catch (InvalidOperationException)
          {
          }
          catch(Exception ex)
          {
              MessageBox.Show(ex.Message, "Ошибка");
          }
      }

    static ServiceControllerStatus oldStatus=ServiceControllerStatus.ContinuePending;
    public static bool isStartAgain = false;
    private static object isStartStopService=new object();

    /// <summary>
    /// ContinuePending is the "unknown" result for a blank name or for any failure, such as a
    /// service that is not installed. Every call also overwrites the static oldStatus.
    /// </summary>
    public static ServiceControllerStatus GetServiceState(string svcName)
    {
        ServiceControllerStatus result;
        try
        {
            if (string.IsNullOrWhiteSpace(svcName))
            {
                result = ServiceControllerStatus.ContinuePending;
            }
            else
            {
                using (ServiceController sc = new ServiceController(svcName))
                {
                    result = sc.Status;
                }
            }
        }
        catch
        {
            result = ServiceControllerStatus.ContinuePending;
        }
        oldStatus=result;
        return result;
    }

      /// <summary>
      /// Reading Status of a service that does not exist throws InvalidOperationException. Reaching
      /// result = true therefore means the controller found the service, and any exception yields
      /// false.
      /// </summary>
      public static bool IsServiceInstalled(string svcName)
    {
      bool result = false;
      try
      {
          using (ServiceController sc = new ServiceController(svcName))
          {
              ServiceControllerStatus stat = sc.Status;
              result = true;
          }
      }
      catch (InvalidOperationException)
      {
      }
      catch
      {
      }
      return result;
    }

    /// <summary>
    /// Reads Win32_Service.PathName through WMI, which is the full command line including any
    /// quotes. Any failure while fetching the property returns an empty string.
    /// </summary>
    public static string GetPath(string svcName)
    {
        var objPath = String.Format("Win32_Service.Name='{0}'", svcName);
        using (ManagementObject wmiService = new ManagementObject(new ManagementPath(objPath)))
        {
            try
            {
                return wmiService.Properties["PathName"].Value.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Maps an install folder to the service's settings file: Config.xml in that folder for
    /// WCFClientRFID and COMERFIDSync, so C:\Svc gives C:\Svc\Config.xml. Other types, or an empty
    /// folder, give an empty string.
    /// </summary>
    public static string GetServiceConfigFile(string path, ServiceType type)
    {
      string result = string.Empty;
      try
      {
        if (!string.IsNullOrEmpty(path))
        {
            switch (type)
            {
                case ServiceType.CommunicationServer:
                    break;
                case ServiceType.WCFClientRFID:
                  result = Path.Combine(path, "Config.xml"); break;
                case ServiceType.COMERFIDSync:
                  result = Path.Combine(path, "Config.xml"); break;
                case ServiceType.NoService:
                    break;
            }
        }
      }
      catch(Exception ex)
      { MainWindow.ErrorMessage(ex, System.Reflection.MethodInfo.GetCurrentMethod()); }
      return result;
    }

      /// <summary>
      /// Gives the display label for a settings section. Only the General section of WCFClientRFID
      /// is renamed, to a Russian heading; every other name passes through unchanged.
      /// </summary>
      public static string SectionNameToHeader(string name, ServiceType type)
      {
          string result = name;
          switch (type)
          {
            case ServiceType.WCFClientRFID:
                switch (name)
                {
                    case "General": result = "Главное"; break;
                    default: break;
                }
                  break;
            default:
                  break;
          }
          return result;
      }

    /// <summary>
    /// Recomputes the settings file from WMI on each call instead of returning the cached
    /// ConfigFile, so it follows the current install path. Any failure returns an empty string.
    /// </summary>
    public string GetConfigFile()
    {
        string res=string.Empty;
        try
        {
            var path = GetPath(Name).Replace('"', ' ').Trim();
            path = path.Substring(0, path.LastIndexOf('\\'));
            path = GetServiceConfigFile(path, SType);
            res = path;
        }
        catch{}
        return res;
    }

    void OnPropertyChanged(string info)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(info));
    }
    
    /// <summary>
    /// StartStopService acts on the live status, so this guard calls it only when the live status
    /// reads Stopped.
    /// </summary>
    public void Start()
    {
        if(IsInstalled)
            if(GetServiceState(Name) == System.ServiceProcess.ServiceControllerStatus.Stopped)
            ServiceHelper.StartStopService(Name);
    }

    /// <summary>
    /// Like Start, it makes no call when the live status already reads Stopped.
    /// </summary>
    public void Stop()
    {
      if (IsInstalled)
          if(GetServiceState(Name) != System.ServiceProcess.ServiceControllerStatus.Stopped)
            ServiceHelper.StartStopService(Name);
    }

      /// <summary>
      /// Starts a stopped service, or stops it in any other status. Returns true only when the
      /// target status is reached in time, and false after an alert or a start timeout.
      /// </summary>
      public static bool StartStopService(string Name)
      {
          bool res = false;
          try
          {
              lock (isStartStopService)
              {
                  if (!String.IsNullOrWhiteSpace(Name))
                  {
                      using (ServiceController sc = new ServiceController(Name))
                      {
                          if (sc.Status == ServiceControllerStatus.Stopped)
                          {
                              #region Старт
                              try
                              {
                                  sc.Start();
                                  // Waits up to 20 seconds for Running; a timeout just returns
                                  // false, with no alert.
                                  sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(20));
                                  res = true;
                              }
                              catch (System.ServiceProcess.TimeoutException)
                              {
                                  res = false;
                              }
                              catch
                              {
                                  throw;
                              }
                              #endregion
                          }
                          else
                          {
                              #region Стоп
                              sc.Stop();
                              try
                              {
                                  // Waits up to 30 seconds for Stopped. A timeout is rethrown to
                                  // the general handler, which shows an alert and returns false.
                                  sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                                  res = true;
                              }
                              catch (System.ServiceProcess.TimeoutException)
                              {
                                  throw;
                              }
                              #endregion
                          }
                      }
                  }
              }
          }
          catch (InvalidOperationException ioex)
          {
              // ServiceController wraps operating-system errors in an inner Win32Exception, whose
              // message is the more specific text, so that message is shown.
              if (ioex.InnerException != null && ioex.InnerException is System.ComponentModel.Win32Exception)
              {
                  AlertWindow.Show(string.Format("Служба: {0}\n{1}", Name, ioex.InnerException.Message));
              }
              else
              {
                  AlertWindow.Show(string.Format("Служба: {0}\n{1}", Name, ioex.Message));
              }
          }
          catch (Exception ex)
          {
              AlertWindow.Show(string.Format("Служба : {0}\n{1}", Name, ex.Message), "Ошибка");
          }
          return res;
      }

      #region Реализация IDisposable
      public void Dispose()
      {
          Dispose(true);
      }

      /// <summary>
      /// Only the managed event log viewer needs releasing; nothing in the class calls this with
      /// false.
      /// </summary>
      protected virtual void Dispose(bool isManaged)
      {

          if (isManaged)
          {
              if (eventLog != null) eventLog.Dispose();
          }
      }

      #endregion
  }

}

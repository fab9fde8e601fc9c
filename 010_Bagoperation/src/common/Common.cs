/*
 * Shared helpers for the application: a license record, a mode/RFID pair, a wrapper around the
 * RFID communication client, a set of message constants, configuration readers and writers, a
 * window-raising helper and a pass-through converter. The client wrapper lazily creates a TCP
 * client and, once SubscribeEvent has run, pushes every non-null incoming message into a
 * concurrent queue that callers can dequeue from. GetAppSettings reads one applicationSettings
 * section into a name-to-list dictionary. SetAppSetting edits the same config file as raw XML,
 * adding a new setting element when the name is absent.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using MELMERO.CommunicationClient;
using MELMERO.CommunicationClient.Interfaces;

namespace Bagoperation.common
{
    public class ReaderLicense
    {
        /// <summary>
        /// Resets the fields to the same values their initializers give, so one instance can be
        /// reused.
        /// </summary>
        public void Clear()
        {
            Name = string.Empty;
            IsLicensed = false;
            Serial = string.Empty;
        }

        public string Name = string.Empty;
        public bool IsLicensed = false;
        public string Serial = string.Empty;
    }

    class TagOw
    {
        public string Mode { get; set; }
        public string Rfid { get; set; }
    }

    public class MELMEROClient
    {
        private MELMERO.CommunicationClient.Client comClient;
        private System.Collections.Concurrent.ConcurrentQueue<MELMERO.CommunicationClient.Interfaces.RFIDMessage> messages;

        /// <summary>
        /// The first get creates a TCP client. The setter can inject another instance. After Close
        /// sets the field to null, the next get builds a fresh client.
        /// </summary>
        public MELMERO.CommunicationClient.Client ComClient
        {
            get
            {
                if (comClient == null) comClient = new MELMERO.CommunicationClient.Client(MELMERO.CommunicationClient.Interfaces.ProtocolType.TCP);
                return comClient;
            }
            set
            {
                comClient = value;
            }
        }

        /// <summary>
        /// Created on first access. ConcurrentQueue lets the code that enqueues and the code that
        /// dequeues run on different threads without locks.
        /// </summary>
        public System.Collections.Concurrent.ConcurrentQueue<MELMERO.CommunicationClient.Interfaces.RFIDMessage> Messages
        {
            get
            {
                if (messages == null) messages = new System.Collections.Concurrent.ConcurrentQueue<MELMERO.CommunicationClient.Interfaces.RFIDMessage>();
                return messages;
            }
            set
            {
                messages = value;
            }
        }

        public void OnMessageEvent(object sender, RFIDMessage e)
        {
            // Null messages are dropped, so the queue never holds null.
            if (e == null) return;
            Messages.Enqueue(e);
        }

        public void Subscribe(string name)
        {
            ComClient.Subscribe(name);
        }

        public void SubscribeEvent()
        {
            // Reading ComClient creates the client if needed. Each call adds another handler, so
            // calling twice queues each message twice. Because the handler is an anonymous lambda,
            // it cannot later be removed with -=.
            ComClient.OnMessageEvent += new MELMERO.CommunicationClient.Client.MessageEventHandler((object a, RFIDMessage e) => OnMessageEvent(a, e));
        }

        public void UnSubscribe()
        {
            ComClient.UnSubscribe();
        }

        public void Close()
        {
            // Uses the field rather than the property, so Close never creates a client only to
            // close it.
            if (comClient == null) return;
            comClient.UnSubscribe();
            comClient.Close();
            comClient = null;
        }
    }

    public class Const
    {
        public const string str_driverCaption = "Внимание!";
        public const string str_commServerFailed = "Служба RFID недоступна";
        public const string str_StartReaderFailed = "Не удалось запустить считыватель";
    }

    class Common
    {
        /// <summary>
        /// Returns false, with options left as they were, if the config cannot be opened or the
        /// applicationSettings group or the named section is missing. String settings become a list
        /// of zero or one item. Xml settings are deserialized as a string array. Settings with any
        /// other serializeAs kind are not added.
        /// </summary>
        internal static bool GetAppSettings(string sectionName, ref Dictionary<string, List<string>> options)
        {
            // если файла настроек нет и он не может быть создан - завершение, передача пустых настроек
            ExeConfigurationFileMap configFile = new ExeConfigurationFileMap();
            configFile.ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(configFile, ConfigurationUserLevel.None);
            if (configuration == null) return false;

            // обращение к данным
            ConfigurationSectionGroup group = configuration.GetSectionGroup("applicationSettings");
            if (group == null) return false;
            ClientSettingsSection section = (ClientSettingsSection)group.Sections[sectionName];
            if (section == null) return false;

            // вытаскивание параметров
            options.Clear();
            foreach (SettingElement setting in section.Settings)
            {
                string name = setting.Name;
                if (name == null) continue;
                try
                {
                    if (setting.SerializeAs == SettingsSerializeAs.String)
                    {
                        string value = setting.Value.ValueXml.InnerText;
                        // Empty or whitespace-only values become an empty list rather than a list
                        // holding an empty string.
                        if (string.IsNullOrWhiteSpace(value))
                            options.Add(name, new List<string> { });
                        else
                            options.Add(name, new List<string> { value });
                    }
                    else if (setting.SerializeAs == SettingsSerializeAs.Xml)
                    {
                        // The value element's inner XML is expected to be a serialized string
                        // array (ArrayOfString with string children), which XmlSerializer turns
                        // back into string[].
                        using (TextReader textReader = new StringReader(setting.Value.ValueXml.InnerXml))
                        {
                            var x = new XmlSerializer(typeof(string[]));
                            var obj = x.Deserialize(textReader);
                            if (obj == null)
                            {
                                options.Add(name, new List<string> { });
                                continue;
                            }
                            string[] parsedSettings = (string[])obj;
                            options.Add(name, parsedSettings.ToList());
                        }
                    }
                }
                catch { }
            }
            return true;
        }

        /// <summary>Установка параметра в файле конфигурации приложения</summary>
        /// <param name="valName">Имя параметра</param>
        /// <param name="value">Значение</param>
        /// <returns>true, если параметр успешно установлен, иначе - false</returns>
        internal static bool SetAppSetting(String valName, String value)
        {
            try
            {
                // поиск узла с нужным параметром и его обновление
                String xpath = string.Format("configuration/applicationSettings/Bagoperation.Properties.Settings/setting[@name = '{0}']/value", valName);
                Boolean isSuccess = false;
                String configFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
                XmlDocument config = new XmlDocument();
                // The stream is closed before Save writes back to the same path, which would
                // otherwise fail because the file is still open.
                using (FileStream fileStream = new FileStream(configFile, FileMode.Open))
                {
                    config.Load(fileStream);
                }
                XmlNodeList nodes = config.SelectNodes(xpath);
                // Every matching value node gets the new text, not just the first.
                if (nodes != null)
                    foreach (XmlNode xmlNode in nodes)
                    {
                        xmlNode.InnerText = value;
                        isSuccess = true;
                    }
                if (isSuccess)
                {
                    config.Save(configFile);
                    return isSuccess;
                }
                // если такого параметра нет - поиск родительского узла
                if (nodes != null && nodes.Count > 0)
                {
                    XmlNode parent = nodes[0].ParentNode;
                    XmlElement newConfigItem = config.CreateElement(nodes[0].Name);
                    newConfigItem.InnerText = value;
                    if (parent != null) parent.AppendChild(newConfigItem);
                    config.Save(configFile);
                    return true;
                }
                // если и родительского узла нет - создание нового узла настроек
                String[] nodeArray = xpath.Split('/');
                String lastNodeName = nodeArray[nodeArray.Length - 1];
                String settingNodeName = nodeArray[nodeArray.Length - 2];
                StringBuilder pathBuilder = new StringBuilder();
                // в этот момент выражение ввида ".../123/val'имя последнего узла'" разбито по узлам в массиве дополнительных настроек
                foreach (String node in nodeArray)
                {
                    pathBuilder.Append(node);
                    pathBuilder.Append("/");
                }
                // удаляются два последних узла и все лишние слеши в конце выражения
                pathBuilder.Remove(pathBuilder.Length - lastNodeName.Length - settingNodeName.Length - 3, lastNodeName.Length + settingNodeName.Length + 3);
                // происходит поиск родительского узла
                XmlNodeList parentNodes = config.SelectNodes(pathBuilder.ToString());
                // создается новый узел настроек с переданным значением, если родительский узел был найден
                if (parentNodes != null && parentNodes.Count > 0)
                {
                    XmlNode parent = parentNodes[0];
                    // This builds <setting name="Port"
                    // serializeAs="String"><value>…</value></setting>, the shape GetAppSettings
                    // reads as a String setting.
                    XmlElement settingItem = config.CreateElement("setting");
                    settingItem.SetAttribute("name", valName);
                    settingItem.SetAttribute("serializeAs", "String");
                    XmlElement newConfigItem = config.CreateElement(lastNodeName);
                    newConfigItem.InnerText = value;
                    settingItem.AppendChild(newConfigItem);
                    parent.AppendChild(settingItem);
                }
                else
                {
                    // The settings section itself is missing, so nothing is written and the file
                    // is left untouched.
                    return false;
                }
                config.Save(configFile);
            }
            catch (Exception)
            {
                // Any file or XML error, such as a missing config file or a malformed document, is
                // reported as false.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Поднять передаваемое окно наверх
        /// </summary>
        /// <param name="hWnd"></param>
        internal static void ForceForegroundWindow(IntPtr hWnd)
        {
            // Returns early when the window is already in front. Otherwise it briefly joins the
            // input queue of the current foreground thread, because Windows normally refuses
            // SetForegroundWindow from a thread that does not own the foreground. It then detaches
            // and restores the window if it is minimized, or shows it if not.
            IntPtr foregroundWindow = NativeMethods.GetForegroundWindow();
            if (hWnd == foregroundWindow) return;
            // With IntPtr.Zero as the second argument, only the thread id is returned and no
            // process id is written.
            uint currentThreadId = NativeMethods.GetWindowThreadProcessId(foregroundWindow, IntPtr.Zero);
            uint appThreadId = NativeMethods.GetWindowThreadProcessId(hWnd, IntPtr.Zero);
            if (currentThreadId != appThreadId)
            {
                NativeMethods.AttachThreadInput(currentThreadId, appThreadId, true);
                NativeMethods.SetForegroundWindow(hWnd);
                NativeMethods.AttachThreadInput(currentThreadId, appThreadId, false);
            }
            else
            {
                NativeMethods.SetForegroundWindow(hWnd);
            }
            NativeMethods.ShowWindow(hWnd, NativeMethods.IsIconic(hWnd) ? ShowWindowCommands.Restore : ShowWindowCommands.Show);
        }
    }

    public class NullConverter : ConverterBase<NullConverter>
    {
        /// <summary>
        /// Returns the input object unchanged, ignoring targetType, parameter and culture.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}

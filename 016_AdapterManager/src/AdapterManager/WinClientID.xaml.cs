/*
 * Dialog for viewing and storing a client owner identifier in a service's configuration file,
 * whose path comes from AdapterConsole.ServiceManager.ConfigFile. On load it reads the
 * ClientOwnerID setting through an XPath built from ptrn_setCfgValue1. It puts the result into
 * ClientOwnerObject, which becomes the window's DataContext. Saving writes the bound value back
 * into the same setting node and rewrites the file, but only when the service manager reports the
 * service as installed. GetValue loads a private copy of the file on each call.
 * SaveConfigFileClientOwnerData loads into the _xmlConfigFile field that SetValue then edits, so
 * SetValue may only run after that load.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Xml.XPath;

namespace AdapterManager
{
    /// <summary>
    /// Interaction logic for WinClientID.xaml
    /// </summary>
    public partial class WinClientID : Window
    {
        public const string ptrn_setCfgValue1 = "configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = '{0}']/value";

        private AdapterConsole.ServiceManager manager;
        /// <summary>
        /// Document shared by SaveConfigFileClientOwnerData and SetValue; it stays null until the
        /// first save.
        /// </summary>
        XmlDocument _xmlConfigFile;

        /// <summary>
        /// Дополнительные поля адаптера
        /// </summary>
        public ClientOwnerObject ClientOwnerObject
        {
            get { return clientOwnerObject; }
            set { clientOwnerObject = value; }
        }
        private ClientOwnerObject clientOwnerObject = new ClientOwnerObject();

        /// <summary>
        /// Конструктор
        /// </summary>
        public WinClientID()
        {
            // Leaves manager null. The save handler then throws on manager.IsInstalled, and its
            // catch reports the error.
            InitializeComponent();
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public WinClientID(AdapterConsole.ServiceManager manager)
        {
            InitializeComponent();
            this.manager = manager;
        }

        /// <summary>
        /// Кнопка Отмена
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancelClient_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// форма загружена
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string value = null;
            // GetValue expects the full XPath, unlike SetValue, which takes only the setting name.
            // If the setting or the config path is missing, the model keeps its empty default.
            if (GetValue(string.Format(ptrn_setCfgValue1, "ClientOwnerID"), null, null, out value))
            {
                ClientOwnerObject.ClientOwnerID = value;
            }

            // Assigned after reading, so the bound controls first show the loaded identifier.
            DataContext = ClientOwnerObject;
        }

        /// <summary>
        /// Сохранить данные клиента в файл
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSaveClientOwnerData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Writes only when the service is installed. The not-installed branch returns
                // before Close, so the dialog stays open; success and exceptions both end at
                // Close.
                if (manager.IsInstalled)
                {
                    SaveConfigFileClientOwnerData();
                }
                else
                {
                    MessageBox.Show("Служба не установлена, идентификатор клиента не сохранен!");
                    return;
                }
                MessageBox.Show("Идентификатор клиента сохранен!");
            }
            catch (Exception ex)
            {
                // Any failure is reported here and the dialog still closes afterwards. This
                // includes a blank config path, a missing or unparsable file, or a null manager.
                MessageBox.Show("Сохранение идентификаторв клиента:" + ex.Message);
            }

            Close();
        }

        /// <summary>
        /// Сохранить данные клиента в конфигурационный файл
        /// </summary>
        public void SaveConfigFileClientOwnerData()
        {
            // A blank path fails before any file access, and the message reaches the save
            // handler's catch.
            if (string.IsNullOrWhiteSpace(AdapterConsole.ServiceManager.ConfigFile))
                throw new Exception("Отсутствует путь к файлу конфигурации!");

            _xmlConfigFile = new XmlDocument();
            // With no resolver, external resources that the file references are not fetched while
            // loading.
            _xmlConfigFile.XmlResolver = null;
            // FileMode.Open requires the file to exist. The stream is disposed when the using
            // block ends, before Save below reopens the same path for writing.
            using (FileStream fileStream = new FileStream(AdapterConsole.ServiceManager.ConfigFile, FileMode.Open))
            {
                _xmlConfigFile.Load(fileStream);

                // Edits only the in-memory document. If no node matches, nothing changes, yet the
                // file is still rewritten below.
                SetValue("ClientOwnerID", null, null, ClientOwnerObject.ClientOwnerID);
            }
            _xmlConfigFile.Save(AdapterConsole.ServiceManager.ConfigFile);
        }

        /// <summary>
        /// Получить значения из конфигурационного файла
        /// </summary>
        /// <param name="path"></param>
        /// <param name="attribute"></param>
        /// <param name="filter"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static bool GetValue(string path, string attribute, string filter, out string value)
        {
            // Returns the first match only. With attribute set, the result is that attribute's
            // text (empty when the node lacks it), optionally required to contain filter.
            // Otherwise the result is the node's string value. No config path, or no match, gives
            // false with value null.
            value = null;
            if (path == null) return false;
            XmlDocument _xmlConfigFile = new XmlDocument();
            _xmlConfigFile.XmlResolver = null;
            if (!string.IsNullOrWhiteSpace(AdapterConsole.ServiceManager.ConfigFile))
            {
                // Each call opens and parses the file afresh into a local document that hides the
                // field of the same name.
                using (FileStream fileStream = new FileStream(AdapterConsole.ServiceManager.ConfigFile, FileMode.Open))
                {
                    _xmlConfigFile.Load(fileStream);
                }

                var _navigator = _xmlConfigFile.CreateNavigator();
                // The cast requires path to evaluate to a node set; an expression yielding a
                // number or string would throw here.
                var _iterator = (XPathNodeIterator)_navigator.Evaluate(path);
                if (_iterator != null)
                    while (_iterator.MoveNext())
                    {
                        if (_iterator.Current != null)
                        {
                            if (attribute != null)
                            {
                                var key = _iterator.Current.GetAttribute(attribute, "");
                                if (filter != null)
                                {
                                    // Substring test: filter "Reader" matches an attribute value
                                    // "TCPReader". A node that does not match is skipped, and the
                                    // loop moves to the next.
                                    if (key.Contains(filter))
                                    {
                                        value = key;
                                        return true;
                                    }
                                }
                                else
                                {
                                    value = key;
                                    return true;
                                }
                            }
                            else
                            {
                                value = _iterator.Current.Value;
                                return true;
                            }
                        }
                    }
            }
            return false;
        }

        /// <summary>
        /// Записать значение в конфигурационный файл
        /// </summary>
        /// <param name="path"></param>
        /// <param name="attribute"></param>
        /// <param name="filter"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private void SetValue(string path, string attribute, string filter, string value)
        {
            // Takes a bare setting name, builds the XPath itself, then changes every matching
            // node, not only the first.
            path = string.Format(ptrn_setCfgValue1, path);
            var xmlNodes = _xmlConfigFile.SelectNodes(path);
            if (xmlNodes != null)
                for (int j = 0; j < xmlNodes.Count; j++)
                {
                    XmlNode node = xmlNodes[j];
                    if (attribute != null)
                    {
                        if (node.Attributes == null) continue;
                        if (filter != null)
                        {
                            // Attribute mode replaces the attribute value; filter, when given,
                            // must be a substring of its current text.
                            if (node.Attributes[attribute].Value.Contains(filter))
                                node.Attributes[attribute].Value = value;
                        }
                        else
                            node.Attributes[attribute].Value = value;
                    }
                    else
                    {
                        // In node mode with no filter, InnerText replaces the whole content of the
                        // value element. For example, <value>old</value> becomes <value>42</value>
                        // for "42".
                        if (filter != null)
                        {
                            if (node.Value.Contains(filter))
                                node.Value = value;
                        }
                        else
                            node.InnerText = value;
                    }
                }
        }
    }



    /// <summary>
    /// Модель с дополнительными данными клиента
    /// </summary>
    public class ClientOwnerObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Дополнительные поля, идентификатор клиента
        /// </summary>
        public string ClientOwnerID
        {
            get { return clientOwnerID; }
            set
            {
                clientOwnerID = value;
                OnPropertyChanged("ClientOwnerID");
            }
        }
        /// <summary>
        /// Starts empty, so the form shows a blank field when the config holds no ClientOwnerID.
        /// </summary>
        private string clientOwnerID = string.Empty;

        /// <summary>
        /// Идентификатор компании
        /// </summary>
        public string CompanyOwnerID
        {
            get { return companyOwnerID; }
            set
            {
                companyOwnerID = value;
                OnPropertyChanged("CompanyOwnerID");
            }
        }
        /// <summary>
        /// Not loaded or saved by the dialog above; only ClientOwnerID takes part in reading and
        /// writing.
        /// </summary>
        private string companyOwnerID = string.Empty;

        /// <summary>
        /// Событие изменения данных
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Both setters call this after storing the new value, so a listener reading the property
        /// sees the update.
        /// </summary>
        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}

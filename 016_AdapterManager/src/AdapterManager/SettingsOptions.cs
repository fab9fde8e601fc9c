/*
 * Holds reader connection settings in two forms. Editable string properties ending in Str are set
 * by the windows, and read-only list views sit over a dictionary that Load fills from the
 * ConnectOptions config section through Common.GetAppSettings. Only PartitionStr and
 * WorkingPathStr raise PropertyChanged, so the other string properties must be set before a
 * binding reads them. The list getters return the dictionary's own list when the key exists, so
 * edits made through them stay in the loaded options. A missing key yields a new empty list on
 * every call. Common.ReadersOptionsStore also uses instances without Load, as plain per-model
 * defaults.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;

namespace AdapterManager
{
    /// <summary>
    /// Настройки адаптера по считывателям
    /// </summary>
    public class SettingsOptions : ISettings, INotifyPropertyChanged
    {
        private const string sectionName = "ConnectOptions";
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Keyed by setting name. It is cleared and refilled by Load only when the config section
        /// is found.
        /// </summary>
        private Dictionary<string, List<string>> options = new Dictionary<string, List<string>>();
        public string ReaderAddressStr { get; set; }
        public string OrganizationStr { get; set; }
        public string GLNStr { get; set; }
        public string GLNReportStr { get; set; }
        private string partitionStr = string.Empty;
        public string PartitionStr 
        {
            get { return partitionStr; }
            set
            {
                partitionStr = value;
                OnPropertyChanged("PartitionStr");
            }
        }
        private string workingPathStr = string.Empty;
        public string WorkingPathStr 
        {
            get { return workingPathStr; }
            set
            {
                workingPathStr = value;
                OnPropertyChanged("WorkingPathStr");
            }
        }
        public string WorkingPath
        {
            get
            {
                // Only the first value of the WorkingPath setting is used. An absent key, or a
                // blank value stored as an empty list, gives an empty string.
                if (options.ContainsKey("WorkingPath"))
                {
                    if (options["WorkingPath"].Count > 0)
                        return options["WorkingPath"][0];
                    else
                        return string.Empty;
                }
                else
                    return string.Empty;
            }
        }

        public string ReaderModelStr { get; set; }
        public List<string> ReaderModel
        {
            get
            {
                // Returns the stored list itself, so a caller's Insert or Add edits the loaded
                // options. When ReaderModel was not loaded, the fresh list returned here is
                // discarded after use.
                if (options.ContainsKey("ReaderModel"))
                    return options["ReaderModel"];
                else
                    return new List<string>();
            }
        }
        public string ReaderPowerStr { get; set; }
        public List<string> ReaderPower
        {
            get
            {
                if (options.ContainsKey("ReaderPower"))
                    return options["ReaderPower"];
                else
                    return new List<string>();
            }
        }
        public string ReaderRSSIDbmStr { get; set; }
        public List<string> ReaderRSSIDbm
        {
            get
            {
                if (options.ContainsKey("ReaderRSSIDbm"))
                    return options["ReaderRSSIDbm"];
                else
                    return new List<string>();
            }
        }
        public string ReaderTimeoutSecondsStr { get; set; }
        public List<string> ReaderTimeoutSeconds
        {
            get
            {
                if (options.ContainsKey("ReaderTimeoutSeconds"))
                    return options["ReaderTimeoutSeconds"];
                else
                    return new List<string>();
            }
        }
        private List<string> filter = new List<string>();
        public string FilterStr { get; set; }
        public List<string> Filter
        {
            get
            {
                if (options.ContainsKey("Filter"))
                    return options["Filter"];
                else
                    return new List<string>();
            }
        }

        /// <summary>
        /// Must run before the list properties return loaded data. When GetAppSettings returns
        /// false, the dictionary keeps whatever it held before.
        /// </summary>
        public void Load()
        {
            var result = Common.GetAppSettings(sectionName, ref options);
            if (!result)
            {
            }
        }

        /// <summary>
        /// Called only from the PartitionStr and WorkingPathStr setters.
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

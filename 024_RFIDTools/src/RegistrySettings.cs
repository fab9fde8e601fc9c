/*
 * Reads and writes this library's settings under a fixed three-level key path below
 * HKEY_LOCAL_MACHINE\SOFTWARE. The getRegConfigParam overloads read a value fresh on every call,
 * walking the path one level at a time and returning an empty string as soon as a level is missing
 * or anything throws. getConfigParam instead keeps a static name-to-text cache: the registry is
 * read only the first time a name is asked for, setConfigParam overwrites cache entries, and
 * saveChanges writes the whole cache back through a key path it creates on demand.
 * ClearConfigParamList empties the cache so the next getConfigParam call reads the registry again.
 * Errors go to a message box or to the Windows event log, chosen by CanShowMessageBox.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using MicrosoftWin32 = Microsoft.Win32;
using System.Windows.Forms;

namespace RFIDTools
{
    /// <summary>
    /// Класс для работы с реестром (все методы статические) 
    /// </summary>
    public class RegistrySettings
    {
        /// <summary>
        /// Тип считываемого значения 
        /// </summary>
        public enum ConfigParamType
        {
            /// <summary>
            /// STRING takes the default branch in getConfigParam and setConfigParam, so its text is
            /// cached unchanged; BOOL and INT are converted and stored again in their ToString
            /// form.
            /// </summary>
            STRING,
            BOOL,
            INT,
        }
        /// <summary>
        /// Cache shared by getConfigParam, setConfigParam, saveChanges and ClearConfigParamList;
        /// every value is kept as text, and once a name has an entry getConfigParam no longer reads
        /// the registry for it.
        /// </summary>
        private static Dictionary<string, string> ConfigParam = new Dictionary<string, string>();
        public static int numSCVProfile = 10;
        /// <summary>
        /// False by default, so failures are written to the event log until a caller sets
        /// CanShowMessageBox; setConfigParam ignores this flag and always shows its box.
        /// </summary>
        private static bool _CanShowMessageBox = false;
        /// <summary>
        /// Признак необходимости показывать окна MessageBox (в зависимости от проекта) 
        /// </summary>
        public static bool CanShowMessageBox
        {
            get
            {
                return _CanShowMessageBox;
            }
            set
            {
                _CanShowMessageBox = value;
            }
        }
        /// <summary>
        /// Event source passed to EventLog.WriteEntry by getConfigParam, and by the writable key
        /// lookup used in saveChanges, whenever message boxes are off.
        /// </summary>
        private static string _SourceIDToSaveLog = "MELMERO";
        /// <summary>
        /// Задает источник записи ошибок в системном журнале (Журнал событий - Журналы Windows - Приложение) 
        /// </summary>
        public static string SourceIDToSaveLog
        {
            get
            {
                return _SourceIDToSaveLog;
            }
            set
            {
                _SourceIDToSaveLog = value;
            }
        }
        /// <summary>
        /// Считать значение указанного параметра (определяется автоматически) 
        /// </summary>
        /// <param name="ParamName"></param>
        /// <returns></returns>
        public static string getRegConfigParam(string ParamName)
        {
            string[] subkeyNames = null;
            // Starts from the shared LocalMachine root; closeKey skips that object, so only the
            // subkeys opened below it are closed.
            MicrosoftWin32.RegistryKey RegistryKeyCMX = MicrosoftWin32.Registry.LocalMachine;
            try
            {
                // Each level is looked up in GetSubKeyNames before it is opened, so a missing
                // level ends with an empty string instead of a null key being used.
                subkeyNames = RegistryKeyCMX.GetSubKeyNames();
                if (subkeyNames.Contains("SOFTWARE"))
                    RegistryKeyCMX = openSubKeyAndClose(RegistryKeyCMX, "SOFTWARE");
                else
                    return "";

                subkeyNames = RegistryKeyCMX.GetSubKeyNames();
                if (subkeyNames.Contains("MELMERO"))
                    RegistryKeyCMX = openSubKeyAndClose(RegistryKeyCMX, "MELMERO");
                else
                {
                    return "";
                }
                subkeyNames = RegistryKeyCMX.GetSubKeyNames();
                if (subkeyNames.Contains("RFID_COMLibrary"))
                    RegistryKeyCMX = openSubKeyAndClose(RegistryKeyCMX, "RFID_COMLibrary");
                else
                    return "";

                // GetValue returns the supplied "" when the value is absent, so a missing value
                // yields an empty string; a DWORD value comes back as its decimal text.
                return RegistryKeyCMX.GetValue(ParamName, "").ToString();
            }
            catch
            {
                return "";
            }
            finally
            {
                // Runs on every return path, including the early empty-string returns, and closes
                // whichever level the walk reached.
                closeKey(RegistryKeyCMX);
            }
        }
        /// <summary>
        /// Считать значение указанного параметра настройки для указанного раздела в разделе MELMERO (определяется автоматически) 
        /// </summary>
        /// <param name="ParamName">Имя параметра</param>
        /// <param name="SectionName">Имя раздела</param>
        /// <returns></returns>
        public static string getRegConfigParam(string ParamName, string SectionName)
        {
            string[] subkeyNames = null;
            MicrosoftWin32.RegistryKey RegistryKeyCMX = MicrosoftWin32.Registry.LocalMachine;
            try
            {
                subkeyNames = RegistryKeyCMX.GetSubKeyNames();
                if (subkeyNames.Contains("SOFTWARE"))
                    RegistryKeyCMX = openSubKeyAndClose(RegistryKeyCMX, "SOFTWARE");
                else
                    return "";

                subkeyNames = RegistryKeyCMX.GetSubKeyNames();
                if (subkeyNames.Contains("MELMERO"))
                    RegistryKeyCMX = openSubKeyAndClose(RegistryKeyCMX, "MELMERO");
                else
                {
                    return "";
                }
                subkeyNames = RegistryKeyCMX.GetSubKeyNames();
                // Unlike the first overload, the third level comes from SectionName, so any subkey
                // directly under the second level can be read.
                if (subkeyNames.Contains(SectionName))
                    RegistryKeyCMX = openSubKeyAndClose(RegistryKeyCMX, SectionName);
                else
                    return "";

                return RegistryKeyCMX.GetValue(ParamName, "").ToString();

            }
            catch
            {
                return "";
            }
            finally
            {
                closeKey(RegistryKeyCMX);
            }
        }
        /// <summary>
        /// Считать значение указанного параметра. В случае возникновения исключения или если его значение не определено, будет возвращено указанное в параметре DefaultValue (определяется автоматически) 
        /// </summary>
        /// <param name="ParamName">Имя параметра</param>
        /// <param name="ParamType">Тип параметра (задает тип возвращаемого значения)</param>
        /// <param name="DefaultValue">Значения по умолчанию</param>
        /// <returns></returns>
        public static string getConfigParam(string ParamName, ConfigParamType ParamType, string DefaultValue)
        {
            // Example for BOOL: a stored value "1" becomes "true", Convert.ToBoolean gives true
            // and the cache holds "True"; for INT a stored "0042" is cached as "42".
            string ret = DefaultValue;
            if (!ConfigParam.ContainsKey(ParamName))
            {
                try
                {
                    // Opened read-only in one call; OpenSubKey gives null when any level of the
                    // path is missing.
                    MicrosoftWin32.RegistryKey RegistryKeyCMX = MicrosoftWin32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MELMERO\RFID_COMLibrary", false);
                    if (RegistryKeyCMX == null)
                    {
                        // The default is cached here too, so later calls for this name return it
                        // without checking the registry until ClearConfigParamList runs.
                        ConfigParam.Add(ParamName, DefaultValue);
                        return DefaultValue;
                    }
                    string[] values = RegistryKeyCMX.GetValueNames();
                    // When the named value does not exist, DefaultValue itself goes through the
                    // type conversion below.
                    string temp = RegistryKeyCMX.GetValue(ParamName, DefaultValue).ToString();
                    RegistryKeyCMX.Close();
                    switch (ParamType)
                    {
                        case ConfigParamType.BOOL:
                            // Flags stored as 1 or 0 are mapped to words because Convert.ToBoolean
                            // accepts only true/false text; any other text throws and lands in the
                            // catch.
                            switch (temp)
                            {
                                case "1":
                                    temp = "true";
                                    break;
                                case "0":
                                    temp = "false";
                                    break;

                            }
                            ConfigParam.Add(ParamName, Convert.ToBoolean(temp).ToString());
                            break;
                        case ConfigParamType.INT:
                            ConfigParam.Add(ParamName, Convert.ToInt32(temp).ToString());
                            break;
                        default:
                            ConfigParam.Add(ParamName, temp);
                            break;
                    }
                    ret = temp;
                }
                catch (Exception ex)
                {
                    // Reached when the key cannot be opened or the value does not convert to the
                    // requested type; ret is still DefaultValue here.
                    if (CanShowMessageBox)
                        MessageBox.Show("Не удалось определить значение параметра \"" + ParamName + "\". Будет установлено значение \"по умолчанию\" = \"" + DefaultValue + "\"\r\n:" + ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        EventLog.WriteEntry(SourceIDToSaveLog, "Не удалось определить значение параметра \"" + ParamName + "\". Будет установлено значение \"по умолчанию\" = \"" + DefaultValue + "\"\r\n:" + ex.Message, EventLogEntryType.Error);
                    ConfigParam.Add(ParamName, DefaultValue);
                }
            }
            else
            {
                ret = ConfigParam[ParamName];
            }
            return ret;
        }
        /// <summary>
        /// Replaces the cached text for a name without touching the registry; nothing is written
        /// until saveChanges runs.
        /// </summary>
        public static void setConfigParam(string ParamName, string ParamValue, ConfigParamType ParamType)
        {
            // The old entry is removed before conversion, so when conversion fails the name is
            // absent and the next getConfigParam reads the registry again.
            if (ConfigParam.ContainsKey(ParamName))
                ConfigParam.Remove(ParamName);
            try
            {
                switch (ParamType)
                {
                    case ConfigParamType.BOOL:
                        ConfigParam.Add(ParamName, Convert.ToBoolean(ParamValue).ToString());
                        break;
                    case ConfigParamType.INT:
                        ConfigParam.Add(ParamName, Convert.ToInt32(ParamValue).ToString());
                        break;
                    default:
                        ConfigParam.Add(ParamName, ParamValue);
                        break;
                }
            }
            catch
            {
                MessageBox.Show("Не соответствие типа параметра \"" + ParamName + "\" = \"" + ParamValue + "\"", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes every cached entry, including defaults cached by getConfigParam, into the deepest
        /// key of the path, creating the path if needed; does nothing when that key cannot be
        /// obtained.
        /// </summary>
        public static void saveChanges()
        {
            MicrosoftWin32.RegistryKey RegistryKeyCMX = getMELMEROKey();
            if (RegistryKeyCMX == null)
            {
                return;
            }
            foreach (KeyValuePair<string, string> item in ConfigParam)
            {
                // SetValue with a string stores a REG_SZ value, so INT and BOOL entries are
                // written as text such as "42" or "True".
                RegistryKeyCMX.SetValue(item.Key, item.Value);
            }
            RegistryKeyCMX.Close();
        }
        /// <summary>
        /// Очистить список считанных параметров конфигурации. Служит для сброса значений, полученных из реестра функцией getConfigParam или заданных функцией setConfigParam, т.к. значение параметра считывается из реестра только при первом обращении к нему 
        /// </summary>
        public static void ClearConfigParamList()
        {
            ConfigParam.Clear();
        }

        /// <summary>
        /// Opens each level writable, creating it when absent, and returns the open deepest key,
        /// which the caller must close; after reporting any failure, such as missing rights to
        /// write under HKEY_LOCAL_MACHINE, it returns null.
        /// </summary>
        private static MicrosoftWin32.RegistryKey getMELMEROKey()
        {
            string[] subkeyNames = null;
            MicrosoftWin32.RegistryKey RegistryKeyCMX = MicrosoftWin32.Registry.LocalMachine;
            MicrosoftWin32.RegistryKey TempRegistryKeyCMX = null;
            try
            {
                subkeyNames = RegistryKeyCMX.GetSubKeyNames();
                if (subkeyNames.Contains("SOFTWARE"))
                    TempRegistryKeyCMX = RegistryKeyCMX.OpenSubKey("SOFTWARE", true) as MicrosoftWin32.RegistryKey;
                else
                {
                    TempRegistryKeyCMX = RegistryKeyCMX.CreateSubKey("SOFTWARE") as MicrosoftWin32.RegistryKey;
                    TempRegistryKeyCMX.Flush();
                }
                // The root is not closed at this step because it is the shared LocalMachine
                // object; from the next level on, each parent is closed once its child is open.
                RegistryKeyCMX = TempRegistryKeyCMX;

                subkeyNames = RegistryKeyCMX.GetSubKeyNames();
                if (subkeyNames.Contains("MELMERO"))
                    TempRegistryKeyCMX = RegistryKeyCMX.OpenSubKey("MELMERO", true) as MicrosoftWin32.RegistryKey;
                else
                {
                    TempRegistryKeyCMX = RegistryKeyCMX.CreateSubKey("MELMERO") as MicrosoftWin32.RegistryKey;
                    TempRegistryKeyCMX.Flush();
                }
                RegistryKeyCMX.Close();
                RegistryKeyCMX = TempRegistryKeyCMX;

                subkeyNames = RegistryKeyCMX.GetSubKeyNames();
                if (subkeyNames.Contains("RFID_COMLibrary"))
                    TempRegistryKeyCMX = RegistryKeyCMX.OpenSubKey("RFID_COMLibrary", true) as MicrosoftWin32.RegistryKey;
                else
                {
                    TempRegistryKeyCMX = RegistryKeyCMX.CreateSubKey("RFID_COMLibrary") as MicrosoftWin32.RegistryKey;
                    TempRegistryKeyCMX.Flush();
                }
                RegistryKeyCMX.Close();
                RegistryKeyCMX = TempRegistryKeyCMX;
            }
            catch
            {
                if (_CanShowMessageBox)
                    MessageBox.Show("Доступ к реестру запрещен (отсутсвуют необходимые разрешения)", "Ошибка", MessageBoxButtons.OK);
                else
                    EventLog.WriteEntry(_SourceIDToSaveLog, "Доступ к реестру запрещен (отсутсвуют необходимые разрешения)", EventLogEntryType.Error);
                RegistryKeyCMX = null;
            }
            return RegistryKeyCMX;
        }

        /// <summary>
        /// Opens the child read-only and closes the parent, so the walk in getRegConfigParam holds
        /// one open key at a time; the result is null when the child is missing.
        /// </summary>
        private static MicrosoftWin32.RegistryKey openSubKeyAndClose(MicrosoftWin32.RegistryKey ParentKey, string SubKeyName)
        {
            MicrosoftWin32.RegistryKey SubKey = ParentKey.OpenSubKey(SubKeyName, false);
            closeKey(ParentKey);
            return SubKey;
        }

        private static void closeKey(MicrosoftWin32.RegistryKey Key)
        {
            // The static LocalMachine root is excluded because every call in this class starts
            // from that same object.
            if (Key != null && Key != MicrosoftWin32.Registry.LocalMachine)
                Key.Close();
        }
    }
}

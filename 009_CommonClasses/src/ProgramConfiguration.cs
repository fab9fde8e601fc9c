/*
 * Caches the application's settings section as arrays of trimmed lines, one array per setting
 * name, and serves them as lists, strings, booleans and integers. Refresh reloads the cache from
 * the executable's configuration file at most once per ten seconds, and the static constructor
 * runs it once before any getter. Getters read only the cache: a name not in the cache throws,
 * while empty or multi-valued settings give the caller's default with a logged warning or note.
 * GetNumericFilter instead reads a separate XML file beside the assembly on every call.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Policy;
using System.Threading;
using System.Xml;
using System.Xml.XPath;

namespace CommonClasses
{
    public static class ProgramConfiguration
    {
        /// <summary>
        /// Maps each setting name to its trimmed, non-blank value lines; it is also the lock object
        /// for Refresh.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string[]> listConfigElements;

        private const string FilterConfig = "SpecificFilterParameters.xml";

        /// <summary>
        /// Full path of the filter XML file, set by Refresh and read by GetNumericFilter.
        /// </summary>
        private static string configFilter;
        private static Configuration configData;
        private static ConfigurationSectionGroup configGroup;
        private static ClientSettingsSection settingsSection;
        private static SettingElementCollection settingElements;
        /// <summary>
        /// Time of the last reload; Refresh does nothing until ten seconds have passed since it.
        /// </summary>
        private static DateTime lastRefreshTime = DateTime.Now;

        /// <summary>
        /// Статический конструктор ProgramConfiguration
        /// </summary>
        static ProgramConfiguration()
        {
            listConfigElements = new ConcurrentDictionary<string, string[]>();

            // Backdating by a day makes the first Refresh pass its ten-second check.
            lastRefreshTime = DateTime.Now.AddDays(-1);
            Refresh();
        }

        /// <summary>
        /// И обновление специальных полей - листов
        /// </summary>
        public static void Refresh()
        {
            // The lock makes concurrent refreshes run one after another, and the second then sees
            // the fresh time and skips the reload.
            lock (listConfigElements)
            {
                // True only when lastRefreshTime is more than ten seconds ago; for example, a call
                // four seconds after the last reload returns without rereading the file.
                if (lastRefreshTime.CompareTo(DateTime.Now.AddSeconds(-10)) < 0)
                {
                    lastRefreshTime = DateTime.Now;

                    var codeBase = Assembly.GetExecutingAssembly().CodeBase;
                    var codeBaseDir = Path.GetDirectoryName(codeBase);
                    if (codeBaseDir == null)
                    {
                        throw new Exception("Directory name is null.");
                    }
                    // The directory taken from the CodeBase URI keeps a file:\ prefix, which is
                    // removed here to leave a plain directory path.
                    codeBase = codeBaseDir.Replace(@"file:\", String.Empty);
                    configFilter = String.Format("{0}\\{1}", codeBase, FilterConfig);

                    // скачиваю из файла конфигурации в память
                    configData = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    configGroup = configData.SectionGroups["applicationSettings"];

                    // If the group is absent, settingElements keeps its earlier collection. On the
                    // first run it is still null, so the loop below fails and the generic
                    // exception is thrown.
                    if (configGroup != null)
                    {
                        settingsSection = (ClientSettingsSection)configGroup.Sections["MELMERO.CommunicationServer.Properties.Settings"];
                        settingElements = settingsSection.Settings;
                    }

                    // и обновляю из памяти
                    var actualNames = new HashSet<string>();
                    try
                    {
                        foreach (SettingElement settingElement in settingElements)
                        {
                            actualNames.Add(settingElement.Name);
                            // Each value is split into lines, trimmed, and stripped of blank
                            // lines. For example, inner text made of a line break, '  a', an empty
                            // line and ' b ' becomes the two entries a and b, and a single-line
                            // value gives a one-element array.
                            List<string> elementValues =
                                settingElement.Value.ValueXml.InnerText.Split('\n', '\r')
                                              .Where(value => value.Trim().Length > 0)
                                              .Select(value => value.Trim())
                                              .ToList();

                            // An existing key is replaced with the new lines, not merged with the
                            // old ones.
                            listConfigElements.AddOrUpdate(
                                settingElement.Name,
                                elementValues.ToArray(),
                                (exKey, exVal) => { return elementValues.ToArray(); });
                        }

                        // Keys no longer in the file are collected first and then removed, so
                        // getters throw for them instead of returning an old value.
                        foreach (var staleKey in listConfigElements.Keys.Where(k => !actualNames.Contains(k)).ToList())
                        {
                            string[] removed;
                            listConfigElements.TryRemove(staleKey, out removed);
                        }
                    }
                    catch
                    {
                        // Any failure while reading the elements, including a null collection, is
                        // replaced by this one generic exception, and the original message is
                        // lost.
                        throw
                            new Exception (
                                "Отсутствует конфигурационный файл приложения или его формат не соответствует ожидаемому.");
                    }
                }
            }
        }

        /// <summary>
        /// Получение списка значений по имени настройки
        /// </summary>
        /// <param name="settingName">Имя переменной.</param>
        /// <returns>Список значение перменной.</returns>
        public static List<string> GetList(string settingName)
        {
            // RefreshSection reloads only ConfigurationManager's copy of that section; the list
            // below still comes from the cache filled by the last Refresh.
            ConfigurationManager.RefreshSection(settingName);
            string[] retVal = null;

            // An absent name throws, while a present name with no lines returns an empty list
            // rather than an exception.
            if (!listConfigElements.ContainsKey(settingName)) throw new Exception("В конфигурационном файле отсутствует параметр '" + settingName + "'.");

            while (!listConfigElements.TryGetValue(settingName, out retVal)) Thread.Sleep(20);

            if (retVal != null) return retVal.ToList();
            
            throw new Exception("В конфигурационном файле отсутствует параметр '" + settingName + "'.");
        }

        /// <summary>
        /// Получение переменной по имени настройки
        /// </summary>
        /// <param name="settingName">Имя переменной.</param>
        /// <param name="defaultValue">Если данные отсуствуют, то возвращается это значение</param>
        /// <returns>Значение перменной.</returns>
        public static string GetString(string settingName, string defaultValue)
        {
            string[] retVal = null;

            // Unlike GetBoolean and GetNumeric, this method does not catch the missing-name
            // exception.
            if (!listConfigElements.ContainsKey(settingName)) throw new Exception("В конфигурационном файле отсутствует параметр '" + settingName + "'.");

            while (!listConfigElements.TryGetValue(settingName, out retVal)) Thread.Sleep(20);

            // Zero lines and more than one line both log a warning and give defaultValue; for
            // example, a value written on two lines, a and b, returns the default, not a.
            if (retVal == null || retVal.Length == 0)
            {
                Log.Write("В конфигурационном файле отсутствует параметр '" + settingName + "'.", System.Diagnostics.EventLogEntryType.Warning);
                return defaultValue;
            }

            if (retVal.Length > 1)
            {
                Log.Write("В конфигурационном файле у параметра '" + settingName + "' слишком много значений.", System.Diagnostics.EventLogEntryType.Warning);
                return defaultValue;
            }

            return retVal[0];
        }
        /// <summary>
        /// Получение переменной по имени настройки
        /// </summary>
        /// <param name="settingName">Имя переменной.</param>
        /// <param name="defaultValue">Если данные отсуствуют, то возвращается это значение</param>
        /// <returns>Значение перменной.</returns>
        public static bool GetBoolean(string settingName, bool defaultValue)
        {
            string[] retVal = null;
            try
            {
                // Thrown only to reach the catch below, so a missing name logs an error and
                // returns defaultValue.
                if (!listConfigElements.ContainsKey(settingName)) throw new Exception("В конфигурационном файле отсутствует параметр '" + settingName + "'.");
                while (!listConfigElements.TryGetValue(settingName, out retVal)) Thread.Sleep(20);

                if (retVal == null)
                {
                    Log.Write("В конфигурационном файле отсутствует параметр '" + settingName + "'.", System.Diagnostics.EventLogEntryType.Warning);
                    return defaultValue;
                }

                if (retVal.Length > 1)
                {
                    Log.Write("В конфигурационном файле у параметра '" + settingName + "' слишком много значений.", System.Diagnostics.EventLogEntryType.Warning);
                    return defaultValue;
                }

                // Convert.ToBoolean accepts true or false in any letter case, with surrounding
                // spaces allowed. An empty array fails on index 0, and other text such as yes
                // throws; both land in the catch and give defaultValue.
                return Convert.ToBoolean(retVal[0]);
            }
            catch (Exception e)
            {
                Log.Write("Чтение конфигурационного файла\r\n" + e.Message, System.Diagnostics.EventLogEntryType.Error);
            }

            return defaultValue;
        }
        /// <summary>
        /// Получение переменной по имени настройки
        /// </summary>
        public static bool GetBooleanOnce(string settingName, bool defaultValue)
        {
            string[] retVal = null;
            // Here a missing name throws to the caller, since nothing in this method catches it.
            if (!listConfigElements.ContainsKey(settingName)) throw new Exception("В конфигурационном файле отсутствует параметр '" + settingName + "'.");

            if (listConfigElements != null && listConfigElements.TryGetValue(settingName, out retVal))
                if (retVal != null && retVal.Length == 1)
                {
                    bool bVal = false;
                    // Unparsable text such as 1 or yes silently gives defaultValue, with nothing
                    // logged.
                    if (!Boolean.TryParse(retVal[0], out bVal)) bVal = defaultValue;
                    return bVal;
                }
            // Reached for zero or several lines, or a failed lookup; CheckRetVal logs only the
            // several-lines and null cases.
            CheckRetVal(retVal, settingName);

            return defaultValue;
        }

        /// <summary>
        /// Получение переменной по имени настройки
        /// </summary>
        /// <param name="settingName">Имя переменной.</param>
        /// <param name="defaultValue">Если данные отсуствуют, то возвращается это значение</param>
        /// <returns>Значение перменной.</returns>
        public static int GetNumeric(string settingName, int defaultValue)
        {
            string[] retVal = null;
            try
            {
                // Thrown only to reach the catch below, so a missing name logs an error and
                // returns defaultValue.
                if (!listConfigElements.ContainsKey(settingName)) throw new Exception("В конфигурационном файле отсутствует параметр '" + settingName + "'.");
                while (!listConfigElements.TryGetValue(settingName, out retVal)) Thread.Sleep(20);
                if (retVal == null) throw new Exception ("В конфигурационном файле отсутствуют данные для '" + settingName + "'.");

                if (retVal.Length > 1)
                {
                    Log.Write("В конфигурационном файле у параметра '" + settingName + "' слишком много значений.", System.Diagnostics.EventLogEntryType.Warning);
                    return defaultValue;
                }

                // Convert.ToInt32 throws on text such as 12a or on a value past Int32 range such
                // as 3000000000, and an empty array fails on index 0. Each of these logs an error
                // and returns defaultValue.
                return Convert.ToInt32(retVal[0]);
            }
            catch (Exception e)
            {
                Log.Write("Чтение конфигурационного файла\r\n" + e.Message, System.Diagnostics.EventLogEntryType.Error);
            }

            return defaultValue;
        }
        /// <summary>
        /// Получение переменной по имени настройки
        /// </summary>
        public static int GetNumericOnce(string settingName, int defaultValue)
        {
            string[] retVal = null;
            if (!listConfigElements.ContainsKey(settingName)) throw new Exception("В конфигурационном файле отсутствует параметр '" + settingName + "'.");

            if (listConfigElements != null && listConfigElements.TryGetValue(settingName, out retVal))
                if (retVal != null && retVal.Length == 1)
                {
                    int iVal = defaultValue;
                    // A failed Int32.TryParse returns defaultValue without logging; for example,
                    // 8080 gives 8080, while 80 80 gives the default.
                    if (!Int32.TryParse(retVal[0], out iVal)) iVal = defaultValue;
                    return iVal;
                }
            CheckRetVal(retVal, settingName);

            return defaultValue;
        }
        public static int GetNumericFilter(string settingName)
        {
            List<string> retVal;
            // The XPath selects every string item of the setting's ArrayOfString in the filter
            // file, with settingName inserted into the quoted name test as is.
            var xpath = String.Format("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = '{0}']/value/ArrayOfString/string", settingName);
            // Reads the file anew on each call; the bool result is not used, because an empty list
            // is handled below.
            GetValue(configFilter, xpath, null, null, out retVal);

            if (retVal != null)
            {
                // Takes the first item that contains timeout= in any letter case.
                string foundStr = retVal.FirstOrDefault(s => s.ToLower().Contains("timeout="));

                if (!String.IsNullOrWhiteSpace(foundStr))
                {
                    // Only the text before the first semicolon is used. For example,
                    // Timeout=30;Port=5 gives 30, while Port=5;Timeout=30 leaves port=5, which
                    // fails to parse and ends in the exception below.
                    string strVal = foundStr.Split(';')[0].ToLower().Replace("timeout=", String.Empty);
                    if (!string.IsNullOrWhiteSpace(strVal))
                    {
                        int intVal;
                        var parsed = int.TryParse(strVal, out intVal);
                        if (parsed)
                        {
                            return intVal;
                        }
                    }
                }
            }

            // Also reached when no item has a parsable timeout, so callers get an exception rather
            // than a default.
            throw new Exception("В конфигурационном файле отсутствует параметр '" + settingName + "'.");
        }

        /// <summary>
        /// Collects from configPath the text of each node matched by path, or that node's attribute
        /// when attribute is given. When filter is set, only values containing it are kept. Returns
        /// whether anything was collected.
        /// </summary>
        private static bool GetValue(string configPath, string path, string attribute, string filter, out List<string> value)
        {
            value = new List<string>();

            try
            {
                var document = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched.
                document.XmlResolver = null;
                // FileShare.ReadWrite lets the file be read while another process has it open for
                // writing.
                using (var stream = new FileStream(configPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    document.Load(stream);
                }

                var navigator = document.CreateNavigator();

                // A null path returns false with an empty list, even though the file has already
                // been loaded.
                if (path == null)
                {
                    return false;
                }
                // If the expression yields a number or string instead of nodes, this cast throws
                // and ends in the exception below.
                var nodes = (XPathNodeIterator)navigator.Evaluate(path);
                if (nodes != null)
                {
                    while (nodes.MoveNext())
                    {
                        if (nodes.Current != null)
                        {
                            if (attribute != null)
                            {
                                var val = nodes.Current.GetAttribute(attribute, string.Empty);
                                if (filter != null)
                                {
                                    if (val.Contains(filter))
                                    {
                                        value.Add(val);
                                    }
                                }
                                else
                                {
                                    value.Add(val);
                                }
                            }
                            else
                            {
                                if (filter != null)
                                {
                                    if (nodes.Current.Value.Contains(filter))
                                    {
                                        value.Add(nodes.Current.Value);
                                    }
                                }
                                else
                                {
                                    value.Add(nodes.Current.Value);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, such as a missing file or bad XML, becomes this exception, which
                // names the XPath rather than the setting.
                throw new Exception(String.Format("В конфигурационном файле отсутствует параметр '{0}'.", path));
            }
            return value.Count > 0;
        }

        /// <summary>
        /// Получение переменной по имени настройки
        /// </summary>
        public static string GetStringOnce(string settingName, string defaultString)
        {
            string[] retVal = null;
            if (!listConfigElements.ContainsKey(settingName)) throw new Exception("В конфигурационном файле отсутствует параметр '" + settingName + "'.");

            // A single line is returned as is; zero or several lines give defaultString, and
            // CheckRetVal notes the several-lines case.
            if (listConfigElements != null && listConfigElements.TryGetValue(settingName, out retVal))
                if (retVal != null && retVal.Length == 1) return retVal[0];
            CheckRetVal(retVal, settingName);

            return defaultString;
        }

        /// <summary>
        /// Logs, as Information with event id 0, that a setting had several lines or was absent; an
        /// empty array logs nothing. Id 0 keeps these notes clear of the id-1000 suppression in
        /// Log.Write, so they are written even with EnableInfoMessages off.
        /// </summary>
        private static void CheckRetVal(string[] retVal, string settingName)
        {
            if (retVal != null)
            {
                if (retVal.Length > 1) Log.Write(String.Format("В конфигурационном файле у параметра '{0}' слишком много значений.{1}Присвоено значение по умолчанию.", settingName, Environment.NewLine), System.Diagnostics.EventLogEntryType.Information);
            }
            else
            {
                Log.Write(String.Format("В конфигурационном файле отсутствует параметр '{0}'.{1}Присвоено значение по умолчанию.", settingName, Environment.NewLine), System.Diagnostics.EventLogEntryType.Information);
            }
        }
    }
}

/*
 * Shared static helpers for the manager. They turn a reader model name into a reader type string,
 * and hold a process-wide current reader license and a default table of per-model connection
 * values. They also read one applicationSettings section of the running program's config file into
 * a dictionary of string lists, and switch a window into or out of a busy state.
 * SettingsOptions.Load passes its own dictionary to GetAppSettings, which fills it in place. The
 * only state is the two static fields, so replacing ReadersOptionsStore or changing
 * curReaderLicense affects every caller.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;

namespace AdapterManager
{
    public static class Common
    {
        /// <summary>
        /// Получить модель считывателя в нужном формате
        /// </summary>
        /// <param name="readerModel">Модель считывателя</param>
        /// <returns></returns>
        public static string GetReaderType(string readerModel)
        {
            // Blank or null input comes back unchanged, and a name already ending in "Reader" is
            // kept as is, e.g. "LLRPReader". The one special model literal maps to "TCPReader".
            // Anything else gets the suffix added, so "Nordic" becomes "NordicReader".
            if (string.IsNullOrWhiteSpace(readerModel))
                return readerModel;
            else if (readerModel.EndsWith("Reader"))
                return readerModel;
            else if (readerModel.Equals("Moбильный терминал"))
                return "TCPReader";
            else
                return readerModel + "Reader";
        }

        /// <summary>
        /// Информация по выбранному считывателю
        /// </summary>
        public static ReaderLicense curReaderLicense = new ReaderLicense();

        /// <summary>
        /// Параметры подключения к считывателям
        /// </summary>
        private static List<SettingsOptions> readersOptionsStore = new List<SettingsOptions>
        {
            new SettingsOptions {ReaderModelStr = "Nordic", ReaderPowerStr = "30", ReaderRSSIDbmStr = "-70"},
            new SettingsOptions {ReaderModelStr = "ThingMagic", ReaderPowerStr = "50", ReaderRSSIDbmStr = "-60"},
            new SettingsOptions {ReaderModelStr = "LLRP", ReaderPowerStr = "50", ReaderRSSIDbmStr = "-70"},
            new SettingsOptions {ReaderModelStr = "Keytex", ReaderPowerStr = "50", ReaderRSSIDbmStr = "-70"},
            new SettingsOptions {ReaderModelStr = "RoyalRay", ReaderPowerStr = "30", ReaderRSSIDbmStr = "-100"},
            new SettingsOptions {ReaderModelStr = "BELRORO", ReaderPowerStr = "100", ReaderRSSIDbmStr = "-100"},
            new SettingsOptions {ReaderModelStr = "Vanch", ReaderPowerStr = "100", ReaderRSSIDbmStr = "-100"},
            new SettingsOptions {ReaderModelStr = "Winnix", ReaderPowerStr = "100", ReaderRSSIDbmStr = "-100"},
            new SettingsOptions {ReaderModelStr = "FEIG", ReaderPowerStr = "100", ReaderRSSIDbmStr = "-100"},
            new SettingsOptions {ReaderModelStr = "Moбильный терминал", ReaderPowerStr = "100", ReaderRSSIDbmStr = "-100"},
        };
        /// <summary>
        /// Получить параметры подключения к считывателям
        /// </summary>
        public static List<SettingsOptions> ReadersOptionsStore
        {
            get {return readersOptionsStore; }
            // The field is static, so the setter swaps the whole list for every caller at once;
            // until then the initializer entries above are the defaults.
            set { readersOptionsStore = value; }
        }

        /// <summary>
        /// Получить данные из конфигурационного файла адаптера
        /// </summary>
        /// <param name="sectionName">Секция</param>
        /// <param name="options">Данные</param>
        /// <returns></returns>
        internal static bool GetAppSettings(string sectionName, ref Dictionary<string, List<string>> options)
        {
            // Maps the configuration file of the current AppDomain, normally the executable's
            // .config. It is opened with ConfigurationUserLevel.None, so only application-level
            // values are seen, not per-user ones.
            ExeConfigurationFileMap exeConfigFileMap = new ExeConfigurationFileMap();
            exeConfigFileMap.ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(exeConfigFileMap, ConfigurationUserLevel.None);
            if (config == null)
                return false;

            ConfigurationSectionGroup configSection = config.GetSectionGroup("applicationSettings");
            if (configSection == null)
                return false;

            // Looks up the named section inside applicationSettings. Each early return leaves
            // options exactly as the caller passed it, because Clear only runs once the section is
            // found.
            ClientSettingsSection clientSettingsSection = (ClientSettingsSection)configSection.Sections[sectionName];

            if (clientSettingsSection == null)
                return false;

            options.Clear();
            foreach (SettingElement element in clientSettingsSection.Settings)
            {
                string key = element.Name;
                if (key == null)
                    continue;

                // Each setting is parsed on its own. A failure on one is swallowed and the loop
                // goes on, including Add throwing for a repeated name. So the first setting with a
                // given name wins, and the method still returns true.
                try
                {
                    if (element.SerializeAs == SettingsSerializeAs.String)
                    {
                        // String-serialized values become a list of one item, or an empty list
                        // when the text is blank or whitespace.
                        string value = element.Value.ValueXml.InnerText;
                        if (string.IsNullOrWhiteSpace(value))
                            options.Add(key, new List<string>());
                        else
                            options.Add(key, new List<string> { value });
                    }
                    else if (element.SerializeAs == SettingsSerializeAs.Xml)
                    {
                        // Xml-serialized values must hold an XML-serialized string array
                        // (ArrayOfString root), and each array element becomes one list item.
                        // Settings stored any other way add nothing to options.
                        using (TextReader reader = new StringReader(element.Value.ValueXml.InnerXml))
                        {
                            XmlSerializer xmlSerializer = new XmlSerializer(typeof(string[]));
                            object obj = xmlSerializer.Deserialize(reader);
                            if (obj == null)
                            {
                                options.Add(key, new List<string>());
                                continue;
                            }
                            string[] values = (string[])obj;
                            options.Add(key, values.ToList());
                        }
                    }
                }
                catch
                { }
            }
            return true;
        }

        /// <summary>
        /// индикация запроса
        /// </summary>
        /// <param name="win"></param>
        /// <param name="v"></param>
        public static void WaitBar(Window win, bool v)
        {
            // Passing true disables the window's input and forces the wait cursor
            // application-wide. Passing false re-enables the window and sets an explicit Arrow
            // override rather than clearing the override.
            win.IsEnabled = !v;
            Mouse.OverrideCursor = v ? Cursors.Wait : Cursors.Arrow;
        }
    }
}

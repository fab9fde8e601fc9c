/*
 * Reads and edits reader settings kept as string lists in an XML application configuration file.
 * Each named setting is an ArrayOfString of text entries of the forms "ip;type" or "ip:port;type"
 * (physical readers), "ip;ant=name" (logical reader links) and "key=value" (descriptions, filters,
 * database flags and filter parameters). Reads go through GetList, which fetches one setting's
 * string list by XPath, and the StringTo* parsers split those entries on ';', ':' and '='. Most
 * writes go through private helpers that take lockAppFile, call CureConfiguration so the target
 * setting exists, and then hand the XPath, filter and new entry to XMLDealer, which works on the
 * file at configFile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Windows;
using System.Reflection;

namespace AdminConsolCS
{
    /// <summary>
    /// Configuration store used by the admin console through IDataConfigurable; every operation
    /// reopens the file at configFile rather than using a cached document.
    /// </summary>
    public class AppFileConfiguration : IDataConfigurable
    {
        /// <summary>
        /// Path of the XML configuration file; every read and write in the class targets it.
        /// </summary>
        private readonly string configFile;
        /// <summary>
        /// Filled by Init in server mode; the read and write methods shown here go to the file
        /// directly instead of using it.
        /// </summary>
        private readonly XmlDocument xmlConfigFile = new XmlDocument();
        /// <summary>
        /// Serializes read-modify-write cycles on the file within one instance; a second instance
        /// pointing at the same file has its own lock object.
        /// </summary>
        private readonly object lockAppFile = new object();
            
        /// <summary>
        /// The path is stored before Init runs, because Init reads configFile rather than its own
        /// argument.
        /// </summary>
        public AppFileConfiguration(string configExePath, bool isServer)
        {
            configFile = configExePath;
            Init(configExePath, isServer);
        }

        /// <summary>
        /// Loads the file into xmlConfigFile only when isServer is true and the file exists;
        /// otherwise the document stays empty.
        /// </summary>
        private void Init(string configExePath, bool isServer)
        {
            try
            {
                if (isServer)
                {
                    if (File.Exists(configFile))
                    {
                        FileStream fileStream = null;
                        try
                        {
                            try
                            {
                                // Setting XmlResolver to null before Load stops the parser from
                                // resolving external DTDs or entities named in the file.
                                fileStream = new FileStream(configFile, FileMode.Open);
                                xmlConfigFile.XmlResolver = null;
                                xmlConfigFile.Load(fileStream);
                            }
                            catch
                            {
                            }
                        }
                        finally
                        {
                            // The stream is closed in finally, so the file is not left open
                            // whether Load succeeds or fails; a load failure leaves xmlConfigFile
                            // empty and construction carries on.
                            if (fileStream != null)
                                fileStream.Close();
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns one row per LogicalReaders entry, or null when the list is null or empty; column
        /// 0 holds the text between ';' and '=', column 1 the text before ';' and column 2 the text
        /// after '='. For "R1;2=Gate" the row is {"2", "R1", "Gate"}.
        /// </summary>
        public string[,] GetAntennas()
        {
            string[,] Ants = null;
            try
            {

                List<string> lstAnts = GetList("LogicalReaders");

                if (lstAnts != null && lstAnts.Count > 0)
                {
                    // The array is sized before parsing, so if a later entry throws, the catch
                    // returns it with the rows not yet reached still null.
                    Ants = new string[lstAnts.Count, 3];

                    int j = 0;
                    foreach (string str in lstAnts.ToArray())
                    {
                        // Takes the second '='-separated part; an entry with no '=' throws here
                        // and stops the loop.
                        string lName = str.Split('=')[1];

                        string ip = string.Empty;
                        string name;
                        // Entries without ';' get an empty column 0 and the text before '=' in
                        // column 1, so "R1=Gate" becomes {"", "R1", "Gate"}.
                        if (str.Split(';').Count() > 1)
                        {
                            ip = str.Split(';')[1].Split('=')[0];
                            name = str.Split(';')[0];
                        }
                        else
                        {
                            name = str.Split('=')[0];
                        }


                        Ants[j, 0] = ip;
                        Ants[j, 1] = name;
                        Ants[j, 2] = lName;
                        j++;
                    }
                }
            }
            catch
            {
            }

            return Ants;
        }

        /// <summary>
        /// Needs exactly one ';'; from the part before it returns the text before ':' when there is
        /// zero or one colon, and "" when there are more colons. "R1:100;T" gives "R1".
        /// </summary>
        private static string StringToIP(string str)
        {
            string ipStr = "";

            if (str.Split(';').Length == 2)
            {
                string sub_str = str.Split(';')[0];
                if (sub_str.Split(':').Length == 2)
                {
                    ipStr = sub_str.Split(':')[0];
                }
                else if (sub_str.Split(':').Length == 1)
                {
                    ipStr = sub_str.Split(':')[0];
                }
            }
            else
            {
                throw new FormatException(string.Format("Входной параметр имеет неверный формат. Параметр = {0}", str));
            }

            return ipStr;
        }

        /// <summary>
        /// Returns everything before the single ';', port included, so "R1:100;T" gives "R1:100";
        /// any other number of ';' throws FormatException.
        /// </summary>
        private static string StringToIPs(string str)
        {
            string ipStr = "";

            if (str.Split(';').Length == 2)
            {
                string sub_str = str.Split(';')[0];
                ipStr = sub_str;
            }
            else
            {
                throw new FormatException(string.Format("Входной параметр имеет неверный формат. Параметр = {0}", str));
            }

            return ipStr;
        }

        /// <summary>
        /// Parses the number after ':' in the part before ';', giving 100 for "R1:100;T" and null
        /// for "R1;T"; int.Parse throws if that text is not an integer.
        /// </summary>
        private static int? StringToPort(string str)
        {
            int? port = null;
            if (str.Split(';').Length == 2)
            {
                string sub_str = str.Split(';')[0];
                if (sub_str.Split(':').Length == 2)
                {
                    port = int.Parse(sub_str.Split(':')[1]);
                }

            }
            else
            {
                throw new FormatException(string.Format("Входной параметр имеет неверный формат. Параметр = {0}", str));
            }

            return port;
        }

        /// <summary>
        /// Returns the reader type after the single ';', so "R1:100;T" gives "T".
        /// </summary>
        private static string StringToType(string str)
        {
            string type;

            if (str.Split(';').Length == 2)
            {
                type = str.Split(';')[1];
            }
            else
            {
                throw new FormatException(string.Format("Входной параметр имеет неверный формат. Параметр = {0}", str));
            }

            return type;
        }

        /// <summary>
        /// Returns the logical reader name after '=' and throws FormatException unless the entry
        /// holds exactly one '='.
        /// </summary>
        private static string StringToLName(string str)
        {
            string lName;
            if (str.Split('=').Length == 2)
            {
                lName = str.Split('=')[1];
            }
            else
            {
                throw new FormatException(string.Format("Входной параметр имеет неверный формат. Параметр = {0}", str));
            }

            return lName;
        }

        /// <summary>
        /// Same split as StringToLName, applied to "name=filter" entries of EventsFilters.
        /// </summary>
        private static string StringToFilter(string str)
        {
            string filterName;
            if (str.Split('=').Length == 2)
            {
                filterName = str.Split('=')[1];
            }
            else
            {
                throw new FormatException(string.Format("Входной параметр имеет неверный формат. Параметр = {0}", str));
            }

            return filterName;
        }

        /// <summary>
        /// Accepts only "name=True" or "name=False" style entries (bool.TryParse ignores case); a
        /// missing '=' or a value that is not a boolean throws FormatException.
        /// </summary>
        private static bool StringToWriteToDB(string str)
        {
            bool isWriteToDB;
            if ((str.Split('=').Length != 2)
                || (!bool.TryParse(str.Split('=')[1], out isWriteToDB)))
            {
                throw new FormatException(string.Format("Входной параметр имеет неверный формат. Параметр = {0}", str));
            }

            return isWriteToDB;
        }

        /// <summary>
        /// Appends itemValue to the named setting's string list, with no filter, so an identical
        /// entry already present is not checked for here.
        /// </summary>
        private void AddArrayOfStringValue(string nodeName, string itemValue)
        {
            lock(lockAppFile)
            {
                // CureConfiguration must run first so the setting element exists before the XPath
                // below is evaluated against the file.
                CureConfiguration(configFile, nodeName);
                string nodeSearch = string.Format("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = '{0}']/value/ArrayOfString/string", nodeName);
                XMLDealer.AddValue(configFile, nodeSearch, null, null, itemValue);
            }
        }

        /// <summary>
        /// Two-argument removal: passes itemValue to XMLDealer.DeleteValue as the match text and
        /// does not call CureConfiguration, so a missing setting is left missing.
        /// </summary>
        private void RemoveArrayOfStringValue(string nodeName, string itemValue)
        {
            lock(lockAppFile)
            {
                string nodeSearch = string.Format("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = '{0}']/value/ArrayOfString/string", nodeName);
                XMLDealer.DeleteValue(configFile, nodeSearch, null, itemValue);
            }
        }

        /// <summary>
        /// Add-or-replace keyed by filter; callers pass a "key=" prefix such as "name=" so an
        /// existing entry for that key is overwritten instead of duplicated.
        /// </summary>
        private void AddOrReplaceArrayOfStringValue(string nodeName, string filter, string itemValue)
        {
            lock(lockAppFile)
            {

                CureConfiguration(configFile, nodeName);
                string nodeSearch = string.Format("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = '{0}']/value/ArrayOfString/string", nodeName);
                XMLDealer.AddOrReplaceValue(configFile, nodeSearch, null, filter, itemValue);
            }
        }

        /// <summary>
        /// Variant of the add-or-replace helper that passes the filter to XMLDealer's end-filter
        /// method; UpdateAntennas passes the full entry as both filter and value.
        /// </summary>
        private void AddOrReplaceArrayOfStringValueEndFilter(string nodeName, string filter, string itemValue)
        {
            lock(lockAppFile)
            {

                CureConfiguration(configFile, nodeName);
                string nodeSearch = string.Format("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = '{0}']/value/ArrayOfString/string", nodeName);
                XMLDealer.AddOrReplaceValueEndFilter(configFile, nodeSearch, null, filter, itemValue);
            }
        }

        /// <summary>
        /// Variant passing the filter to XMLDealer's start-filter method; ChangeDefaultParam uses
        /// it with a "param=" prefix.
        /// </summary>
        private void AddOrReplaceArrayOfStringValueStartFilter(string nodeName, string filter, string itemValue)
        {
            lock(lockAppFile)
            {

                CureConfiguration(configFile, nodeName);
                string nodeSearch = string.Format("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = '{0}']/value/ArrayOfString/string", nodeName);
                XMLDealer.AddOrReplaceValueStartFilter(configFile, nodeSearch, null, filter, itemValue);
            }
        }

        /// <summary>
        /// Returns whatever XMLDealer.ReplaceValue reports; UpdatePhReader relies on a false result
        /// to retry with a second filter.
        /// </summary>
        private bool ReplaceArrayOfStringValue(string nodeName, string filter, string itemValue)
        {
            bool maked = false;
            lock(lockAppFile)
            {

                CureConfiguration(configFile, nodeName);
                string nodeSearch = string.Format("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = '{0}']/value/ArrayOfString/string", nodeName);
                maked = XMLDealer.ReplaceValue(configFile, nodeSearch, null, filter, itemValue);
            }

            return maked;
        }

        /// <summary>
        /// Three-argument removal edits the file directly: loads it, finds the setting whose name
        /// attribute equals nodeName under the section named by CommServiceHelper.ServiceSection,
        /// removes matching strings and saves. itemValue is not used, and errors are reported
        /// through MainWindow.ErrorMessage instead of thrown.
        /// </summary>
        private void RemoveArrayOfStringValue(string nodeName, string filter, string itemValue)
        {
            try
            {
                lock(lockAppFile)
                {

                    var xd = new XmlDocument();
                    xd.XmlResolver = null;
                    xd.Load(configFile);

                    XmlNode xn = xd.SelectSingleNode("configuration");
                    if (xn != null)
                    {
                        XmlNode xnn = xn.SelectSingleNode("applicationSettings");
                        if (xnn != null)
                        {
                            // The section element is looked up by
                            // CommServiceHelper.ServiceSection, the same name CureConfiguration
                            // uses when it creates the section.
                            XmlNode xnnn = xnn.SelectSingleNode(AdminConsolCS.Common.CommServiceHelper.ServiceSection);
                            if (xnnn != null)
                            {
                                foreach (XmlElement el in xnnn.ChildNodes)
                                {
                                    // находим секцию по параметру nodeName
                                    if (el.Attributes["name"].Value.Equals(nodeName))
                                    {
                                        XmlNode value = el.SelectSingleNode("value");
                                        if (value != null)
                                        {
                                            XmlNode arrayOfString = value.SelectSingleNode("ArrayOfString");
                                            if (arrayOfString != null)
                                            {
                                                XmlNodeList strings = arrayOfString.SelectNodes("string");
                                                if (strings != null)
                                                {
                                                    foreach (XmlElement stringxn in strings)
                                                    {
                                                        // A string is removed if it starts or ends with
                                                        // filter; for filter "R1=" both "R1=Main door" and
                                                        // any entry ending in "R1=" go.
                                                        if (stringxn.InnerText.StartsWith(filter) || stringxn.InnerText.EndsWith(filter))
                                                        {
                                                            arrayOfString.RemoveChild(stringxn);
                                                        }
                                                    }

                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                    // The document is saved even when nothing matched, so the file is rewritten on
                    // every call that gets this far.
                    xd.Save(configFile);
                }
            }
            catch(Exception ex)
            {
                MainWindow.ErrorMessage(ex, MethodBase.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Returns the inner texts of the named setting's string elements through
        /// XMLDealer.GetValueNew; callers that loop over the result without a null check assume it
        /// returns a list.
        /// </summary>
        private List<string> GetList(string nodeName)
        {

            List<string> list;
            string nodeSearch = string.Format("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = '{0}']/value/ArrayOfString/string", nodeName);
            XMLDealer.GetValueNew(configFile, nodeSearch, null, null, out list);

            return list;
        }


        /// <summary>
        /// Collects the "ip" or "ip:port" part of every PhisicalReaders entry; the first malformed
        /// entry ends the loop and the addresses gathered so far are returned.
        /// </summary>
        public System.Collections.Generic.List<string> GetPhysicalReadersIPs()
        {
            System.Collections.Generic.List<string> ipReaders = new System.Collections.Generic.List<string>();

            try
            {
                System.Collections.Generic.List<string> phReaders = GetList("PhisicalReaders");

                for (int i = 0; i < phReaders.Count; i++)
                {
                    string ipStr = StringToIPs(phReaders[i]);
                    ipReaders.Add(ipStr);
                }
            }
            catch
            {
            }

            return ipReaders;
        }

        /// <summary>
        /// Returns the port of the first PhisicalReaders entry containing "ip;" or "ip:", or null
        /// if there is none or that entry has no port.
        /// </summary>
        public int? GetPort(string ip)
        {
            int? port = null;

            System.Collections.Generic.List<string> phReaders = GetList("PhisicalReaders");
            for (int i = 0; i < phReaders.Count; i++)
            {
                // Matching is by substring, so "ip;" also matches an entry whose address only ends
                // with the given text.
                if (
                    (phReaders[i].Contains(string.Format("{0};", ip))) ||
                    (phReaders[i].Contains(string.Format("{0}:", ip)))
                    )
                {
                    port = StringToPort(phReaders[i]);
                    break;
                }
            }

            return port;
        }

        /// <summary>
        /// Same lookup as GetPort, returning the text after ';' of the first matching entry, or
        /// null.
        /// </summary>
        public string GetType(string ip)
        {
            string readerType = null;

            System.Collections.Generic.List<string> phReaders = GetList("PhisicalReaders");
            for (int i = 0; i < phReaders.Count; i++)
            {
                if (phReaders[i].Contains(string.Format("{0};", ip)) || phReaders[i].Contains(string.Format("{0}:", ip)))
                {
                    readerType = StringToType(phReaders[i]);
                    break;
                }
            }

            return readerType;
        }

        /// <summary>
        /// Adds "ip;type" or "ip:port;type" to PhisicalReaders and returns true, or returns false
        /// without writing if the reader is already listed.
        /// </summary>
        public bool AddPhReader(string ip, int? port, string type)
        {
            bool ret = false;
            System.Collections.Generic.List<string> phReaders = GetList("PhisicalReaders");

            // With a port, only the exact "ip:port;" pair counts as present, so the same address
            // can be added again with a different port; without a port, any entry containing "ip;"
            // or "ip:" blocks the add.
            bool ipInWork = (port != null)
                ? (phReaders.Exists(x => x.Contains(string.Format("{0}:{1};", ip, port))))
                : (phReaders.Exists(x => (x.Contains(string.Format("{0};", ip)) || x.Contains(string.Format("{0}:", ip)))));


            if (!ipInWork)
            {
                // These two types are stored with port -1, so an entry such as
                // "R1:-1;HIDOmnikeyReader" is written even when no port was given.
                if (type.Equals("ThingMagicReader") || type.Equals("HIDOmnikeyReader"))
                    port = -1;

                // port.Equals(null) is true when the nullable has no value, which selects the
                // "ip;type" form; for example ("R1", 100, "T") gives "R1:100;T".
                string itemValue = (port.Equals(null) ? string.Format("{0};{1}", ip, type) : string.Format("{0}:{1};{2}", ip, port, type));
                XMLDealer.AddValue(configFile, "configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = 'PhisicalReaders']/value/ArrayOfString/string", null, null, itemValue);
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Enum overload of AddPhReader; the type is written using the enum value's name.
        /// </summary>
        public bool AddPhReader(string ip, int? port, ReaderTypeEnum type)
        {
            bool ret = false;
            System.Collections.Generic.List<string> phReaders = GetList("PhisicalReaders");

            bool ipInWork = (port != null)
                ? (phReaders.Exists(x => x.Contains(string.Format("{0}:{1};", ip, port))))
                : (phReaders.Exists(x => (x.Contains(string.Format("{0};", ip)) || x.Contains(string.Format("{0}:", ip)))));

            if (!ipInWork)
            {
                // This overload also forces port -1 for NordicReader, which the string overload
                // does not.
                if (type == ReaderTypeEnum.ThingMagicReader
                    || type == ReaderTypeEnum.NordicReader
                    || type == ReaderTypeEnum.HIDOmnikeyReader)
                {
                    port = -1;
                }

                string itemValue = (port.Equals(null) ? string.Format("{0};{1}", ip, type) : string.Format("{0}:{1};{2}", ip, port, type));
                XMLDealer.AddValue(configFile, "configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = 'PhisicalReaders']/value/ArrayOfString/string", null, null, itemValue);
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Removes PhisicalReaders entries by passing "ip;" to XMLDealer.DeleteValue; the list
        /// fetched first does not affect what is removed.
        /// </summary>
        public void RemovePhReader(string ip)
        {
            System.Collections.Generic.List<string> phReaders = GetList("PhisicalReaders");

            RemoveArrayOfStringValue("PhisicalReaders", String.Format("{0};", ip));
        }

        /// <summary>
        /// Prefers the "ip;" match text when an entry contains it and falls back to the bare ip
        /// otherwise; it does nothing if neither occurs.
        /// </summary>
        public void SuspendPhReader(string ip)
        {
            System.Collections.Generic.List<string> phReaders = GetList("PhisicalReaders");

            bool ipInWorkDoubl = (phReaders.Exists(x => (x.Contains(string.Format("{0};", ip)))));
            bool ipInWorkSingl = (phReaders.Exists(x => (x.Contains(string.Format("{0}", ip)))));

            if (ipInWorkDoubl)
            {
                RemoveArrayOfStringValue("PhisicalReaders", String.Format("{0};", ip));
            }
            else if (ipInWorkSingl)
            {
                RemoveArrayOfStringValue("PhisicalReaders", String.Format("{0}", ip));
            }
        }

        /// <summary>
        /// An empty or whitespace description removes the reader's "ip=" entry from
        /// PhysicalReadersDescriptions; otherwise it writes or overwrites "ip=description".
        /// </summary>
        public void UpdatePhDescription(string ip, string description)
        {
            if (string.IsNullOrWhiteSpace(description))
            {
                // remove
                string filterStrBefore = string.Format("{0}=", ip);

                RemoveArrayOfStringValue("PhysicalReadersDescriptions", filterStrBefore, ip);
            }
            else
            {
                //  AddOrReplace
                string itemDescription = string.Format("{0}={1}", ip, description);
                string filterStrBefore = string.Format("{0}=", ip);

                AddOrReplaceArrayOfStringValue("PhysicalReadersDescriptions", filterStrBefore, itemDescription);
            }
        }

        /// <summary>
        /// Updates the description exactly as UpdatePhDescription does, then rewrites the reader's
        /// PhisicalReaders entry with the new port and type.
        /// </summary>
        public void UpdatePhReader(string ip, int? port, string type, string description)
        {

            if (string.IsNullOrWhiteSpace(description))
            {
                // remove
                string filterStrBefore = string.Format("{0}=", ip);

                RemoveArrayOfStringValue("PhysicalReadersDescriptions", filterStrBefore, ip);
            }
            else
            {
                //  changing
                string itemDescription = string.Format("{0}={1}", ip, description);
                string filterStrBefore = string.Format("{0}=", ip);

                AddOrReplaceArrayOfStringValue("PhysicalReadersDescriptions", filterStrBefore, itemDescription);
            }

            // !port.HasValue selects the portless "ip;type" form, so calling with a null port can
            // turn "R1:100;T" into "R1;T2".
            string itemValue = (!port.HasValue ? string.Format("{0};{1}", ip, type) : string.Format("{0}:{1};{2}", ip, port, type));

            // First tries to replace an entry matched by "ip:" (a reader stored with a port); if
            // nothing was replaced, it retries with "ip;" for a reader stored without one.
            if (!ReplaceArrayOfStringValue("PhisicalReaders", String.Format("{0}:", ip), itemValue))
            {
                ReplaceArrayOfStringValue("PhisicalReaders", String.Format("{0};", ip), itemValue);
            }
        }

        /// <summary>
        /// Returns the description of the first PhysicalReadersDescriptions entry starting with
        /// "ip=", or "" if there is none.
        /// </summary>
        public string GetPhReaderDescription(string phReaderIP)
        {
            string ret = "";

            List<string> dictionary = GetList("PhysicalReadersDescriptions");

            string foundStr = dictionary.Find(x => x.StartsWith(string.Format("{0}=", phReaderIP)));
            if (foundStr != null)
            {
                // Only the text between the first and second '=' is returned, so "R1=Hall=East"
                // yields "Hall".
                ret = (foundStr.Split('=').Count() > 1) ? foundStr.Split('=')[1] : "";
            }

            return ret;
        }

        /// <summary>
        /// Does nothing when name is empty; otherwise sets the reader's filter, sets or clears its
        /// description, and links it to an antenna when ip is given.
        /// </summary>
        public void AddLReader(string ip, int ant, string name, string filterName, string description)
        {
            if (!string.IsNullOrEmpty(name))
            {
                string filterStr = string.Format("{0}=", name);

                // AddEventsFilters - EventsFilters
                if (!string.IsNullOrEmpty(filterName))
                {

                    // An empty filterName leaves any existing EventsFilters entry for this reader
                    // unchanged.
                    string itemFiler = string.Format("{0}={1}", name, filterName);
                    AddOrReplaceArrayOfStringValue("EventsFilters", filterStr, itemFiler);
                }

                // An empty description removes any "name=" entry from LogicalReadersDescriptions.
                if (string.IsNullOrEmpty(description))
                {
                    RemoveArrayOfStringValue("LogicalReadersDescriptions",filterStr, ""); // очистить описание, если метод вызван с пустым описанием
                }
                else
                 {
                     string itemDescription = string.Format("{0}={1}", name, description);
                     AddOrReplaceArrayOfStringValue("LogicalReadersDescriptions", filterStr, itemDescription);
                 }

                // UpdatePhReaderRelations - LogicalReaders
                if (!string.IsNullOrEmpty(ip))
                {
                    // The link entry is used as its own filter, so adding the same "ip;ant=name"
                    // again targets the existing entry. For ip "R1", ant 2, name "Gate" the entry
                    // is "R1;2=Gate".
                    string itemValue = string.Format("{0};{1}={2}", ip, ant, name);
                    AddOrReplaceArrayOfStringValue("LogicalReaders", itemValue, itemValue);
                }
            }
        }

        /// <summary>
        /// Same as the five-argument overload, but it also always writes the WriteToDBReaders flag
        /// and always writes the LogicalReaders link, even when ip is empty.
        /// </summary>
        public void AddLReader(string ip, int ant, string name, string filterName, string description, bool isWriteToDB)
        {
            if (!string.IsNullOrEmpty(name))
            {
                string filterStr = string.Format("{0}=", name);

                // AddEventsFilters - EventsFilters
                if (!string.IsNullOrEmpty(filterName))
                {
                    string itemFiler = string.Format("{0}={1}", name, filterName);
                    AddOrReplaceArrayOfStringValue("EventsFilters", filterStr, itemFiler);
                }

                // AddIsWriteToDB - WriteToDBReaders
                
                    string itemWriteToDB = string.Format("{0}={1}", name, isWriteToDB);
                    // The bool is formatted as "True" or "False", the text that StringToWriteToDB
                    // parses back.
                    AddOrReplaceArrayOfStringValue("WriteToDBReaders", filterStr, itemWriteToDB);
                


                if (string.IsNullOrEmpty(description))
                {
                    RemoveArrayOfStringValue("LogicalReadersDescriptions", filterStr, ""); // очистить описание, если метод вызван с пустым описанием
                }
                else
                {
                    string itemDescription = string.Format("{0}={1}", name, description);
                    AddOrReplaceArrayOfStringValue("LogicalReadersDescriptions", filterStr, itemDescription);
                }

                
                    // UpdatePhReaderRelations - LogicalReaders
                    string itemValue = string.Format("{0};{1}={2}", ip, ant, name);
                    // With an empty ip this writes an entry such as ";2=Gate".
                    AddOrReplaceArrayOfStringValue("LogicalReaders", itemValue, itemValue);
                
            }
        }

        /// <summary>
        /// Returns the distinct logical reader names in the order they first appear; an entry
        /// without exactly one '=' throws FormatException to the caller.
        /// </summary>
        public List<string> GetLogicalReadersNames()
        {
            List<string> readers = new List<string>();

            var strs = GetList("LogicalReaders");
            for (int i = 0; i < strs.Count; i++)
            {
                string lName = StringToLName(strs[i]);
                if (!readers.Contains(lName))
                {
                    readers.Add(lName);
                }
            }

            return readers;
        }

        /// <summary>
        /// Removes every LogicalReaders link ending in "=name" and the reader's EventsFilters
        /// entry; descriptions and WriteToDBReaders entries are left in place.
        /// </summary>
        public void RemoveLReader(string lReaderName)
        {
            System.Collections.Generic.List<string> strs = GetList("LogicalReaders");
            System.Collections.Generic.List<string> filtersStrs = GetList("EventsFilters");

            // удаление логического считывателя
            bool lReaderInWork = (strs.Exists(x => x.EndsWith(String.Format("={0}", lReaderName))));

            // удаление фильтра для логического считывателя
            bool filterInwork = (filtersStrs.Exists(y => y.StartsWith(String.Format("{0}=", lReaderName))));

            // Each removal runs only if a matching entry was found in the freshly read list.
            if (lReaderInWork)
            {
                RemoveArrayOfStringValue("LogicalReaders", String.Format("={0}", lReaderName));
            }

            if (filterInwork)
            {
                RemoveArrayOfStringValue("EventsFilters", String.Format("{0}=", lReaderName));
            }
        }

        /// <summary>
        /// Returns the filter of the first EventsFilters entry containing "name=", or "" if none
        /// matches.
        /// </summary>
        public string GetFilter(string lReaderName)
        {
            string filterName = "";

            var strs = GetList("EventsFilters");
            for (int i = 0; i < strs.Count; i++)
            {
                // Contains rather than StartsWith, so a reader named "A" also matches an entry for
                // "BA="; the first hit in file order wins.
                if (strs[i].Contains(string.Format("{0}=", lReaderName)))
                {
                    filterName = StringToFilter(strs[i]);
                    break;
                }
            }

            return filterName;
        }

        /// <summary>
        /// Returns the flag from the first WriteToDBReaders entry starting with "name=", defaulting
        /// to false; a malformed value throws FormatException.
        /// </summary>
        public bool GetIsWriteToDB(string lReaderName)
        {
            
                bool isWriteToDB = false;

                var strs = GetList("WriteToDBReaders");
                for (int i = 0; i < strs.Count; i++)
                {
                    if (strs[i].StartsWith(string.Format("{0}=", lReaderName)))
                    {
                        isWriteToDB = StringToWriteToDB(strs[i]);
                        break;
                    }
                }

                return isWriteToDB;
        }

        /// <summary>
        /// Same remove-or-replace rule as UpdatePhDescription, applied to
        /// LogicalReadersDescriptions keyed by reader name.
        /// </summary>
        public void UpdateLDescription(string lReaderName, string description)
        {

            if (string.IsNullOrWhiteSpace(description))
            {
                // remove
                string filterStrBefore = string.Format("{0}=", lReaderName);

                RemoveArrayOfStringValue("LogicalReadersDescriptions", filterStrBefore, lReaderName);
            }
            else
            {
                //  AddOrReplace
                string itemDescription = string.Format("{0}={1}", lReaderName, description);
                string filterStrBefore = string.Format("{0}=", lReaderName);

                AddOrReplaceArrayOfStringValue("LogicalReadersDescriptions", filterStrBefore, itemDescription);
            }
        }

        /// <summary>
        /// Writes "name=filter" only for a non-blank filterName; a blank one leaves the current
        /// filter unchanged rather than removing it.
        /// </summary>
        public void UpdateFilter(string lReaderName, string filterName)
        {
            if (!string.IsNullOrWhiteSpace(filterName))
            {
                string itemValue = string.Format("{0}={1}", lReaderName, filterName);
                string filterStrBefore = string.Format("{0}=", lReaderName);

                AddOrReplaceArrayOfStringValue("EventsFilters", filterStrBefore, itemValue);
            }
        }

        /// <summary>
        /// Always writes "name=True" or "name=False", replacing any earlier entry for the reader.
        /// </summary>
        public void UpdateIsWriteToDB(string lReaderName, bool isWriteToDB)
        {
            
                string itemValue = string.Format("{0}={1}", lReaderName, isWriteToDB);
                string filterStrBefore = string.Format("{0}=", lReaderName);

                AddOrReplaceArrayOfStringValue("WriteToDBReaders", filterStrBefore, itemValue);
            
        }

        /// <summary>
        /// Brings the reader's LogicalReaders links into line with ants, where each pair's Key is
        /// the antenna number and its Value the reader address.
        /// </summary>
        public void UpdateAntennas(string lReaderName, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, string>> ants)
        {
            System.Collections.Generic.List<string> itemValues = new System.Collections.Generic.List<string>();
            foreach (System.Collections.Generic.KeyValuePair<int, string> ant in ants.ToArray())
            {
                // Each pair becomes "address;ant=name", the same form AddLReader writes, so the
                // two sets below can be compared as plain strings.
                itemValues.Add(string.Format("{0};{1}={2}", ant.Value, ant.Key, lReaderName));
            }

            // Existing links are those ending in "=name".
            List<string> tmp = GetList("LogicalReaders").FindAll(x => x.EndsWith(string.Format("={0}", lReaderName)));
            // Set differences: existing {"A;1=L","A;2=L"} and wanted {"A;2=L","A;3=L"} give
            // delAnts {"A;1=L"} and addAnts {"A;3=L"}, so "A;2=L" is left alone.
            string[] delAnts = (itemValues == null ? tmp.ToArray() : tmp.Except(itemValues).ToArray());
            string[] addAnts = (tmp == null ? itemValues.ToArray() : itemValues.Except(tmp).ToArray());

            for (int i = 0; i < addAnts.Length; i++)
            {
                // Additions are written before deletions.
                AddOrReplaceArrayOfStringValueEndFilter("LogicalReaders", addAnts[i], addAnts[i]);
            }
            for (int i = 0; i < delAnts.Length; i++)
            {
                RemoveArrayOfStringValue("LogicalReaders", delAnts[i]);
            }
        }

        /// <summary>
        /// Writes a single "ip;ant=name" link using the entry as its own filter; ant is taken as
        /// text and is not checked as a number.
        /// </summary>
        public void AddPhReaderRelation(string lReaderName, string ip, string ant)
        {
            string itemValue = string.Format("{0};{1}={2}", ip, ant, lReaderName);
            AddOrReplaceArrayOfStringValue("LogicalReaders", itemValue, itemValue);
        }

        /// <summary>
        /// Same lookup as GetPhReaderDescription but over LogicalReadersDescriptions keyed by
        /// reader name.
        /// </summary>
        public string GetLReaderDescription(string lReaderName)
        {
            string ret = "";

            List<string> dictionary = GetList("LogicalReadersDescriptions");

            string foundStr = dictionary.Find(x => x.StartsWith(string.Format("{0}=", lReaderName)));
            if (foundStr != null)
            {
                ret = (foundStr.Split('=').Count() > 1) ? foundStr.Split('=')[1] : "";
            }

            return ret;
        }

        /// <summary>
        /// Removes the "ip;ant=name" link via XMLDealer.DeleteValue, but only when some entry
        /// contains it.
        /// </summary>
        public void RemovePhReaderRelation(string lReaderName, string ip, string ant)
        {
            string item = String.Format("{0};{1}={2}", ip, ant, lReaderName);
            System.Collections.Generic.List<string> strs = GetList("LogicalReaders");
            bool isInWork = (strs.Exists(x => x.Contains(item)));

            if (isInWork)
            {
                RemoveArrayOfStringValue("LogicalReaders", item);
            }
        }

        /// <summary>
        /// Asks XMLDealer for the "name" attribute of every setting element in the section, which
        /// gives the list of setting names.
        /// </summary>
        public List<string> GetFiltersExtName()
        {
            List<string> filterExtNames;
            string nodeSearch = "configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting";
            XMLDealer.GetValueNew(configFile, nodeSearch, "name", null, out filterExtNames);
            return filterExtNames;
        }

        /// <summary>
        /// Turns a setting's "key=value" entries into a dictionary; the first entry for a key wins,
        /// and the value is only the text between the first and second '='.
        /// </summary>
        public Dictionary<string, string> GetFilterExtDicData(string extFilter)
        {
            Dictionary<string, string> eventStatExtDicData = new Dictionary<string, string>();

            eventStatExtDicData.Clear();

            try
            {
                var strs = GetList(extFilter);
                foreach (var str in strs)
                {
                    if (str != null)
                    {
                        // An entry without '=' makes Split('=')[1] below throw; the catch reports
                        // it and the entries gathered so far are returned.
                        var keyValueStr = str.Split('=');
                        if(keyValueStr != null && keyValueStr.Length != 0)
                        {
                            var settingKeystring = keyValueStr[0];
                            if (!eventStatExtDicData.ContainsKey(settingKeystring))
                            {
                                eventStatExtDicData.Add(settingKeystring, str.Split('=')[1]);
                            }
                        }
                        
                    }
                }
            }
            catch (Exception er)
            {
                MainWindow.ErrorMessage(er, MethodBase.GetCurrentMethod());
            }

            return eventStatExtDicData;
        }

        /// <summary>
        /// Removes the "reader_param=" entry from the given setting so the parameter falls back to
        /// its default; it does nothing if no entry starts with that prefix.
        /// </summary>
        public void SetFilterParamToDefault(string readerName, string paramName, string extFilter)
        {
            try
            {
                System.Collections.Generic.List<string> ev_strs = GetList(extFilter);
                string strToConfigInner = string.Format("{0}_{1}=", readerName, paramName);
                
                if (ev_strs.Exists(x => x.StartsWith(strToConfigInner)))
                {
                    RemoveArrayOfStringValue(extFilter, strToConfigInner);
                }
            }
            catch (Exception er)
            {
                MainWindow.ErrorMessage(er, MethodBase.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Rewrites an existing "param=value;permitted;description" entry with a new value and
        /// permission while keeping its description; if no entry starts with "param=", nothing is
        /// written.
        /// </summary>
        public void ChangeDefaultParam(string param, string val, string filterName, string isPermitted)
        {
            try
            {
                System.Collections.Generic.List<string> strs = GetList(filterName);
                // The description comes from the third ';' field of the current value; if the
                // param has none, FirstOrDefault yields a default pair whose null Value formats as
                // empty.
                string description = GetFilterDescriptions(GetFilterExtDicData(filterName)).FirstOrDefault(x => x.Key.Equals(param)).Value;

                string findString = string.Format("{0}=", param);
                // For param "Speed", val "7", isPermitted "true" and description "Max speed" the
                // entry becomes "Speed=7;true;Max speed".
                string itemValue = string.Format("{0}={1};{2};{3}", param, val, isPermitted, description);

                if (strs.Exists(x => x.StartsWith(findString)))
                {
                    AddOrReplaceArrayOfStringValueStartFilter(filterName, findString, itemValue);
                }
            }
            catch (Exception er)
            {
                MainWindow.ErrorMessage(er, MethodBase.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Appends "reader_param=val" without replacing, so calling it twice for the same key
        /// leaves two entries; GetFilterExtDicData then keeps the first.
        /// </summary>
        public void SetParamFilterExt(string readerName, string param, string extFilter, string val)
        {
            string itemValue = string.Format("{0}_{1}={2}", readerName, param, val);

            AddArrayOfStringValue(extFilter, itemValue);
        }

        /// <summary>
        /// Maps each key not starting with "READER" to the third ';' field of its value, then drops
        /// keys whose description is empty.
        /// </summary>
        private static Dictionary<string, string> GetFilterDescriptions(Dictionary<string, string> filterDic)
        {
            // "Speed" -> "5;true;Max speed" maps to "Max speed"; "Mode" -> "2;false" maps to ""
            // and is removed in the next step.
            Dictionary<string, string> filtesDic =
            (from x in filterDic
            where !x.Key.StartsWith("READER")
            select new { key = x.Key, value = ((x.Value.Split(';').Count() > 2) ? (x.Value.Split(';')[2]) : "")})
                .ToDictionary(y => y.key, z => z.value);

            // Keys come from a dictionary, so ToDictionary cannot meet a duplicate here.
            Dictionary<string, string> filtersWithDescription =
               (from k in filtesDic.Where(x => !x.Value.Equals(""))
                select new { key = k.Key, value = k.Value }).ToDictionary(q => q.key, w => w.value);

            return filtersWithDescription;
        }

        /// <summary>
        /// Makes sure the path configuration/applicationSettings/&lt;ServiceSection&gt; exists,
        /// then adds an empty ArrayOfString setting named settingName if none exists, and saves the
        /// file. Load throws if the file is missing or not valid XML.
        /// </summary>
        public void CureConfiguration(string xmlFile, string settingName)
        {

            var xd = new XmlDocument();
            xd.XmlResolver = null;
            xd.Load(xmlFile);
            // Three cases build only the missing levels: no configuration root, root without
            // applicationSettings, or applicationSettings without the service section.
            if (xd.SelectSingleNode("configuration") == null)
            {
                XmlNode xnConfig = xd.CreateElement("configuration");
                xd.AppendChild(xnConfig);

                XmlNode applicationSettings = xd.CreateElement("applicationSettings");
                XmlNode xnn = xd.SelectSingleNode("configuration");
                if (xnn != null)
                xnn.AppendChild(applicationSettings);


                XmlNode settingNameNode = xd.CreateElement(AdminConsolCS.Common.CommServiceHelper.ServiceSection);
                XmlNode xnn2 = xd.SelectSingleNode("configuration");

                if (xnn2 != null)
                {
                    XmlNode xnnn = xnn2.SelectSingleNode("applicationSettings");
                    if (xnnn != null) xnnn.AppendChild(settingNameNode);
                }

            }
            else if (xd.SelectSingleNode("configuration") != null && xd.SelectSingleNode("configuration").SelectSingleNode("applicationSettings") == null)
            {
                XmlNode applicationSettings = xd.CreateElement("applicationSettings");
                XmlNode xnn2 = xd.SelectSingleNode("configuration");
                if (xnn2 != null) xnn2.AppendChild(applicationSettings);


                XmlNode settingNameNode = xd.CreateElement(AdminConsolCS.Common.CommServiceHelper.ServiceSection);
                XmlNode xnnn = xd.SelectSingleNode("configuration");
                if (xnnn != null)
                {
                    XmlNode xnnnn = xnnn.SelectSingleNode("applicationSettings");
                    if (xnnnn != null) xnnnn.AppendChild(settingNameNode);
                }
            }
            else if (xd.SelectSingleNode("configuration") != null && xd.SelectSingleNode("configuration").SelectSingleNode("applicationSettings") != null && xd.SelectSingleNode("configuration").SelectSingleNode("applicationSettings").SelectSingleNode(AdminConsolCS.Common.CommServiceHelper.ServiceSection) == null)
            {
                XmlNode settingNameNode = xd.CreateElement(AdminConsolCS.Common.CommServiceHelper.ServiceSection);
                XmlNode xnn = xd.SelectSingleNode("configuration");
                if (xnn != null)
                {
                    XmlNode xnnn = xnn.SelectSingleNode("applicationSettings");
                    if (xnnn != null) xnnn.AppendChild(settingNameNode);
                }
            }

            // Once the path exists, an early return skips the save when the setting is already
            // present.
            XmlNode xndd = xd.SelectSingleNode("configuration");

            if (xndd != null)
            {
                XmlNode xnnn = xndd.SelectSingleNode("applicationSettings");
                if (xnnn != null)
                {
                    XmlNode xn = xnnn.SelectSingleNode(AdminConsolCS.Common.CommServiceHelper.ServiceSection);
                    if (xn != null && xn.ChildNodes != null && xn.ChildNodes.Count > 0)
                    {
                        foreach (XmlNode xnod in xn.ChildNodes)
                        {
                            // The setting is recognized by its first attribute, not by looking up
                            // "name", so a setting whose name is not its first attribute is not
                            // seen and a second one gets added.
                            if (xnod.Attributes != null && xnod.Attributes[0].Value.Equals(settingName))
                            {
                                return;
                            }
                        }
                    }

                    // The new element takes the form <setting name=".."
                    // serializeAs="String"><value><ArrayOfString/></value></setting>, the shape
                    // the XPath strings in the other methods expect.
                    XmlNode ss = xd.CreateElement("setting");
                    XmlAttribute nameAtr = xd.CreateAttribute("name");
                    nameAtr.Value = settingName;
                    XmlAttribute serializeAtr = xd.CreateAttribute("serializeAs");
                    serializeAtr.Value = "String";
                    if (ss.Attributes != null)
                    {
                        ss.Attributes.Append(nameAtr);
                        ss.Attributes.Append(serializeAtr);
                    }

                    XmlNode value = xd.CreateElement("value");

                    // The xsi and xsd namespace declarations match those an XmlSerializer writes
                    // on an ArrayOfString.
                    XmlNode arrayOfString = xd.CreateElement("ArrayOfString");
                    XmlAttribute xmlnsxsi = xd.CreateAttribute("xmlns:xsi");
                    xmlnsxsi.Value = "http://www.w3.org/2001/XMLSchema-instance";
                    XmlAttribute xmlnsxsd = xd.CreateAttribute("xmlns:xsd");
                    xmlnsxsd.Value = "http://www.w3.org/2001/XMLSchema";
                    if (arrayOfString.Attributes != null)
                    {
                        arrayOfString.Attributes.Append(xmlnsxsi);
                        arrayOfString.Attributes.Append(xmlnsxsd);
                    }

                    value.AppendChild(arrayOfString);
                    ss.AppendChild(value);

                    if (xn != null) xn.AppendChild(ss);
                }
            }

            // Reached only when something was added, since an existing setting returns earlier.
            xd.Save(xmlFile);
        }
    }
}

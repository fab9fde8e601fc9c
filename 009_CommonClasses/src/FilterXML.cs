/*
 * Reads and edits string lists stored under named setting elements of an application configuration
 * file, and builds filter and reader entries from them. Every list lives at
 * setting[@name='X']/value/ArrayOfString/string. GetValue loads the file for reading under a
 * lock. Each writer (AddValue, DeleteValue and the AddOrReplace variants) loads the whole
 * document, changes the matching string nodes and saves it back. The private wrappers build the
 * path from a setting name and take lockAppFile around the write, and GetValue takes the same
 * lock around its load. Most methods swallow exceptions
 * and return empty results or leave the file unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Text;
using System;

namespace CommonClasses
{
    public static class FilterXML
    {
        /// <summary>
        /// Builds a map from each setting's name to its parsed key/value dictionary, covering every
        /// setting element in the file. A repeated setting name stops the loop, and the entries
        /// gathered before it are returned.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> GetFiltersData(string configFile)
        {
            Dictionary<string, Dictionary<string, string>> listFilters = new Dictionary<string, Dictionary<string, string>>();
            try
            {
                List<string> exFilters = GetFiltersExtName(configFile);
                
                foreach (string fName in exFilters)
                {
                    listFilters.Add(fName, GetFilterExtDicData(configFile, fName));
                }
                

            }
            catch { }
            return listFilters;
        }

        public static void GetFilterDic(string configFile, string extFilter)
        {
            Dictionary<string, string> dic = GetFilterExtDicData(configFile, extFilter);
        }

        /// <summary>
        /// Turns each 'key=value' string of the named setting into an entry, and the first
        /// occurrence of a key wins. The value is only the text between the first and second '=',
        /// so 'Delay=5;True;Pause' gives Delay → '5;True;Pause' and 'a=b=c' gives a → b.
        /// </summary>
        public static Dictionary<string, string> GetFilterExtDicData(string configFile, string extFilter)
        {
            Dictionary<string, string> FilterDic = new Dictionary<string, string>();
            FilterDic.Clear();
            try
            {
                List<string> list = GetList(configFile, extFilter);

                foreach (string si in list)
                {
                    if (si != null)
                    {
                        string[] words_si = si.Split('=');
                        if (words_si != null && words_si.Length > 1)
                        {
                            string name_si = words_si[0];
                            // Later strings with the same key are ignored.
                            if (!FilterDic.ContainsKey(name_si))
                            {
                                FilterDic.Add(name_si, si.Split('=')[1]);
                            }
                        }
                    }

                }
            }
            catch
            {
            }
            return FilterDic;
        }

        /// <summary>
        /// Rewrites a filter's existing entry for param as 'param=val;isPermitted;description',
        /// keeping the description already stored as its third field. Nothing is added when param
        /// is absent, and errors are swallowed.
        /// </summary>
        public static void ChangeDefaultParam(string configFile, string param, string val, string filterName, string isPermitted)
        {
            try
            {
                List<string> list = GetList(configFile, filterName);

                // When param has no description, FirstOrDefault yields a default pair whose Value
                // is null, which string.Format writes as empty text, for example 'Delay=7;True;'.
                string tmpDescription = GetFilterDescriptions(configFile, GetFilterExtDicData(configFile, filterName)).Where(x => x.Key.Equals(param)).FirstOrDefault().Value; ;

                string findString = string.Format("{0}=", param);
                string inputString = string.Format("{0}={1};{2};{3}", param, val, isPermitted, tmpDescription);
                // Only a string that starts with 'param=' counts, so 'Delay=' does not match
                // 'DelayMax=…'.
                if (list.Exists(x => x.StartsWith(findString)))
                {
                    AddOrReplaceArrayOfStringValueStartFilter(configFile, filterName, findString, inputString);
                }
            }
            catch
            {   }
        }

        /// <summary>
        /// Per-reader overrides are stored in the filter's list as 'reader_param=value'. For
        /// example, reader R1, param Delay and val 9 write 'R1_Delay=9', replacing any string that
        /// starts with 'R1_Delay='. When isToDefault is set, the override is removed instead.
        /// </summary>
        public static void SetParamFilterExt(string configFile, string readerName, string param, string extFilter, string val, bool isToDefault)
        {

            string value = string.Format("{0}_{1}={2}", readerName, param, val);

            string findString = string.Format("{0}_{1}=", readerName, param);
            if (isToDefault)
            {
                SetFilterParamToDefault(configFile, readerName, param, extFilter);
            }
            else
            {
                AddOrReplaceArrayOfStringValueStartFilter(configFile, extFilter, findString, value);
            }
        }

        /// <summary>
        /// Removes the reader's override only when one exists; the check and the removal each load
        /// the file again.
        /// </summary>
        public static void SetFilterParamToDefault(string configFile, string readerName, string paramName, string extFilter)
        {
            try
            {
                List<string> list = GetList(configFile, extFilter);
                string strToConfigInner = string.Format("{0}_{1}=", readerName, paramName);
                if (list.Exists(x => x.StartsWith(strToConfigInner)))
                {
                    RemoveArrayOfStringValue(configFile, extFilter, strToConfigInner);
                }
            }
            catch { }
        }

        /// <summary>
        /// Deletes every string in the named setting whose text starts or ends with itemValue,
        /// holding the write lock.
        /// </summary>
        private static void RemoveArrayOfStringValue(string configFile, string nodeName, string itemValue)
        {
            lock (lockAppFile)
            {
                string strToConfig = string.Format("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = '{0}']/value/ArrayOfString/string", nodeName);
                DeleteValue(configFile, strToConfig, null, itemValue);
            }
        }

        /// <summary>
        /// Collects the name attribute of every setting element; a setting without one contributes
        /// an empty string.
        /// </summary>
        private static List<string> GetFiltersExtName(string configFile)
        {
            List<string> values;

            string path = string.Format(@"configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting");
            GetValue(configFile, path, "name", null, out values);
            return values;
        }

        /// <summary>
        /// Returns the text of every string in the named setting's array, or an empty list when the
        /// setting or the file is missing.
        /// </summary>
        private static List<string> GetList(string configFile, string nodeName)
        {
            List<string> values;

            string path = string.Format("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = '{0}']/value/ArrayOfString/string", nodeName);
            GetValue(configFile, path, null, null, out values);
            return values;
        }

        /// <summary>
        /// Resolves xmlFile against the application base directory (a rooted path is used as given)
        /// and evaluates path. For each node it takes the named attribute, or the node's text when
        /// attribute is null, and keeps it only if it contains filter when one is given. value is
        /// never null, and the result tells whether anything was found.
        /// </summary>
        private static bool GetValue(string xmlFile, string path, string attribute, string filter, out List<string> value)
        {
            value = new List<string>();
            try
            {
                string xmlFile1 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, xmlFile);
                var doc = new XmlDocument();
                doc.XmlResolver = null;
                try
                {
                    lock (lockAppFile)
                    {
                        // FileShare.ReadWrite lets the load go ahead while another handle has the
                        // file open for writing.
                        using (var stream = new FileStream(xmlFile1, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            doc.Load(stream);
                    }
                }
                catch { }
                // A failed load leaves an empty document, so the query below finds nothing and the
                // list stays empty.
                XPathNavigator nav = doc.CreateNavigator();
                if (path == null) return false;
                // The cast holds because every path used here selects nodes.
                var nodes = (XPathNodeIterator)nav.Evaluate(path);
                if (nodes != null)
                {
                    while (nodes.MoveNext())
                    {
                        if (nodes.Current != null)
                        {
                            if (attribute != null)
                            {
                                string tmpres = nodes.Current.GetAttribute(attribute, "");
                                if (filter != null)
                                {
                                    if (tmpres.Contains(filter))
                                    {
                                        value.Add(tmpres);
                                    }
                                }
                                else
                                {
                                    value.Add(tmpres);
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
            catch
            {
            }
            return value.Count > 0;
        }
        /// <summary>
        /// Held by the private wrappers around each write they make.
        /// </summary>
        static object lockAppFile = new object();

        private static void AddArrayOfStringValue(string configFile, string nodeName, string itemValue)
        {
            lock (lockAppFile)
            {
                string path = string.Format("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = '{0}']/value/ArrayOfString/string", nodeName);
                AddValue(configFile, path, null, null, itemValue);
            }
        }

        /// <summary>
        /// Appends a new element holding value next to the first matched node, unless a matched
        /// node already contains filter. With filter null, nothing counts as found, so each call
        /// adds an element. Returns true in every case, including when loading or saving fails.
        /// </summary>
        private static bool AddValue(string xmlFile, string path, string attribute, string filter, string value)
        {
            try
            {
                bool isFind = false;

                string xmlFile1 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, xmlFile);

                var doc = new XmlDocument();
                doc.XmlResolver = null;

                // Read-write access with FileShare.Read keeps other writers out during the load,
                // and the handle is closed before Save opens the file again.
                using (var stream = new FileStream(xmlFile1, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                    doc.Load(stream);

                var nodes = doc.SelectNodes(path);

                if (nodes != null)
                {
                    foreach (XmlNode node in nodes)
                    {
                        if (attribute != null)
                        {
                            if (node.Attributes == null)
                            {
                                continue;
                            }
                            if (filter != null)
                            {
                                if (node.Attributes[attribute].InnerXml.Contains(filter))
                                {
                                    isFind = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            if (filter != null)
                            {
                                if (node.InnerText.Contains(filter))
                                {
                                    isFind = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                // When there is at least one match, the new element copies the first match's name
                // and joins that match's parent, for example as another string inside the same
                // ArrayOfString.
                if (!isFind && nodes != null && nodes.Count > 0)
                {
                    XmlNode parent = nodes[0].ParentNode;
                    XmlElement elem = doc.CreateElement(nodes[0].Name);
                    elem.InnerText = value;
                    if (parent != null) parent.AppendChild(elem);

                }
                else
                {
                    // With no match, the last step is stripped to reach the parent. For
                    // 'a/b/string' the builder holds 'a/b/string/'; removing the length of
                    // 'string' plus 2 from position 3 drops '/string/', leaving 'a/b', and a new
                    // 'string' element is appended to the first 'a/b' node. If that parent is
                    // missing too, the document is saved unchanged.
                    string[] pathParse = path.Split(new char[] { '/' });
                    string lastName = pathParse[pathParse.Length - 1];

                    System.Text.StringBuilder stringBuildPath = new System.Text.StringBuilder();

                    foreach (string path_p in pathParse)
                    {
                        stringBuildPath.Append(path_p);
                        stringBuildPath.Append("/");
                    }

                    stringBuildPath.Remove(stringBuildPath.Length - lastName.Length - 2, lastName.Length + 2);
                    var nodes1 = doc.SelectNodes(stringBuildPath.ToString());
                    if (nodes1 != null && nodes1.Count > 0)
                    {
                        XmlNode parent = nodes1[0];
                        XmlElement elem = doc.CreateElement(lastName);
                        elem.InnerText = value;
                        parent.AppendChild(elem);
                    }
                    else
                    {
                    }
                }
                doc.Save(xmlFile1);
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Удалить из ArrayOfString
        /// </summary>
        private static void DeleteValue(string xmlFile, string path, string attribute, string filter)
        {
            // Removes each matched node whose attribute or text starts or ends with filter, or
            // every matched node when filter is null; failures are swallowed.
            try
            {
                string xmlFile1 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, xmlFile);

                var doc = new XmlDocument();
                doc.XmlResolver = null;

                using (var stream = new FileStream(xmlFile1, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                    doc.Load(stream);

                var nodes = doc.SelectNodes(path);

                if (nodes != null)
                {
                    foreach (XmlNode node in nodes)
                    {
                        if (attribute != null)
                        {
                            if (node.Attributes == null)
                            {
                                continue;
                            }
                            if (filter != null)
                            {
                                if (node.Attributes[attribute].Value.EndsWith(filter) || node.Attributes[attribute].Value.StartsWith(filter))
                                {
                                    if (node.ParentNode != null) node.ParentNode.RemoveChild(node);

                                }
                            }
                            else
                            {
                                if (node.ParentNode != null) node.ParentNode.RemoveChild(node);
                            }
                        }
                        else
                        {
                            if (filter != null)
                            {
                                // Both ends are tested, so a prefix such as 'R1_Delay=' also
                                // removes any string that ends with that text.
                                if (node.InnerText.EndsWith(filter) || node.InnerText.StartsWith(filter))
                                    if (node.ParentNode != null) node.ParentNode.RemoveChild(node);
                            }
                            else
                            {
                                if (node.ParentNode != null) node.ParentNode.RemoveChild(node);
                            }
                        }
                    }
                }

                doc.Save(xmlFile1);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Overwrites the strings in the named setting that start with filter, or appends itemValue
        /// when none does, holding the write lock.
        /// </summary>
        private static void AddOrReplaceArrayOfStringValueStartFilter(string configFile, string nodeName, string filter, string itemValue)
        {
            lock (lockAppFile)
            {
                string path = string.Format("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = '{0}']/value/ArrayOfString/string", nodeName);
                AddOrReplaceValueStartFilter(configFile, path, null, filter, itemValue);
            }
        }

        /// <summary>
        /// Maps each key that does not start with 'READER' to the third ';'-separated field of its
        /// value, keeping only non-empty ones. 'Delay' → '5;True;Pause' has two semicolons and
        /// yields Delay → 'Pause', while '5;True' has one and is dropped.
        /// </summary>
        private static Dictionary<string, string> GetFilterDescriptions(string configFile, Dictionary<string, string> filterDic)
        {
            Dictionary<string, string> White_Description = filterDic.Where(x => !x.Key.StartsWith("READER")).ToDictionary(y => y.Key, z => z.Value.Count(s => s == ';') > 1 ? z.Value.Split(';')[2] : "");
            Dictionary<string, string> General_Description = White_Description.Where(k => !k.Value.Equals("")).ToDictionary(q => q.Key, w => w.Value);

            return General_Description;
        }

        /// <summary>
        /// Works like AddValue, but every matched node that starts with filter is overwritten with
        /// value, and a new element is appended only when none matches. With filter null, every
        /// matched node is overwritten.
        /// </summary>
        private static bool AddOrReplaceValueStartFilter(string xmlFile, string path, string attribute, string filter, string value)
        {
            try
            {
                bool isFind = false;

                string xmlFile1 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, xmlFile);

                var doc = new XmlDocument();
                doc.XmlResolver = null;

                using (var stream = new FileStream(xmlFile1, FileMode.Open))
                    doc.Load(stream);

                var nodes = doc.SelectNodes(path);

                if (nodes != null)
                {
                    foreach (XmlNode node in nodes)
                    {

                        if (attribute != null)
                        {
                            if (node.Attributes == null)
                            {
                                continue;
                            }
                            if (filter != null)
                            {
                                if (node.Attributes[attribute].Value.StartsWith(filter))
                                {
                                    node.Attributes[attribute].Value = value;
                                    isFind = true;
                                }
                            }
                            else
                            {
                                node.Attributes[attribute].Value = value;
                                isFind = true;
                            }
                        }
                        else
                        {
                            if (filter != null)
                            {
                                if (node.InnerText.StartsWith(filter))
                                {
                                    node.InnerText = value;
                                    isFind = true;
                                }
                            }
                            else
                            {
                                node.InnerText = value;
                                isFind = true;
                            }
                        }
                    }
                }
                // When isFind is set, the edits were made in place and only saving remains.
                if (isFind)
                {
                }
                else if (nodes != null && nodes.Count > 0)
                {
                    XmlNode parent = nodes[0].ParentNode;
                    XmlElement elem = doc.CreateElement(nodes[0].Name);
                    elem.InnerText = value;
                    if (parent != null) parent.AppendChild(elem);
                }
                else
                {
                    string[] pathParse = path.Split(new char[] { '/' });
                    string lastName = pathParse[pathParse.Length - 1];

                    System.Text.StringBuilder stringBuildPath = new System.Text.StringBuilder();

                    foreach (string path_p in pathParse)
                    {
                        stringBuildPath.Append(path_p);
                        stringBuildPath.Append("/");
                    }

                    stringBuildPath.Remove(stringBuildPath.Length - lastName.Length - 2, lastName.Length + 2);
                    var nodes1 = doc.SelectNodes(stringBuildPath.ToString());
                    if (nodes1 != null && nodes1.Count > 0)
                    {
                        XmlNode parent = nodes1[0];
                        XmlElement elem = doc.CreateElement(lastName);
                        elem.InnerText = value;
                        parent.AppendChild(elem);
                    }
                    else
                    {
                    }

                }
                doc.Save(xmlFile1);
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Same as the StartFilter wrapper, except that strings containing filter anywhere are
        /// replaced.
        /// </summary>
        private static void AddOrReplaceArrayOfStringValue(string configFile, string nodeName, string filter, string itemValue)
        {
            lock (lockAppFile)
            {
                string path = string.Format("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = '{0}']/value/ArrayOfString/string", nodeName);
                AddOrReplaceValue(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, configFile), path, null, filter, itemValue);
            }
        }

        private static string StringToSettingName(string str)
        {
            string pattern = "\\'(?<val>.*?)\\'";

            Match matches = Regex.Match(str, pattern);

            string atrName = matches.Groups["val"].Value;
            return atrName;
        }

        /// <summary>
        /// Public variant that overwrites every matched node whose attribute or text contains
        /// filter, or appends otherwise. configFile is opened as given, not combined with the base
        /// directory. Returns false when the document cannot be loaded or saved, or when neither
        /// the nodes nor their parent exist and the path has no quoted name.
        /// </summary>
        public static bool AddOrReplaceValue(string configFile, string path, string attribute, string filter, string value)
        {
            try
            {
                bool isFind = false;
                var doc = new XmlDocument();
                doc.XmlResolver = null;

                using (var stream = new FileStream(configFile, FileMode.Open))
                    doc.Load(stream);

                var nodes = doc.SelectNodes(path);

                if (nodes != null)
                {
                    foreach (XmlNode node in nodes)
                    {

                        if (attribute != null)
                        {
                            if (node.Attributes == null)
                            {
                                continue;
                            }
                            if (filter != null)
                            {
                                // The match uses Contains rather than StartsWith, so for filter
                                // 'R1=' a string 'XR1=…' is also replaced.
                                if (node.Attributes[attribute].Value.Contains(filter))
                                {
                                    node.Attributes[attribute].Value = value;
                                    isFind = true;
                                }
                            }
                            else
                            {
                                node.Attributes[attribute].Value = value;
                                isFind = true;
                            }
                        }
                        else
                        {
                            if (filter != null)
                            {
                                if (node.InnerText.Contains(filter))
                                {
                                    node.InnerText = value;
                                    isFind = true;
                                }
                            }
                            else
                            {
                                node.InnerText = value;
                                isFind = true;
                            }
                        }
                    }
                }
                if (isFind)
                {

                }
                else if (nodes != null && nodes.Count > 0)
                {
                    XmlNode parent = nodes[0].ParentNode;
                    XmlElement elem = doc.CreateElement(nodes[0].Name);
                    elem.InnerText = value;
                    if (parent != null) parent.AppendChild(elem);

                }
                else
                {
                    string[] pathParse = path.Split(new char[] { '/' });
                    string lastName = pathParse[pathParse.Length - 1];

                    System.Text.StringBuilder stringBuildPath = new System.Text.StringBuilder();

                    foreach (string path_p in pathParse)
                    {
                        stringBuildPath.Append(path_p);
                        stringBuildPath.Append("/");
                    }

                    stringBuildPath.Remove(stringBuildPath.Length - lastName.Length - 2, lastName.Length + 2);
                    var nodes1 = doc.SelectNodes(stringBuildPath.ToString());
                    if (nodes1 != null && nodes1.Count > 0)
                    {
                        XmlNode parent = nodes1[0];
                        XmlElement elem = doc.CreateElement(lastName);
                        elem.InnerText = value;
                        parent.AppendChild(elem);
                    }
                    else
                    {
                        string _tmp = StringToSettingName(path);
                        if (!string.IsNullOrEmpty(_tmp))
                        {
                            if (nodes1 != null)
                            {
                                XmlNode parent = nodes1[0];
                                XmlElement elem = doc.CreateElement(lastName);
                                elem.InnerText = value;
                                parent.AppendChild(elem);
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                doc.Save(configFile);
            }
            catch
            {
                return false;
            }
            return true;
        }


        public static void AddLReader(string configFile, string logicalReader)
        {
        }


        /// <summary>
        /// Добавляет ридер в конфигурационный файл
        /// </summary>
        /// <param name="configFile">Файл конфигурации</param>
        /// <param name="ip">IP-адресс ридера</param>
        /// <param name="port">порт, по которому взаимодействует ридер</param>
        /// <param name="type">тип ридера</param>
        /// <returns>Нужно ли перезагрузить сервис</returns>
        public static bool AddPhReader(string configFile, string ip, int? port, string type)
        {
            bool reboot = false;

            List<string> list = GetList(configFile, "PhisicalReaders");
            bool isFind;
            // With a port, an entry counts as present only if it starts with 'ip:port;'. Without a
            // port, any entry starting with 'ip;' or 'ip:' matches.
            if (port.HasValue)
                isFind = list.Exists(x => x.StartsWith(string.Format("{0}:{1};", ip, port)));
            else
                isFind = list.Exists(x => x.StartsWith(string.Format("{0};", ip)) || x.StartsWith(string.Format("{0}:", ip)));

            if (!isFind)
            {
                // For these two named types the port is forced to -1, so the entry is written as
                // 'ip:-1;type' even when no port was given.
                if (type.Equals("ThingMagicReader") || type.Equals("HIDOmnikeyReader")) //добавление при установе ридеров ThingMagic
                    port = -1;
                // port.Equals(null) is true only for an empty nullable, which gives 'ip;type';
                // otherwise the entry is 'ip:port;type'.
                var strToConfigInner = port.Equals(null) ? string.Format("{0};{1}", ip, type) : string.Format("{0}:{1};{2}", ip, port, type);

                // AddValue with no filter always appends the line, and the caller is told to
                // reload only when something was added.
                AddArrayOfStringValue(configFile, "PhisicalReaders", strToConfigInner);
                reboot = true;
            }
            return reboot;
        }

        /// <summary>
        /// The receiver name is trimmed and matched as a 'name;' prefix or suffix, so passing
        /// 'ip:port' removes 'ip:port;type'.
        /// </summary>
        public static void RemovePhReader(string configFile, string receiverName)
        {
            List<string> list = GetList(configFile, "PhisicalReaders");
            string strToConfig = receiverName.Trim();
            RemoveArrayOfStringValue(configFile, "PhisicalReaders", string.Format("{0};", strToConfig));
        }

        public static void AddWriteToDBReader(string configFile, string writeToDBReaderStr)
        {
        }

        public static void AddFilter(string configFile, string filterForLogicalReader)
        {
        }

        public static void AddPhReader(string configFile, string phisicalReader)
        {
        }

        /// <summary>
        /// Writes a logical reader's entries across four settings, each keyed by 'name='. These are
        /// its filter (only when given), its write-to-database flag, its description (removed when
        /// empty) and finally the 'ip;antenna=name' mapping. A null or empty name writes nothing.
        /// </summary>
        public static void AddLReader(string configFile, string ip, int ant, string name, string filterName, string description, bool isWriteToDB)
        {
            if (string.IsNullOrEmpty(name))
                return;
            string findString = string.Format("{0}=", name);
            // фильтр для логического ридера
            if (!string.IsNullOrEmpty(filterName))
            {
                string strToConfigInnerFilter = string.Format("{0}={1}", name, filterName);
                AddOrReplaceArrayOfStringValueStartFilter(configFile, "EventsFilters", findString, strToConfigInnerFilter);
            }
            // запись в БД
            string strToConfigInnerWriteToDB = string.Format("{0}={1}", name, isWriteToDB);
            // A bool formats as True or False, for example 'Gate1=True'.
            AddOrReplaceArrayOfStringValueStartFilter(configFile, "WriteToDBReaders", findString, strToConfigInnerWriteToDB);
            // описание
            if (string.IsNullOrEmpty(description))
            {
                RemoveArrayOfStringValue(configFile, "LogicalReadersDescriptions", findString);
            }
            else
            {
                string strToConfigInnerDescr = string.Format("{0}={1}", name, description);
                AddOrReplaceArrayOfStringValueStartFilter(configFile, "LogicalReadersDescriptions", findString, strToConfigInnerDescr);
            }
            // Ридер-Антенна (ReaderIdentifier) в последнюю очередь
            if (!string.IsNullOrEmpty(ip))
            {
                string strToConfigInnerLReader = string.Format("{0};{1}={2}", ip, ant, name);
                // The whole 'ip;ant=name' string is the filter, so an identical mapping is
                // overwritten with itself and a changed one is appended. An earlier mapping for
                // the same name or the same ip;ant is left in the list.
                AddOrReplaceArrayOfStringValue(configFile, "LogicalReaders", strToConfigInnerLReader, strToConfigInnerLReader);
            }
        }

        /// <summary>
        /// Removes entries that start or end with 'ip:port;'. Every call made here catches its own
        /// errors, so the result is true.
        /// </summary>
        public static bool RemovePhReader(string configFile, string ip, int port)
        {
            bool reboot = false;
            try
            {
                List<string> list = GetList(configFile, "PhisicalReaders");
                string strToConfig = string.Format("{0}:{1}", ip, port.ToString());
                RemoveArrayOfStringValue(configFile, "PhisicalReaders", string.Format("{0};", strToConfig));
                reboot = true;
            }
            catch { }
            return reboot;
        }
    }
}

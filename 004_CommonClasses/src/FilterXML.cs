/*
 * Reads and edits string-list settings in an XML configuration file. Each setting element is
 * identified by its name attribute and holds value/ArrayOfString/string entries, most of them in
 * key=value form. Public methods build entry strings such as ip:port;type, ip;ant=name or
 * reader_param=value and pass them to private wrappers. Each wrapper builds the XPath for the
 * named setting, takes lockAppFile and runs a load-modify-save routine that loads the whole file,
 * changes matching string nodes by prefix, suffix or substring test, appends a new sibling when
 * nothing matched, and saves the file back. Reads go through GetValue under the separate
 * lockGetValue. Most failures are swallowed, so callers get empty collections or unchanged files
 * instead of exceptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using System.Management;
using System.Text.RegularExpressions;
using System.Xml.XPath;

namespace CommonClasses
{
    public static class FilterXML
    {
        /// <summary>
        /// Held only while GetValue loads the file, so concurrent reads do not open it at the same
        /// moment. GetValue also takes lockAppFile while loading, so a read does not run while a
        /// write through the wrappers is in progress.
        /// </summary>
        private static object lockGetValue = new object();
        /// <summary>
        /// Taken by the ArrayOfString wrapper methods around each load-modify-save cycle, so two
        /// edits made through them cannot interleave and lose each other's changes.
        /// </summary>
        static Object lockAppFile = new Object();

        /// <summary>
        /// Maps every setting name in the file to its parsed key=value entries, and settings
        /// without string entries map to empty dictionaries. A duplicate setting name makes Add
        /// throw, and the catch then returns only the settings added before it.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> GetFiltersData(string configFile)
        {

            var filterData = new Dictionary<string, Dictionary<string, string>>();
            try
            {

                // Returns the name attribute of every setting element, not only those that hold
                // filters.
                var filters = GetFiltersExtName(configFile);
                foreach (var item in filters)
                {

                    filterData.Add(item, GetFilterExtDicData(configFile, item));
                }

            }
            catch (Exception)
            {


            }
            return filterData;

        }
        public static void GetFilterDic(string configFile, string extFilter)
        {

            var data = GetFilterExtDicData(configFile, extFilter);

        }
        /// <summary>
        /// Parses the named setting's strings into key-to-value pairs by splitting on '='. For
        /// 0x1=500;1000;False;Power the key is 0x1 and the value is 500;1000;False;Power. Only the
        /// text between the first and second '=' is kept, and the first entry for a key wins. An
        /// entry with no '=' throws at index 1 and ends parsing, returning the pairs gathered so
        /// far.
        /// </summary>
        public static Dictionary<string, string> GetFilterExtDicData(string configFile, string extFilter)
        {

            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Clear();
            try
            {

                var data = GetList(configFile, extFilter);


                foreach (var item in data)
                {

                    //  0x1=500;1000;False;Power

                    if (item != null)
                    {
                        string[] keys = item.Split('=');
                        if (keys != null && keys.Length > 0)
                        {

                            var key = keys[0];
                            if (!dic.ContainsKey(key))
                            {
                                dic.Add(key, item.Split('=')[1]);
                            }
                        }
                    }




                }
            }
            catch (Exception)
            {


            }
            return dic;
        }

        /// <summary>
        /// Rewrites the entry for param in the named filter setting as
        /// param=val;isPermitted;description, keeping the description read from the current entry.
        /// Nothing is written when no entry starts with param=, so this only changes existing
        /// parameters and never adds one.
        /// </summary>
        public static void ChangeDefaultParam(string configFile, string param, string val, string filterName, string isPermitted)
        {

            try
            {
                var lst = GetList(configFile, filterName);
             
                // The description is the third ';' field of the current value (index 2), and
                // READER keys are skipped. When param has no description, FirstOrDefault yields a
                // default pair whose null Value formats as an empty field.
                var desription = GetFilterDescriptions(configFile, GetFilterExtDicData(configFile, filterName)).FirstOrDefault(x => x.Key.Equals(param)).Value;
                // The trailing '=' stops param 0x1 from matching an entry for 0x10.
                var findString = string.Format("{0}=", param);
                // For param 0x1, val 700, isPermitted True and description Power this gives
                // 0x1=700;True;Power.
                var strToConfigInner = string.Format("{0}={1};{2};{3}",param, val, isPermitted, desription);



                if (lst.Exists(x => x.StartsWith(findString)))
                {
                    AddOrReplaceArrayOfStringValueStartFilter(configFile, filterName, findString, strToConfigInner);

                }



            }
            catch (Exception)
            {


            }
        }


        /// <summary>
        /// Stores a per-reader override of a filter parameter as readerName_param=val in the
        /// extFilter setting; for example, reader R1, param 0x1 and val 700 give R1_0x1=700. With
        /// isToDefault the matching entry is removed instead, and val is ignored.
        /// </summary>
        public static void SetParamFilterExt(string configFile, string readerName, string param, string extFilter, string val, bool isToDefault)
        {

            var strToConfigInner = string.Format("{0}_{1}={2}", readerName, param, val);
            var findString = string.Format("{0}_{1}=", readerName, param);

            if (isToDefault)
            {

                SetFilterParamToDefault(configFile, readerName, param, extFilter);

            }
            else
            {

                // Replaces every entry that starts with readerName_param=, or appends a new one
                // when none exists.
                AddOrReplaceArrayOfStringValueStartFilter(configFile, extFilter, findString, strToConfigInner);
            }
        }


        /// <summary>
        /// Deletes the readerName_paramName= entry from the extFilter setting if one is present.
        /// The GetList check first avoids a load and save of the file when there is nothing to
        /// remove.
        /// </summary>
        public static void SetFilterParamToDefault(string configFile, string readerName, string paramName, string extFilter)
        {

            try
            {


                var lst = GetList(configFile, extFilter);

                var strToConfigInner = string.Format("{0}_{1}=", readerName, paramName);

                if (lst.Exists(x => x.StartsWith(strToConfigInner)))
                {

                    // DeleteValue matches on prefix or suffix, so an entry that happens to end
                    // with this text is removed as well.
                    RemoveArrayOfStringValue(configFile, extFilter, strToConfigInner);
                }




            }
            catch (Exception)
            {


            }
        }

        public static void AddLReader(string configFile, string logicalReader)
        {
        }

        /// <summary>
        /// Appends a physical reader entry, ip:port;type or ip;type when port is null, to
        /// PhisicalReaders unless that reader is already listed. Returns whether an append was
        /// issued.
        /// </summary>
        public static bool AddPhReader(string configFile, string ip, int? port, string type)
        {
            bool isAdded = false;

            var phReaders = GetList(configFile, "PhisicalReaders");

            // With a port, a reader exists when some entry starts with ip:port;. Without a port, any
            // entry starting with ip; or ip: counts, so an ip already listed with any port blocks the
            // add.
            bool isExistReader = port != null ? phReaders.Exists(x => x.StartsWith(string.Format("{0}:{1};", ip, port))) : phReaders.Exists(x => x.StartsWith(string.Format("{0};", ip)) || x.StartsWith(string.Format("{0}:", ip)));

            if (!isExistReader)
            {
                // These two types are always stored with port -1, giving ip:-1;type even when port
                // was null.
                var isDev = (type.Equals("ThingMagicReader")) || type.Equals("HIDOmnikeyReader");
                if (isDev)
                    port = -1;
                // For example, ip X, port 4001 and type T give X:4001;T.
                string phForApp = port == null ? string.Format("{0};{1}", ip, type) : string.Format("{0}:{1};{2}", ip, port, type);


                // AddValue with a null filter appends after the last existing string element, or
                // under an existing ArrayOfString element when the list is empty. This call goes
                // through AddArrayOfStringValue, which takes lockAppFile.
                AddArrayOfStringValue(configFile, "PhisicalReaders", phForApp);
                isAdded = true;
            }
            return isAdded;
        }



        public static void AddPhReader(string configFile, string phisicalReader)
        {
        }

        /// <summary>
        /// Writes a logical reader's settings across four lists, each keyed by name=: its events
        /// filter, its database-write flag, its description and its ip;ant=name mapping. An empty
        /// name writes nothing. An empty filterName or ip leaves that list unchanged.
        /// </summary>
        public static void AddLReader(string configFile, string ip, int ant, string name, string filterName, String description, bool isWriteToDB)
        {
            if (string.IsNullOrEmpty(name))
                return;



            #region Write filter

            // AddOrReplaceValue matches by prefix, so every entry that starts with name= is
            // overwritten.
            var findString = string.Format("{0}=", name);
            if (!string.IsNullOrEmpty(filterName))
            {
                var strToConfigInner = string.Format("{0}={1}", name, filterName);

                // For example, name Door and filterName F give Door=F.
                AddOrReplaceArrayOfStringValue(configFile, "EventsFilters", findString, strToConfigInner);
            }


            #endregion

            #region WriteToDB

            // The bool formats as True or False, for example Door=True.
            var strToConfig = string.Format("{0}={1}", name, isWriteToDB);

            AddOrReplaceArrayOfStringValue(configFile, "WriteToDBReaders", findString, strToConfig);
            #endregion

            #region Description

            // An empty description removes the existing entry instead of storing name= with
            // nothing after it.
            if (string.IsNullOrEmpty(description))
            {

                RemoveArrayOfStringValue(configFile, "LogicalReadersDescriptions", findString);
            }
            else
            {
                var strToConfigDesc = string.Format("{0}={1}", name, description);


                AddOrReplaceArrayOfStringValue(configFile, "LogicalReadersDescriptions", findString, strToConfigDesc);
            }




            #endregion

            #region LogicalReaders
            if (!string.IsNullOrEmpty(ip))
            {

                // This string is both the filter and the value, so an identical entry is
                // overwritten with itself and only a new ip, antenna and name combination is
                // appended. For example, ip X, ant 2 and name Door give X;2=Door. An entry for the
                // same name on another antenna, such as X;3=Door, is left in place.
                string ipMask = string.Format("{0};{1}={2}", ip, ant, name);
                AddOrReplaceArrayOfStringValue(configFile, "LogicalReaders", ipMask, ipMask);
            }
            #endregion
        }



        public static void AddWriteToDBReader(string configFile, string writeToDBReaderStr)
        {
        }

        public static void AddFilter(string configFile, string filterForLogicalReader)
        {

        }







        /// <summary>
        /// Removes PhisicalReaders entries that begin or end with ip:port;. Returns true whether or
        /// not an entry matched, because the delete path catches its own errors.
        /// </summary>
        public static bool RemovePhReader(string configFile, string ip, int port)
        {
            bool isRemove = false;
            try
            {

                var phReaders = GetList(configFile, "PhisicalReaders");



                // port is a plain int here, so the key always has the ip:port form, and entries
                // stored as ip;type are not matched.
                string ipPort = string.Format("{0}:{1}", ip, port.ToString());


                RemoveArrayOfStringValue(configFile, "PhisicalReaders",
                  string.Format("{0};", ipPort));

                isRemove = true;


            }
            catch
            {


            }
            return isRemove;




        }

        /// <summary>
        /// Removes PhisicalReaders entries that begin or end with the trimmed name followed by ';'.
        /// Passing ip:port removes ip:port;type, and passing a bare ip removes ip;type.
        /// </summary>
        public static void RemovePhReader(string configFile, string receiverName)
        {


            var phReaders = GetList(configFile, "PhisicalReaders");




            // Trimmed so that surrounding whitespace does not prevent a prefix match.
            var toRemove = receiverName.Trim();
            RemoveArrayOfStringValue(configFile, "PhisicalReaders",
               string.Format("{0};", toRemove));


        }


        /// <summary>
        /// Loads the file and removes every node selected by path whose text or named attribute
        /// starts or ends with filter, or every selected node when filter is null, then saves the
        /// whole document. xmlFile is combined with the application base directory, and an absolute
        /// path is used as it stands. Any error is swallowed, and if it occurs before the save the
        /// file is left unchanged.
        /// </summary>
        private static void DeleteValue(string xmlFile, string path, string attribute, string filter)
        {
            try
            {
                string xmlFilePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, xmlFile);


                XmlDocument xmlDocument = new XmlDocument();
                // A null resolver stops the load from fetching external DTDs or entities.
                xmlDocument.XmlResolver = null;
                // The stream is closed before Save so the same file can be opened again for
                // writing.
                using (var fs = new FileStream(xmlFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                {
                    xmlDocument.Load(fs);
                }

                XmlNodeList select = xmlDocument.SelectNodes(path);

                if (select != null)
                {
                    foreach (XmlNode node in select)
                    {


                        if (attribute != null)
                        {

                            if (node.Attributes != null)
                            {

                                if (filter != null)
                                {

                                    if (node.Attributes[attribute].Value.EndsWith(filter) ||
                                          node.Attributes[attribute].Value.StartsWith(filter))
                                    {
                                        if (node.ParentNode != null)
                                            node.ParentNode.RemoveChild(node);
                                    }
                                }
                                else
                                {
                                    if (node.ParentNode != null)
                                        node.ParentNode.RemoveChild(node);
                                }
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                        {
                            // The text branch is the one every call here takes, since all of them
                            // pass a null attribute.
                            if (filter != null)
                            {

                                if (node.InnerText.EndsWith(filter) || node.InnerText.StartsWith(filter))
                                    if (node.ParentNode != null) node.ParentNode.RemoveChild(node);

                            }
                            else
                                if (node.ParentNode != null) node.ParentNode.RemoveChild(node);
                        }


                    }
                }

                // The file is saved even when no node was removed.
                xmlDocument.Save(xmlFilePath);
            }
            catch
            {
            }
        }



        /// <summary>
        /// Builds the XPath to the string entries of the setting named nodeName, then deletes those
        /// that start or end with itemValue while holding lockAppFile.
        /// </summary>
        private static void RemoveArrayOfStringValue(string configFile, string nodeName, string itemValue)
        {

            lock (lockAppFile)
            {
                string path = string.Format("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = '{0}']/value/ArrayOfString/string", nodeName);


                DeleteValue(configFile, path, null, itemValue);
            }


        }

        /// <summary>
        /// Returns the name attribute of every setting under the settings section, in document
        /// order.
        /// </summary>
        private static List<string> GetFiltersExtName(string configFile)
        {
            List<string> vals;
            string path = string.Format("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting");
            GetValue(configFile, path, "name", null, out vals);
            return vals;

        }

        /// <summary>
        /// Returns the text of each string entry in the named setting, or an empty list when the
        /// setting or the file is missing.
        /// </summary>
        private static List<string> GetList(string configFile, string nodeName)
        {
            List<string> vals;
            string path = string.Format("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = '{0}']/value/ArrayOfString/string", nodeName);
            GetValue(configFile, path, null, null, out vals);
            return vals;
        }


        /// <summary>
        /// Evaluates path over a fresh load of the file and collects, for each match, either the
        /// named attribute or the node's text value. When filter is given, only values containing
        /// it are kept. Returns true when at least one value was collected, and value is never
        /// null.
        /// </summary>
        private static bool GetValue(string xmlFile, string path, string attribute, string filter, out List<string> value)
        {
            value = new List<string>();
            try
            {
                string xmlFilePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, xmlFile);
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                try
                {
                    // lt records whether the Monitor was entered, so the finally block releases it
                    // only in that case, even if the load throws.
                    bool lt = false;
                    try
                    {
                        Monitor.Enter(lockGetValue, ref lt);
                        // read the xml file
                        lock (lockAppFile)
                        {
                            using (var fs = new FileStream(xmlFilePath, FileMode.Open, FileAccess.Read,
                                      FileShare.ReadWrite))
                            {
                                xml.Load(fs);
                            }
                        }
                    }
                    finally
                    {
                        if (lt) Monitor.Exit(lockGetValue);
                        // get the navigator to navigate xml docuemnt and also to run xpath query to retrive values
                    }
                }
                catch { }
                // If the load failed, the document is empty, so the query below matches nothing
                // and an empty list is returned.
                XPathNavigator nav = xml.CreateNavigator();

                // This check runs only after the load, so a null path still opens the file.
                if (path == null)
                    return false;

                // run xpath query and retrive all nodes matching the path

                XPathNodeIterator nodes = (XPathNodeIterator)nav.Evaluate(path);
                if (nodes != null)
                {
                    // iterate through each matched nodes
                    while (nodes.MoveNext())
                    {
                        // collect each matching node attribute specified in the xpath query
                        if (nodes.Current != null)
                        {
                            if (attribute != null)
                            {
                                // GetAttribute returns an empty string for a missing attribute, so
                                // such nodes add empty entries.
                                string temp = nodes.Current.GetAttribute(attribute, "");

                                if (filter != null)
                                {

                                    if(temp.Contains(filter))
                                    {
                                        value.Add(temp);
                                    }
                                }
                                else
                                {
                                    value.Add(temp);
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


        #region SetValue



        /// <summary>
        /// Appends itemValue to the named setting's string list while holding lockAppFile.
        /// </summary>
        private static void AddArrayOfStringValue(string configFile, string nodeName, string itemValue)
        {
            lock (lockAppFile)
            {
                string path = string.Format("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = '{0}']/value/ArrayOfString/string", nodeName);

                AddValue(configFile, path, null, null, itemValue);
            }


        }


        /// <summary>
        /// Loads the file and looks for a selected node whose text or attribute contains filter;
        /// unless one matched, it appends a new element carrying value. Every call here passes a
        /// null filter, so nothing matches and value is appended. Errors are swallowed, and the
        /// result is always true.
        /// </summary>
        private static bool AddValue(string xmlFile, string path, string attribute, string filter, string value)
        {
            try
            {
                bool result = false;

                string xmlFilePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, xmlFile);
                // create XmlDocument class and load xml file
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                using (var fs = new FileStream(xmlFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                {
                    xmlDocument.Load(fs);
                }


                XmlNodeList select = xmlDocument.SelectNodes(path);
                if (select != null)
                {
                    foreach (XmlNode node in select)
                    {

                        if (attribute != null)
                        {

                            if (node.Attributes != null)
                            {
                                if (filter != null)
                                {

                                    if (node.Attributes[attribute].InnerXml.Contains(filter))
                                    {
                                        result = true;
                                        break;

                                    }
                                }
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (filter != null)
                            {

                                if (node.InnerText.Contains(filter))
                                {
                                    result = true;
                                    break;
                                }
                            }
                        }




                    }
                }
                // With a null filter, result stays false, so this branch runs whenever at least
                // one entry already exists.
                if (!result && select != null && select.Count > 0)
                {
                    // The new element copies the first match's name and goes at the end of that
                    // node's parent, so in a string list it becomes the last string entry.
                    XmlNode xmlNode = select[0].ParentNode;
                    XmlElement newElement = xmlDocument.CreateElement(select[0].Name);
                    newElement.InnerText = value;
                    if (xmlNode != null) xmlNode.AppendChild(newElement);
                }
                else
                {
                    // Strips the last step from path to find the parent. For a/b/string the
                    // builder holds a/b/string/ (length 11), and removing 8 characters from index
                    // 3 drops /string/ and leaves a/b.
                    string[] pathNodes = path.Split('/');
                    string lastEntry = pathNodes[pathNodes.Length - 1];
                    var pathSb = new StringBuilder();
                    foreach (string node in pathNodes)
                    {
                        pathSb.Append(node);
                        pathSb.Append("/");
                    }
                    pathSb.Remove(pathSb.Length - lastEntry.Length - 2, lastEntry.Length + 2);
                    var tempXmlNodeList = xmlDocument.SelectNodes(pathSb.ToString());
                    // If the parent is missing too, nothing is added, but the file is still saved.
                    if(tempXmlNodeList!=null&&tempXmlNodeList.Count>0)
                    {
                        XmlNode xmlNode = tempXmlNodeList[0];
                        XmlElement newElement = xmlDocument.CreateElement(lastEntry);
                        newElement.InnerText = value;
                        xmlNode.AppendChild(newElement);
                    }

                }

                // save the modified file
                xmlDocument.Save(xmlFilePath);

            }
            catch
            {
            }
            return true;
        }


        /// <summary>
        /// Replaces the string entries of the named setting that start with filter, or appends
        /// itemValue when none does, while holding lockAppFile.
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
        /// Maps each key not starting with READER to the third ';' field of its value, then drops
        /// keys whose field is missing or empty. For 0x1=500;1000;False;Power the field is False;
        /// for param=val;perm;desc it is desc.
        /// </summary>
        private static Dictionary<string, string> GetFilterDescriptions(string configFile, Dictionary<string, string> filterDic)
        {
            var filterDicTemp = filterDic.Where(x => !x.Key.StartsWith("READER")).ToDictionary(y => y.Key, z => z.Value.Split(';').Count() > 2 ? z.Value.Split(';')[2] : "");

            var filterDicServ = filterDicTemp.Where(k => !k.Value.Equals("")).ToDictionary(q => q.Key, w => w.Value);

            return filterDicServ;
        }

        /// <summary>
        /// Follows the same load, match and append flow as AddOrReplaceValue, but a node matches
        /// when its text or attribute starts with filter. Every match is overwritten, so duplicate
        /// entries all receive value. xmlFile is combined with the application base directory, and
        /// the result is always true.
        /// </summary>
        private static bool AddOrReplaceValueStartFilter(string xmlFile, string path, string attribute, string filter, string value)
        {
            try
            {

                bool result = false;

                string xmlFilePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, xmlFile);
                // create XmlDocument class and load xml file
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                using (var fs = new FileStream(xmlFilePath, FileMode.Open))
                {
                    xmlDocument.Load(fs);
                }


                XmlNodeList select = xmlDocument.SelectNodes(path);
                if (select != null)
                {
                    foreach (XmlNode node in select)
                    {

                        if (attribute != null)
                        {

                            if (node.Attributes != null)
                            {
                                if (filter != null)
                                {

                                    if (node.Attributes[attribute].Value.StartsWith(filter))
                                    {
                                        node.Attributes[attribute].Value = value;
                                        result = true;
                                    }
                                }
                                else
                                {
                                    node.Attributes[attribute].Value = value;
                                    result = true;
                                }
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (filter != null)
                            {

                                if (node.InnerText.StartsWith(filter))
                                {
                                    node.InnerText = value;
                                    result = true;

                                }

                            }
                            else
                            {
                                node.InnerText = value;
                                result = true;
                            }

                        }




                    }
                }
                // When at least one node was replaced, nothing is appended.
                if (result)
                {
                }
                else
                {
                    // No node matched, so value is appended as a new sibling of the first selected
                    // node.
                    if (select != null && select.Count > 0)
                    {
                        XmlNode xmlNode = select[0].ParentNode;
                        XmlElement newElement = xmlDocument.CreateElement(select[0].Name);
                        newElement.InnerText = value;
                        if (xmlNode != null) xmlNode.AppendChild(newElement);

                    }
                    else
                    {
                        // Nothing was selected, so value is appended under the parent path,
                        // derived as in AddValue.
                        string[] pathNodes = path.Split('/');
                        string lastEntry = pathNodes[pathNodes.Length - 1];
                        var pathSb = new StringBuilder();
                        foreach (string node in pathNodes)
                        {
                            pathSb.Append(node);
                            pathSb.Append("/");
                        }
                        pathSb.Remove(pathSb.Length - lastEntry.Length - 2, lastEntry.Length + 2);
                        var tempXmlNodeList = xmlDocument.SelectNodes(pathSb.ToString());
                        if (tempXmlNodeList != null && tempXmlNodeList.Count > 0)
                        {
                            XmlNode xmlNode = tempXmlNodeList[0];
                            XmlElement newElement = xmlDocument.CreateElement(lastEntry);
                            newElement.InnerText = value;
                            xmlNode.AppendChild(newElement);
                        }

                    }
                }

                xmlDocument.Save(xmlFilePath);
            }
            catch
            {

            }

            return true;
        }

        /// <summary>
        /// Replaces the string entries of the named setting that start with filter, or appends
        /// itemValue when none does, while holding lockAppFile.
        /// </summary>
        private static void AddOrReplaceArrayOfStringValue(string configFile, string nodeName, string filter, string itemValue)
        {
            lock (lockAppFile)
            {

                string path = string.Format("configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = '{0}']/value/ArrayOfString/string", nodeName);

                AddOrReplaceValue(configFile, path, null, filter, itemValue);
            }
        }

        private static string StringToSettingName(string str)
        {
            var regex = new Regex("\\'(?<val>.*?)\\'");
            var match = regex.Match(str);
            var name = match.Groups["val"].Value;
            return name;
        }


        /// <summary>
        /// Combines configFile with the application base directory, and an absolute path is used as
        /// it stands. Overwrites every selected node whose text starts with filter or whose named
        /// attribute contains filter (all of them when filter is null), and appends value as a new
        /// element when none matched. Returns true after a save; any error returns false and leaves
        /// the file unchanged.
        /// </summary>
        public static bool AddOrReplaceValue(string configFile, string path, string attribute, string filter, string value)
        {
            try
            {

                bool result = false;


                string xmlFilePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, configFile);
                // create XmlDocument class and load xml file
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                using (var fs = new FileStream(xmlFilePath, FileMode.Open))
                {
                    xmlDocument.Load(fs);
                }

                XmlNodeList select = xmlDocument.SelectNodes(path);
                if (select != null)
                {
                    foreach (XmlNode node in select)
                    {

                        if (attribute != null)
                        {

                            if (node.Attributes != null)
                            {
                                if (filter != null)
                                {

                                    if (node.Attributes[attribute].Value.Contains(filter))
                                    {
                                        node.Attributes[attribute].Value = value;
                                        result = true;
                                    }
                                }
                                else
                                {
                                    node.Attributes[attribute].Value = value;
                                    result = true;
                                }
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (filter != null)
                            {

                                // Prefix match, so filter Door= matches Door=X but not an entry
                                // such as BackDoor=X.
                                if (node.InnerText.StartsWith(filter))
                                {
                                    node.InnerText = value;
                                    result = true;

                                }

                            }
                            else
                            {
                                node.InnerText = value;
                                result = true;
                            }

                        }




                    }
                }
                if (result)
                {
                }
                else
                {
                    if (select != null && select.Count > 0)
                    {
                        XmlNode xmlNode = select[0].ParentNode;
                        XmlElement newElement = xmlDocument.CreateElement(select[0].Name);
                        newElement.InnerText = value;
                        if (xmlNode != null) xmlNode.AppendChild(newElement);

                    }
                    else
                    {
                        string[] pathNodes = path.Split('/');
                        string lastEntry = pathNodes[pathNodes.Length - 1];
                        var pathSb = new StringBuilder();
                        foreach (string node in pathNodes)
                        {
                            pathSb.Append(node);
                            pathSb.Append("/");
                        }
                        // The parent path is derived as in AddValue, for example
                        // .../value/ArrayOfString for a string list.
                        pathSb.Remove(pathSb.Length - lastEntry.Length - 2, lastEntry.Length + 2);
                        var tempXmlNodeList = xmlDocument.SelectNodes(pathSb.ToString());
                        if (tempXmlNodeList != null && tempXmlNodeList.Count > 0)
                        {
                            XmlNode xmlNode = tempXmlNodeList[0];
                            XmlElement newElement = xmlDocument.CreateElement(lastEntry);
                            newElement.InnerText = value;
                            xmlNode.AppendChild(newElement);
                        }
                        else
                        {
                            // With no quoted setting name in the path, false is returned without
                            // saving.
                            if (!string.IsNullOrEmpty(StringToSettingName(path)))
                            {
                                if (tempXmlNodeList != null)
                                {
                                    XmlNode xmlNode = tempXmlNodeList[0];
                                    XmlElement newElement = xmlDocument.CreateElement(lastEntry);
                                    newElement.InnerText = value;
                                    xmlNode.AppendChild(newElement);
                                }
                            }
                            else
                                return false;
                        }

                    }
                }

                // save the modified file
                xmlDocument.Save(xmlFilePath);

            }
            catch (Exception)
            {

                return false;
            }
            return true;
        }


        #endregion
    }
}

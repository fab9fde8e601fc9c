/*
 * Reads and edits XML configuration files kept next to the executable, plus reader configuration
 * and capability XML supplied either as files or as strings. The generic helpers resolve a file
 * name against the application base directory and load it into an XmlDocument. They then run an
 * XPath query and can narrow the hits by an attribute and a substring, prefix or suffix filter.
 * The read helpers return the matched strings. The write helpers change, delete or append nodes
 * and then save the whole document back. When neither the target node nor its parent exists, the
 * add helpers fall back to ReplaceSettingSection, which builds an empty applicationSettings
 * string-array setting that the new value is appended to. The remaining methods read or write
 * per-antenna values in namespaced reader configurations and fetch typed settings from the
 * console's own config through the GetValue overload that caches one document for every later
 * call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.XPath;
using AdminConsolCS.Common;

namespace AdminConsolCS
{
    /// <summary>
    /// Shared state is limited to adminConsoleFilePath, the read lock and the cached GetValue
    /// document. Every member is static, and each helper opens, parses and saves its own document.
    /// </summary>
    internal static class XMLDealer
    {
        /// <summary>
        /// Relative name of the console's own config. Readers combine it with the application base
        /// directory, and RecoverLocalConfig rebuilds the file from an embedded resource when it is
        /// missing.
        /// </summary>
        public static string adminConsoleFilePath = "AdminConsolCS.exe.config";

        #region Методы работы с локальными конфигами

        /// <summary>
        /// Namespace URI bound to the "im" prefix in SetXMLPowerRx and the three-argument
        /// SetXMLPower, and to "llrp" by managerLLRP, so XPath can reach elements of namespaced
        /// reader configurations.
        /// </summary>
        private const string nsURL = "http://www.llrp.org/ltk/schema/core/encoding/xml/1.0";
        /// <summary>
        /// Matches "//" followed by four dot-separated runs of one to three digits, such as the
        /// dotted address after a URL scheme. The five groups capture the slashes and each number
        /// with its dot separately. Values are not range-checked, so a run like 999 also matches.
        /// </summary>
        public const string ipPattern = @"(\/\/){1}(\d{1,3}\.{1})(\d{1,3}\.{1})(\d{1,3}\.{1})(\d{1,3})";

        #endregion

        #region Методы работы с конфигурационными XML файлами

        /// <summary>
        /// Serializes file loads in GetValueNew and both GetValue overloads within this process.
        /// The write helpers load and save without taking it.
        /// </summary>
        private static object lockGetValue = new object();

        /// <summary>
        /// Loads the file fresh on every call and evaluates path. For each hit it collects either
        /// the named attribute or the node's string value, keeping only entries that contain filter
        /// when filter is non-null. The out list is never null, and the result is true only when at
        /// least one value was collected.
        /// </summary>
        public static bool GetValueNew(string xmlFile, string path, string attribute, string filter, out List<string> value)
        {
            value = new List<string>();
            try
            {
                // Path.Combine resolves a relative file name against the executable's folder, not
                // the working directory; an absolute xmlFile comes back unchanged.
                var xmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, xmlFile);

                XmlDocument res = new XmlDocument();

                try
                {
                    lock (lockGetValue)
                    {
                        // FileShare.ReadWrite lets this load succeed while another handle has the
                        // file open for writing.
                        using (var xmlConfigStream = new FileStream(xmlPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            res.Load(xmlConfigStream);
                        }
                    }
                }
                catch (Exception exc)
                {
                    // A load failure is only logged. The empty document that remains yields no
                    // nodes, so the method returns false instead of throwing.
                    Helpers.WriteLog(exc, EventLogEntryType.Information);
                }

                XPathNavigator documentNavigator = res.CreateNavigator();
                // A null path gives false with an empty list. The check comes after the load, so
                // the file is still read first.
                if (path == null) return false;
                // Evaluate returns an iterator only for node-set expressions. An expression such
                // as count(...) yields a number, the cast throws InvalidCastException, and the
                // outer catch reports it.
                var nodeLinq = (XPathNodeIterator)documentNavigator.Evaluate(path);
                if (nodeLinq != null)
                {
                    while (nodeLinq.MoveNext())
                    {
                        if (nodeLinq.Current != null)
                            if (attribute != null)
                            {
                                // With an empty namespace URI, GetAttribute returns an empty
                                // string when the attribute is absent. So, with no filter, a node
                                // that lacks the attribute still adds "" to the list.
                                string val = nodeLinq.Current.GetAttribute(attribute, "");
                                if (filter != null)
                                {
                                    // Case-sensitive substring test: filter "80" keeps "8080" and
                                    // "180" but not "90".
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
                                    // A node's Value is the concatenation of all descendant text,
                                    // so an element filter matches text anywhere beneath that
                                    // element.
                                    if (nodeLinq.Current.Value.Contains(filter))
                                    {
                                        value.Add(nodeLinq.Current.Value);
                                    }
                                }
                                else
                                    value.Add(nodeLinq.Current.Value);
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during the query is shown through MainWindow.ErrorMessage. Values
                // collected before the failure stay in the list and still decide the result.
                MainWindow.ErrorMessage(ex, System.Reflection.MethodBase.GetCurrentMethod());
            }
            return value.Count > 0;
        }

        /// <summary>
        /// Document cache for GetValue(string, ...). It is filled on the first call and reused by
        /// every later call, whatever xmlFile those calls pass, for the life of the process.
        /// </summary>
        private static XmlDocument xmlConfigFile = null;
        /// <summary>
        /// Uses the same query and filter rules as GetValueNew but reads the cached document, so
        /// the file is not read again after the first call. GetStoredServiceName,
        /// GetServiceSection, GetIsMultiThreads, GetIsReplaceConfig and both range-list readers all
        /// query adminConsoleFilePath through here.
        /// </summary>
        public static bool GetValue(string xmlFile, string path, string attribute, string filter, out List<string> value)
        {
            value = new List<string>();
            try
            {
                var xmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, xmlFile);

                // Only the first call touches the disk; later calls skip straight to the query.
                if (xmlConfigFile == null)
                {
                    xmlConfigFile = new XmlDocument();
                    // If the load throws, the error is swallowed and the empty document stays
                    // cached. Later calls then also find nothing and return false.
                    try
                    {
                        lock (lockGetValue)
                        {
                            using (var xmlConfigStream = new FileStream(xmlPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            {
                                xmlConfigFile.Load(xmlConfigStream);
                            }
                        }
                    }
                    catch
                    {

                    }
                }

                XPathNavigator documentNavigator = xmlConfigFile.CreateNavigator();
                // As in GetValueNew, a null path returns false with an empty list.
                if (path == null) return false;
                var nodeLinq = (XPathNodeIterator)documentNavigator.Evaluate(path);
                if (nodeLinq != null)
                {
                    while (nodeLinq.MoveNext())
                    {
                        if (nodeLinq.Current != null)
                            if (attribute != null)
                            {
                                string val = nodeLinq.Current.GetAttribute(attribute, "");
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
                                    if (nodeLinq.Current.Value.Contains(filter))
                                    {
                                        value.Add(nodeLinq.Current.Value);
                                    }
                                }
                                else
                                    value.Add(nodeLinq.Current.Value);
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                // Query errors, such as a malformed XPath, are reported here; the method still
                // returns according to what was collected.
                MainWindow.ErrorMessage(ex, System.Reflection.MethodBase.GetCurrentMethod());
            }
            return value.Count > 0;
        }

        /// <summary>
        /// When isFile is true, xmlFile names a file under the base directory; when false, it holds
        /// the XML text itself. Only node string values are collected, with no attribute selection.
        /// Load errors are reported rather than swallowed and give false.
        /// </summary>
        public static bool GetValue(bool isFile, string xmlFile, string xpath, string filter, out List<string> value)
        {
            value = new List<string>();
            try
            {
                var doc = new XmlDocument();
                // With XmlResolver cleared, external DTDs or entities referenced by the document
                // are not fetched during load.
                doc.XmlResolver = null;
                if (isFile)
                {
                    var xmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, xmlFile);

                    lock (lockGetValue)
                    {
                        using (var xmlConfigStream = new FileStream(xmlPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            doc.Load(xmlConfigStream);
                        }
                    }
                }
                else
                {
                    // Example: GetValue(false, "<a><b>1</b><b>2</b></a>", "/a/b", null, out v)
                    // gives v = ["1", "2"] and true.
                    doc.LoadXml(xmlFile);
                }

                XPathNavigator documentNavigator = doc.CreateNavigator();
                if (xpath == null) return false;
                var nodeLinq = (XPathNodeIterator)documentNavigator.Evaluate(xpath);
                if (nodeLinq != null)
                {
                    while (nodeLinq.MoveNext())
                    {
                        if (nodeLinq.Current != null)
                            if (filter != null)
                            {
                                // Substring filter on the node text; filter "2" keeps "2" and "12"
                                // from the example above.
                                if (nodeLinq.Current.Value.Contains(filter))
                                {
                                    value.Add(nodeLinq.Current.Value);
                                }
                            }
                            else
                            {
                                value.Add(nodeLinq.Current.Value);
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                MainWindow.ErrorMessage(ex, System.Reflection.MethodBase.GetCurrentMethod());
            }
            return value.Count > 0;
        }

        /// <summary>
        /// Loads the file and sets the chosen attribute or the inner text of every XPath hit whose
        /// current text contains filter, or of every hit when filter is null. It then saves the
        /// file and returns true when at least one node changed. The file is rewritten even when
        /// nothing matched.
        /// </summary>
        public static bool ReplaceValue(string xmlFile, string path, string attribute, string filter, string value)
        {
            bool ret = false;
            try
            {
                var xmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, xmlFile);

                XmlDocument res = new XmlDocument();
                // The file is opened read-write with FileShare.Read, so another process holding it
                // for writing makes this open throw IOException, which the catch reports. The
                // using block closes the stream before Save reopens the path.
                using (FileStream fs = new FileStream(xmlPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                {
                    res.Load(fs); //load the XmlDocument with the XML.
                }

                // SelectNodes gets no namespace manager here, so path must use unprefixed names
                // and matches only elements outside any namespace.
                XmlNodeList list = res.SelectNodes(path);
                if (list != null)
                    foreach (XmlNode xn in list)
                    {
                        if (attribute != null)
                        {
                            // Attributes is null for non-element hits such as text nodes, so those
                            // hits are skipped when an attribute is named.
                            if (xn.Attributes == null)
                            {
                                continue;
                            }
                            if (filter != null)
                            {
                                if (xn.Attributes[attribute].Value.Contains(filter))
                                {
                                    xn.Attributes[attribute].Value = value;
                                    ret = true;
                                }
                            }
                            else
                            {
                                xn.Attributes[attribute].Value = value;
                                ret = true;
                            }
                        }
                        else
                        {
                            if (filter != null)
                            {
                                if (xn.InnerText.Contains(filter))
                                {
                                    // Setting InnerText replaces every child of the element,
                                    // including nested elements, with a single text node.
                                    xn.InnerText = value;
                                    ret = true;
                                }
                            }
                            else
                            {
                                xn.InnerText = value;
                                ret = true;
                            }
                        }
                    }
                // Save writes the whole in-memory document back over the same path.
                res.Save(xmlPath);
            }
            catch (Exception ex)
            {
                MainWindow.ErrorMessage(ex, System.Reflection.MethodBase.GetCurrentMethod());
            }
            return ret;
        }

        /// <summary>
        /// Removes each XPath hit from its parent. With a filter, only hits whose attribute value
        /// or inner text starts or ends with filter are removed. For example, filter "x" removes
        /// "x1" and "1x" but keeps "1x1". The file is saved even when nothing was removed.
        /// </summary>
        public static void DeleteValue(string xmlFile, string path, string attribute, string filter)
        {
            try
            {
                var xmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, xmlFile);

                XmlDocument res = new XmlDocument();
                using (FileStream fs = new FileStream(xmlPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                {
                    res.Load(fs); //load the XmlDocument with the XML.
                }

                XmlNodeList list = res.SelectNodes(path);
                if (list != null)
                    foreach (XmlNode xn in list)
                    {
                        if (attribute != null)
                        {
                            if (xn.Attributes == null)
                            {
                                continue;
                            }
                            if (filter != null)
                            {
                                // Prefix and suffix tests are ordinal and case-sensitive. A value
                                // equal to filter matches both tests.
                                if (xn.Attributes[attribute].Value.EndsWith(filter) || xn.Attributes[attribute].Value.StartsWith(filter))
                                {
                                    // A hit without a parent, such as the document node itself, is
                                    // left in place.
                                    if (xn.ParentNode != null) xn.ParentNode.RemoveChild(xn);
                                }
                            }
                            else
                            {
                                if (xn.ParentNode != null) xn.ParentNode.RemoveChild(xn);
                            }
                        }
                        else
                        {
                            if (filter != null)
                            {
                                if (xn.InnerText.EndsWith(filter) || xn.InnerText.StartsWith(filter))
                                    if (xn.ParentNode != null) xn.ParentNode.RemoveChild(xn);
                            }
                            else if (xn.ParentNode != null) xn.ParentNode.RemoveChild(xn);
                        }
                    }
                res.Save(xmlPath);
            }
            catch (Exception ex)
            {
                MainWindow.ErrorMessage(ex, System.Reflection.MethodBase.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Добавление нового значения в конфиг
        /// </summary>
        /// <param name="xmlFile">имя файла</param>
        /// <param name="path">Xpath</param>
        /// <param name="attribute">атрибут для фильтра</param>
        /// <param name="filter">фильтр для атрибута</param>
        /// <param name="value">добавляемое значение</param>
        public static bool AddValue(string xmlFile, string path, string attribute, string filter, string value)
        {
            // Adds only. When any hit already contains filter, in the named attribute or in the
            // node text, the loop stops and nothing is appended. With an attribute named but
            // filter null, no hit counts as existing, so a new element is always added.
            try
            {
                bool ret = false;
                var xmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, xmlFile);

                XmlDocument res = new XmlDocument();
                using (FileStream fs = new FileStream(xmlPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                {
                    res.Load(fs);
                }

                XmlNodeList list = res.SelectNodes(path);
                if (list != null)
                    foreach (XmlNode xn in list)
                    {
                        if (attribute != null)
                        {
                            if (xn.Attributes == null)
                            {
                                continue;
                            }
                            if (filter != null)
                            {
                                if (xn.Attributes[attribute].InnerXml.Contains(filter))
                                {
                                    ret = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            if (filter != null)
                            {
                                if (xn.InnerText.Contains(filter))
                                {
                                    ret = true;
                                    break;
                                }
                            }
                        }

                    }

                // First fallback: the path matched but no hit contained filter. A new element with
                // the first hit's name and the given text is appended as the last child of that
                // hit's parent. For example, hits for "a/item" lead to a new <item> after the
                // existing ones.
                if (!ret && list != null && list.Count > 0)
                {
                    var parentNode = list[0].ParentNode;
                    // CreateElement with only a name creates an element in no namespace, so a copy
                    // of a namespaced element's name does not carry that namespace.
                    XmlElement newValue = res.CreateElement(list[0].Name);
                    newValue.InnerText = value;
                    if (parentNode != null) parentNode.AppendChild(newValue);
                }
                else if (!ret)
                {
                    // Second fallback: the path matched nothing. The last step becomes the new
                    // element's name and the rest becomes the parent path. For example, "a/b/c"
                    // splits into [a, b, c] and is rebuilt as "a/b/c/" (length 6); Remove(6-1-2,
                    // 1+2) = Remove(3, 3) drops "/c/" and leaves "a/b", and an element <c> is then
                    // added under the first node "a/b" selects.
                    String[] splitedPath = path.Split('/'); //split path into seperate values which are seperated by a '/'
                    string lastField = splitedPath[splitedPath.Length - 1]; //this returns always the last item of the splitted text

                    StringBuilder lastPath = new StringBuilder();
                    foreach (String field in splitedPath) //all but not the last ones must be added to the path again to find the parent node
                    {
                        lastPath.Append(field);
                        lastPath.Append("/");
                    }
                    // The removed span is the last field plus the slash before it and the trailing
                    // slash. Path therefore needs at least two steps and no '/' inside a predicate
                    // of its last step; a single step like "c" gives a negative start, and the
                    // resulting exception is reported by the catch.
                    lastPath.Remove(lastPath.Length - lastField.Length - 2, lastField.Length + 2);
                    
                    list = res.SelectNodes(lastPath.ToString());
                    if (list != null && list.Count > 0)
                    {
                        var parentNode = list[0];
                        XmlElement newValue = res.CreateElement(lastField);
                        newValue.InnerText = value;
                        parentNode.AppendChild(newValue);
                    }
                    else
                    {

                        // Third fallback: the parent is missing as well. The text inside the first
                        // pair of single quotes in path is taken as a setting name, and
                        // ReplaceSettingSection builds
                        // configuration/applicationSettings/<section>/setting for it. The parent
                        // path is then queried again. For example, ".../setting[@name =
                        // 'PowerRangesA']/value/ArrayOfString/string" gives the name PowerRangesA,
                        // the parent ".../value/ArrayOfString" now exists, and a <string> holding
                        // value is added under it.
                        string sectionName = StringToSettingName(path);
                        if (!string.IsNullOrEmpty(sectionName))
                        {
                            // ReplaceSettingSection saves the file itself, so the section change
                            // is on disk before the value is appended and saved again below.
                            ReplaceSettingSection(res, sectionName, xmlPath);
                            list = res.SelectNodes(lastPath.ToString());
                            if (list != null && list.Count > 0)
                            {
                                var parentNode = list[0];
                                XmlElement newValue = res.CreateElement(lastField);
                                newValue.InnerText = value;
                                parentNode.AppendChild(newValue);
                            }
                        }
                        else
                        {
                            // A path with no quoted name cannot be turned into a setting. The
                            // message shows the parent path, and false is returned without saving.
                            MainWindow.ErrorMessage(string.Format("Некорректный путь:\n{0}", lastPath));
                            return false;
                        }

                    }
                }
                // Save writes the document back whether a node was found by the path, by its
                // parent, or by the rebuilt section.
                res.Save(xmlPath);
            }
            catch (Exception ex)
            {
                MainWindow.ErrorMessage(ex, System.Reflection.MethodBase.GetCurrentMethod());
            }
            return true;
        }

        /// <summary>
        /// Добавление / замена значения в конфиг
        /// </summary>
        /// <param name="xmlFile">имя файла</param>
        /// <param name="path">Xpath</param>
        /// <param name="attribute">атрибут для фильтра</param>
        /// <param name="filter">фильтр для атрибута</param>
        /// <param name="value">добавляемое значение</param>
        public static bool AddOrReplaceValue(string xmlFile, string path, string attribute, string filter, string value)
        {

            // Replaces in the same way as ReplaceValue when any hit contains filter; otherwise it
            // falls back to the same three add steps as AddValue. Exceptions are not shown to the
            // user; they only make the result false.
            try
            {
                bool ret = false;
                var xmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, xmlFile);
                
                XmlDocument res = new XmlDocument();
                // Opening with just FileMode.Open requests read-write access and shares read
                // access only.
                using (FileStream fs = new FileStream(xmlPath, FileMode.Open))
                {
                    res.Load(fs);
                }

                XmlNodeList list = res.SelectNodes(path);
                if (list != null)
                    foreach (XmlNode xn in list)
                    {
                        if (attribute != null)
                        {
                            if (xn.Attributes == null)
                            {
                                continue;
                            }
                            if (filter != null)
                            {
                                if (xn.Attributes[attribute].Value.Contains(filter))
                                {
                                    xn.Attributes[attribute].Value = value;
                                    ret = true;
                                }
                            }
                            else
                            {
                                xn.Attributes[attribute].Value = value;
                                ret = true;
                            }
                        }
                        else
                        {
                            if (filter != null)
                            {
                                if (xn.InnerText.Contains(filter))
                                {
                                    xn.InnerText = value;
                                    ret = true;
                                }
                            }
                            else
                            {
                                xn.InnerText = value;
                                ret = true;
                            }
                        }
                    }

                // Reached only when no hit changed. With filter null every element hit changes, so
                // adding happens only when the path matched nothing, no hit contained filter, or
                // every hit lacked attributes.
                if (!ret)
                {
                    if (list != null && list.Count > 0)
                    {
                        var parentNode = list[0].ParentNode;
                        XmlElement newValue = res.CreateElement(list[0].Name);
                        newValue.InnerText = value;
                        if (parentNode != null) parentNode.AppendChild(newValue);
                    }
                    else
                    {
                        // Same parent-path rebuild as AddValue: "x/y/z" yields the parent "x/y"
                        // and the new element <z>.
                        String[] splitedPath = path.Split('/'); //split path into seperate values which are seperated by a '/'
                        string lastField = splitedPath[splitedPath.Length - 1]; //this returns always the last item of the splitted text

                        StringBuilder lastPath = new StringBuilder();
                        foreach (String field in splitedPath) //all but not the last ones must be added to the path again to find the parent node
                        {
                            lastPath.Append(field);
                            lastPath.Append("/");
                        }
                        lastPath.Remove(lastPath.Length - lastField.Length - 2, lastField.Length + 2);

                        list = res.SelectNodes(lastPath.ToString());
                        if (list != null && list.Count > 0)
                        {
                            var parentNode = list[0];
                            XmlElement newValue = res.CreateElement(lastField);
                            newValue.InnerText = value;
                            parentNode.AppendChild(newValue);
                        }
                        else
                        {

                            // As in AddValue, the quoted setting name in path lets
                            // ReplaceSettingSection create the missing setting, after which the
                            // parent path is looked up again.
                            string sectionName = StringToSettingName(path);
                            if (!string.IsNullOrEmpty(sectionName))
                            {
                                ReplaceSettingSection(res, sectionName, xmlPath);
                                list = res.SelectNodes(lastPath.ToString());
                                if (list != null && list.Count > 0)
                                {
                                    var parentNode = list[0];
                                    XmlElement newValue = res.CreateElement(lastField);
                                    newValue.InnerText = value;
                                    parentNode.AppendChild(newValue);
                                }
                            }
                            else
                            {
                                MainWindow.ErrorMessage(string.Format("Некорректный путь:\n{0}", lastPath));
                                return false;
                            }
                        }
                    }
                }
                res.Save(xmlPath);
            }
            catch (Exception)
            {
                // Any exception, including a missing file or a bad XPath, is swallowed and
                // reported only through the false result.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Добавление / замена значения в конфиг
        /// </summary>
        /// <param name="xmlFile">имя файла</param>
        /// <param name="path">Xpath</param>
        /// <param name="attribute">атрибут для фильтра</param>
        /// <param name="filter">фильтр для атрибута</param>
        /// <param name="value">добавляемое значение</param>
        public static bool AddOrReplaceValueEndFilter(string xmlFile, string path, string attribute, string filter, string value)
        {

            // Same flow as AddOrReplaceValue, but a hit qualifies only when its attribute value or
            // text ends with filter. For example, filter "_1" matches "port_1" and not "port_10".
            // Errors are reported through MainWindow.ErrorMessage, and the result is true whenever
            // no invalid-path message was shown.
            try
            {
                bool ret = false;
                var xmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, xmlFile);
                
                XmlDocument res = new XmlDocument();
                using (FileStream fs = new FileStream(xmlPath, FileMode.Open))
                {
                    res.Load(fs);
                }

                XmlNodeList list = res.SelectNodes(path);
                if (list != null)
                    foreach (XmlNode xn in list)
                    {
                        if (attribute != null)
                        {
                            if (xn.Attributes == null)
                            {
                                continue;
                            }
                            if (filter != null)
                            {
                                // Ordinal, case-sensitive suffix test; every qualifying hit is
                                // overwritten, not just the first.
                                if (xn.Attributes[attribute].Value.EndsWith(filter))
                                {
                                    xn.Attributes[attribute].Value = value;
                                    ret = true;
                                }
                            }
                            else
                            {
                                xn.Attributes[attribute].Value = value;
                                ret = true;
                            }
                        }
                        else
                        {
                            if (filter != null)
                            {
                                if (xn.InnerText.EndsWith(filter))
                                {
                                    xn.InnerText = value;
                                    ret = true;
                                }
                            }
                            else
                            {
                                xn.InnerText = value;
                                ret = true;
                            }
                        }
                    }

                // With no qualifying hit, the same three add fallbacks as AddValue apply in the
                // same order.
                if (!ret)
                {
                    if (list != null && list.Count > 0)
                    {
                        var parentNode = list[0].ParentNode;
                        XmlElement newValue = res.CreateElement(list[0].Name);
                        newValue.InnerText = value;
                        if (parentNode != null) parentNode.AppendChild(newValue);
                    }
                    else
                    {
                        String[] splitedPath = path.Split('/'); //split path into seperate values which are seperated by a '/'
                        string lastField = splitedPath[splitedPath.Length - 1]; //this returns always the last item of the splitted text

                        StringBuilder lastPath = new StringBuilder();
                        foreach (String field in splitedPath) //all but not the last ones must be added to the path again to find the parent node
                        {
                            lastPath.Append(field);
                            lastPath.Append("/");
                        }
                        lastPath.Remove(lastPath.Length - lastField.Length - 2, lastField.Length + 2);

                        list = res.SelectNodes(lastPath.ToString());
                        if (list != null && list.Count > 0)
                        {
                            var parentNode = list[0];
                            XmlElement newValue = res.CreateElement(lastField);
                            newValue.InnerText = value;
                            parentNode.AppendChild(newValue);
                        }
                        else
                        {

                            string sectionName = StringToSettingName(path);
                            if (!string.IsNullOrEmpty(sectionName))
                            {
                                ReplaceSettingSection(res, sectionName, xmlPath);
                                list = res.SelectNodes(lastPath.ToString());
                                if (list != null && list.Count > 0)
                                {
                                    var parentNode = list[0];
                                    XmlElement newValue = res.CreateElement(lastField);
                                    newValue.InnerText = value;
                                    parentNode.AppendChild(newValue);
                                }
                            }
                            else
                            {
                                MainWindow.ErrorMessage(string.Format("Некорректный путь:\n{0}", lastPath));
                                return false;
                            }
                        }
                    }
                }
                res.Save(xmlPath);
            }
            catch (Exception ex)
            {
                MainWindow.ErrorMessage(ex, System.Reflection.MethodBase.GetCurrentMethod());
            }
            return true;
        }

        /// <summary>
        /// Добавление / замена значения в конфиг
        /// </summary>
        /// <param name="xmlFile">имя файла</param>
        /// <param name="path">Xpath</param>
        /// <param name="attribute">атрибут для фильтра</param>
        /// <param name="filter">фильтр для атрибута</param>
        /// <param name="value">добавляемое значение</param>
        public static bool AddOrReplaceValueStartFilter(string xmlFile, string path, string attribute, string filter, string value)
        {

            // Same flow as AddOrReplaceValueEndFilter, but it matches on prefixes: filter "COM"
            // matches "COM3" and not "USB-COM3".
            try
            {
                bool ret = false;
                var xmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, xmlFile);
                
                XmlDocument res = new XmlDocument();
                using (FileStream fs = new FileStream(xmlPath, FileMode.Open))
                {
                    res.Load(fs);
                }

                XmlNodeList list = res.SelectNodes(path);
                if (list != null)
                    foreach (XmlNode xn in list)
                    {
                        if (attribute != null)
                        {
                            if (xn.Attributes == null)
                            {
                                continue;
                            }
                            if (filter != null)
                            {
                                // Ordinal, case-sensitive prefix test, so "com3" does not match
                                // filter "COM".
                                if (xn.Attributes[attribute].Value.StartsWith(filter))
                                {
                                    xn.Attributes[attribute].Value = value;
                                    ret = true;
                                }
                            }
                            else
                            {
                                xn.Attributes[attribute].Value = value;
                                ret = true;
                            }
                        }
                        else
                        {
                            if (filter != null)
                            {
                                if (xn.InnerText.StartsWith(filter))
                                {
                                    xn.InnerText = value;
                                    ret = true;
                                }
                            }
                            else
                            {
                                xn.InnerText = value;
                                ret = true;
                            }
                        }
                    }

                if (!ret)
                {
                    if (list != null && list.Count > 0)
                    {
                        var parentNode = list[0].ParentNode;
                        XmlElement newValue = res.CreateElement(list[0].Name);
                        newValue.InnerText = value;
                        if (parentNode != null) parentNode.AppendChild(newValue);
                    }
                    else
                    {
                        String[] splitedPath = path.Split('/'); //split path into seperate values which are seperated by a '/'
                        string lastField = splitedPath[splitedPath.Length - 1]; //this returns always the last item of the splitted text

                        StringBuilder lastPath = new StringBuilder();
                        foreach (String field in splitedPath) //all but not the last ones must be added to the path again to find the parent node
                        {
                            lastPath.Append(field);
                            lastPath.Append("/");
                        }
                        lastPath.Remove(lastPath.Length - lastField.Length - 2, lastField.Length + 2);

                        list = res.SelectNodes(lastPath.ToString());
                        if (list != null && list.Count > 0)
                        {
                            var parentNode = list[0];
                            XmlElement newValue = res.CreateElement(lastField);
                            newValue.InnerText = value;
                            parentNode.AppendChild(newValue);
                        }
                        else
                        {

                            string sectionName = StringToSettingName(path);
                            if (!string.IsNullOrEmpty(sectionName))
                            {
                                ReplaceSettingSection(res, sectionName, xmlPath);
                                list = res.SelectNodes(lastPath.ToString());
                                if (list != null && list.Count > 0)
                                {
                                    var parentNode = list[0];
                                    XmlElement newValue = res.CreateElement(lastField);
                                    newValue.InnerText = value;
                                    parentNode.AppendChild(newValue);
                                }
                            }
                            else
                            {
                                MainWindow.ErrorMessage(string.Format("Некорректный путь:\n{0}", lastPath));
                                return false;
                            }
                        }
                    }
                }
                res.Save(xmlPath);
            }
            catch (Exception ex)
            {
                MainWindow.ErrorMessage(ex, System.Reflection.MethodBase.GetCurrentMethod());
            }
            return true;
        }

        /// <summary>
        /// Depth-first search for the first node whose name equals path, ignoring case. Path here
        /// is a plain node name, not an XPath, and "appsettings" matches &lt;appSettings&gt;. Each
        /// node is checked before its children, and the search stops once nodeRes becomes non-null,
        /// so callers must pass nodeRes in as null.
        /// </summary>
        private static void GetNodes(XmlNodeList nodeList, string path, ref XmlNode nodeRes)
        {
            foreach (XmlNode node in nodeList)
            {
                if (node.Name.ToLower().Equals(path.ToLower()))
                {
                    nodeRes = node;
                    return;
                }
                GetNodes(node.ChildNodes, path, ref nodeRes);
                // This check stops the scan of sibling lists at every level as soon as a deeper
                // call has found the node.
                if (nodeRes != null)
                    return;
            }
        }

        /// <summary>
        /// Loads the file and runs the same search, starting from the document's own children. The
        /// found node belongs to this local document, which is never saved, so editing it does not
        /// change the file. When nothing matches, nodeRes keeps the value it was passed in with.
        /// </summary>
        public static void GetNodes(string xmlFile, string path, ref XmlNode nodeRes)
        {
            try
            {
                var xmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, xmlFile);

                XmlDocument res = new XmlDocument();
                using (FileStream fs = new FileStream(xmlPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                {
                    res.Load(fs);
                }

                // The document's children include the XML declaration (named "xml") and comments
                // (named "#comment"), so those names can match too.
                XmlNodeList nodeList = res.ChildNodes;
                if (nodeList != null)
                    foreach (XmlNode node in nodeList)
                    {
                        if (node.Name.ToLower().Equals(path.ToLower()))
                        {
                            nodeRes = node;
                            return;
                        }
                        GetNodes(node.ChildNodes, path, ref nodeRes);
                        if (nodeRes != null)
                            return;
                    }
            }
            catch (Exception ex)
            {
                MainWindow.ErrorMessage(ex, System.Reflection.MethodBase.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Parses xmlContent as a complete document and returns its root element. The node still
        /// belongs to that new XmlDocument, which is why AddNodes imports it before inserting.
        /// Malformed text throws XmlException to the caller.
        /// </summary>
        private static XmlNode NodeFromString(string xmlContent)
        {
            var xElement = System.Xml.Linq.XDocument.Parse(xmlContent).Root;
            XmlDocument xd = new XmlDocument();
            xd.XmlResolver = null;
            xd.LoadXml(xmlContent);
            XmlNode res = xd.DocumentElement;
            return res;
        }

        /// <summary>
        /// Walks the tree and inserts nodeNew as the next sibling of each node whose name matches
        /// path, ignoring case. Matching nodes are not searched further; non-matching ones are
        /// searched recursively.
        /// </summary>
        private static void AddNodes(XmlNodeList nodeList, string path, XmlNode nodeNew)
        {
            foreach (XmlNode node in nodeList)
            {
                if (node.Name.ToLower().Equals(path.ToLower()))
                {
                    // The document node has no parent, so a match on it inserts nothing.
                    if (node.ParentNode != null) node.ParentNode.InsertAfter(nodeNew, node);
                }
                else
                {
                    AddNodes(node.ChildNodes, path, nodeNew);
                }
            }
        }

        /// <summary>
        /// Imports nodeNew into the loaded file, inserts it after nodes named path, and saves. The
        /// caller's own node is left untouched because the import makes a copy.
        /// </summary>
        public static void AddNodes(string xmlFile, string path, XmlNode nodeNew)
        {
            try
            {
                var xmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, xmlFile);
                                                                
                XmlDocument res = new XmlDocument();
                using (FileStream fs = new FileStream(xmlPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                {
                    res.Load(fs);
                }

                // ImportNode with deep set to true copies the node and its subtree into this
                // document; inserting a node owned by another document would throw
                // ArgumentException. Every match receives this same copy, and InsertAfter moves a
                // node that is already in the tree rather than duplicating it.
                nodeNew = res.ImportNode(nodeNew, true);

                XmlNodeList nodeList = res.ChildNodes;
                if (nodeList != null)
                    foreach (XmlNode node in nodeList)
                    {
                        if (node.Name.ToLower().Equals(path.ToLower()))
                        {
                            if (node.ParentNode != null) node.ParentNode.InsertAfter(nodeNew, node);
                        }
                        else
                        {
                            AddNodes(node.ChildNodes, path, nodeNew);
                        }
                    }
                // The file is saved even when no node matched path.
                res.Save(xmlPath);
            }
            catch (Exception ex)
            {
                MainWindow.ErrorMessage(ex, System.Reflection.MethodBase.GetCurrentMethod());
            }
        }
        #endregion

        #region Методы работы с конкретными файлами

        /// <summary>
        /// Sets ReceiverSensitivity for one antenna. filePath is used as given, not combined with
        /// the base directory. The method silently does nothing when the file is missing, no node
        /// matches, the value is unchanged, or any error occurs.
        /// </summary>
        public static void SetXMLPowerRx(string filePath, int antenna, int receiverSensitivity)
        {
            if (!File.Exists(filePath)) return;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filePath);

                XPathNavigator nav = doc.CreateNavigator();

                // Example for antenna 2:
                // //im:AntennaConfiguration[im:AntennaID='2']/im:RFReceiver/im:ReceiverSensitivity,
                // so every step must be in the nsURL namespace.
                string xmlXpathExpression = String.Format("//im:AntennaConfiguration[im:AntennaID='{0}']/im:RFReceiver/im:ReceiverSensitivity", antenna);

                XmlNamespaceManager nsm = new XmlNamespaceManager(nav.NameTable);
                nsm.AddNamespace("im", nsURL);
                XPathNavigator nodeToSet = nav.SelectSingleNode(xmlXpathExpression, nsm);

                if (nodeToSet != null)
                {
                    // Values are compared as text, so an unchanged value never causes a rewrite of
                    // the file.
                    if (nodeToSet.Value.Equals(receiverSensitivity.ToString())) return;
                    nodeToSet.SetValue(receiverSensitivity.ToString());
                    doc.Save(filePath);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Updates the transmit power, hop table, channel index and session of the first
        /// AntennaConfiguration whose AntennaID text equals antenna. A null parameter leaves its
        /// node untouched. There is no try block, so load and save errors reach the caller, and a
        /// missing antenna leaves the file unsaved.
        /// </summary>
        public static void SetXMLPower(string filePath, int antenna, int? transmitPower, int? hopTableID, int? channelIndex, int? sessionID)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(filePath);

            XmlNamespaceManager nsm = managerLLRP(doc);
            if (doc.DocumentElement != null)
            {
                // GetElementsByTagName compares qualified names, so it finds unprefixed
                // AntennaConfiguration elements but not prefixed ones. The child lookups below
                // match only elements in the nsURL namespace, so this works when that namespace is
                // the document's default.
                foreach (XmlNode configNode in doc.DocumentElement.GetElementsByTagName("AntennaConfiguration"))
                {
                    if (configNode != null)
                    {
                        // The ".//" lookups search at any depth under the configuration, taking
                        // the first match in document order.
                        XmlNode idNode = configNode.SelectSingleNode(".//llrp:AntennaID", nsm);
                        if (idNode != null && idNode.InnerText.Equals(antenna.ToString()))
                        {
                            XmlNode rfNode = configNode.SelectSingleNode(".//llrp:RFTransmitter", nsm);

                            XmlNode transmitNode = null;
                            XmlNode hopNode = null;
                            XmlNode channelNode = null;
                            if (rfNode != null)
                            {
                                transmitNode = rfNode.SelectSingleNode(".//llrp:TransmitPower", nsm);
                                hopNode = rfNode.SelectSingleNode(".//llrp:HopTableID", nsm);
                                channelNode = rfNode.SelectSingleNode(".//llrp:ChannelIndex", nsm);
                            }
                            // Session is looked up under the configuration itself, not under
                            // RFTransmitter.
                            XmlNode sessionNode = configNode.SelectSingleNode(".//llrp:C1G2InventoryCommand/llrp:C1G2SingulationControl/llrp:Session", nsm);

                            if (transmitNode != null && transmitPower.HasValue)
                                transmitNode.InnerText = transmitPower.ToString();
                            if (hopNode != null && hopTableID.HasValue)
                                hopNode.InnerText = hopTableID.ToString();
                            if (channelNode != null && channelIndex.HasValue)
                                channelNode.InnerText = channelIndex.ToString();
                            if (sessionNode != null && sessionID.HasValue)
                                sessionNode.InnerText = sessionID.ToString();
                            // The file is saved after the first matching configuration even when
                            // every parameter was null. Later configurations with the same ID are
                            // not touched.
                            doc.Save(filePath);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Замещение секции applicationSettings
        /// </summary>
        /// <param name="doc">текущий файл</param>
        /// <param name="settingName">имя найденной секции из файла</param>
        /// <param name="filePath">путь к текущему файлу</param>
        private static void ReplaceSettingSection(XmlDocument doc, string settingName, string filePath)
        {
            // First makes sure
            // configuration/applicationSettings/<CommServiceHelper.ServiceSection> exists. The
            // three branches cover a missing root element, a missing applicationSettings and a
            // missing service section, and each new element is appended as the last child.
            if (doc.SelectSingleNode("configuration") == null)
            {
                // With no configuration element at the top, a new one is appended to the document
                // itself. Because XML allows only one root element, this append throws when a root
                // with another name already exists.
                XmlNode employees = doc.CreateElement("configuration");
                doc.AppendChild(employees);
                XmlNode employee = doc.CreateElement("applicationSettings");
                var config = doc.SelectSingleNode("configuration");
                if (config != null) config.AppendChild(employee);
                XmlNode NameOfTheService = doc.CreateElement(CommServiceHelper.ServiceSection);
                var config2 = doc.SelectSingleNode("configuration");
                if (config2 != null)
                {
                    var secondNode = config2.SelectSingleNode("applicationSettings");
                    if (secondNode != null) secondNode.AppendChild(NameOfTheService);
                }
            }
            else
            {
                var config = doc.SelectSingleNode("configuration");
                // The root exists but applicationSettings does not, so both the settings level and
                // the service section are created under it.
                if (config != null && config.SelectSingleNode("applicationSettings") == null)
                {
                    XmlNode employee = doc.CreateElement("applicationSettings");
                    var config2 = doc.SelectSingleNode("configuration");
                    if (config2 != null) config2.AppendChild(employee);
                    XmlNode NameOfTheService = doc.CreateElement(CommServiceHelper.ServiceSection);
                    var config3 = doc.SelectSingleNode("configuration");
                    if (config3 != null)
                    {
                        var secondNode = config3.SelectSingleNode("applicationSettings");
                        if (secondNode != null) secondNode.AppendChild(NameOfTheService);
                    }
                }
                else
                {
                    var configRoot = doc.SelectSingleNode("configuration");
                    if (configRoot != null)
                    {

                        var node = configRoot.SelectSingleNode("applicationSettings");
                        // Only the service section is missing here; an existing section is left as
                        // it is.
                        if (node != null && node.SelectSingleNode(CommServiceHelper.ServiceSection) == null)
                        {
                            XmlNode NameOfTheService = doc.CreateElement(CommServiceHelper.ServiceSection);
                            var config2 = doc.SelectSingleNode("configuration");
                            if (config2 != null)
                            {
                                var xmlNode = config2.SelectSingleNode("applicationSettings");
                                if (xmlNode != null) xmlNode.AppendChild(NameOfTheService);
                            }
                        }
                    }
                }
            }

            // Second stage: the first non-comment child of the service section whose first
            // attribute equals settingName is removed, so an existing setting is replaced rather
            // than duplicated.
            var root = doc.SelectSingleNode("configuration");
            if (root != null)
            {
                var employees = root.SelectSingleNode("applicationSettings");
                if (employees != null)
                {
                    var employee = employees.SelectSingleNode(CommServiceHelper.ServiceSection);
                    if (employee != null)
                    {
                        foreach (var xn in employee.ChildNodes)
                        {
                            if (!(xn is XmlComment) && xn is XmlNode)
                            {
                                var xmlNode = (XmlNode) xn;
                                XmlAttributeCollection nodeAcc = xmlNode.Attributes;
                                // The comparison uses the first attribute in document order, such
                                // as name in <setting name="X" serializeAs="String">, and is exact
                                // and case-sensitive.
                                if (nodeAcc != null && nodeAcc[0].Value.Equals(settingName))
                                {
                                    var parent = xmlNode.ParentNode;
                                    if (parent != null) parent.RemoveChild(xmlNode);
                                    break;
                                }
                            }
                        }
                    }
                    // The document is saved here after the removal and again at the end after the
                    // new setting is added.
                    doc.Save(filePath);
                    // The new setting is built as <setting name="settingName"
                    // serializeAs="String"><value><ArrayOfString/></value></setting>. This is an
                    // empty string array that callers then fill by appending <string> items.
                    XmlElement newSetting = doc.CreateElement("setting");
                    XmlAttribute newName = doc.CreateAttribute("name");
                    newName.Value = settingName;
                    XmlAttribute newSerialize = doc.CreateAttribute("serializeAs");
                    newSerialize.Value = "String";
                    if (newSetting.Attributes != null)
                    {
                        newSetting.Attributes.Append(newName);
                        newSetting.Attributes.Append(newSerialize);
                    }
                    XmlNode newValueNode = doc.CreateElement("value");
                    XmlNode newStrArray = doc.CreateElement("ArrayOfString");
                    // An attribute named with the xmlns: prefix becomes a namespace declaration,
                    // so ArrayOfString declares the xsi and xsd prefixes.
                    XmlAttribute xsi = doc.CreateAttribute("xmlns:xsi");
                    xsi.Value = "http://www.w3.org/2001/XMLSchema-instance";
                    XmlAttribute xsd = doc.CreateAttribute("xmlns:xsd");
                    xsd.Value = "http://www.w3.org/2001/XMLSchema";
                    if (newStrArray.Attributes != null)
                    {
                        newStrArray.Attributes.Append(xsi);
                        newStrArray.Attributes.Append(xsd);
                    }
                    newValueNode.AppendChild(newStrArray);
                    newSetting.AppendChild(newValueNode);
                    // When the service section still could not be found, the setting is built but
                    // never attached, and only the save runs.
                    if (employee != null) employee.AppendChild(newSetting);
                }
            }

            doc.Save(filePath);
        }

        /// <summary>
        /// Returns the text inside the first pair of single quotes. The lazy match makes "a='x' and
        /// b='y'" give "x". With no quoted text the group does not match and its Value is
        /// String.Empty, which the add helpers treat as an invalid path.
        /// </summary>
        private static string StringToSettingName(string str)
        {
            const string pattern = @"\'(?<val>.*?)\'";
            Match m = Regex.Match(str, pattern);
            string sectionName = m.Groups["val"].Value;
            return sectionName;
        }

        /// <summary>
        /// Returns the first value of the ServiceName setting in the communication server settings
        /// section of the console config, or "" when it is absent. It reads through the cached
        /// GetValue, so the value comes from the document loaded on the first such call.
        /// </summary>
        public static string GetStoredServiceName()
        {
            // Once the arguments are filled in, this reads
            // configuration/applicationSettings/<settings class>/setting[@name =
            // 'ServiceName']/value, that is, the text of the value element.
            string path = String.Format(@"configuration/applicationSettings/{0}/setting[@name = '{1}']/value", "MELMERO.CommunicationServer.Properties.Settings", "ServiceName");
            List<string> value;
            if (GetValue(adminConsoleFilePath, path, null, null, out value))
            {
                return value[0];
            }
            return "";
        }

        public static string GetServiceSection()
        {
            // Same lookup as GetStoredServiceName for the ServiceSection setting.
            string path = String.Format(@"configuration/applicationSettings/{0}/setting[@name = '{1}']/value", "MELMERO.CommunicationServer.Properties.Settings", "ServiceSection");
            List<string> value;
            if (GetValue(adminConsoleFilePath, path, null, null, out value))
            {
                return value[0];
            }
            return "";
        }

        /// <summary>
        /// bool.TryParse accepts "True" or "false" in any letter case and ignores surrounding
        /// whitespace. Any other text, or a missing setting, yields false.
        /// </summary>
        public static bool GetIsMultiThreads()
        {
            string path = String.Format(@"configuration/applicationSettings/{0}/setting[@name = '{1}']/value", "MELMERO.CommunicationServer.Properties.Settings", "IsMultiThreads");
            List<string> value;
            if (GetValue(adminConsoleFilePath, path, null, null, out value))
            {
                bool b;
                bool.TryParse(value[0], out b);
                return b;
            }
            return false;
        }

        public static bool GetIsReplaceConfig()
        {
            // Same parsing rules as GetIsMultiThreads, applied to the IsReplaceConfig setting.
            string path = String.Format(@"configuration/applicationSettings/{0}/setting[@name = '{1}']/value", "MELMERO.CommunicationServer.Properties.Settings", "IsReplaceConfig");
            List<string> value;
            if (GetValue(adminConsoleFilePath, path, null, null, out value))
            {
                bool b;
                bool.TryParse(value[0], out b);
                return b;
            }
            return false;
        }

        /// <summary>
        /// Recreates the console config from the embedded resource named
        /// "AdminConsolCS.default.config", but only when the file is missing; an existing file is
        /// never overwritten.
        /// </summary>
        public static void RecoverLocalConfig()
        {
            try
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, adminConsoleFilePath);
                if (!File.Exists(path))
                {
                    Assembly executingAssembly = Assembly.GetExecutingAssembly();
                    // GetManifestResourceStream returns null for an unknown resource name, the
                    // StreamReader constructor then throws, and the catch reports it.
                    using (StreamReader source = 
                        new StreamReader(executingAssembly.GetManifestResourceStream(String.Format("AdminConsolCS.{0}", "default.config"))))
                    {
                        // AppendAllText creates the file, since it was just found to be missing,
                        // and writes the whole resource text into it.
                        File.AppendAllText(path, source.ReadToEnd());
                    }
                }
            }
            catch (Exception ex)
            {
                MainWindow.ErrorMessage(ex, System.Reflection.MethodBase.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Unlike RecoverLocalConfig, configExePath is used as given, and the resource name is
        /// "AdminConsolCS." plus embeddedFile. For example, "default.config" becomes
        /// "AdminConsolCS.default.config". The method does nothing when the file already exists.
        /// </summary>
        public static void RecoverConfig(string configExePath, string embeddedFile)
        {
            if (!File.Exists(configExePath))
            {
                try
                {
                    Assembly executingAssembly = Assembly.GetExecutingAssembly();
                    StreamReader source = new StreamReader(executingAssembly.GetManifestResourceStream(String.Format("AdminConsolCS.{0}", embeddedFile)));
                    File.AppendAllText(configExePath, source.ReadToEnd());
                }
                catch (Exception ex)
                {
                    MainWindow.ErrorMessage(ex, System.Reflection.MethodBase.GetCurrentMethod());
                }
            }
        }

        /// <summary>
        /// Reads the TransmitPower of the first AntennaConfiguration whose direct child AntennaID
        /// equals antenna. Only direct children and unprefixed names are compared, so prefixed
        /// element names do not match. It returns 0 when the value is missing or not an integer,
        /// and load errors reach the caller.
        /// </summary>
        public static int GetXMLPower(string filePath, int antenna)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(filePath);
            int res = 0;
            if (doc.DocumentElement != null)
            {
                foreach (XmlNode configNode in doc.DocumentElement.GetElementsByTagName("AntennaConfiguration"))
                {
                    foreach (XmlNode detail in configNode.ChildNodes)
                    {
                        // The ID may be any direct child; once it matches, RFTransmitter is looked
                        // up among the same children.
                        if (detail.Name.Equals("AntennaID") && detail.InnerText.Equals(antenna.ToString()))
                        {
                            foreach (XmlNode r in configNode.ChildNodes)
                            {
                                if (r.Name.Equals("RFTransmitter"))
                                {
                                    foreach (XmlNode t in r.ChildNodes)
                                    {
                                        if (t.Name.Equals("TransmitPower"))
                                        {
                                            string strv = t.InnerText;
                                            // TryParse sets res to 0 on failure, so a non-numeric
                                            // power returns 0 straight away.
                                            Int32.TryParse(strv, out res);
                                            return res;
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Reads ReceiverSensitivity for an antenna. The first child node of each
        /// AntennaConfiguration is treated as its ID; because the default load drops
        /// whitespace-only text, that is the first element unless a comment comes before it. Every
        /// configuration is checked without stopping, so when several share the ID, the last one's
        /// value wins.
        /// </summary>
        public static int GetXMLRx(string filePath, int antenna)
        {
            XmlDocument curDoc = new XmlDocument();
            curDoc.Load(filePath);
            string strReceiverSensitivity = "";
            int res;
            if (curDoc.DocumentElement != null)
            {
                foreach (XmlNode configNode in curDoc.DocumentElement.GetElementsByTagName("AntennaConfiguration"))
                {
                    if (configNode.ChildNodes[0].InnerText.Equals(antenna.ToString()))
                    {
                        XmlNodeList lst = configNode.SelectNodes("descendant::*");
                        if (lst != null)
                        {
                            foreach (XmlNode node in lst)
                            {
                                // The descendant search finds the element at any depth,
                                // case-insensitively, for example under RFReceiver.
                                if (node.Name.ToLower().Equals("ReceiverSensitivity".ToLower()))
                                {
                                    strReceiverSensitivity = node.InnerText;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // A missing element leaves the string empty, and TryParse then fails, so the result is
            // 0.
            if (!Int32.TryParse(strReceiverSensitivity, out res))
            {
                res = 0;
            }
            return res;
        }

        /// <summary>
        /// Uses the same lookup as GetXMLRx, but for ChannelIndex in any letter case. It returns 0
        /// when the value is missing or not an integer.
        /// </summary>
        public static int GetXMLPowerCh(string filePath, int antenna)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(filePath);
            string strindex = String.Empty;
            int res;
            if (doc.DocumentElement != null)
            {
                foreach (XmlNode configNode in doc.DocumentElement.GetElementsByTagName("AntennaConfiguration"))
                {
                    if (configNode.ChildNodes[0].InnerText.Equals(antenna.ToString()))
                    {
                        XmlNodeList lst = configNode.SelectNodes("descendant::*");
                        if (lst != null)
                        {
                            foreach (XmlNode node in lst)
                            {
                                if (node.Name.ToLower().Equals("channelindex"))
                                {
                                    strindex = node.InnerText;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            if (!Int32.TryParse(strindex, out res))
            {
                res = 0;
            }
            return res;
        }

        /// <summary>
        /// Generalizes GetXMLRx and GetXMLPowerCh to any element name. For example, valueName
        /// "transmitpower" reads TransmitPower for the antenna. The result is 0 when the element is
        /// missing or not an integer.
        /// </summary>
        public static int GetXMLAntConfigurationValue(string filePath, int antenna, string valueName)
        {
            int res = 0;
	        // Passing false turns off byte-order-mark detection, so the reader decodes the file as
	        // UTF-8.
	        using(var sr = new StreamReader(filePath, false))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(sr);

                string strv = String.Empty;
                if (doc.DocumentElement != null)
                {
                    foreach (XmlNode configNode in doc.DocumentElement.GetElementsByTagName("AntennaConfiguration"))
                    {
                        if (configNode.ChildNodes[0].InnerText.Equals(antenna.ToString()))
                        {
                            XmlNodeList lst = configNode.SelectNodes("descendant::*");
                            if (lst != null)
                            {
                                foreach (XmlNode node in lst)
                                {
                                    if (node.Name.ToLower().Equals(valueName.ToLower()))
                                    {
                                        strv = node.InnerText;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                // TryParse leaves res at 0 when strv is empty or not numeric.
                Int32.TryParse(strv, out res);
            }
            return res;
        }

        /// <summary>
        /// Handles a layout where antennas are child rows of an Antennas element, identified by
        /// PortNumber rather than AntennaID. It reads the first descendant named valueName,
        /// ignoring case, and returns 0 when that value is missing or not an integer.
        /// </summary>
        public static int GetXMLPowerXArray(string filePath, int antenna, string valueName)
        {
            int res = 0;
            using (var sr = new StreamReader(filePath, false))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(sr);

                string strv = String.Empty;
                if (doc.DocumentElement != null)
                {
                    foreach (XmlNode configNode in doc.DocumentElement.GetElementsByTagName("Antennas"))
                    {
                        foreach (XmlNode rows in configNode.ChildNodes)
                        {
                            // The match is on raw markup: antenna 3 looks for the exact text
                            // "<PortNumber>3</PortNumber>". Whitespace, attributes or a prefix on
                            // that element prevent a match, and the element can sit at any depth
                            // within the row.
                            if (rows.InnerXml.Contains("<PortNumber>" + antenna + "</PortNumber>"))
                            {
                                XmlNodeList lst = rows.SelectNodes("descendant::*");
                                if (lst != null)
                                {
                                    foreach (XmlNode node in lst)
                                    {
                                        if (node.Name.ToLower().Equals(valueName.ToLower()))
                                        {
                                            strv = node.InnerText;
                                            break;
                                        }
                                    }
                                }
                                // The scan stops at the first matching row of this Antennas
                                // element whether or not valueName was found. Other Antennas
                                // elements are still scanned and can overwrite strv.
                                break;
                            }
                        }
                    }
                }

                if (!Int32.TryParse(strv, out res))
                {
                    res = 0;
                }
            }
            return res;
        }

        /// <summary>
        /// Sets TransmitPower for one antenna using the same namespaced XPath approach as
        /// SetXMLPowerRx. It writes only when the text differs and silently ignores a missing file,
        /// a missing node or any error.
        /// </summary>
        public static void SetXMLPower(string filePath, int antenna, int power)
        {
            if (!File.Exists(filePath)) return;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filePath);

                XPathNavigator nav = doc.CreateNavigator();

                // Example for antenna 1:
                // //im:AntennaConfiguration[im:AntennaID='1']/im:RFTransmitter/im:TransmitPower.
                string xmlXpathExpression = String.Format("//im:AntennaConfiguration[im:AntennaID='{0}']/im:RFTransmitter/im:TransmitPower", antenna);

                XmlNamespaceManager nsm = new XmlNamespaceManager(nav.NameTable);
                nsm.AddNamespace("im", nsURL);
                XPathNavigator nodeToSet = nav.SelectSingleNode(xmlXpathExpression, nsm);

                if (nodeToSet != null)
                {
                    if (nodeToSet.Value.Equals(power.ToString())) return;
                    nodeToSet.SetValue(power.ToString());
                    doc.Save(filePath);
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Reads the string array of the setting named "PowerRanges" plus type, so type "X" reads
        /// PowerRangesX, and converts the items to integers in document order through the cached
        /// GetValue.
        /// </summary>
        public static List<int> GetXMLPowerList(string type)
        {
            List<int> ret = new List<int>();
            try
            {
                string subPath = String.Format("PowerRanges{0}", type);
                string path = String.Format(@"configuration/applicationSettings/{0}/setting[@name = '{1}']/value/ArrayOfString/string",
                                            "MELMERO.CommunicationServer.Properties.Settings", subPath);
                List<string> value;
                GetValue(adminConsoleFilePath, path, null, null, out value);

                // int.Parse throws on any non-numeric item. The catch reports it, and ret stays
                // the empty list because the assignment never completes. A missing setting returns
                // an empty list with no message.
                ret = value.ConvertAll(int.Parse);
            }
            catch (Exception ex)
            {
                MainWindow.ErrorMessage(ex, System.Reflection.MethodBase.GetCurrentMethod());
            }
            return ret;
        }
        public static List<int> GetXMLPowerRxList(string type)
        {
            List<int> ret = new List<int>();
            try
            {
                // Same as GetXMLPowerList for the setting named "PowerRxRanges" plus type.
                string subPath = String.Format("PowerRxRanges{0}", type);
                string path = String.Format(@"configuration/applicationSettings/{0}/setting[@name = '{1}']/value/ArrayOfString/string",
                                            "MELMERO.CommunicationServer.Properties.Settings", subPath);
                List<string> value;
                GetValue(adminConsoleFilePath, path, null, null, out value);

                ret = value.ConvertAll(int.Parse);
            }
            catch (Exception ex)
            {
                MainWindow.ErrorMessage(ex, System.Reflection.MethodBase.GetCurrentMethod());
            }
            return ret;
        }

        /// <summary>
        /// Runs a regular-expression replacement over the whole file text and writes the result
        /// back. newText may use substitutions such as $1 or ${name}, and a literal $ must be
        /// doubled. The file is rewritten even when nothing matched, and any error gives false
        /// silently.
        /// </summary>
        public static bool ReplacePattern(string pattern, string newText, string filePath)
        {
            bool res = false;
            try
            {
                string input = File.ReadAllText(filePath);

                input = Regex.Replace(input, pattern, newText);
                // WriteAllText replaces the file's contents and writes them as UTF-8 without a
                // byte-order mark.
                File.WriteAllText(filePath, input);
                res = true;
            }
            catch
            {
            }
            return res;
        }

        /// <summary>
        /// XPath 1.0 has no default namespace, so elements in the nsURL namespace can be selected
        /// only through a prefix. This binds "llrp" to it on the document's own name table.
        /// </summary>
        public static XmlNamespaceManager managerLLRP(XmlDocument xmlDoc)
        {
            XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(xmlDoc.NameTable);
            xmlnsManager.AddNamespace("llrp", nsURL);
            return xmlnsManager;
        }

        /// <summary>
        /// Parses configuration XML passed as text, not as a path. It returns one PowerUnit per
        /// AntennaConfiguration in document order, with -1 for any antenna ID, transmit power or
        /// session that is missing or not an integer. The result is null for blank input or a parse
        /// failure and an empty array when there are no configurations.
        /// </summary>
        public static PowerUnit[] GetPowerUnits(string configFile)
        {
            if (string.IsNullOrWhiteSpace(configFile)) return null;

            XmlNodeList antennas = null;
            XmlNamespaceManager managerRFID;

            PowerUnit[] res = null;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(configFile);

                managerRFID = managerLLRP(doc);
                if (doc.DocumentElement != null)
                {
                    antennas = doc.DocumentElement.GetElementsByTagName("AntennaConfiguration");
                    // The array is sized to the element count so that index i lines up with
                    // antennas[i] in the loop below.
                    res = new PowerUnit[antennas.Count];
                }
            }
            catch (Exception ex)
            {
                MainWindow.ErrorMessage(ex, System.Reflection.MethodBase.GetCurrentMethod());
                return null;
            }

            if (antennas != null && res != null)
            {
                //индекс антенн
                for (int i = 0; i < antennas.Count; i++)
                {
                    // Each value is looked up first with unprefixed names, which match only
                    // elements outside any namespace, and then with llrp-prefixed names for
                    // documents in the nsURL namespace; ?? keeps whichever lookup found something.
                    XmlNode ant = antennas[i].SelectSingleNode(".//AntennaID", managerRFID);
                    ant = ant ?? antennas[i].SelectSingleNode(".//llrp:AntennaID", managerRFID);
                    int antId;
                    if (ant == null || !Int32.TryParse(ant.InnerText, out antId))
                    {
                        antId = -1;
                    }

                    XmlNode txPower = antennas[i].SelectSingleNode(".//RFTransmitter/TransmitPower", managerRFID);
                    txPower = txPower ?? antennas[i].SelectSingleNode(".//llrp:RFTransmitter/llrp:TransmitPower", managerRFID);
                    int pow;
                    if (txPower == null || !Int32.TryParse(txPower.InnerText, out pow))
                    {
                        pow = -1;
                    }

                    XmlNode txSession = antennas[i].SelectSingleNode(".//C1G2InventoryCommand/C1G2SingulationControl/Session", managerRFID);
                    txSession = txSession ?? antennas[i].SelectSingleNode(".//llrp:C1G2InventoryCommand/llrp:C1G2SingulationControl/llrp:Session", managerRFID);
                    int sess;
                    if (txSession == null || !Int32.TryParse(txSession.InnerText, out sess))
                    {
                        sess = -1;
                    }

                    // For example, a configuration with AntennaID 2, TransmitPower 30 and no
                    // Session yields Antenna = 2, Power = 30, Session = -1.
                    res[i] = new PowerUnit {Antenna = antId, Power = pow, Session = sess};
                }
            }


            return res;
        }

        /// <summary>
        /// Determines the reader type from the first DeviceManufacturerName element of a
        /// capabilities XML string, mapped through ReaderController.GetReaderType. It returns
        /// ZeroReader for blank input and after any error.
        /// </summary>
        internal static ReaderTypeEnum GetXMLTypeFromCapab(string capab)
        {
            ReaderTypeEnum ret = ReaderTypeEnum.ZeroReader;
            if (string.IsNullOrWhiteSpace(capab)) return ret;

            XmlNodeList reader = null;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(capab);

                XmlNamespaceManager managerRFID = managerLLRP(doc);
                if (doc.DocumentElement != null)
                {
                    reader = doc.DocumentElement.GetElementsByTagName("DeviceManufacturerName");
                    // If no DeviceManufacturerName exists, reader[0] is null and reading InnerText
                    // throws. The catch reports it, and ZeroReader is returned.
                    string devicemanufacturername = reader[0].InnerText;
                    ret = ReaderController.GetReaderType(reader[0].InnerText);
                }
            }
            catch (Exception ex)
            {
                MainWindow.ErrorMessage(ex, System.Reflection.MethodBase.GetCurrentMethod());
                return ret;
            }
            return ret;
        }
        #endregion
    }
}

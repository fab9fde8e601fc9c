/*
 * Reads one filter's key=value settings from an XML configuration file with a forward-only reader.
 * The constructor fixes the filter kind and checks that the file exists. getFilterParameters maps
 * that kind to a setting name, scans the whole file and collects the strings of that setting's
 * ArrayOfString into a dictionary. Two fields steer the scan: one turns on when the matching
 * setting starts and off at the end of its ArrayOfString, and the other marks that the current
 * element is a string inside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;

namespace CommonClasses
{
    public class FilterParameter
    {
        private string _configName;
        private FilterType _filter;
        /// <summary>
        /// True while the reader is inside the ArrayOfString of the requested setting.
        /// </summary>
        private bool canReadValues = false;
        /// <summary>
        /// True while the current node is a string element within that array, so only that
        /// element's text is parsed.
        /// </summary>
        private bool isSetupString = false;

        /// <summary>
        /// Simple and Null have no setting name in getFilterParameters, so asking for their
        /// parameters throws.
        /// </summary>
        public enum FilterType
        {
            InOutHKHigh,
            General,
            InOut,
            Inventory,
            Sport,
            Accumulate,
            Direction,
            Simple,
            Null
        }

        /// <summary>
        /// Throws if the file is missing at construction time; the file is opened again on every
        /// read.
        /// </summary>
        public FilterParameter(FilterType filter, string configName)
        {
            _filter = filter;
            if (!File.Exists(configName))
                throw new Exception("Не удается найти файл с именем \"" + configName + "\"");
            _configName = configName;
        }

        public Dictionary<string, string> getFilterParameters()
        {
            string tagName = "";
            // Maps the filter kind to the name of the setting element whose strings are read, for
            // example Sport becomes "SportFilter".
            switch (_filter)
            {
                case FilterType.InOutHKHigh: tagName = "InOutHKHighFilter"; break;
                case FilterType.General: tagName = "GeneralFilter"; break;
                case FilterType.InOut: tagName = "InOutFilter"; break;
                case FilterType.Inventory: tagName = "InventoryFilter"; break;
                case FilterType.Sport: tagName = "SportFilter"; break;
                case FilterType.Accumulate: tagName = "AccumulateFilter"; break;
                case FilterType.Direction: tagName = "DirectionFilter"; break;
                
                default: throw new Exception("Отсутствует реализация метода получения параметров фильтра");
            }
            Dictionary<string, string> _values = new Dictionary<string, string>();
            using (XmlTextReader reader = new XmlTextReader(_configName))
            {
                // No external DTDs or entities are fetched while the file is read.
                reader.XmlResolver = null;

                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        // Any closing tag clears the string flag, but only the end of an ArrayOfString
                        // stops collection.
                        case XmlNodeType.EndElement:
                            isSetupString = false;
                            if (canReadValues)
                                if (reader.Name == "ArrayOfString")
                                    canReadValues = false;

                            break;

                        case XmlNodeType.Element:
                            isSetupString = false;
                            if (reader.Name == "setting")
                            {
                                if (reader.AttributeCount == 0)
                                {
                                    break;
                                }
                                // The setting's first attribute, whatever it is called, must equal the
                                // setting name for collection to start.
                                if (reader.GetAttribute(0) == tagName)
                                    canReadValues = true;
                            }
                            else
                            {
                                // Any other element, such as value or ArrayOfString, leaves the string
                                // flag false.
                                if (reader.Name == "string")
                                    if (canReadValues)
                                        isSetupString = true;
                                    else
                                        isSetupString = false;
                            }
                            break;

                        case XmlNodeType.Text:
                            if (isSetupString)
                            {
                                if (reader.Value.Length > 0)
                                    if (reader.Value.Contains("="))
                                    {
                                        string _valstr = "";
                                        // Only the text before the first semicolon is parsed, so
                                        // 'Timeout=500;True;Wait time' gives Timeout → 500.
                                        if (reader.Value.Contains(";"))
                                            _valstr = reader.Value.Split(';')[0];
                                        else
                                            _valstr = reader.Value;
                                        if (!_valstr.Contains("="))
                                        {
                                            break;
                                        }
                                        bool r = false;
                                        string name = "";
                                        string val = "";
                                        char[] ch = _valstr.ToArray();
                                        // The text before the first '=' becomes the name, and every
                                        // '=' is dropped, so 'a=b=c' yields a → bc.
                                        foreach (char c in ch)
                                        {
                                            if (c == '=')
                                            { r = true; continue; }
                                            if (!r)
                                                name += c.ToString();
                                            else
                                                val += c.ToString();
                                        }
                                        // Name and value are trimmed; a name that appears twice makes
                                        // Add throw out of this method.
                                        _values.Add(name.Trim(), val.Trim());
                                    }
                            }
                            break;
                    }
                }
            }
            return _values;
        }
    }
}

/*
 * Reads key=value settings for one filter kind out of an XML configuration file. The constructor
 * fixes the filter kind and checks that the file exists. getFilterParameters then maps the kind to
 * a setting name and streams through the XML. A setting element whose first attribute equals that
 * name switches reading on. From then until the closing ArrayOfString tag, the text of each string
 * element is parsed as key=value. The two flag fields carry this state from one node to the next,
 * and the pairs come back as a dictionary.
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

        private FilterType _filter;
        private string _configName;

        // признак того, что возможно считывание настроек
        private bool canReadValues = false;
        // признак того, что необходимый в данный момент узел является узлом строки настроек
        private bool isSetupString = false;

        /// <summary>
        /// Throws a plain Exception when the file is absent at construction. The file is opened
        /// again only when getFilterParameters runs.
        /// </summary>
        public FilterParameter(FilterType filter, string configName)
        {
            _filter = filter;
            if (File.Exists(configName) == false)
                throw new Exception("Не удается найти файл с именем \"" + configName + "\"");
            _configName = configName;
        }

        /// <summary>
        /// Метод, берущий нужные параметры из xml-файла
        /// </summary>
        /// <returns>Dictionary</returns>
        public Dictionary<string, string> getFilterParameters()
        {
            // This name is compared with the first attribute of setting elements. For example,
            // Sport looks for a setting whose first attribute is SportFilter.
            string find = "";
            switch (_filter)
            {
                case FilterType.InOutHKHigh:
                    {
                        find = "InOutHKHighFilter";
                        break;
                    }
                case FilterType.General:
                    {
                        find = "GeneralFilter";
                        break;
                    }
                case FilterType.InOut:
                    {
                        find = "InOutFilter";
                        break;
                    }
                case FilterType.Inventory:
                    {
                        find = "InventoryFilter";
                        break;
                    }
                case FilterType.Sport:
                    {
                        find = "SportFilter";
                        break;
                    }
                case FilterType.Accumulate:
                    {
                        find = "AccumulateFilter";
                        break;
                    }
                case FilterType.Direction:
                    {
                        find = "DirectionFilter";
                        break;
                    }
                default:
                    throw new Exception("Отсутствует реализация метода получения параметров фильтра");
            }
            Dictionary<string, string> filtParameters = new Dictionary<string, string>();
            XmlTextReader XTR = new XmlTextReader(_configName);
            // With no resolver set, external references in the file are not resolved.
            XTR.XmlResolver = null;
            try
            {
                while (XTR.Read())
                {
                    switch (XTR.NodeType)
                    {
                        case XmlNodeType.EndElement:
                            {
                                // Any end tag ends the current string's text. Only the end of
                                // ArrayOfString ends the section, so the string list must be
                                // wrapped in that element.
                                isSetupString = false;
                                if (canReadValues)
                                    if (XTR.Name == "ArrayOfString")
                                        canReadValues = false;
                                break;
                            }
                        case XmlNodeType.Element:
                            {
                                // Reset on every start tag, so text is taken only when it sits
                                // directly inside a string element.
                                isSetupString = false;
                                if (XTR.Name == "setting")
                                {
                                    // A setting without attributes is passed over. Otherwise only
                                    // its first attribute, by position and whatever its name, is
                                    // compared with find.
                                    if (XTR.AttributeCount == 0)
                                    {
                                        break;
                                    }
                                    else if (XTR.GetAttribute(0) == find)
                                        canReadValues = true;
                                }
                                else if (XTR.Name == "string")
                                    if (canReadValues)
                                        isSetupString = true;
                                    else
                                        isSetupString = false;
                                break;
                            }
                        case XmlNodeType.Text:
                            {

                                if (isSetupString)
                                {
                                    if (XTR.Value.Length > 0)
                                        if (XTR.Value.Contains("="))
                                        {
                                            string one = "";
                                            // Only the part before the first ';' is used, so
                                            // 'Threshold = 5; note' gives 'Threshold = 5'. If that
                                            // part has no '=', as in 'a;b=c', the text is skipped.
                                            if (XTR.Value.Contains(";"))
                                                one = XTR.Value.Split(';')[0];
                                            else one = XTR.Value;
                                            if (!one.Contains("="))
                                                break;
                                            bool writeValue = false;
                                            string key = "";
                                            string value = "";
                                            // Splits at the first '=' only, and later '='
                                            // characters stay in the value, so 'k=a=b' yields key
                                            // k and value a=b.
                                            foreach (char c in one.ToArray())
                                            {
                                                if (c == '=' && !writeValue)
                                                {
                                                    writeValue = true;
                                                }
                                                else
                                                    if (!writeValue)
                                                        key += c;
                                                    else
                                                        value += c;
                                            }
                                            // Both parts are trimmed, and an empty key such as
                                            // from '=5' is still added. A key that appears twice
                                            // makes Dictionary.Add throw ArgumentException, which
                                            // passes out after the reader is closed.
                                            filtParameters.Add(key.Trim(), value.Trim());
                                        }
                                }
                                break;
                            }
                        default:
                            break;
                    }
                }
            }
            finally
            {
                // Runs even when parsing or Add throws, so the file is released.
                XTR.Close();
            }
            return filtParameters;
        }
    }
}

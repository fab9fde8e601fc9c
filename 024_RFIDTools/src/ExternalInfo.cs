/*
 * Imports CSV text into RFID database objects, writes interface data out as CSV or XML files, and
 * reads named key=value filter settings from an XML file. GetInfoFromCSV parses the text with the
 * shared CsvParser and picks the first configured profile whose columns fit. For each row it
 * builds one InfoRFID subclass per profile field by reflection, fills it from mapped columns and
 * fixed values, and saves it. After all rows it re-checks every document those rows touched.
 * ProcessOutput runs the CSV export, the XML export, or both, and the CSV export and import share
 * the static RFIDEnvironment.DBConnectionString and the DelimChar settings of the CSV classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RFIDTools.DBObjects;
using System.Data;
using RFIDTools.XMLConfig;
using System.Windows.Forms;
using System.Diagnostics;
using System.Web;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using RFIDTools.SerializedObjects;

namespace RFIDTools
{
    /// <summary>
    /// Only static members, so its settings live in static fields and a change to one is seen by
    /// every caller in the process.
    /// </summary>
    public class ExternalInfo
    {
        private static bool _CanShowMessageBox = false;
        public static bool CanShowMessageBox
        {
            get { return _CanShowMessageBox; }
            set { _CanShowMessageBox = value; }
        }

        /// <summary>
        /// Event log source that ProcessOutputCSV writes to when loading the CSV exchange setups
        /// fails.
        /// </summary>
        private static string _SourceIDToSaveLog = "MELMERO";
        public static string SourceIDToSaveLog
        {
            get { return _SourceIDToSaveLog; }
            set { _SourceIDToSaveLog = value; }
        }

        /// <summary>
        /// Returns RFIDEnvironment.CommonStatusOK on success, otherwise a message text. Any
        /// exception inside the import loop is caught below and returned as text. Objects saved for
        /// earlier rows are not undone here when a later row fails.
        /// </summary>
        public static string GetInfoFromCSV(XMLConfigParameters ComConfig, string CSVString)
        {
            string errMsg = RFIDEnvironment.CommonStatusOK;
            bool CSVHeadersInFirstLine = false;
            DataTable dataTable = new DataTable();
            List<string> columnTitles = new List<string>();
            TagParameter profile = null;
            List<TagParameter> listProfilesField = null;
            List<string> listProfilesFields = new List<string>();

            // The assignment and the return happen in one step, so the caller receives the message
            // itself.
            if (ComConfig == null) return errMsg = "Отсутствуют настройки импорта данных CSV";

            // The connection string is read from config only when the global one is blank. It is
            // written back to RFIDEnvironment, so later calls, including ProcessOutputCSV, reuse
            // it.
            if (string.IsNullOrWhiteSpace(RFIDEnvironment.DBConnectionString))
            {
                RFIDEnvironment.DBConnectionString = ComConfig.GetSingleValue(null, new List<string>() { "SQL", "RFIDDBConnect" }, "");
            }

            if (string.IsNullOrWhiteSpace(RFIDEnvironment.DBConnectionString))
                return errMsg = "Необходимо определить параметры подключения к базе данных RFID";

            // This flag decides how columns are titled and how strictly profiles are matched
            // against them.
            CSVHeadersInFirstLine = ComConfig.GetSingleValue(null, new List<string>() { "ImportCSV", "CSVHeadersInFirstLine" }, false);

            try
            {
                // Convert.ToChar on a string throws unless it is exactly one character, so values
                // such as ";;" or an empty string fall back to a comma. The delimiter is static
                // and stays set for later parses.
                CSVOperations.CsvParser.DelimChar = Convert.ToChar(ComConfig.GetSingleValue(null, new List<string>() { "ImportCSV", "CSVDelimiter" }, ","));
            }
            catch
            {
                CSVOperations.CsvParser.DelimChar = ',';
            }

            dataTable = CSVOperations.CsvParser.Parse(CSVString, CSVHeadersInFirstLine);

            // Without headers the columns are titled "1", "2", and so on, and only the number of
            // columns is compared with a profile.
            for (int columnIndex = 0; columnIndex < dataTable.Columns.Count; columnIndex++)
                if (CSVHeadersInFirstLine) columnTitles.Add(dataTable.Columns[columnIndex].ColumnName);
                else columnTitles.Add((columnIndex + 1).ToString());
            
            int index = -1;

            // Profiles are tried in config order and the first acceptable one wins. After the
            // loop, listProfilesField still holds the child tags of the profile that was chosen.
            foreach (TagParameter pr in ComConfig.GetParameters(null, new List<string>() { "ImportCSV", "CSVProfiles", "Profile" }))
            {
                if (pr == null) continue;

                index++;

                // The name list is reused for each profile, so it must be emptied first or names
                // from earlier profiles would be counted again.
                listProfilesFields.Clear();
                
                //Найденные элементы будут отсортированы с учетом значений в параметре Order. Отрицательные значения ставят элемент в начало списка
                listProfilesField = ComConfig.GetParameters(pr, null);

                // Collects distinct CSV column names across all field tags of the profile. If two
                // fields both use column "A" and one uses "B", the count is 2.
                foreach (TagParameter tp in listProfilesField)
                    foreach (ValueParameter vp in ComConfig.GetValues(tp, null))
                        if (!listProfilesFields.Contains(vp.Name)) listProfilesFields.Add(vp.Name);

                if (listProfilesFields.Count <= 0) continue;

                // The counts must match exactly: a five-column file never matches a profile that
                // names four columns.
                if (listProfilesFields.Count != columnTitles.Count) continue;

                // With no header row, a matching count is enough to accept the profile.
                if (!CSVHeadersInFirstLine)
                {
                    profile = pr;
                    break;
                }

                else
                {
                    // Despite its name, cancelFind stays true only when every profile column name
                    // is found among the file's headers.
                    bool cancelFind = true;
                    foreach (string profileField in listProfilesFields)
                        if (!columnTitles.Contains(profileField))
                        {
                            // This message survives only if no later profile matches, because a
                            // successful match resets errMsg below.
                            errMsg = "Не удается связать поле выбранного шаблона \"" + profileField +
                                "\" с каким-либо полем файла для импорта";
                            cancelFind = false;
                            break;
                        }

                    if (cancelFind)
                    {
                        profile = pr;
                        break;
                    }
                }
            }

            if (profile == null)
            {
                // A blank or OK status is replaced by a generic "no template" message. Otherwise
                // the last unmatched-field message is returned, so the user sees which column was
                // missing.
                if ((!string.IsNullOrWhiteSpace(errMsg) ? errMsg : RFIDEnvironment.CommonStatusOK) == RFIDEnvironment.CommonStatusOK)
                    errMsg = "Не удается определить шаблон для импорта данных CSV";
                return errMsg;
            }

            errMsg = RFIDEnvironment.CommonStatusOK;

            try
            {
                // Fields are ordered by Order/Number, defaulting to 0, and each row's objects are
                // saved in this order. List.Sort is not stable, so fields with equal Order may
                // swap places.
                listProfilesField.Sort((x, y) => ComConfig.GetSingleValue(x, new List<string>() { "Order", "Number" }, 0).CompareTo(ComConfig.GetSingleValue(y, new List<string>() { "Order", "Number" }, 0)));

                // Collects the GUIDs of documents touched by product or detail rows, each only
                // once, for the check after the import.
                List<string> guidDocumentApprovedForSync = new List<string>();
                
                // The counter is increased before use, so the first data row is reported as row 2.
                int dataTableRowIndex = 1;
                foreach (DataRow dr in dataTable.Rows)
                {
                    dataTableRowIndex++;
                    foreach (TagParameter fld in listProfilesField)
                    {
                        // The field tag name must be a class in RFIDTools.DBObjects with a
                        // parameterless constructor. An unknown name makes Type.GetType return
                        // null, and the resulting exception aborts the whole import. A new object
                        // is created for every field of every row.
                        ConstructorInfo[] ci = Type.GetType("RFIDTools.DBObjects." + fld.Name).GetConstructors().Where(item => item.GetParameters().Count() == 0).ToArray();
                        InfoRFID ir = ci[0].Invoke(null) as InfoRFID;
                        PropertyInfo[] pi = ir.GetType().GetProperties();
                        // Both mapping dictionaries are found by property name. An object without
                        // ObjDBFieldLink is neither filled nor saved.
                        PropertyInfo piFieldMap = pi.FirstOrDefault(fl => fl.Name == "ObjDBFieldLink");
                        PropertyInfo piFieldType = pi.FirstOrDefault(fl => fl.Name == "ObjFldType");

                        object v = null; 

                        if (piFieldMap != null)
                        {
                            // dicFieldMap turns a config key into the object's property name.
                            // dicFieldType gives that property's SQL type, which selects the
                            // conversion below.
                            Dictionary<string, string> dicFieldMap = piFieldMap.GetValue(ir, null) as Dictionary<string, string>;
                            Dictionary<string, InfoRFID.ObjDBType> dicFieldType = piFieldType.GetValue(ir, null) as Dictionary<string, InfoRFID.ObjDBType>;

                            string propertyObjectName = string.Empty;
                            InfoRFID.ObjDBType objDBType = new InfoRFID.ObjDBType(SqlDbType.VarChar, 256);

                            // In each value parameter, Name is the CSV column and Value is either
                            // a dicFieldMap key or the marker WAS_DELETED. Entries with a blank
                            // Value are ignored.
                            foreach (ValueParameter v_Parameter in ComConfig.GetValues(fld, null))
                            {
                                if (string.IsNullOrWhiteSpace(v_Parameter.Value)) continue;

                                if (v_Parameter.Value.ToUpper() != "WAS_DELETED")
                                {
                                    propertyObjectName = string.Empty;
                                    // The dictionary indexer throws when the config names a key
                                    // the object does not map, which aborts the import through the
                                    // outer catch.
                                    propertyObjectName = dicFieldMap[v_Parameter.Value];
                                    objDBType = dicFieldType[propertyObjectName];

                                    v = null;
                                    try
                                    {
                                        // A cell that is blank or not a string leaves v null, and
                                        // the property is still set to null below.
                                        if (!string.IsNullOrWhiteSpace(dr[v_Parameter.Name] as string))
                                        {
                                            switch (objDBType.FldType)
                                            {
                                                case SqlDbType.DateTime:
                                                    string cDateValue1 = dr[v_Parameter.Name].ToString();
                                                    // The format comes from General/DateFormat. Any year
                                                    // before 1900 is clamped, so "0001-01-01T00:00:00"
                                                    // is stored as 1900-01-01 00:00:00.
                                                    v = DateTime.ParseExact(cDateValue1, ComConfig.GetSingleValue(null, new List<string>() { "General", "DateFormat" }, "yyyy-MM-ddTHH:mm:ss"), null);
                                                    if (((DateTime)v).Year < 1900) v = new DateTime(1900, 01, 01, 0, 0, 0);
                                                    break;
                                                case SqlDbType.Int:
                                                    // Convert.ToInt32 and Convert.ToDecimal use the
                                                    // current culture, so whether "12,5" or "12.5"
                                                    // parses as a decimal depends on the machine
                                                    // settings.
                                                    v = Convert.ToInt32(dr[v_Parameter.Name].ToString());
                                                    break;
                                                case SqlDbType.Decimal:
                                                    v = Convert.ToDecimal(dr[v_Parameter.Name].ToString());
                                                    break;
                                                case SqlDbType.VarBinary:
                                                    // Binary columns must hold Base64 text; anything
                                                    // else throws and is reported with the row number.
                                                    v = Convert.FromBase64String(dr[v_Parameter.Name].ToString());
                                                    break;
                                                default:
                                                    v = dr[v_Parameter.Name].ToString();
                                                    break;
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Adds the row number and property name to the failure, so
                                        // a bad date in the first data row reports row 2.
                                        throw new Exception("Ошибка при разборе строки " + dataTableRowIndex.ToString() + ". Получение данных поля \"" + propertyObjectName + "\".\r\n" + ex.Message);
                                    }

                                    if (!string.IsNullOrWhiteSpace(propertyObjectName))
                                    {
                                        ir.SetFieldValue(propertyObjectName, v);
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        // Any text that is not an integer, including an empty
                                        // cell, marks the object as not deleted (0).
                                        ir.WAS_DELETED = Convert.ToInt32(dr[v_Parameter.Name].ToString());
                                    }
                                    catch
                                    {
                                        ir.WAS_DELETED = 0;
                                    }
                                }
                            }

                            // Fixed values reverse the roles: Name holds the literal constant and
                            // Value the target key. They are applied after the column values, so
                            // they override a column mapped to the same property.
                            foreach (TagParameter fixedValue in ComConfig.GetParameters(fld, new List<string>() { "FixedValues" }))
                            {
                                foreach (ValueParameter fv_Parameter in ComConfig.GetValues(fixedValue, null))
                                {

                                    if (string.IsNullOrWhiteSpace(fv_Parameter.Value))continue;

                                    if (fv_Parameter.Value.ToUpper() != "WAS_DELETED")
                                    {
                                        propertyObjectName = string.Empty;
                                        propertyObjectName = dicFieldMap[fv_Parameter.Value];
                                        objDBType = dicFieldType[propertyObjectName];

                                        v = null;

                                        // A blank constant leaves v null, and null is still
                                        // written to the property.
                                        if (!string.IsNullOrWhiteSpace(fv_Parameter.Name))
                                        {
                                            switch (objDBType.FldType)
                                            {
                                                case SqlDbType.DateTime:
                                                    // Unlike column dates, fixed dates are not clamped
                                                    // to 1900.
                                                    string cDateValue1 = fv_Parameter.Name.ToString();
                                                    v = DateTime.ParseExact(cDateValue1, ComConfig.GetSingleValue(null, new List<string>() { "General", "DateFormat" }, "yyyy-MM-ddTHH:mm:ss"), null);
                                                    break;
                                                case SqlDbType.Int:
                                                    v = Convert.ToInt32(fv_Parameter.Name.ToString());
                                                    break;
                                                case SqlDbType.Decimal:
                                                    v = Convert.ToDecimal(fv_Parameter.Name.ToString());
                                                    break;
                                                case SqlDbType.VarBinary:
                                                    v = Convert.FromBase64String(fv_Parameter.Name.ToString());
                                                    break;
                                                default:
                                                    v = fv_Parameter.Name.ToString();
                                                    break;
                                            }
                                        }

                                        if (!string.IsNullOrWhiteSpace(propertyObjectName))
                                        {
                                            ir.SetFieldValue(propertyObjectName, v);
                                        }
                                    }
                                    else
                                    {
                                        try
                                        {
                                            ir.WAS_DELETED = Convert.ToInt32(fv_Parameter.Name.ToString());
                                        }
                                        catch
                                        {
                                            ir.WAS_DELETED = 0;
                                        }
                                    }
                                }
                            }
                            
                            // Saved once per field per row. Any status other than OK throws with
                            // the row number and a dump of the object, which ends the import.
                            string strError = ir.SaveDBInfo();

                            if (strError != RFIDEnvironment.CommonStatusOK)
                            {
                                throw new Exception("Строка " + dataTableRowIndex.ToString() +
                                    Environment.NewLine + "Объект:" + Environment.NewLine + ir.ToString() +
                                    Environment.NewLine + strError);
                            }

                            if (ir != null)
                            {
                                // Records the owning document of product and detail rows so that
                                // each document is checked once after the import, not once per
                                // row.
                                if (ir is InfoDocumentProduct)
                                    if (!guidDocumentApprovedForSync.Contains((ir as InfoDocumentProduct).DOCGUID))
                                    {
                                        guidDocumentApprovedForSync.Add((ir as InfoDocumentProduct).DOCGUID);
                                    }
                                if (ir is InfoDocumentDetail) 
                                    if (!guidDocumentApprovedForSync.Contains((ir as InfoDocumentDetail ).DOCGUID))
                                    {
                                        guidDocumentApprovedForSync.Add((ir as InfoDocumentDetail).DOCGUID);
                                    }
                                
                            }
                        }
                    }
                }

                if (guidDocumentApprovedForSync.Count > 0)
                {
                    InfoDocument infoDoc = null;

                    // Each collected GUID is loaded again, and CheckDocument runs only when that
                    // document exists in the database.
                    foreach (string guid in guidDocumentApprovedForSync)
                    {
                        infoDoc = new InfoDocument(guid);
                        if (infoDoc.isExistedValue) infoDoc.CheckDocument();
                    }
                }
            }
            catch (Exception ex)
            {
                // The message is built from the header, then the message, the inner message and
                // the stack trace, each added only when it is not blank.
                errMsg = "Ошибка при сохранении данных в БД:" +
                    (string.IsNullOrWhiteSpace(ex.Message) ? "" : Environment.NewLine + ex.Message) +
                    (ex.InnerException == null ? "" :
                        (string.IsNullOrWhiteSpace(ex.InnerException.Message) ? "" : Environment.NewLine + ex.InnerException.Message)) +
                    (string.IsNullOrWhiteSpace(ex.StackTrace) ? "" : Environment.NewLine + Environment.NewLine + "StackTrace:" + Environment.NewLine + ex.StackTrace);
            }
            
            return errMsg;
        }

        /// <summary>
        /// The CSV and XML exports are independent: CSV runs first, then XML. Each is switched on
        /// by its own flag.
        /// </summary>
        public static void ProcessOutput(XMLConfigParameters ComConfig, bool prcessCSV, bool processXML, bool EnableXMLDocSynch, bool EnableXMLUnitSynch)
        {
            if (prcessCSV)
                ProcessOutputCSV(ComConfig);

            if (processXML)
            {
                // A file is written only when the generated container holds at least one
                // Сообщение.
                XMLCommandContainer xmlOutputXML = SerializedZensarioObject.GenOutputInfo(EnableXMLDocSynch, EnableXMLUnitSynch);
                if (xmlOutputXML.CommandContainer != null)
                    if (xmlOutputXML.CommandContainer.Сообщение != null)
                        if (xmlOutputXML.CommandContainer.Сообщение.Length > 0)
                        {
                            // Hyphens replace colons in the time part because Windows file names
                            // cannot contain colons. Two exports within the same second produce
                            // the same name. The files go to the \OUT\ folder of
                            // General/FileSynchDirectory.
                            FileInfo xmlfi = new FileInfo(ComConfig.GetSingleValue(null, new List<string> { "General", "FileSynchDirectory" }, @"C:") +
                                            @"\OUT\" + string.Format("{0:yyyy-MM-ddTHH-mm-ss}.xml", DateTime.Now));
                            xmlOutputXML.Serialize(xmlfi);
                        }
            }
        }

        public static void ProcessOutputCSV(XMLConfigParameters ComConfig)
        {
            string errMsg = "";
            string fileName = "";
            DataTable dt = null;
            List<Dictionary<string, object>> selResult_getCurDate = new List<Dictionary<string, object>>();
            // Only a null connection string stops the export here; an empty one passes on to the
            // query.
            if (RFIDEnvironment.DBConnectionString == null) return;

            List<InfoRFID> exchange = new List<InfoRFID>();
            // Loads the exchange setups whose MESSAGEFORMAT is CSV.
            errMsg = InfoRFID.GetObjectList(typeof(InfoSetupDataExchange), "([MESSAGEFORMAT] = 'CSV')", out exchange);

            if (errMsg != RFIDEnvironment.CommonStatusOK)
            {
                // When loading fails, the only effect is an Error entry in the Windows event log;
                // no file is written.
                EventLog.WriteEntry(SourceIDToSaveLog, errMsg, EventLogEntryType.Error);
            }
            else
            {
                if (exchange.Count == 0) return;

                foreach (InfoSetupDataExchange row in exchange)
                {
                    // Skips the setup while less time has passed since LASTCALL than PERIOD, both
                    // in milliseconds. With PERIOD 60000 and a last call 30 s ago, 30000 < 60000,
                    // so it is skipped. A null LASTCALL counts as tick 0, and a null PERIOD makes
                    // the lifted comparison false, so it is never skipped.
                    if ((new TimeSpan(DateTime.Now.Ticks).TotalMilliseconds
                        - new TimeSpan((row.LASTCALL == null ? 0 : (Int64)row.LASTCALL.Value.Ticks)).TotalMilliseconds) <
                            (row.PERIOD == null ? new Nullable<double>() : (double)row.PERIOD))
                        continue;

                    // The database server time is used for LASTCALL when exactly one row comes
                    // back, and local time otherwise. The period check above compares this value
                    // with local DateTime.Now.
                    CommonTools.execSQL("SELECT GETDATE() as [CurDate]", ref selResult_getCurDate);

                    if (selResult_getCurDate.Count == 1)
                        row.LASTCALL = (DateTime)selResult_getCurDate[0]["CurDate"];
                    else
                        row.LASTCALL = DateTime.Now;

                    // FILENAMETEMPLATE is a composite format string whose {0} is the current local
                    // time, for example "out_{0:yyyyMMdd}.csv".
                    fileName = string.Format(row.FILENAMETEMPLATE, DateTime.Now);

                    dt = new System.Data.DataTable();

                    // Exports the whole contents of the object named in INTERFACEOBJECT.
                    CommonTools.execSQL("SELECT * FROM " + row.INTERFACEOBJECT, ref dt);

                    // An empty result writes no file, but LASTCALL is still saved below, so the
                    // next attempt waits a full period.
                    if (dt.Rows.Count > 0)
                    {
                        string strPath = "C:";
                        string strEncoding = "";
                        bool charsInFirstLine = true;
                        bool alwaysQuotes = true;
                        String tempString;

                        try
                        {
                            // The writer uses the same ImportCSV/CSVDelimiter key as the import,
                            // so exported and imported files share one delimiter.
                            CSVOperations.CsvWriter.DelimChar = Convert.ToChar(ComConfig.GetSingleValue(null, new List<string>() { "ImportCSV", "CSVDelimiter" }, ","));
                        }
                        catch
                        {
                            CSVOperations.CsvWriter.DelimChar = ',';
                        }

                        strPath = ComConfig.GetSingleValue(null, new List<string>() { "General", "FileSynchDirectory" }, @"C:");
                        strEncoding = ComConfig.GetSingleValue(null, new List<string>() { "ImportCSV", "CSVEncoding" }, "Default");

                        try
                        {
                            // If the setting cannot be read, a header line is written.
                            charsInFirstLine = ComConfig.GetSingleValue(null, new List<string>() { "ImportCSV", "CSVHeadersInFirstLine" }, charsInFirstLine);
                        }
                        catch
                        {
                            charsInFirstLine = true;
                        }

                        try
                        {
                            // If the setting cannot be read, every field is quoted.
                            alwaysQuotes = ComConfig.GetSingleValue(null, new List<string>() { "ImportCSV", "CSVAlwaysQuotes" }, alwaysQuotes);
                        }
                        catch
                        {
                            alwaysQuotes = true;
                        }

                        tempString = CSVOperations.CsvWriter.WriteToString(dt, charsInFirstLine, alwaysQuotes);

                        if (tempString != null)
                            if (tempString.Length > 0)
                            {
                                // Only the exact value "Default" selects Encoding.Default; any
                                // other value, whatever its name, writes UTF-8. An existing file
                                // with the same name is overwritten.
                                File.WriteAllText(strPath + @"\OUT\" + fileName, tempString, strEncoding == "Default" ? Encoding.Default : Encoding.UTF8);
                            }
                    } 

                        // Saved whether or not a file was written; this stores the new LASTCALL
                        // that starts the next period.
                        row.SaveDBInfo(); //Внутри - LASTCALL
                }
            }
        }

        /// <summary>
        /// Plain holder of six link settings. The strings default to empty and RFIDObjIndex to 1,
        /// and the constructor overwrites all six.
        /// </summary>
        private class SetupValue
        {
            private string _LinkType = "";
            public string LinkType
            {
                get { return _LinkType; }
                set { _LinkType = value; }
            }

            private string _ExtField = "";
            public string ExtField
            {
                get { return _ExtField; }
                set { _ExtField = value; }
            }

            private string _RFIDField = "";
            public string RFIDField
            {
                get { return _RFIDField; }
                set { _RFIDField = value; }
            }

            private string _RFIDObject = "";
            public string RFIDObject
            {
                get { return _RFIDObject; }
                set { _RFIDObject = value; }
            }

            private string _FixValue = "";
            public string FixValue
            {
                get { return _FixValue; }
                set { _FixValue = value; }
            }

            private int _RFIDObjIndex = 1;
            public int RFIDObjIndex
            {
                get { return _RFIDObjIndex; }
                set { _RFIDObjIndex = value; }
            }

            public SetupValue(string LinkType, string ExtField, string RFIDObject, string RFIDField, string FixValue, int RFIDObjIndex)
            {
                this.LinkType = LinkType;
                this.ExtField = ExtField;
                this.RFIDField = RFIDField;
                this.RFIDObject = RFIDObject;
                this.FixValue = FixValue;
                this.RFIDObjIndex = RFIDObjIndex;
            }

        }

    }

    /// <summary>
    /// Reads the key=value strings listed under one named setting of an XML settings file.
    /// </summary>
    public class FilterParameter
    {
        public enum FilterType
        {
            InOutHKHigh,
            General,
            InOut,
            Inventory,
            Sport
        }
        private FilterType _filter;
        private string _configName;
        /// <summary>
        /// These parse flags are fields, not locals, so their values carry over from one call of
        /// getFilterParameters to the next on the same instance.
        /// </summary>
        private bool canReadValues = false, isSetupString = false;

        public FilterParameter(FilterType filter, string configName)
        {
            _filter = filter;
            // The file's existence is checked only here; the file is opened again on every call to
            // getFilterParameters.
            if (!File.Exists(configName)) throw new System.Exception("Не удается найти файл с именем \"" + configName + "\"");
            _configName = configName;
        }

        public Dictionary<string, string> getFilterParameters()
        {
            string param = "";
            // Each filter type maps to the name attribute of the setting element to look for.
            switch (_filter)
            {
                case FilterType.InOutHKHigh:
                    param = "InOutHKHighFilter";
                    break;
                case FilterType.General:
                    param = "GeneralFilter";
                    break;
                case FilterType.InOut:
                    param = "InOutFilter";
                    break;
                case FilterType.Inventory:
                    param = "InventoryFilter";
                    break;
                case FilterType.Sport:
                    param = "SportFilter";
                    break;
                default:
                    throw new System.Exception("Отсутствует реализация метода получения параметров фильтра");
            }

            Dictionary<string, string> filterParams = new Dictionary<string, string>();

            XmlTextReader textReader = new XmlTextReader(_configName);
            // With no resolver, external resources such as a DTD are not fetched while reading.
            textReader.XmlResolver = null;

            while (textReader.Read())
            {
                switch (textReader.NodeType)
                {
                    // Reading values ends at the closing ArrayOfString, so only strings inside the
                    // array of the matching setting are collected.
                    case XmlNodeType.EndElement:
                        isSetupString = false;
                        if (canReadValues)
                            if (textReader.Name == "ArrayOfString")
                                canReadValues = false;
                        break;
                    case XmlNodeType.Element:
                        isSetupString = false;
                        if (textReader.Name == "setting")
                        {
                            if (textReader.AttributeCount == 0)
                            {
                                break;
                            }
                            // Compares only the first attribute, whatever its name, with the
                            // wanted setting name.
                            if (textReader.GetAttribute(0) == param)
                                canReadValues = true;

                        }
                        else
                            if (textReader.Name == "string")
                            {
                                if (canReadValues)
                                    isSetupString = true;
                                else
                                    isSetupString = false;
                            }
                        break;

                    case XmlNodeType.Text:
                        if (isSetupString)
                        {
                            if (textReader.Value.Length > 0)
                                if (textReader.Value.Contains("="))
                                {
                                    string tmpStr = "";
                                    // Only the part before the first ';' is used, so "Power = 30;
                                    // note" yields the pair "Power" and "30".
                                    if (textReader.Value.Contains(";")) tmpStr = textReader.Value.Split(';')[0];
                                    else tmpStr = textReader.Value;
                                    if (!tmpStr.Contains("="))
                                    {
                                        break;
                                    }
                                    bool valFirst = false;
                                    string tmpName = "";
                                    string tmpVal = "";
                                    // Splits at '=' and drops every '=' character: "a=b=c" gives
                                    // the name "a" and the value "bc".
                                    foreach (char chr in tmpStr.ToArray())
                                    {
                                        if (chr == '=')
                                        {
                                            valFirst = true;
                                        }
                                        else
                                            if (!valFirst) tmpName += chr;
                                            else tmpVal += chr;
                                    }

                                    // Dictionary.Add throws on a repeated key, so a name listed
                                    // twice in the setting fails the whole call.
                                    filterParams.Add(tmpName.Trim(), tmpVal.Trim());
                                }
                        }
                        break;
                }
            }

            textReader.Close();

            return filterParams;
        }
    }
}

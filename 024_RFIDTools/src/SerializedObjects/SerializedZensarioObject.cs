/*
 * Converts between XML exchange messages and wrapper objects, and builds outgoing message batches
 * from the RFID database. Incoming XML, as a string or a file, is tried first as a single message
 * and then as a message container; whichever parses is wrapped as XMLCommandInfo or
 * XMLCommandContainer. Outgoing data comes from GenOutputInfo. It reads a stored last-sync time,
 * stores the new one, then fills one container with document status messages, their item lines and
 * a unit card message, each numbered by a shared database counter under a lock. Small static maps
 * translate between database codes and the exchange enums.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;
using MELMERO.TagConverter;
using RFIDTools.DBObjects;

namespace RFIDTools.SerializedObjects
{
    /// <summary>
    /// Base for wrappers around one deserialized exchange object. Subclasses expose that object
    /// through SerializedObject, which both Serialize overloads write out, and implement
    /// SaveObjectInfo. The static members parse incoming XML into a subclass and build outgoing
    /// containers.
    /// </summary>
    public abstract class SerializedZensarioObject
    {
        /// <summary>
        /// Key of the SYS_SETINGS row that holds the last sync time. GenOutputInfo reads it as the
        /// lower bound of its queries and rewrites it with the server time in ISO 8601 form (style
        /// 126).
        /// </summary>
        private static readonly string SYNCH_DATE_PARAM = "Last_RFIDXML_Synch_Time";
        // Синхронизация генератора номеров отчетов
        private static readonly object lockGenReportID = new object();

        /// <summary>
        /// Tries the text first as a single message, then as a container, so a container document
        /// costs one failed parse before it succeeds. Blank input returns null with an empty
        /// status. When both parses fail, status holds the first label and error, a blank line,
        /// then the container label and the second error. A successful first parse leaves status
        /// empty.
        /// </summary>
        public static SerializedZensarioObject GetRootElement(string xmlSource, out string status)
        {
            status = "";
            string tmpReason = "";
            SerializedZensarioObject resultObj = null;
            if (String.IsNullOrWhiteSpace(xmlSource)) return resultObj;
            // Поиск корневого элмента в привязке к типСообщение
            resultObj =
                SerializedZensarioObject.Deserialize(typeof(типСообщение), xmlSource, out tmpReason);
            // A null result means the root element did not match the message type or the text
            // could not be read; tmpReason says which.
            if (resultObj == null)
            {
                if (!String.IsNullOrWhiteSpace(tmpReason))
                    status = "Deserialize as \"XMLCommandInfo\" Exception:" +
                        Environment.NewLine + tmpReason;
                // Поиск корневого элмента в привязке к ТипКонтейнер
                resultObj =
                    SerializedZensarioObject.Deserialize(typeof(ТипКонтейнер), xmlSource, out tmpReason);
                if (resultObj == null)
                {
                    // The second reason is put after a blank line only when a first reason exists,
                    // so a lone container failure starts without leading newlines.
                    if (!String.IsNullOrWhiteSpace(tmpReason))
                        status = ((String.IsNullOrWhiteSpace(status) ) ? "" : status + Environment.NewLine + Environment.NewLine) +
                            "Deserialize as \"XMLCommandContainer\" Exception:" +
                            Environment.NewLine + tmpReason;
                }
            }
            return resultObj;
        }

        /// <summary>
        /// File variant of the two-step parse. The file must already exist (FileMode.Open). If
        /// opening throws, status gets the message, any inner message and the stack trace, and null
        /// is returned without any parse attempt.
        /// </summary>
        public static SerializedZensarioObject GetRootElement(FileInfo inputFile, out string status)
        {
            status = "";
            string tmpReason = "";
            SerializedZensarioObject resultObj = null;
            FileStream stream = null;
            try { stream = inputFile.Open(FileMode.Open); }
            catch (Exception ex)
            {
                status = ex.Message +
                    (ex.InnerException == null ? "" : Environment.NewLine + Environment.NewLine + "InnerException:" +
                    Environment.NewLine + ex.InnerException.Message) +
                    (String.IsNullOrWhiteSpace(ex.StackTrace) ? "" : Environment.NewLine + Environment.NewLine + "StackTrace:" +
                    Environment.NewLine + ex.StackTrace);
                return resultObj;
            }
            // Поиск корневого элмента в привязке к типСообщение
            resultObj =
                SerializedZensarioObject.Deserialize(typeof(типСообщение), stream, out tmpReason);
            // The same stream is reused for the container attempt. Deserialize sets Position back
            // to 0 before reading, so the second parse starts at the beginning of the file rather
            // than where the first one stopped.
            if (resultObj == null)
            {
                if (!String.IsNullOrWhiteSpace(tmpReason))
                    status = "Deserialize as \"XMLCommandInfo\" Exception:" +
                        Environment.NewLine + tmpReason;
                // Поиск корневого элмента в привязке к ТипКонтейнер
                resultObj =
                    SerializedZensarioObject.Deserialize(typeof(ТипКонтейнер), stream, out tmpReason);
                if (resultObj == null)
                {
                    if (!String.IsNullOrWhiteSpace(tmpReason))
                        status = ((String.IsNullOrWhiteSpace(status)) ? "" : status + Environment.NewLine + Environment.NewLine) +
                            "Deserialize as \"XMLCommandContainer\" Exception:" +
                            Environment.NewLine + tmpReason;
                }
            }
            // The stream is closed only here, after both attempts, since both read from it; a
            // failure while closing is ignored and does not change the result.
            try { stream.Close(); }
            catch { }
            return resultObj;
        }

        /// <summary>
        /// Copies the text into a memory stream and hands it to the Stream overload, whose status
        /// replaces this one. Blank text returns null with a no-data status before any serializer
        /// is built.
        /// </summary>
        public static SerializedZensarioObject Deserialize(Type asObjectType, string xmlSource, out string status)
        {
            status = "";
            SerializedZensarioObject resultObj = null;
            if (String.IsNullOrWhiteSpace(xmlSource))
            {
                status = "Данные отсутсвуют";
                return resultObj;
            }
            MemoryStream stream = null;
            try
            {
                stream = new MemoryStream();
                // The writer is flushed but not disposed, because disposing a StreamWriter also
                // closes the underlying stream, which still has to be read. With no encoding given
                // it writes UTF-8.
                StreamWriter writer = new StreamWriter(stream);
                writer.Write(xmlSource);
                writer.Flush();
                // Rewinding lets the reader see the text from its start; the Stream overload
                // rewinds again, so both steps agree.
                stream.Position = 0;
            }
            catch (Exception ex)
            {
                status = ex.Message + (ex.InnerException == null ? "" : Environment.NewLine + ex.InnerException.Message) +
                    (ex.StackTrace == null ? "" : Environment.NewLine + "StackTrace:" + Environment.NewLine + ex.StackTrace);
                return null;
            }
            resultObj = SerializedZensarioObject.Deserialize(asObjectType, stream, out status);
            try { stream.Close(); }
            catch { }
            return resultObj;
        }

        /// <summary>
        /// Deserializes with the given root type and wraps the result: a message becomes
        /// XMLCommandInfo, a container becomes XMLCommandContainer. Any other type, including null,
        /// gives null with a status naming the type. Parse errors, such as a root element that does
        /// not match asObjectType, are caught and returned as message, inner message and stack
        /// trace.
        /// </summary>
        public static SerializedZensarioObject Deserialize(Type asObjectType, Stream xmlSource, out string status)
        {
            status = "";
            SerializedZensarioObject serializedObject = null;
            Object deserializedObj = null;
            if (xmlSource == null)
            {
                status = "Данные отсутсвуют";
                return serializedObject;
            }

            // The serializer is built outside the try, so an exception from constructing it for an
            // unsuitable type reaches the caller instead of the status text.
            XmlSerializer serializer = new XmlSerializer(asObjectType);
            try
            {
                if (xmlSource.CanRead)
                {
                    // Position is reset to 0 so a stream already read by an earlier attempt is
                    // parsed again from the start; a non-seekable stream throws here and ends in
                    // the catch below.
                    xmlSource.Position = 0;
                    deserializedObj = serializer.Deserialize(xmlSource);
                }
                else
                {
                    status = "Не удалось прочитать данные";
                    return serializedObject;
                }
                // Пробуем преобразовать в обменное сообщение
                if (deserializedObj is типСообщение)
                {
                    serializedObject = new XMLCommandInfo(deserializedObj as типСообщение);
                    return serializedObject;
                }
                // Пробуем преобразовать в контейнер обменных сообщений
                if (deserializedObj is ТипКонтейнер)
                {
                    serializedObject = new XMLCommandContainer(deserializedObj as ТипКонтейнер);
                    return serializedObject;
                }
                status = "Неизвестный тип данных :" + (deserializedObj == null ? "null" : deserializedObj.GetType().ToString());
            }
            catch (Exception ex)
            {
                status = ex.Message + (ex.InnerException == null ? "" : Environment.NewLine + ex.InnerException.Message) +
                    (ex.StackTrace == null ? "" : Environment.NewLine + "StackTrace:" + Environment.NewLine + ex.StackTrace);
                return null;
            }
            return serializedObject;
        }

        /// <summary>
        /// The raw exchange object the wrapper holds. Both Serialize overloads take its runtime
        /// type for the serializer and write nothing when it is null.
        /// </summary>
        public abstract object SerializedObject { get; }

        /// <summary>
        /// Implemented by each subclass; it reports success as the return value, with a reply
        /// container and a status text as out values.
        /// </summary>
        public abstract bool SaveObjectInfo(out XMLCommandContainer replyData, out string oprStatus);
        
        /// <summary>
        /// Writes SerializedObject as tab-indented UTF-8 XML into a string and returns it, or an
        /// empty string when there is no object. An exception inside the serialize call is caught
        /// there, so whatever text the writer held by then is still returned. Any other failure
        /// returns the current result, which is still empty at that point.
        /// </summary>
        public string Serialize()
        {
            string result = String.Empty;
            if (SerializedObject == null) return "";
            try
            {
                XmlSerializer serializer = new XmlSerializer(SerializedObject.GetType());
                XmlWriterSettings xws = new XmlWriterSettings();
                xws.Encoding = Encoding.UTF8;
                xws.Indent = true;
                xws.IndentChars = "\t";
                xws.NewLineChars = Environment.NewLine;
                xws.ConformanceLevel = ConformanceLevel.Document;
                // StringWriterUtf8 makes the XML declaration say utf-8; a plain StringWriter
                // reports UTF-16, which XmlWriter would copy into the declaration.
                using (StringWriter textWriter = new StringWriterUtf8())
                {
                    XmlWriter xmlWriter = XmlWriter.Create(textWriter, xws);
                    try { serializer.Serialize(xmlWriter, this.SerializedObject, new XmlSerializerNamespaces()); }
                    catch { }
                    // Closing the XmlWriter flushes its buffer into textWriter, so the text must
                    // be read after this call, not before.
                    xmlWriter.Close();
                    result = textWriter.ToString();
                }
                return result;
            }
            catch { return result; }
        }

        /// <summary>
        /// Writes SerializedObject to the file at fileOutput, with the same formatting as the
        /// string overload. Returns false when there is no object, no file, or an exception while
        /// creating the serializer or writer. An exception inside the serialize call is caught on
        /// its own, so the method still returns true once the writer has been created and closed.
        /// </summary>
        public bool Serialize(FileInfo fileOutput)
        {
            bool result = this.SerializedObject != null;
            if (!result) result = false;
            else if (fileOutput == null) result = false;
            else
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(this.SerializedObject.GetType());
                    XmlWriterSettings xws = new XmlWriterSettings();
                    xws.Encoding = Encoding.UTF8;
                    xws.Indent = true;
                    xws.IndentChars = "\t";
                    xws.NewLineChars = Environment.NewLine;
                    xws.ConformanceLevel = ConformanceLevel.Document;
                    // XmlWriter.Create with a path creates the file or overwrites an existing one.
                    XmlWriter xmlWriter = XmlWriter.Create(fileOutput.FullName, xws);
                    try { serializer.Serialize(xmlWriter, this.SerializedObject, new XmlSerializerNamespaces()); }
                    catch
                    { }
                    xmlWriter.Close();
                }
                catch
                {
                    return false;
                }
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Builds the outgoing container for one sync run. The lower time bound is the stored
        /// last-sync time, or one day before now when none can be read. The server's current time
        /// is stored as the next bound before any data is gathered. Then, if enabled, document
        /// status messages with their lines are added, followed by one unit card message. The
        /// container is returned even when empty.
        /// </summary>
        public static XMLCommandContainer GenOutputInfo(bool enableXmlDocSynch, bool enableXmlUnitSynch)
        {
            XMLCommandContainer msgContainer = new XMLCommandContainer();
            типСообщение newMessage = null;
            // Дата начала анализа
            DateTime fromDate = DateTime.Now.AddDays(-1);
            List<Dictionary<string, object>> filterResult =
                new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> filterResult1 =
                new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> tmpReports =
                null;
            InfoDocument tmpDocument = null;

            bool docProceed = false;
            bool docDetailProceed = false;

            // Триггер и его дата
            String lastSynchDateStr =
                @"select convert(datetime,[PARAM_VALUE], 126) as [SYNCH_DATE] from SYS_SETINGS where [PARAM_NAME] = @PARAMNAME";
            Dictionary<string, object> lastSynchDateStrParam =
                new Dictionary<string, object>();
            lastSynchDateStrParam.Add("PARAMNAME", SYNCH_DATE_PARAM);
            CommonTools.execSQL(lastSynchDateStr, lastSynchDateStrParam, ref filterResult);
            // A missing row or an unconvertible value leaves the one-day default in place; the two
            // nested checks guard against a null or empty result list.
            try { if (filterResult != null) if (filterResult.Count > 0) fromDate = Convert.ToDateTime(filterResult[0]["SYNCH_DATE"]); }
            catch { }

            // Фиксация даты для следующего этапа генерации данных на передачу
            CommonTools.execSQL("select convert(varchar, GETDATE(), 126) as [SrvDate]", ref filterResult1);
            // The new bound comes from the server clock, not the local one, and is saved before
            // the queries below run. A change made while this run is building therefore has a time
            // after the saved bound, and the next run picks it up even if this run sees it too. A
            // failure while saving is ignored.
            if (filterResult1.Count > 0)
            {
                try
                {
                    String synchUpdateString =
                        @"exec SET_SYS_SETINGS @paramname = @PARAM, @paramvalue = @DATE";
                    lastSynchDateStrParam = new Dictionary<string, object>();
                    lastSynchDateStrParam.Add("PARAM", SYNCH_DATE_PARAM);
                    lastSynchDateStrParam.Add("DATE", filterResult1[0]["SrvDate"]);
                    CommonTools.execSQL(synchUpdateString, lastSynchDateStrParam);
                }
                catch { }
            }

            #region Документы
            // The query keeps, for each document and status, only the newest status row after the
            // bound. The left join looks for a later row of the same document and status, and
            // chk.[GUID] is null keeps rows that have none. For example, FILLED at 10:00, VERIFIED
            // at 11:00 and FILLED again at 12:00 yield the 11:00 VERIFIED and 12:00 FILLED rows,
            // in that order, so a document may get one message per distinct status.
            if (enableXmlDocSynch)
            {
                // Получаем отчеты документов для дальнейшей обработки
                String queryString = @"select rpt.[DOCUMENT_GUID], rpt.[STATUS]
  from DOCUMENT_STATUS rpt 
  left outer join DOCUMENT_STATUS chk on chk.DOCUMENT_GUID = rpt.DOCUMENT_GUID 
       and chk.[STATUS] = rpt.[STATUS]
       and chk.ACTIVE_FROM > rpt.[ACTIVE_FROM]
 where rpt.ACTIVE_FROM > @DATEFROM 
   and chk.[GUID] is null
 order by rpt.ACTIVE_FROM asc";
                Dictionary<string, object> parameters =
                    new Dictionary<string, object>();
                parameters.Add("DATEFROM", fromDate);
                CommonTools.execSQL(queryString, parameters, ref filterResult);
                tmpReports = filterResult;
                if (tmpReports != null)
                    foreach (Dictionary<string, object> item in tmpReports)
                    {
                        // Rows with no GUID or no status are skipped, and so are GUIDs for which
                        // InfoDocument finds no document.
                        if (item["DOCUMENT_GUID"] == null) continue;
                        if (item["STATUS"] == null) continue;
                        docProceed = false;
                        docDetailProceed = false;
                        tmpDocument =
                            new InfoDocument(item["DOCUMENT_GUID"] as string);
                        // Проверка на наличие документа
                        if (!tmpDocument.isExistedValue)
                        {
                            continue;
                        }
                        // NEW produces nothing. FILLED and VERIFIED produce a status message plus
                        // its item lines. CLOSED produces a status message, with lines only for
                        // inventory documents. Any other status produces nothing. Lines are only
                        // requested when a message was just made for the same row, so newMessage
                        // always refers to this row's message when GenDocDetailInfo runs.
                        switch (item["STATUS"] as string)
                        {
                            case "NEW": break;
                            case "FILLED":
                                docProceed = true;
                                docDetailProceed = true;
                                break;
                            case "VERIFIED":
                                docProceed = true;
                                docDetailProceed = true;
                                break;
                            case "CLOSED":
                                docProceed = true;
                                if (tmpDocument.DOCUMENT_TYPE_CODE == "INVENT") docDetailProceed = true;
                                break;
                        }
                        if (docProceed) newMessage = GenDocStatusInfo(tmpDocument, item["STATUS"] as string, ref msgContainer);
                        if (docDetailProceed) GenDocDetailInfo(tmpDocument, ref newMessage);
                    }
            }
            #endregion

            // Unit cards follow the document messages in the same container and use the same lower
            // bound.
            if (enableXmlUnitSynch) GenUnitInfo(fromDate, ref msgContainer);

            return msgContainer;
        }

        /// <summary>
        /// Maps a document class code to the exchange enum; blank, STATUS and unknown codes all
        /// give the inventory class. OUT and ORDER share the write-off class, so a round trip
        /// through GetDocClassName turns ORDER into OUT.
        /// </summary>
        public static КлассДокумента GetDocClassByName(string docClassName)
        {
            if (String.IsNullOrWhiteSpace(docClassName)) return КлассДокумента.Инвентаризация;
            switch (docClassName)
            {
                case "IN": return КлассДокумента.Зачисление;
                case "OUT":
                case "ORDER": return КлассДокумента.Списание;
                case "MOVE": return КлассДокумента.Перемещение;
                case "INFO": return КлассДокумента.Декларация;
                case "STATUS": return КлассДокумента.Инвентаризация;
            }
            return КлассДокумента.Инвентаризация;
        }
        /// <summary>
        /// Reverse of GetDocClassByName for the codes it knows; an enum value outside the five
        /// listed gives an empty string.
        /// </summary>
        public static string GetDocClassName(КлассДокумента docClass)
        {
            switch (docClass)
            {
                case КлассДокумента.Декларация: return "INFO";
                case КлассДокумента.Зачисление: return "IN";
                case КлассДокумента.Инвентаризация: return "STATUS";
                case КлассДокумента.Перемещение: return "MOVE";
                case КлассДокумента.Списание: return "OUT";
            }
            return "";
        }
        /// <summary>
        /// Gives the document type code: the three movement classes share INVOICE, and inventory
        /// gives INVENT, the same code GenDocStatusInfo tests to choose the inventory kind.
        /// </summary>
        public static string GetDocTypeName(КлассДокумента docClass)
        {
            switch (docClass)
            {
                case КлассДокумента.Декларация: return "DECLARATION";
                case КлассДокумента.Зачисление: case КлассДокумента.Списание:
                case КлассДокумента.Перемещение: return "INVOICE";
                case КлассДокумента.Инвентаризация: return "INVENT";
            }
            return "";
        }
        /// <summary>
        /// Numeric status code for an exchange status. The codes match the line status switches in
        /// GenDocDetailInfo and GenUnitInfo, except that 6 is never produced: code 6 is read as
        /// FOUND, and FOUND maps back to 1. Unlisted values give 0, the NEW code.
        /// </summary>
        public static int GetStatusID(СтатусОУ objStatus)
        {
            switch (objStatus)
            {
                case СтатусОУ.NEW: return 0;
                case СтатусОУ.FOUND: return 1;
                case СтатусОУ.NOTFOUND: return 2;
                case СтатусОУ.FOUNDOTHERPLACE: return 3;
                case СтатусОУ.INTERNAL: return 4;
                case СтатусОУ.NOTREGISTERED: return 5;
                case СтатусОУ.ERROR: return 7;
            }
            return 0;
        }
        /// <summary>
        /// Blank names are treated as DRAFT; NEW and any other unknown name also give DRAFT, so
        /// only FILLED, VERIFIED and CLOSED carry through.
        /// </summary>
        public static СтатусДокумента GetDocStatus(string docStatusName)
        {
            switch (String.IsNullOrWhiteSpace( docStatusName) ? "DRAFT" : docStatusName)
            {
                case "FILLED": return СтатусДокумента.FILLED;
                case "VERIFIED": return СтатусДокумента.VERIFIED;
                case "CLOSED": return СтатусДокумента.CLOSED;
            }
            return СтатусДокумента.DRAFT;
        }
        /// <summary>
        /// Same mapping for the database status enum: Filled, Verified and Closed carry over, and
        /// every other value gives DRAFT.
        /// </summary>
        public static СтатусДокумента GetDocStatus(DocumentStatus docStatus)
        {
            switch (docStatus)
            {
                case DocumentStatus.Filled: return СтатусДокумента.FILLED;
                case DocumentStatus.Verified: return СтатусДокумента.VERIFIED;
                case DocumentStatus.Closed: return СтатусДокумента.CLOSED;
            }
            return СтатусДокумента.DRAFT;
        }
        /// <summary>
        /// Sets the warehouse fields of a message from the document's class. MOVE fills both source
        /// and target, and OUT fills only the source. Every other class, including IN, INFO and
        /// ORDER, puts the target location into Склад1. A null document leaves the message as it
        /// is.
        /// </summary>
        public static void FillDocLocation(ref типСообщение toEdit, InfoDocument docInfo)
        {
            if (docInfo == null) return;
            switch (docInfo.DOCUMENT_CLASS)
            {
                case "MOVE":
                    toEdit.Склад1 = new МестоХранения() { ID = docInfo.LOCATION_FROM_GUID };
                    toEdit.Склад2 = new МестоХранения() { ID = docInfo.LOCATION_TO_GUID };
                    break;
                case "OUT":
                    toEdit.Склад1 = new МестоХранения() { ID = docInfo.LOCATION_FROM_GUID };
                    break;
                default:
                    toEdit.Склад1 = new МестоХранения() { ID = docInfo.LOCATION_TO_GUID };
                    break;
            }
        }

        /// <summary>
        /// Appends one status message for docInfo to result and returns it. result is created when
        /// null and handed back through ref, even when docInfo is null and nothing is added. Each
        /// call draws a new message number from the database counter. Inventory documents get the
        /// inventory kind and no class or warehouse fields; other documents get a class and
        /// locations through FillDocLocation. A loading location, when present, goes into Ворота
        /// for both kinds.
        /// </summary>
        public static типСообщение GenDocStatusInfo(InfoDocument docInfo, string docStatus, ref XMLCommandContainer result)
        {
            типСообщение resultValue = null;
            if (result == null) result = new XMLCommandContainer();
            if (docInfo == null) return resultValue;
            resultValue = result.AddObject();
            resultValue.ВидСообщения = "RFIDDOC";
            resultValue.НомерСообщения = GetNewReportID().ToString();
            resultValue.ВидДокумента = docInfo.DOCUMENT_TYPE_CODE == "INVENT" ? ВидыДокументов.Инвентаризация : ВидыДокументов.Документ;
            // Each Specified flag tells XmlSerializer to write the matching optional value;
            // without it the value set just above is left out of the XML.
            resultValue.ВидДокументаSpecified = true;
            resultValue.ТипДокумента = docInfo.DOCUMENT_PURPOSE;
            if (resultValue.ВидДокумента == ВидыДокументов.Документ)
                resultValue.КлассДокумента = GetDocClassByName(docInfo.DOCUMENT_CLASS);
            resultValue.НомерДокумента = docInfo.NUMBER;
            // The date is written only when the document has one; otherwise ДатаSpecified stays
            // false and no date element appears.
            if (docInfo.DATE.HasValue)
            {
                resultValue.Дата = Convert.ToDateTime(docInfo.DATE);
                resultValue.ДатаSpecified = true;
            }
            resultValue.ТипПроводки = ТипПроводки.Обычный;
            resultValue.ТипПроводкиSpecified = true;
            resultValue.Статус = GetDocStatus(docStatus);
            resultValue.СтатусSpecified = true;
            if (resultValue.ВидДокумента == ВидыДокументов.Документ)
            {
                FillDocLocation(ref resultValue, docInfo);
            }
            if (!String.IsNullOrWhiteSpace(docInfo.LOCATION_LOAD_GUID)) resultValue.Ворота = new МестоХранения() { ID = docInfo.LOCATION_LOAD_GUID };
            return resultValue;
        }
        
        /// <summary>
        /// Adds one item line per found unit of the document to msg2Edit, grouped into rows by
        /// product. The document's lines are loaded by a filter on DOCGUID; a non-OK status or no
        /// list returns without changes. Lines whose unit cannot be found are skipped. Each unit
        /// becomes an accounting object with its tag, holders, actual location and line status,
        /// appended to the row for its product.
        /// </summary>
        public static void GenDocDetailInfo(InfoDocument docInfo, ref типСообщение msg2Edit)
        {
            if (docInfo == null) return;
            if (msg2Edit == null) return;
            List<InfoRFID> docRows = null;
            // Single quotes in the GUID are doubled so a quote stays inside the SQL string literal
            // of the filter; a null GUID becomes an empty literal.
            string status = InfoRFID.GetObjectList(typeof(InfoDocumentDetail), "[DOCGUID] = '" + (docInfo.GUID ?? "").Replace("'", "''") + "'", out docRows);
            if (status != RFIDEnvironment.CommonStatusOK) return;
            if (docRows == null) return;
            Строка tmpRow = null;
            ОбъектУчета tmpObjObjectType = null;
            List<Строка> tmpGroupObjectsList = null;
            List<ОбъектУчета> tmpObjectsList = null;
            InfoUnit curUnit = null;
            Метка tmpTag = null;
            UniTag bufTag = null;
            foreach (InfoDocumentDetail row in docRows)
            {
                curUnit = new InfoUnit(row.UNITGUID);
                if (!curUnit.isExistedValue) continue;
                tmpRow = null;
                // Добавление документа
                if (msg2Edit.СтрокиДокумента == null)
                {
                    tmpRow =
                        new Строка()
                        {
                            Номенклатура = new Номенклатура()
                            {
                                ID = curUnit.PRODUCT_GUID,
                                Характеристика = String.IsNullOrWhiteSpace(curUnit.DESCRIPTION) ? null : curUnit.DESCRIPTION
                            }
                        };
                    msg2Edit.СтрокиДокумента = new Строка[1] { tmpRow };
                }
                else
                {
                    // Rows are matched on product GUID and on description, with null and blank
                    // both compared as empty. Units with the same product but different
                    // descriptions therefore land in separate rows. Because rows are held in an
                    // array, adding one means rebuilding the array from the list.
                    tmpGroupObjectsList = msg2Edit.СтрокиДокумента.ToList();
                    // Выбор позиция единичного сообщения
                    // Если есть, то попробуем ее привеисать к разбирающемуся документу
                    tmpRow =
                        tmpGroupObjectsList.FirstOrDefault(item =>
                            item.Номенклатура != null &&
                            item.Номенклатура.ID == curUnit.PRODUCT_GUID &&
                            (String.IsNullOrWhiteSpace(item.Номенклатура.Характеристика) ? "" : item.Номенклатура.Характеристика) ==
                                (String.IsNullOrWhiteSpace(curUnit.DESCRIPTION) ? "" : curUnit.DESCRIPTION));
                    // Если не найден в списке, создаем новый
                    if (tmpRow == null)
                    {
                        tmpRow =
                            new Строка()
                            {
                                Номенклатура = new Номенклатура()
                                {
                                    ID = curUnit.PRODUCT_GUID,
                                    Характеристика = String.IsNullOrWhiteSpace(curUnit.DESCRIPTION) ? null : curUnit.DESCRIPTION
                                }
                            };
                        tmpGroupObjectsList.Add(tmpRow);
                        msg2Edit.СтрокиДокумента = tmpGroupObjectsList.ToArray();
                    }
                }
                if (tmpRow == null) continue;
                tmpObjObjectType =
                    new ОбъектУчета()
                    {
                        ИнвНомер = curUnit.INVNUM,
                        СерийныйНомер = curUnit.SERIAL,
                    };
                tmpTag = new Метка();
                tmpObjObjectType.Метка = tmpTag;
                // UniTag parses the stored RFID value to fill both the SGTIN and the hex form; if
                // it throws, the raw stored value is kept as Hex and SGTIN stays unset.
                try
                {
                    bufTag = new UniTag(curUnit.RFID);
                    tmpTag.SGTIN = bufTag.getEPC();
                    tmpTag.Hex = bufTag.getHEX();
                }
                catch { tmpTag.Hex = curUnit.RFID; }
                // USR_FIELD02, when filled, is written as the tag TID.
                if (!String.IsNullOrWhiteSpace(curUnit.USR_FIELD02)) tmpTag.TID = curUnit.USR_FIELD02;
                if (!String.IsNullOrWhiteSpace(curUnit.PERSON_GUID)) tmpObjObjectType.МОЛ = new Пользователь() { ID = curUnit.PERSON_GUID };
                if (!String.IsNullOrWhiteSpace(curUnit.OWNER_GUID)) tmpObjObjectType.Владелец = new Пользователь() { ID = curUnit.OWNER_GUID };
                if (!String.IsNullOrWhiteSpace(row.NEWLOCATIONGUID)) tmpObjObjectType.СкладФакт = new МестоХранения() { ID = row.NEWLOCATIONGUID };
                // Codes 1 to 7 map to exchange statuses, with 6 read as FOUND like 1, and any
                // other value gives NEW. Without a line status, Статус is left unset and not
                // written.
                if (row.LINESTATUS.HasValue)
                {
                    switch (Convert.ToInt32(row.LINESTATUS))
                    {
                        case 1: tmpObjObjectType.Статус = СтатусОУ.FOUND; break;
                        case 2: tmpObjObjectType.Статус = СтатусОУ.NOTFOUND; break;
                        case 3: tmpObjObjectType.Статус = СтатусОУ.FOUNDOTHERPLACE; break;
                        case 4: tmpObjObjectType.Статус = СтатусОУ.INTERNAL; break;
                        case 5: tmpObjObjectType.Статус = СтатусОУ.NOTREGISTERED; break;
                        case 6: tmpObjObjectType.Статус = СтатусОУ.FOUND; break;
                        case 7: tmpObjObjectType.Статус = СтатусОУ.ERROR; break;
                        default: tmpObjObjectType.Статус = СтатусОУ.NEW; break;
                    }
                    tmpObjObjectType.СтатусSpecified = true;
                }

                // Objects are appended in line order, and the array is rebuilt through a list for
                // each addition.
                if (tmpRow.ОбъектУчета == null)
                {
                    tmpRow.ОбъектУчета = new ОбъектУчета[1] { tmpObjObjectType };
                }
                else
                {
                    tmpObjectsList = tmpRow.ОбъектУчета.ToList();
                    tmpObjectsList.Add(tmpObjObjectType);
                    tmpRow.ОбъектУчета = tmpObjectsList.ToArray();
                }
            }
        }

        /// <summary>
        /// Adds a single RFIDOS message listing units dated after fromDate, leaving out status 4
        /// and 5 and units with no inventory number. Rows and objects are grouped as in
        /// GenDocDetailInfo. Here the tag is copied as raw Hex without UniTag parsing, and status
        /// and actual location come from the unit itself rather than a document line.
        /// </summary>
        private static void GenUnitInfo(DateTime fromDate, ref XMLCommandContainer msg2Edit)
        {
            if (msg2Edit == null) return;
            InfoUnit curUnit = null;
            List<Dictionary<string, object>> ReportsList = new List<Dictionary<string, object>>();
            CommonTools.execSQL(@"select un.[GUID] from VO_UNIT un
   where un.[date] > @OprDate
     and un.[status] != 4
     and un.[status] != 5
     and un.[invnum] is not null
   order by un.product",
                new Dictionary<string, object>() { { "OprDate", fromDate } }, ref ReportsList);
            // An empty query result returns before any message number is drawn.
            if (ReportsList.Count == 0) return;
            Строка tmpRow = null;
            List<Строка> tmpGroupObjectsList = null;
            ОбъектУчета tmpObjObjectType = null;
            List<ОбъектУчета> tmpObjectsList = null;
            типСообщение newReport = null;
            for (int rep = 0; rep < ReportsList.Count; rep++)
            {
                curUnit = new InfoUnit(ReportsList[rep]["GUID"] as string);
                if (!curUnit.isExistedValue) continue;
                // The message is created on the first unit that exists and reused for the rest, so
                // a counter value is used only when at least one unit is found.
                if (newReport == null)
                {
                    newReport = msg2Edit.AddObject();
                    newReport.ВидСообщения = "RFIDOS";
                    newReport.НомерСообщения = GetNewReportID().ToString();
                    newReport.ВидДокумента = ВидыДокументов.КарточкаОС;
                    newReport.Дата = DateTime.Now;
                }
                tmpRow = null;
                tmpObjObjectType = null;
                // Добавление документа
                if (newReport.СтрокиДокумента == null)
                {
                    tmpRow =
                        new Строка()
                        {
                            Номенклатура = new Номенклатура()
                            {
                                ID = curUnit.PRODUCT_GUID,
                                Характеристика = String.IsNullOrWhiteSpace(curUnit.DESCRIPTION) ? null : curUnit.DESCRIPTION
                            }
                        };
                    newReport.СтрокиДокумента = new Строка[1] { tmpRow };
                }
                else
                {
                    tmpGroupObjectsList = newReport.СтрокиДокумента.ToList();
                    // Выбор позиция единичного сообщения
                    // Если есть, то попробуем ее привеисать к разбирающемуся документу
                    tmpRow =
                        tmpGroupObjectsList.FirstOrDefault(item =>
                            item.Номенклатура != null &&
                            item.Номенклатура.ID == curUnit.PRODUCT_GUID &&
                            (String.IsNullOrWhiteSpace(item.Номенклатура.Характеристика) ? "" : item.Номенклатура.Характеристика) ==
                                (String.IsNullOrWhiteSpace(curUnit.DESCRIPTION) ? "" : curUnit.DESCRIPTION));
                    // Если не найден в списке, создаем новый
                    if (tmpRow == null)
                    {
                        tmpRow =
                            new Строка()
                            {
                                Номенклатура = new Номенклатура()
                                {
                                    ID = curUnit.PRODUCT_GUID,
                                    Характеристика = String.IsNullOrWhiteSpace(curUnit.DESCRIPTION) ? null : curUnit.DESCRIPTION
                                }
                            };
                        tmpGroupObjectsList.Add(tmpRow);
                        newReport.СтрокиДокумента = tmpGroupObjectsList.ToArray();
                    }
                }
                if (tmpRow == null) continue;
                tmpObjObjectType =
                    new ОбъектУчета()
                    {
                        ИнвНомер = curUnit.INVNUM,
                        СерийныйНомер = curUnit.SERIAL
                    };
                if (!String.IsNullOrWhiteSpace(curUnit.RFID)) tmpObjObjectType.Метка = new Метка() { Hex = curUnit.RFID };
                if (!String.IsNullOrWhiteSpace(curUnit.PERSON_GUID)) tmpObjObjectType.МОЛ = new Пользователь() { ID = curUnit.PERSON_GUID };
                if (!String.IsNullOrWhiteSpace(curUnit.OWNER_GUID)) tmpObjObjectType.Владелец = new Пользователь() { ID = curUnit.OWNER_GUID };
                if (!String.IsNullOrWhiteSpace(curUnit.NEW_LOCATION_GUID)) tmpObjObjectType.СкладФакт = new МестоХранения() { ID = curUnit.NEW_LOCATION_GUID };
                if (curUnit.STATUS.HasValue)
                {
                    switch (Convert.ToInt32(curUnit.STATUS))
                    {
                        case 1: tmpObjObjectType.Статус = СтатусОУ.FOUND; break;
                        case 2: tmpObjObjectType.Статус = СтатусОУ.NOTFOUND; break;
                        case 3: tmpObjObjectType.Статус = СтатусОУ.FOUNDOTHERPLACE; break;
                        case 4: tmpObjObjectType.Статус = СтатусОУ.INTERNAL; break;
                        case 5: tmpObjObjectType.Статус = СтатусОУ.NOTREGISTERED; break;
                        case 6: tmpObjObjectType.Статус = СтатусОУ.FOUND; break;
                        case 7: tmpObjObjectType.Статус = СтатусОУ.ERROR; break;
                        default: tmpObjObjectType.Статус = СтатусОУ.NEW; break;
                    }
                    tmpObjObjectType.СтатусSpecified = true;
                }

                if (tmpRow.ОбъектУчета == null)
                {
                    tmpRow.ОбъектУчета = new ОбъектУчета[1] { tmpObjObjectType };
                }
                else
                {
                    tmpObjectsList = tmpRow.ОбъектУчета.ToList();
                    tmpObjectsList.Add(tmpObjObjectType);
                    tmpRow.ОбъектУчета = tmpObjectsList.ToArray();
                }
            }
        }

        /// <summary>
        /// Reads the counter for RFIDDOCLINE, adds one, stores the new value and returns it; for a
        /// counter at 41 this returns 42 and leaves 42 stored. The lock keeps two threads in this
        /// process from reading the same value between the read and the write. A non-OK status from
        /// either statement is written to the event log under the source RFIDUserFunction, and the
        /// method goes on.
        /// </summary>
        private static int GetNewReportID()
        {
            string retValue = "";
            int ID = 0;
            lock (lockGenReportID)
            {
                List<Dictionary<string, object>> result =
                    new List<Dictionary<string, object>>();
                retValue =
                    CommonTools.execSQL(@"select [ID] from [dbo].[GET_OBJECTID](@OBJTYPE)",
                        new Dictionary<string, object>() { { "OBJTYPE", "RFIDDOCLINE" } },
                        ref result);
                if (retValue != RFIDEnvironment.CommonStatusOK)
                    EventLog.WriteEntry("RFIDUserFunction",
                        "GetNewReportID 001:\r\n" + retValue,
                        EventLogEntryType.Error);
                // The value comes from the first row of the read, so that query has to return a
                // row for the increment to work.
                ID = Convert.ToInt32(result[0]["ID"]) + 1;
                retValue =
                    CommonTools.execSQL("exec dbo.[SET_OBJECTID] @OBJECT_TYPE = 'RFIDDOCLINE', @VALUE = @VAL",
                                    new Dictionary<string, object>() { { "VAL", ID } });
                if (retValue != RFIDEnvironment.CommonStatusOK)
                    EventLog.WriteEntry("RFIDUserFunction",
                        "GetNewReportID 002:\r\n" + retValue,
                        EventLogEntryType.Error);
            }
            return ID;
        }

        /// <summary>
        /// Returns a new list on each call with the exchange types: the container and message,
        /// their parts and the enums they use.
        /// </summary>
        public static List<Type> GetKnownType()
        {
            List<Type> result = new List<Type>();
            result.Add(typeof(ТипКонтейнер));
            result.Add(typeof(типСообщение));
            result.Add(typeof(Организация));
            result.Add(typeof(Пользователь));
            result.Add(typeof(Метка));
            result.Add(typeof(Направление));
            result.Add(typeof(ОбъектУчета));
            result.Add(typeof(СтатусОУ));
            result.Add(typeof(МестоХранения));
            result.Add(typeof(ФискальныеДанные));
            result.Add(typeof(Номенклатура));
            result.Add(typeof(Строка));
            result.Add(typeof(ТипОперации));
            result.Add(typeof(ВидыДокументов));
            result.Add(typeof(КлассДокумента));
            result.Add(typeof(ТипПроводки));
            result.Add(typeof(СтатусДокумента));
            result.Add(typeof(Контейнер));
            result.Add(typeof(ЗапросСтатуса));
            result.Add(typeof(Продажа));
            return result;
        }

        /// <summary>
        /// Reports UTF-8 as its encoding so that an XmlWriter built on it writes utf-8 into the XML
        /// declaration; the text itself is still held as a .NET string.
        /// </summary>
        protected class StringWriterUtf8 : StringWriter
        {
            public override Encoding Encoding
            {
                get { return System.Text.Encoding.UTF8; }
            }
        }
    }
}

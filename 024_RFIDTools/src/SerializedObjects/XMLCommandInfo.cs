/*
 * Wraps one типСообщение message and either answers it or writes its contents into the RFID
 * database through the Info* record classes. SaveObjectInfo is the entry point: a message whose
 * ВидДокумента is Команда is answered (DOCUMENTREQUEST is served by GetDocumentInfo), and any
 * other message is stored by walking its header, its lines and their nested ОбъектУчета entries
 * through CheckLocation, CheckProduct, CheckPerson and CheckUnit. Those four helpers share the
 * reply XMLCommandContainer passed by ref and append a *REQUEST command, numbered by
 * GetNewReportID, when a referenced record needs more data, unless an equal request is already
 * queued. Each reports failure as a non-blank oprStatus, which SaveObjectInfo rethrows so a single
 * catch builds the error reply. The static mappers convert between stored status keys and the
 * СтатусДокумента and СтатусОУ enums.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;

using MELMERO.TagConverter;
using RFIDTools.DBObjects;

namespace RFIDTools.SerializedObjects
{
    /// <summary>
    /// Holds a single типСообщение and exposes helpers to build it up (AddDocString, AddObject) or
    /// to process it against the database (SaveObjectInfo). Every constructor leaves commandData
    /// non-null, because a null argument is replaced by an empty message.
    /// </summary>
    public class XMLCommandInfo : SerializedZensarioObject
    {
        /// <summary>
        /// The wrapped message. Every member reads or mutates this instance in place, and nothing
        /// copies it.
        /// </summary>
        private типСообщение commandData = null;

        /// <summary>
        /// Returns the wrapped типСообщение itself, typed as object, so the shared serialization
        /// code works on the live message and not on a snapshot.
        /// </summary>
        public override object SerializedObject => this.commandData;

        /// <summary>
        /// Returns current command
        /// </summary>
        public типСообщение CommandData => this.commandData;

        /// <summary>
        /// Returns type of current message
        /// </summary>
        public string MessageType => this.commandData.ВидСообщения;

        /// <summary>
        /// Returns the number of current message
        /// </summary>
        public string MessageNumber => (this.commandData == null ? "" : this.commandData.НомерСообщения);

        /// <summary>
        /// Creates new command info instance from given message data
        /// </summary>
        /// <param name="commandData">Message data</param>
        public XMLCommandInfo(типСообщение commandData)
        {
            // A null message is swapped for a fresh empty one, so MessageType and AddDocString can
            // dereference commandData right after construction.
            if (commandData == null)
                this.SetEmptyCommand();
            else
                this.commandData = commandData;
        }

        /// <summary>
        ///  Constructor for an empty command info object
        /// </summary>
        public XMLCommandInfo()
        {
            this.SetEmptyCommand();
        }

        /// <summary>
        /// Sets current object as empty
        /// </summary>
        public void SetEmptyCommand()
        {
            // Replaces the message outright. Any Строка or ОбъектУчета references a caller
            // obtained earlier stay attached to the old message and no longer show up in
            // CommandData.
            this.commandData = new типСообщение();
        }


        /// <summary>
        /// Adds new empty document product line
        /// </summary>
        /// <returns></returns>
        public Строка AddDocString()
        {
            // The caller gets back the same instance that is stored in the array, so it fills in
            // the line's fields after this call returns.
            Строка result = new Строка();
            if (this.commandData.СтрокиДокумента == null)
            {
                this.commandData.СтрокиДокумента = new Строка[] { result };
            }
            else
            {
                // Arrays cannot grow, so the lines are copied to a list, extended and copied back.
                // Each call therefore allocates a new array of length n+1, and a reference someone
                // kept to the previous array does not see the new line.
                List<Строка> tmp = this.commandData.СтрокиДокумента.ToList();
                tmp.Add(result);
                this.commandData.СтрокиДокумента = tmp.ToArray();
            }
            return result;
        }

        /// <summary>
        /// Adds new nested ОбъектУчета object to given document string
        /// return null in case of null docString parameter
        /// </summary>
        /// <param name="docString"></param>
        /// <returns></returns>
        public ОбъектУчета AddObject(Строка docString)
        {
            // A null line yields null and nothing is created, so callers must check the result
            // before filling it in.
            if (docString == null) return null;
            ОбъектУчета result = new ОбъектУчета();
            if (docString.ОбъектУчета == null)
            {
                docString.ОбъектУчета = new ОбъектУчета[] { result };
            }
            else
            {
                // Uses the same copy-append-copy step as AddDocString. The new ОбъектУчета is
                // always the last element of docString.ОбъектУчета.
                List<ОбъектУчета> tmp = docString.ОбъектУчета.ToList();
                tmp.Add(result);
                docString.ОбъектУчета = tmp.ToArray();
            }
            return result;
        }

        /// <summary>
        /// Returns an object UniDoc Status EFD for given status key. Returns NEW if key is not existed.
        /// </summary>
        /// <param name="status">Document status key value</param>
        /// <returns></returns>
        public static СтатусДокумента GetDocStatusByID(string status)
        {
            // A null, empty or whitespace key counts as NEW, so a missing status column reads the
            // same as an explicit "0".
            if (string.IsNullOrWhiteSpace(status))
                return СтатусДокумента.NEW;

            switch (status)
            {
                // Two keys share a value: "1" and "3" both give DRAFT. Because the reverse mapping
                // turns DRAFT into 1, a stored "3" comes back as 1 after a round trip. Any key
                // outside "0".."5" falls to NEW.
                case "0":
                    return СтатусДокумента.NEW;
                case "1":
                    return СтатусДокумента.DRAFT;
                case "2":
                    return СтатусДокумента.CLOSED;
                case "3":
                    return СтатусДокумента.DRAFT;
                case "4":
                    return СтатусДокумента.FILLED;
                case "5":
                    return СтатусДокумента.VERIFIED;
                default:
                    return СтатусДокумента.NEW;
            }
        }

        /// <summary>
        /// Returns UniDoc Status EFD key value for given status code.
        /// </summary>
        /// <param name="status">Document status code</param>
        /// <returns></returns>
        public static int? GetDocStatusByID(СтатусДокумента status)
        {
            // Reverse of the string mapping above. Key 3 is never produced here, because DRAFT
            // always maps back to 1.
            switch (status)
            {
                case СтатусДокумента.NEW:
                    return 0;
                case СтатусДокумента.DRAFT:
                    return 1;
                case СтатусДокумента.CLOSED:
                    return 2;
                case СтатусДокумента.FILLED:
                    return 4;
                case СтатусДокумента.VERIFIED:
                    return 5;
                // Any enum value without a case returns null rather than a number. SaveObjectInfo
                // passes that null result on to InfoDocument.GetStatusByCode unchanged.
                default:
                    return null;
            }
        }


        /// <summary>
        /// Returns an object UniUnit Status EFD for given status key. Returns NOTREGISTERED if key is not existed.
        /// </summary>
        /// <param name="status">Document status key value</param>
        /// <returns></returns>
        public static СтатусОУ GetUnitStatusByID(string status)
        {
            // Blank keys and unknown keys both become NOTREGISTERED, which is the same value the
            // explicit key "5" gives.
            if (string.IsNullOrWhiteSpace(status))
                return СтатусОУ.NOTREGISTERED;

            switch (status)
            {
                case "0":
                    return СтатусОУ.NEW;
                // "1" and "6" both read as FOUND. The reverse mapping writes FOUND back as 1, so a
                // stored 6 becomes 1 when the unit is saved again.
                case "1":
                case "6":
                    return СтатусОУ.FOUND;
                case "2":
                    return СтатусОУ.NOTFOUND;
                case "3":
                    return СтатусОУ.FOUNDOTHERPLACE;
                case "4":
                    return СтатусОУ.INTERNAL;
                case "5":
                    return СтатусОУ.NOTREGISTERED;
                case "7":
                    return СтатусОУ.ERROR;
                default:
                    return СтатусОУ.NOTREGISTERED;
            }
        }

        /// <summary>
        /// Returns UniUnit Status EFD key value for given status code.
        /// </summary>
        /// <param name="status">Document status code</param>
        /// <returns></returns>
        public static int? GetUnitStatusByID(СтатусОУ status)
        {
            // Converts a unit status to its stored key. There is no key 6 on the way back, and any
            // enum value without a case returns 5, the key of NOTREGISTERED, so this overload
            // never returns null.
            switch (status)
            {
                case СтатусОУ.NEW:
                    return 0;
                case СтатусОУ.FOUND:
                    return 1;
                case СтатусОУ.NOTFOUND:
                    return 2;
                case СтатусОУ.FOUNDOTHERPLACE:
                    return 3;
                case СтатусОУ.INTERNAL:
                    return 4;
                case СтатусОУ.NOTREGISTERED:
                    return 5;
                case СтатусОУ.ERROR:
                    return 7;
                default:
                    return 5;
            }
        }

        /// <summary>
        /// Escapes single quotes for use inside a SQL string literal
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so a value can sit inside a quoted SQL literal. For
            // example O'Neil becomes O''Neil. A null value stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Creates a document info command
        /// </summary>
        /// <param name="documentNumber"></param>
        /// <param name="documentPurpose"></param>
        /// <returns></returns>
        private типСообщение GetDocumentInfo(string documentNumber, string documentPurpose = null)
        {
            // Status envelope returned in place of the document whenever a lookup fails. Its
            // Комментарий carries the error text.
            типСообщение result = new типСообщение
            {
                ВидДокумента = ВидыДокументов.Статусвыполнения,
                ВидСообщения = "OperationStatus",
                Дата = DateTime.Now
            };
            // The document reply being assembled. It is returned only when every query succeeds.
            типСообщение tmpDocInfo = new типСообщение() { ВидДокумента = ВидыДокументов.Документ, НомерДокумента = documentNumber };

            // Builds a filter such as [NUMBER] = 'A-17' , and when a purpose is given appends AND
            // [DOCUMENT_PURPOSE] = 'Sale'. The trailing space in the first part is what separates
            // the two conditions.
            string where = "[NUMBER] = '" + EscapeSql(documentNumber) + "' ";
            if (!string.IsNullOrWhiteSpace(documentPurpose))
                where += "AND [DOCUMENT_PURPOSE] = '" + EscapeSql(documentPurpose) + "'";

            List<InfoRFID> info;
            string err = InfoRFID.GetObjectList(typeof(InfoDocument), where, out info);
            // Any status other than RFIDEnvironment.CommonStatusOK counts as a failure, and its
            // text goes back to the caller unchanged.
            if (err != RFIDEnvironment.CommonStatusOK)
            {
                result.Комментарий = err;
                return result;
            }
            // A number that matches no row yields the status envelope with a fixed comment, not an
            // empty document.
            if (!info.Any())
            {
                result.Комментарий = "Отсутствуют данные по документу";
                return result;
            }
            // Only the first matching row is used. When several documents share the number and no
            // purpose is given, the one that is used depends on row order.
            InfoDocument infoDoc = (InfoDocument)info[0];
            tmpDocInfo.КлассДокумента = GetDocClassByName(infoDoc.DOCUMENT_CLASS);
            // A document row without a DATE is stamped with the current time, so the reply always
            // carries a date.
            tmpDocInfo.Дата = (infoDoc.DATE ?? DateTime.Now);
            tmpDocInfo.Статус = GetDocStatus(infoDoc.STATUS);
            FillDocLocation(ref tmpDocInfo, infoDoc);


            List<InfoRFID> docProducts;
            // Product rows are linked to the document by its GUID, not by its number.
            err = InfoRFID.GetObjectList(typeof(InfoDocumentProduct), "[DOCGUID]='" + EscapeSql(infoDoc.GUID) + "'", out docProducts);
            if (err != RFIDEnvironment.CommonStatusOK)
            {
                result.Комментарий = err;
                return result;
            }
            // A document with no product rows is returned as it stands, and its СтрокиДокумента
            // stays null.
            if (!docProducts.Any())
                return tmpDocInfo;

            List<Строка> docLines = new List<Строка>();

            // Each product row becomes one Строка. docLines only collects the rows whose product
            // passes the isExistedValue test below.
            foreach (InfoDocumentProduct docProduct in docProducts)
            {
                InfoProduct product = new InfoProduct(docProduct.PRODUCTGUID);
                // Rows whose product record fails isExistedValue are dropped from the reply
                // without any error.
                if (!product.isExistedValue)
                    continue;

                // The description record supplies Характеристика. PRODUCTDESCGUID may be blank.
                InfoProductDesc desc = new InfoProductDesc(docProduct.PRODUCTDESCGUID);

                Строка tmpLine = new Строка
                {
                    Количество = (!docProduct.QUANTITY.HasValue ? "0" : docProduct.QUANTITY.Value.ToString()),
                    Номенклатура = new Номенклатура
                    {
                        GTIN = product.GTIN,
                        ID = product.GUID,
                        ParentID = product.PARENT_GUID,
                        Товар = product.NAME,
                        Характеристика = desc.DESCRIPTION
                    },
                    ОбъектУчета = new ОбъектУчета[0]
                };

                // When QUANTITY is null or zero the line falls back to FACT, provided FACT is
                // non-zero. For example, QUANTITY null and FACT 3 give Количество "3", and
                // QUANTITY 0 with FACT null stays "0".
                if (tmpLine.Количество == "0")
                    if ((!docProduct.FACT.HasValue ? "0" : docProduct.FACT.Value.ToString()) != "0")
                        tmpLine.Количество = (!docProduct.FACT.HasValue ? "0" : docProduct.FACT.Value.ToString());

                docLines.Add(tmpLine);

                where = "[DOCGUID]='" + EscapeSql(infoDoc.GUID) + "' AND [PRODUCTGUID] = '" + EscapeSql(product.GUID) + "'";
                // Lines that differ only by description are kept apart by also filtering detail
                // rows on PRODUCTDESCGUID when it is set.
                if (!string.IsNullOrWhiteSpace(docProduct.PRODUCTDESCGUID))
                    where += " AND [PRODUCTDESCGUID] = '" + EscapeSql(docProduct.PRODUCTDESCGUID) + "'";

                List<InfoRFID> docDetails;
                // A failed detail query aborts the whole reply and discards the lines built so
                // far, just like a failure at document level.
                err = InfoRFID.GetObjectList(typeof(InfoDocumentDetail), where, out docDetails);
                if (err != RFIDEnvironment.CommonStatusOK)
                {
                    result.Комментарий = err;
                    return result;
                }
                // The line has already been added to docLines, so a product without detail rows
                // still appears, with an empty ОбъектУчета array.
                if (!docDetails.Any())
                    continue;

                List<ОбъектУчета> tmpUnitLines = new List<ОбъектУчета>();
                foreach (InfoDocumentDetail docDetail in docDetails)
                {
                    // Each detail row is expanded into its unit and that unit's current location.
                    // The reply carries the location's ID, name and parent, plus the unit's RFID
                    // as the tag Hex.
                    InfoUnit unit = new InfoUnit(docDetail.UNITGUID);
                    InfoLocation location = new InfoLocation(unit.LOCATION_GUID);

                    tmpUnitLines.Add(
                    new ОбъектУчета
                    {
                        СкладФакт = new МестоХранения { ID = unit.LOCATION_GUID, Название = location.NAME, ParentID = location.PARENT_GUID },
                        Метка = new Метка
                        {
                            Hex = unit.RFID
                        }
                    });
                }
                // Replaces the empty placeholder array that was set when the line was created.
                tmpLine.ОбъектУчета = tmpUnitLines.ToArray();
            }

            tmpDocInfo.СтрокиДокумента = docLines.ToArray();
            return tmpDocInfo;
        }

        /// <summary>
        /// Processes current command and stores data to DB
        /// </summary>
        /// <param name="replyData">reply messages container</param>
        /// <param name="oprStatus">operation status</param>
        /// <returns></returns>
        public override bool SaveObjectInfo(out XMLCommandContainer replyData, out string oprStatus)
        {
            // Starts empty because the helpers below signal failure only through a non-blank
            // oprStatus.
            oprStatus = string.Empty;

            InfoDocument curDoc = null;
            List<InfoDocumentProduct> docProducts = new List<InfoDocumentProduct>();
            List<InfoDocumentDetail> docUnits = new List<InfoDocumentDetail>();
            List<InfoProductDesc> productDescs = new List<InfoProductDesc>();

            InfoProductDesc curProductDesc = null;
            InfoProduct curProduct = null;
            List<Dictionary<string, object>> tmpProds = new List<Dictionary<string, object>>();

            InfoDocumentDetail tmpDetail = null;
            InfoDocumentProduct tmpDocProduct = null;
            InfoUnit curUnit = null;
            InfoLocation curLocation = null;

            типСообщение result = null;

            // The reply container is created up front so that the Check helpers can append their
            // *REQUEST commands to it. On return it holds those requests followed by one status
            // message.
            replyData = new XMLCommandContainer();
            replyData.SetEmptyContainer();

            string tmpID = "";

            bool isChanged = false;

            // Default success reply. It echoes the incoming document number and date, and its
            // Комментарий is RFIDEnvironment.CommonStatusOK.
            типСообщение оПро = new типСообщение()
            {
                ВидДокумента = ВидыДокументов.Статусвыполнения,
                ВидСообщения = "OperationStatus",
                НомерДокумента = CommandData.НомерДокумента,
                Дата = CommandData.Дата,
                Комментарий = RFIDEnvironment.CommonStatusOK,
            };

            if (CommandData == null)
            {
                replyData.AddObject(оПро);
            }
            else if (CommandData.ВидДокумента == ВидыДокументов.Команда)
            {
                // Commands never touch the database. DOCUMENTREQUEST answers with the success
                // status followed by the document built from НомерДокумента and ТипДокумента, and
                // any other command name answers with an unknown-command status that quotes the
                // name.
                switch (CommandData.ВидСообщения)
                {
                    case "DOCUMENTREQUEST":
                        replyData.AddObject(оПро);
                        // GetDocumentInfo may itself return an error envelope. In that case the
                        // reply holds two status messages, the success one first.
                        replyData.AddObject(GetDocumentInfo(CommandData.НомерДокумента, CommandData.ТипДокумента));
                        break;
                    default:
                        типСообщение unknownCommand = new типСообщение()
                        {
                            ВидДокумента = ВидыДокументов.Статусвыполнения,
                            ВидСообщения = "OperationStatus",
                            НомерДокумента = CommandData.НомерДокумента,
                            Дата = CommandData.Дата,
                            Комментарий = "Неизвестная команда \"" + CommandData.ВидСообщения + "\""
                        };
                        replyData.AddObject(unknownCommand);
                        break;
                }
            }
            else
            {
                // In case it's not a command we're saving data to DB
                try
                {
                    // A blank connection string aborts before any record is touched, and the
                    // message goes back through the catch below.
                    if (string.IsNullOrWhiteSpace(RFIDEnvironment.DBConnectionString))
                        throw new Exception("Не определены настройки подключения к БД RFID");

                    // Each Check call reports a problem only by leaving oprStatus non-blank.
                    // Rethrowing it here routes every failure into the one catch that writes the
                    // error reply.
                    CheckLocation(CommandData.Склад1, ref replyData, out oprStatus);
                    if (!string.IsNullOrWhiteSpace(oprStatus)) throw new Exception(oprStatus);
                    CheckLocation(CommandData.Склад2, ref replyData, out oprStatus);
                    if (!string.IsNullOrWhiteSpace(oprStatus)) throw new Exception(oprStatus);

                    // Only a message of kind Документ or Инвентаризация gets a document header
                    // (curDoc). Other kinds skip straight to the lines, which then update catalogs
                    // and units without any document rows.
                    if (CommandData.ВидДокументаSpecified)
                    {
                        if (CommandData.ВидДокументаSpecified &&
                            (CommandData.ВидДокумента == ВидыДокументов.Документ || CommandData.ВидДокумента == ВидыДокументов.Инвентаризация))
                        {
                            if (CommandData.ВидДокумента == ВидыДокументов.Документ)
                            {
                                // A Документ must carry a class, a purpose (ТипДокумента) and a
                                // number. CheckDocPurpose registers the purpose under that class
                                // before the document is looked up.
                                if (CommandData.КлассДокументаSpecified && !string.IsNullOrWhiteSpace(CommandData.ТипДокумента) && !string.IsNullOrWhiteSpace(CommandData.НомерДокумента))
                                {
                                    CheckDocPurpose(CommandData.КлассДокумента, CommandData.ТипДокумента);
                                }
                                else
                                {
                                    oprStatus = "Для сообщения вида \"Документ\" должен быть определен его Класс, Тип и Номер";
                                    throw new Exception(oprStatus);
                                }
                            }
                            else
                            {
                                //инвентаризация
                                CommandData.ТипДокумента = CommandData.ТипДокумента;
                            }

                            // Looks the document up by kind code, purpose and number. Here
                            // ВидДокументаSpecified is already known to be true, so the code is
                            // "INVOICE" for Документ and "INVENT" for Инвентаризация.
                            curDoc = InfoDocument.GetExisted(CommandData.ВидДокументаSpecified ? (CommandData.ВидДокумента == ВидыДокументов.Документ ? "INVOICE" : "INVENT") : "INVOICE", CommandData.ТипДокумента, CommandData.НомерДокумента);
                            if (!curDoc.isExistedValue) // Add a new one
                            {
                                // Only a new record gets its type, purpose and number. An existing
                                // document keeps the identity it was found by.
                                curDoc.DOCUMENT_TYPE_CODE = CommandData.КлассДокументаSpecified ? GetDocTypeName(CommandData.КлассДокумента) : (CommandData.ВидДокументаSpecified ? (CommandData.ВидДокумента == ВидыДокументов.Документ ? "INVOICE" : "INVENT") : "INVOICE");
                                curDoc.DOCUMENT_PURPOSE = CommandData.ТипДокумента;
                                curDoc.NUMBER = CommandData.НомерДокумента;
                            }
                            // The date and status are overwritten only when their Specified flags
                            // are set, so an update that omits them leaves the stored values in
                            // place.
                            curDoc.DATE = CommandData.ДатаSpecified ? CommandData.Дата : curDoc.DATE;
                            // The status goes enum to int key (for example FILLED to 4), and
                            // InfoDocument.GetStatusByCode turns that key into the stored value.
                            curDoc.STATUS = CommandData.СтатусSpecified ? InfoDocument.GetStatusByCode(GetDocStatusByID(CommandData.Статус)) : curDoc.STATUS;

                            // Склад2 is checked only when present. CheckLocation already returns
                            // at once for null, so these guards just skip the rethrow test.
                            if (CommandData.Склад1 != null)
                            {
                                CheckLocation(CommandData.Склад1, ref replyData, out oprStatus);
                                if (!string.IsNullOrWhiteSpace(oprStatus)) throw new Exception(oprStatus);
                            }
                            if (CommandData.Склад2 != null)
                            {
                                CheckLocation(CommandData.Склад2, ref replyData, out oprStatus);
                                if (!string.IsNullOrWhiteSpace(oprStatus)) throw new Exception(oprStatus);
                            }
                            if (CommandData.Ворота != null)
                            {
                                CheckLocation(CommandData.Ворота, ref replyData, out oprStatus);
                                if (!string.IsNullOrWhiteSpace(oprStatus)) throw new Exception(oprStatus);
                            }

                            // The document class decides which side Склад1 fills. Зачисление sets
                            // the destination, Списание the source, and Перемещение uses Склад1 as
                            // the source and Склад2 as the destination. Other classes leave both
                            // locations untouched, and an absent warehouse keeps the stored value.
                            switch (CommandData.КлассДокумента)
                            {
                                case КлассДокумента.Зачисление:
                                    curDoc.LOCATION_TO_GUID = CommandData.Склад1 != null ? CommandData.Склад1.ID : curDoc.LOCATION_TO_GUID;
                                    break;
                                case КлассДокумента.Списание:
                                    curDoc.LOCATION_FROM_GUID = CommandData.Склад1 != null ? CommandData.Склад1.ID : curDoc.LOCATION_FROM_GUID;
                                    break;
                                case КлассДокумента.Перемещение:
                                    curDoc.LOCATION_FROM_GUID = CommandData.Склад1 != null ? CommandData.Склад1.ID : curDoc.LOCATION_FROM_GUID;
                                    curDoc.LOCATION_TO_GUID = CommandData.Склад2 != null ? CommandData.Склад2.ID : curDoc.LOCATION_TO_GUID;
                                    break;
                            }
                            // Ворота is recorded as the loading location for any class. When it is
                            // absent the stored value is kept.
                            curDoc.LOCATION_LOAD_GUID = CommandData.Ворота != null ? CommandData.Ворота.ID : curDoc.LOCATION_LOAD_GUID;

                            // The header is saved only if a field actually changed. Resetting
                            // oprStatus afterwards stops the success code from being read as an
                            // error by the checks that follow.
                            if (curDoc.isChanged)
                            {
                                oprStatus = curDoc.SaveDBInfo();
                                if (oprStatus != RFIDEnvironment.CommonStatusOK)
                                    throw new Exception(oprStatus);
                                oprStatus = string.Empty;
                            }

                            // Snapshots of the product and detail rows already stored for this
                            // document. Lines that match them remove them from these lists, and
                            // whatever is left after the loop is deleted, so the document ends up
                            // mirroring the message.
                            docProducts = InfoDocumentProduct.GetDocProductList(curDoc.GUID);
                            docUnits = InfoDocumentDetail.GetDocUnitList(curDoc.GUID);

                            // Preloads every product description already used on this document, so
                            // that lines can match a Характеристика without querying the database
                            // each time.
                            CommonTools.execSQL(@"select distinct pr.* 
     from [dbo].[DOCUMENT] doc inner join
          [dbo].[DOCUMENT_PRODUCT] dpr on  doc.[GUID] = dpr.[DOCUMENT_GUID] inner join 
          [dbo].[VO_PRODUCT_DESC] pr on dpr.[PRODUCT_DESC_GUID] = pr.[GUID]
    where doc.[GUID] = @DOC",
                                new Dictionary<string, object> { { "DOC", curDoc.GUID } }, ref tmpProds);
                            foreach (Dictionary<string, object> item in tmpProds)
                            {
                                productDescs.Add(new InfoProductDesc(item));
                            }
                        }
                    }

                    // A message without lines succeeds after the header work. This early return
                    // also skips the leftover-row cleanup and CheckDocument further down.
                    if (CommandData.СтрокиДокумента == null)
                    {
                        replyData.AddObject(оПро);
                        return true;
                    }
                    foreach (Строка curDocLine in CommandData.СтрокиДокумента)
                    {
                        // Reset for each line so that one line's location or description cannot
                        // carry over to the next.
                        curLocation = null;
                        curProductDesc = null;

                        if (curDocLine.Номенклатура != null)
                        {
                            // Registers or refreshes the product and returns its GUID in tmpID.
                            // curProduct receives the matching InfoProduct record.
                            tmpID = CheckProduct(curDocLine.Номенклатура, ref replyData, out oprStatus, out curProduct);
                            if (!string.IsNullOrWhiteSpace(oprStatus)) throw new Exception(oprStatus);

                            if (!string.IsNullOrWhiteSpace(curDocLine.Номенклатура.Характеристика))
                            {
                                // A description is resolved in three steps: the document's
                                // preloaded list, then the database, then a new saved record. The
                                // new record is added to productDescs so later lines with the same
                                // product and text reuse it.
                                curProductDesc = productDescs.FirstOrDefault(item => item.PRODUCTGUID == curProduct.GUID && item.DESCRIPTION == curDocLine.Номенклатура.Характеристика);
                                if (curProductDesc == null)
                                {
                                    curProductDesc = InfoProductDesc.GetExisted(curProduct.GUID, curDocLine.Номенклатура.Характеристика);
                                    if (curProductDesc == null)
                                    {
                                        curProductDesc = new InfoProductDesc() 
                                        { 
                                            PRODUCTGUID = curProduct.GUID, 
                                            DESCRIPTION = curDocLine.Номенклатура.Характеристика 
                                        };

                                        oprStatus = curProductDesc.SaveDBInfo();
                                        if (oprStatus != RFIDEnvironment.CommonStatusOK)
                                            throw new Exception(oprStatus);
                                        oprStatus = string.Empty;

                                        productDescs.Add(curProductDesc);
                                    }
                                }
                            }

                            // delete from the docProducts
                            if (!string.IsNullOrWhiteSpace(tmpID))
                            {
                                // Takes the row for this product and description out of
                                // docProducts, which keeps it from the deletion pass at the end. A
                                // line without a description matches only rows whose
                                // PRODUCTDESCGUID is null.
                                tmpDocProduct = 
                                    docProducts.FirstOrDefault(item => 
                                        item.PRODUCTGUID == tmpID && 
                                        item.PRODUCTDESCGUID == (curProductDesc == null ? null : curProductDesc.GUID));
                                if (tmpDocProduct != null)
                                    docProducts.Remove(tmpDocProduct);
                            }

                            // A parent product is registered through CheckProduct using only its
                            // ID. A parent the store does not know yet therefore gets a
                            // CATALOGREQUEST queued in the reply.
                            if (!string.IsNullOrWhiteSpace(curDocLine.Номенклатура.ParentID))
                            {
                                InfoProduct parentProduct;
                                CheckProduct(new Номенклатура() { ID = curDocLine.Номенклатура.ParentID }, ref replyData, out oprStatus, out parentProduct);
                                if (!string.IsNullOrWhiteSpace(oprStatus)) throw new Exception(oprStatus);
                            }

                            // Document product rows are written only when a document header
                            // exists. Otherwise the line only touches catalogs and units.
                            if (curDoc != null)
                            {
                                tmpDocProduct = null;

                                // Reuses a matching row still in docProducts, taking it out of the
                                // list, or creates a new row tied to this document, product and
                                // description.
                                tmpDocProduct = docProducts.FirstOrDefault(item =>
                                    item.PRODUCTGUID == curProduct.GUID &&
                                    item.PRODUCTDESCGUID == (curProductDesc == null ? null : curProductDesc.GUID));
                                if (tmpDocProduct == null)
                                {
                                    tmpDocProduct = new InfoDocumentProduct
                                    {
                                        PRODUCTGUID = curProduct.GUID,
                                        DOCGUID = curDoc.GUID,
                                        PRODUCTDESCGUID = curProductDesc == null ? null : curProductDesc.GUID
                                    };
                                }
                                else
                                {
                                    docProducts.Remove(tmpDocProduct);
                                }

                                // A blank Количество stores null. Non-numeric text makes
                                // Convert.ToInt32 throw a FormatException, which the catch turns
                                // into an error reply.
                                tmpDocProduct.QUANTITY = string.IsNullOrWhiteSpace(curDocLine.Количество) ? (int?)null : (int?)Convert.ToInt32(curDocLine.Количество);
                                if (tmpDocProduct.isChanged)
                                {
                                    oprStatus = tmpDocProduct.SaveDBInfo();
                                    if (oprStatus != RFIDEnvironment.CommonStatusOK)
                                        throw new Exception(oprStatus);
                                    oprStatus = string.Empty;
                                }
                            }
                        }

                        if (curDocLine.Склад != null)
                        {
                            // A per-line Склад becomes curLocation. It is the location that units
                            // on this line are moved to and that their detail rows record.
                            curLocation = new InfoLocation(CheckLocation(curDocLine.Склад, ref replyData, out oprStatus));
                            if (!string.IsNullOrWhiteSpace(oprStatus)) throw new Exception(oprStatus);
                        }

                        // A line without ОбъектУчета entries still counts as processed for its
                        // product. Null entries inside the array are skipped one by one.
                        if (curDocLine.ОбъектУчета == null) continue;
                        foreach (ОбъектУчета tagInfo in curDocLine.ОбъектУчета)
                        {
                            if (tagInfo == null) continue;
                            curUnit = null;
                            // CheckUnit returns null when the line has no Номенклатура, so such
                            // entries update no unit. A detail row may still be written below,
                            // with a null unit GUID.
                            tmpID = CheckUnit(curDocLine.Номенклатура, tagInfo, tagInfo.ИнвНомер, ref replyData, out oprStatus);
                            if (!string.IsNullOrWhiteSpace(oprStatus)) throw new Exception(oprStatus);
                            if (!string.IsNullOrWhiteSpace(tmpID)) curUnit = new InfoUnit(tmpID);

                            isChanged = false;

                            // Null and blank GUIDs are both compared as "". This way a unit with
                            // no location is not counted as moved when the line's location also
                            // has a blank GUID.
                            if (curUnit != null && curLocation != null && (string.IsNullOrWhiteSpace(curUnit.LOCATION_GUID) ? "" : curUnit.LOCATION_GUID) != (string.IsNullOrWhiteSpace(curLocation.GUID) ? "" : curLocation.GUID))
                            {
                                curUnit.LOCATION_GUID = string.IsNullOrWhiteSpace(curLocation.GUID) ? null : curLocation.GUID;
                                isChanged = true;
                            }

                            // The owner and the responsible person (МОЛ) are each registered
                            // through CheckPerson. A unit is marked changed only if the resolved
                            // GUID differs once blanks are treated as equal.
                            tmpID = CheckPerson(tagInfo.Владелец, ref replyData, out oprStatus);
                            if (!string.IsNullOrWhiteSpace(oprStatus)) throw new Exception(oprStatus);
                            if (curUnit != null && (string.IsNullOrWhiteSpace(curUnit.OWNER_GUID) ? "" : curUnit.OWNER_GUID) != (string.IsNullOrWhiteSpace(tmpID) ? "" : tmpID))
                            {
                                curUnit.OWNER_GUID = tmpID;
                                isChanged = true;
                            }

                            tmpID = CheckPerson(tagInfo.МОЛ, ref replyData, out oprStatus);
                            if (!string.IsNullOrWhiteSpace(oprStatus)) throw new Exception(oprStatus);
                            if (curUnit != null && (string.IsNullOrWhiteSpace(curUnit.PERSON_GUID) ? "" : curUnit.PERSON_GUID) != (string.IsNullOrWhiteSpace(tmpID) ? "" : tmpID))
                            {
                                curUnit.PERSON_GUID = tmpID;
                                isChanged = true;
                            }

                            // СкладФакт, the fact location on the tag, goes into
                            // NEW_LOCATION_GUID. The line-level Склад set LOCATION_GUID above.
                            tmpID = CheckLocation(tagInfo.СкладФакт, ref replyData, out oprStatus);
                            if (!string.IsNullOrWhiteSpace(oprStatus)) throw new Exception(oprStatus);
                            if (curUnit != null && (string.IsNullOrWhiteSpace(curUnit.NEW_LOCATION_GUID) ? "" : curUnit.NEW_LOCATION_GUID) != (string.IsNullOrWhiteSpace(tmpID) ? "" : tmpID))
                            {
                                curUnit.NEW_LOCATION_GUID = tmpID;
                                isChanged = true;
                            }

                            // The unit is saved only when one of the comparisons above found a
                            // difference and the record itself reports isChanged.
                            if (isChanged)
                            {
                                if (curUnit != null)
                                {
                                    if (curUnit.isChanged)
                                    {
                                        oprStatus = curUnit.SaveDBInfo();
                                        if (oprStatus != RFIDEnvironment.CommonStatusOK)
                                            throw new Exception(oprStatus);
                                        oprStatus = string.Empty;
                                    }
                                }
                            }

                            // A stored detail row for this unit is reused and taken out of
                            // docUnits, which keeps it from the final deletion. docUnits is
                            // reassigned only in the document branch, so without a document it
                            // stays empty and no detail row is written.
                            tmpDetail = null;
                            if (curUnit != null)
                                tmpDetail = docUnits.FirstOrDefault(item => item.UNITGUID == curUnit.GUID);
                            if (tmpDetail != null)
                            {
                                docUnits.Remove(tmpDetail);
                            }
                            else
                            {
                                if (curDoc != null)
                                {
                                    tmpDetail = new InfoDocumentDetail
                                    {
                                        DOCGUID = curDoc.GUID,
                                        UNITGUID = curUnit == null ? null : curUnit.GUID
                                    };
                                }
                            }
                            if (tmpDetail != null)
                            {
                                // Every detail row written here records the line's location and a
                                // status key. A tag without a status gets 2, the key that
                                // GetUnitStatusByID(string) reads as NOTFOUND.
                                tmpDetail.LOCATIONGUID = curLocation == null ? null : curLocation.GUID;
                                tmpDetail.LINESTATUS = tagInfo.СтатусSpecified ? GetUnitStatusByID(tagInfo.Статус) : 2;

                                oprStatus = tmpDetail.SaveDBInfo();
                                if (oprStatus != RFIDEnvironment.CommonStatusOK)
                                    throw new Exception(oprStatus);
                                oprStatus = string.Empty;
                            }
                        }

                    }

                    // Rows still in docUnits and docProducts were not mentioned by any line, so
                    // they are deleted. CheckDocument then runs once, after all rows are in their
                    // final state.
                    if (curDoc != null)
                    {
                        foreach (InfoDocumentDetail item in docUnits)
                        {
                            item.DeleteFromDB();
                        }
                        foreach (InfoDocumentProduct item in docProducts)
                        {
                            item.DeleteFromDB();
                        }
                        curDoc.CheckDocument();
                    }
                }
                catch (Exception ex)
                {
                    // The error status is appended after any requests that were queued before the
                    // failure, and oprStatus carries the same message back to the caller. Records
                    // saved before the exception stay saved.
                    result = replyData.AddObject();
                    result.ВидДокумента = ВидыДокументов.Статусвыполнения;
                    result.ВидСообщения = "OperationStatus";
                    result.НомерДокумента = CommandData.НомерДокумента;
                    result.Дата = CommandData.Дата;
                    result.Комментарий = ex.Message;
                    oprStatus = ex.Message;
                    return false;
                }
                // The success status is appended last, after any *REQUEST commands that the Check
                // helpers queued.
                replyData.AddObject(оПро);
            }
            return true;
        }

        /// <summary>
        /// Check document location and correct it if needed
        /// </summary>
        /// <param name="location"></param>
        /// <param name="dstArray"></param>
        /// <param name="oprStatus"></param>
        /// <returns></returns>
        public static string CheckLocation(МестоХранения location, ref XMLCommandContainer dstArray, out string oprStatus)
        {
            // A missing location or a blank ID is a no-op. It returns null and leaves oprStatus
            // empty, so callers do not treat it as an error.
            oprStatus = string.Empty;
            if (location == null) return null;
            if (string.IsNullOrWhiteSpace(location.ID)) return null;

            try
            {
                InfoLocation tmpLocation = new InfoLocation(location.ID);
                // A record that fails isExistedValue, or whose NAME still equals its ID, is
                // treated as lacking data. The NAME == ID test recognizes the placeholder name set
                // just below on an earlier pass.
                if (!tmpLocation.isExistedValue || tmpLocation.NAME == location.ID)
                {
                    // Asking for location data in another package
                    if (dstArray.CommandContainer.Сообщение != null)
                        if (dstArray.CommandContainer.Сообщение.Any(item =>
                            item.ВидСообщения == "LOCATIONREQUEST" &&
                            item.ВидДокументаSpecified &&
                            item.ВидДокумента == ВидыДокументов.Команда &&
                            item.СтрокиДокумента != null &&
                            item.СтрокиДокумента[0].Склад != null &&
                            item.СтрокиДокумента[0].Склад.ID == location.ID))
                            return tmpLocation.GUID;

                    //asking for location data
                    tmpLocation.NAME = location.ID;
                    // Queues a LOCATIONREQUEST in the reply. It carries the location ID in the
                    // first line's Склад, which is the same shape the duplicate check above
                    // searches for.
                    типСообщение cmd = dstArray.AddObject();
                    cmd.ВидСообщения = "LOCATIONREQUEST";
                    // Each queued request gets a fresh number from the shared database counter.
                    cmd.НомерСообщения = GetNewReportID().ToString();
                    cmd.ВидДокумента = ВидыДокументов.Команда;
                    cmd.ВидДокументаSpecified = true;
                    cmd.СтрокиДокумента = new Строка[1];
                    cmd.СтрокиДокумента[0] = new Строка();
                    cmd.СтрокиДокумента[0].Склад = new МестоХранения { ID = location.ID };
                }
                // Incoming name and parent override the stored ones only when they are non-blank.
                // Otherwise the placeholder NAME, the location ID, is what gets saved.
                tmpLocation.NAME = !string.IsNullOrWhiteSpace(location.Название) ? location.Название : tmpLocation.NAME;
                tmpLocation.PARENT_GUID = !string.IsNullOrWhiteSpace(location.ParentID) ? location.ParentID : tmpLocation.PARENT_GUID;
                // Saving happens even for known locations. Success resets oprStatus to empty,
                // while a failure leaves its status text and returns null.
                oprStatus = tmpLocation.SaveDBInfo();
                if (oprStatus != RFIDEnvironment.CommonStatusOK)
                    return null;
                oprStatus = string.Empty;

                return tmpLocation.GUID;
            }
            catch (Exception ex)
            {
                // Exceptions are flattened into oprStatus: the message, the inner exception's
                // message if there is one, and the stack trace, separated by blank lines.
                oprStatus = ex.Message + "\r\n\r\n" + (ex.InnerException == null ? "" : "InnerException : " + ex.InnerException.Message + "\r\n\r\n") + ex.StackTrace;
            }
            return null;
        }


        /// <summary>
        /// Registers or refreshes a product from a Номенклатура and returns its GUID, handing the
        /// record back through infoProduct. When the record fails isExistedValue or its NAME equals
        /// its GUID, a CATALOGREQUEST is queued in dstArray unless one for the same ID is already
        /// there. GTIN, name, parent and ARTICLE are merged in, and blank incoming values keep the
        /// stored ones. The return is null with oprStatus empty when both ID and GTIN are blank,
        /// and null with oprStatus set when saving fails or an exception is caught.
        /// </summary>
        public static string CheckProduct(Номенклатура product, ref XMLCommandContainer dstArray, out string oprStatus, out InfoProduct infoProduct)
        {
            oprStatus = string.Empty;
            infoProduct = null;
            if (product == null) return null;
            if (string.IsNullOrWhiteSpace(product.ID) && string.IsNullOrWhiteSpace(product.GTIN)) return null;

            // A null container is replaced, and the ref hands the new one back to the caller.
            if (dstArray == null)
            {
                dstArray = new XMLCommandContainer();
                dstArray.SetEmptyContainer();
            }

            try
            {
                infoProduct = new InfoProduct(product.ID);
                // NAME == GUID is the placeholder that the name fallback further down produces. A
                // product saved earlier without a name therefore keeps being requested.
                if (!infoProduct.isExistedValue || infoProduct.NAME == infoProduct.GUID)
                {
                    // Asking for data in another package
                    if (dstArray.CommandContainer.Сообщение != null)
                        if (dstArray.CommandContainer.Сообщение.Any(item =>
                            item.ВидСообщения == "CATALOGREQUEST" &&
                            item.ВидДокументаSpecified &&
                            item.ВидДокумента == ВидыДокументов.Команда &&
                            item.СтрокиДокумента != null &&
                            item.СтрокиДокумента[0].Номенклатура != null &&
                            item.СтрокиДокумента[0].Номенклатура.ID == product.ID))
                            return infoProduct.GUID;

                    //asking for product data
                    типСообщение cmd = dstArray.AddObject();
                    cmd.ВидСообщения = "CATALOGREQUEST";
                    cmd.НомерСообщения = GetNewReportID().ToString();
                    cmd.ВидДокумента = ВидыДокументов.Команда;
                    cmd.ВидДокументаSpecified = true;
                    cmd.СтрокиДокумента = new Строка[1];
                    cmd.СтрокиДокумента[0] = new Строка();
                    cmd.СтрокиДокумента[0].Номенклатура = new Номенклатура() { ID = infoProduct.GUID };
                }
                // A non-blank incoming GTIN replaces the stored one.
                infoProduct.GTIN = !string.IsNullOrWhiteSpace(product.GTIN) ? product.GTIN : infoProduct.GTIN;

                // A record that fails isExistedValue is saved once here before its name and parent
                // are filled in, and is then saved again below.
                if (!infoProduct.isExistedValue)
                {
                    oprStatus = infoProduct.SaveDBInfo();
                    if (oprStatus != RFIDEnvironment.CommonStatusOK)
                        return null;
                    oprStatus = string.Empty;
                }

                // The name falls back from the incoming Товар to the stored NAME and finally to
                // the GUID. Only that last case leaves the placeholder the NAME == GUID test looks
                // for.
                infoProduct.NAME = !string.IsNullOrWhiteSpace(product.Товар) ? product.Товар : (!string.IsNullOrWhiteSpace(infoProduct.NAME) ? infoProduct.NAME : infoProduct.GUID);
                infoProduct.PARENT_GUID = !string.IsNullOrWhiteSpace(product.ParentID) ? product.ParentID : infoProduct.PARENT_GUID;

                if (product.ФискальныеДанные != null)
                {
                    // When ФискальныеДанные is present, ARTICLE is overwritten from ТНВЭД, and
                    // that value may be null.
                    infoProduct.ARTICLE = product.ФискальныеДанные.ТНВЭД;
                }
                
                oprStatus = infoProduct.SaveDBInfo();
                if (oprStatus != RFIDEnvironment.CommonStatusOK)
                    return null;
                oprStatus = string.Empty;

                return infoProduct.GUID;
            }
            catch (Exception ex)
            {
                oprStatus = ex.Message + "\r\n\r\n" + (ex.InnerException == null ? "" : "InnerException : " + ex.InnerException.Message + "\r\n\r\n") + ex.StackTrace;
            }
            return null;
        }


        /// <summary>
        /// Registers or refreshes a person and returns the GUID of its InfoCounterpart record. A
        /// PERSONREQUEST is queued only when the record fails isExistedValue and the message gives
        /// no ФИО. The return is null with oprStatus empty for a missing person or a blank ID, and
        /// null with oprStatus set when saving fails or an exception is caught.
        /// </summary>
        public static string CheckPerson(Пользователь person, ref XMLCommandContainer dstArray, out string oprStatus)
        {
            oprStatus = string.Empty;
            if (person == null) return null;
            if (string.IsNullOrWhiteSpace(person.ID)) return null;

            if (dstArray == null)
            {
                dstArray = new XMLCommandContainer();
                dstArray.SetEmptyContainer();
            }

            try
            {
                InfoCounterpart infoPerson = new InfoCounterpart(person.ID);
                // A person missing from the store is requested only when no name arrives with it.
                // When ФИО is present the record is created from the message alone.
                if (!infoPerson.isExistedValue && string.IsNullOrWhiteSpace(person.ФИО))
                {
                    // Asking for data in another package
                    if (dstArray.CommandContainer.Сообщение != null)
                        if (dstArray.CommandContainer.Сообщение.Any(item =>
                            item.ВидСообщения == "PERSONREQUEST" &&
                            item.ВидДокументаSpecified &&
                            item.ВидДокумента == ВидыДокументов.Команда &&
                            item.СтрокиДокумента != null &&
                            item.СтрокиДокумента[0].ОбъектУчета != null &&
                            item.СтрокиДокумента[0].ОбъектУчета[0].МОЛ != null &&
                            item.СтрокиДокумента[0].ОбъектУчета[0].МОЛ.ID == person.ID))
                            return infoPerson.GUID;

                    //asking for person data
                    infoPerson.NAME = infoPerson.GUID;
                    // The request always carries the ID in the МОЛ slot of the first ОбъектУчета,
                    // even when the person came from Владелец. The duplicate check above searches
                    // that same slot.
                    типСообщение cmd = dstArray.AddObject();
                    cmd.ВидСообщения = "PERSONREQUEST";
                    cmd.НомерСообщения = GetNewReportID().ToString();
                    cmd.ВидДокумента = ВидыДокументов.Команда;
                    cmd.ВидДокументаSpecified = true;
                    cmd.СтрокиДокумента = new Строка[1];
                    cmd.СтрокиДокумента[0] = new Строка();
                    cmd.СтрокиДокумента[0].ОбъектУчета = new ОбъектУчета[1];
                    cmd.СтрокиДокумента[0].ОбъектУчета[0] = new ОбъектУчета();
                    cmd.СтрокиДокумента[0].ОбъектУчета[0].МОЛ = new Пользователь() { ID = person.ID };
                }

                // Non-blank ФИО and ТабельныйНомер overwrite the stored name and number. A person
                // requested above keeps the GUID as a placeholder NAME.
                infoPerson.NAME = !string.IsNullOrWhiteSpace(person.ФИО) ? person.ФИО : infoPerson.NAME;
                infoPerson.CLOCKNUM = !string.IsNullOrWhiteSpace(person.ТабельныйНомер) ? person.ТабельныйНомер : infoPerson.CLOCKNUM;

                oprStatus = infoPerson.SaveDBInfo();
                if (oprStatus != RFIDEnvironment.CommonStatusOK)
                    return null;
                oprStatus = string.Empty;

                return infoPerson.GUID;
            }
            catch (Exception ex)
            {
                oprStatus = ex.Message + "\r\n\r\n" + (ex.InnerException == null ? "" : "InnerException : " + ex.InnerException.Message + "\r\n\r\n") + ex.StackTrace;
            }
            return null;
        }


        /// <summary>
        /// Registers or refreshes one tracked unit and returns its GUID. The unit is found by the
        /// tag ID or started fresh, and then its RFID, barcode, TID and inventory number are merged
        /// in. Each identifier set on a record that fails isExistedValue saves it straight away
        /// with STATUS 5. When an inventory number is given and the record still fails
        /// isExistedValue, an OSREQUEST is queued. The return is null when product or tagInfo is
        /// null.
        /// </summary>
        public static string CheckUnit(Номенклатура product, ОбъектУчета tagInfo, string invNum, ref XMLCommandContainer dstArray, out string oprStatus)
        {
            UniTag tmpTag = null;
            oprStatus = string.Empty;
            if (product == null) return null;
            if (tagInfo == null) return null;

            if (dstArray == null)
            {
                dstArray = new XMLCommandContainer();
                dstArray.SetEmptyContainer();
            }

            try
            {
                InfoUnit infoUnit = null;
                // A blank tag ID starts a fresh unit record, and the identifiers that follow fill
                // it in.
                if(!string.IsNullOrWhiteSpace(tagInfo.ID))
                    infoUnit = new InfoUnit(tagInfo.ID);
                else
                    infoUnit = new InfoUnit();

                if (tagInfo.Метка != null)
                {
                    // Hex has priority. SGTIN is consulted only when RFID is still blank after
                    // this step.
                    if (!string.IsNullOrWhiteSpace(tagInfo.Метка.Hex))
                    {
                        infoUnit.RFID = tagInfo.Метка.Hex;
                        if (!infoUnit.isExistedValue)
                        {
                            infoUnit.STATUS = 5;
                            oprStatus = infoUnit.SaveDBInfo();
                            if (oprStatus != RFIDEnvironment.CommonStatusOK)
                                return null;
                            oprStatus = string.Empty;
                        }
                    }
                    // This test reads infoUnit.RFID, so a unit that already has a stored RFID
                    // ignores the SGTIN in the message.
                    if (string.IsNullOrWhiteSpace(infoUnit.RFID))
                    {
                        if (!string.IsNullOrWhiteSpace(tagInfo.Метка.SGTIN))
                        {
                            try
                            {
                                // The SGTIN is converted to its hex form through UniTag. If the
                                // conversion throws, the raw SGTIN text is stored as the RFID.
                                tmpTag = new UniTag(tagInfo.Метка.SGTIN);
                                infoUnit.RFID = tmpTag.getHEX();
                            }
                            catch
                            {
                                infoUnit.RFID = tagInfo.Метка.SGTIN;
                            }
                            if (!infoUnit.isExistedValue)
                            {
                                infoUnit.STATUS = 5;
                                oprStatus = infoUnit.SaveDBInfo();
                                if (oprStatus != RFIDEnvironment.CommonStatusOK)
                                    return null;
                                oprStatus = string.Empty;
                            }
                        }
                    }

                    // The barcode is stored independently of the RFID, so a tag may set both.
                    if (!string.IsNullOrWhiteSpace(tagInfo.Метка.ШтрихКод))
                    {
                        infoUnit.BARCODE = tagInfo.Метка.ШтрихКод;
                        if (!infoUnit.isExistedValue)
                        {
                            infoUnit.STATUS = 5;
                            oprStatus = infoUnit.SaveDBInfo();
                            if (oprStatus != RFIDEnvironment.CommonStatusOK)
                                return null;
                            oprStatus = string.Empty;
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(tagInfo.Метка.TID))
                    {
                        // The tag's TID is kept in USR_FIELD02 and does not cause a save on its
                        // own.
                        infoUnit.USR_FIELD02 = tagInfo.Метка.TID;
                    }
                }

                // The inventory number is merged in the same way as the tag identifiers, with an
                // immediate save at STATUS 5 for a record that fails isExistedValue.
                if (!string.IsNullOrWhiteSpace(invNum))
                {
                    infoUnit.INVNUM = invNum;
                    if (!infoUnit.isExistedValue)
                    {
                        infoUnit.STATUS = 5;
                        oprStatus = infoUnit.SaveDBInfo();
                        if (oprStatus != RFIDEnvironment.CommonStatusOK)
                            return null;
                        oprStatus = string.Empty;
                    }
                }

                // The unit is linked to the product's message ID, not to a GUID returned by
                // CheckProduct.
                infoUnit.PRODUCT_GUID = product.ID;
                // A record that fails isExistedValue starts at key 5, which
                // GetUnitStatusByID(string) reads as NOTREGISTERED. An existing record keeps its
                // status.
                infoUnit.STATUS = infoUnit.isExistedValue ? infoUnit.STATUS : 5;

                // OSREQUEST is keyed by inventory number. The duplicate check matches ИнвНомер in
                // the first ОбъектУчета of a queued request.
                if (!string.IsNullOrWhiteSpace(invNum) && !infoUnit.isExistedValue)
                {
                    // Asking for data in another package
                    if (dstArray.CommandContainer.Сообщение != null)
                        if (dstArray.CommandContainer.Сообщение.Any(item =>
                            item.ВидСообщения == "OSREQUEST" &&
                            item.ВидДокументаSpecified &&
                            item.ВидДокумента == ВидыДокументов.Команда &&
                            item.СтрокиДокумента != null &&
                            item.СтрокиДокумента[0].ОбъектУчета != null &&
                            item.СтрокиДокумента[0].ОбъектУчета[0].ИнвНомер == invNum))
                            return infoUnit.GUID;

                    //asking for unit data
                    типСообщение cmd = dstArray.AddObject();
                    cmd.ВидСообщения = "OSREQUEST";
                    cmd.НомерСообщения = GetNewReportID().ToString();
                    cmd.ВидДокумента = ВидыДокументов.Команда;
                    cmd.ВидДокументаSpecified = true;
                    cmd.СтрокиДокумента = new Строка[1];
                    cmd.СтрокиДокумента[0] = new Строка();
                    cmd.СтрокиДокумента[0].ОбъектУчета = new ОбъектУчета[1];
                    cmd.СтрокиДокумента[0].ОбъектУчета[0] = new ОбъектУчета();
                    cmd.СтрокиДокумента[0].ОбъектУчета[0].ИнвНомер = invNum;
                }

                // set all required for unit inforamtion
                infoUnit.PERSON_GUID = tagInfo.МОЛ == null ? infoUnit.PERSON_GUID : (string.IsNullOrWhiteSpace(tagInfo.МОЛ.ID) ? infoUnit.PERSON_GUID : tagInfo.МОЛ.ID);
                infoUnit.OWNER_GUID = tagInfo.Владелец == null ? infoUnit.OWNER_GUID : (string.IsNullOrWhiteSpace(tagInfo.Владелец.ID) ? infoUnit.OWNER_GUID : tagInfo.Владелец.ID);
                // Unlike the fields around it, a blank serial number or custom status clears the
                // stored value to null instead of keeping it.
                infoUnit.SERIAL = string.IsNullOrWhiteSpace(tagInfo.СерийныйНомер) ? null : tagInfo.СерийныйНомер;
                infoUnit.CUSTOM_STATUS = string.IsNullOrWhiteSpace(tagInfo.ПользовательскийСтатус) ? null : tagInfo.ПользовательскийСтатус;

                // A non-blank СкладФакт ID sets both the current and the new location. Without it
                // both keep their stored values.
                infoUnit.LOCATION_GUID = tagInfo.СкладФакт == null ? infoUnit.LOCATION_GUID : (string.IsNullOrWhiteSpace(tagInfo.СкладФакт.ID) ? infoUnit.LOCATION_GUID : tagInfo.СкладФакт.ID);
                infoUnit.NEW_LOCATION_GUID = tagInfo.СкладФакт == null ? infoUnit.NEW_LOCATION_GUID : (string.IsNullOrWhiteSpace(tagInfo.СкладФакт.ID) ? infoUnit.NEW_LOCATION_GUID : tagInfo.СкладФакт.ID);

                infoUnit.DESCRIPTION = !string.IsNullOrWhiteSpace(product.Характеристика) ? product.Характеристика : infoUnit.DESCRIPTION;
                // GetUnitStatusByID(СтатусОУ) never returns null, so Convert.ToInt16 always gets a
                // key. For example FOUNDOTHERPLACE becomes 3.
                infoUnit.STATUS = tagInfo.СтатусSpecified ? Convert.ToInt16(GetUnitStatusByID(tagInfo.Статус)) : infoUnit.STATUS;
                // This override runs after the tag status, so a unit without RFID and without
                // barcode ends at 0 whatever status the message gave.
                if (string.IsNullOrWhiteSpace(infoUnit.RFID) && string.IsNullOrWhiteSpace(infoUnit.BARCODE))
                    infoUnit.STATUS = 0;// неизвестный

                // The final save applies every field above. Success returns the GUID with
                // oprStatus reset to empty.
                oprStatus = infoUnit.SaveDBInfo();
                if (oprStatus != RFIDEnvironment.CommonStatusOK)
                    return null;
                oprStatus = string.Empty;

                return infoUnit.GUID;
            }
            catch (Exception ex)
            {
                oprStatus = ex.Message + "\r\n\r\n" + (ex.InnerException == null ? "" : "InnerException : " + ex.InnerException.Message + "\r\n\r\n")  + ex.StackTrace;
            }
            return null;
        }


        /// <summary>
        /// Checks current document purpose name, adds a new one if doesn't exist and sets a class
        /// </summary>
        public static void CheckDocPurpose(КлассДокумента documentClass, string purposeName)
        {
            // получаем  класс из типа сообщения
            string DOCUMENT_CLASS_CODE = SerializedZensarioObject.GetDocClassName(documentClass);
            
            // если класс не задан, то выходим.
            if (string.IsNullOrWhiteSpace(DOCUMENT_CLASS_CODE)) return;
            
            List<Dictionary<string, object>> drArray = new List<Dictionary<string, object>>();

            // Only existence matters: each matching purpose name returns a row with the constant
            // 1.
            string sql = "SELECT 1 as [test] from dbo.[DOCUMENT_PURPOSE] with (nolock) where [Name] = @docPurpose";
            
            string err = CommonTools.execSQL(sql, new Dictionary<string, object> { { "docPurpose", purposeName } }, ref drArray);
            // When the existence query fails, the code tries to update the class of a purpose with
            // this name and does nothing more.
            if (err != RFIDEnvironment.CommonStatusOK)
            {
                // не удалось прочитать
                string strSQLna = "UPDATE dbo.[DOCUMENT_PURPOSE] SET [Class] = @PurposeClass where [Name] = @docPurpose";
                CommonTools.execSQL(strSQLna, new Dictionary<string, object> 
                                                { 
                                                    { "docPurpose", purposeName }, 
                                                    { "PurposeClass", DOCUMENT_CLASS_CODE }
                                                }, ref drArray);
            }
            else
            {
                // прочитали назначение документа
                // если назначение документа уже существует, то выходим и ничего не предпринимаем
                if (drArray.Count > 0) return;

                // A new purpose gets a fresh GUID. The action rows inserted below are linked to
                // it.
                string strGUID = Guid.NewGuid().ToString();
                // новое назначение, добавляем данные.
                string strSQL = "INSERT INTO dbo.[DOCUMENT_PURPOSE] ([GUID], [Name], [Class], [DOCUMENT_TYPE_GUID]) VALUES (@GUID, @Name, @Class, @DOCUMENT_TYPE_GUID)";
                // Class code 1SINVENT is stored as IN. Every new purpose is stored with
                // DOCUMENT_TYPE_GUID "INVOICE".
                err = CommonTools.execSQL(strSQL, new Dictionary<string, object> 
                                                { 
                                                    { "GUID", strGUID }, 
                                                    { "Name", purposeName }, 
                                                    { "Class", DOCUMENT_CLASS_CODE == "1SINVENT" ? "IN" : DOCUMENT_CLASS_CODE }, 
                                                    { "DOCUMENT_TYPE_GUID", "INVOICE" } 
                                                });


                // Action rows map a document status key (from the same 0, 1, 2, 4, 5 set that
                // GetDocStatusByID(СтатусДокумента) returns) to an action. Every class except
                // STATUS gets SET_LOCATION for 0, 1, 4 and 5. STATUS gets only SET_LOCATION and
                // SET_STATUS_NF at 2.
                if (DOCUMENT_CLASS_CODE != "STATUS")
                {
                    string strSQL0 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 0, 'SET_LOCATION');";
                    err = CommonTools.execSQL(strSQL0, new Dictionary<string, object> { { "GUID", strGUID } });

                    string strSQL1 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 1, 'SET_LOCATION');";
                    err = CommonTools.execSQL(strSQL1, new Dictionary<string, object> { { "GUID", strGUID } });

                    string strSQL4 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 4, 'SET_LOCATION');";
                    err = CommonTools.execSQL(strSQL4, new Dictionary<string, object> { { "GUID", strGUID } });

                    string strSQL5 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 5, 'SET_LOCATION');";
                    err = CommonTools.execSQL(strSQL5, new Dictionary<string, object> { { "GUID", strGUID } });

                }
                else
                {
                    string strSQL0 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 2, 'SET_LOCATION');";
                    err = CommonTools.execSQL(strSQL0, new Dictionary<string, object> { { "GUID", strGUID } });

                    string strSQL1 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 2, 'SET_STATUS_NF');";
                    err = CommonTools.execSQL(strSQL1, new Dictionary<string, object> { { "GUID", strGUID } });
                }

                // For code IN: SET_STATUS_REMOVED is added at 0, 1, 4 and 5. The later IN block
                // adds SET_LOCATION and SET_STATUS_NF at 2 and SET_STATUS_REMOVED at 1 and 4.
                if (DOCUMENT_CLASS_CODE == "IN")
                {
                    string strSQL0 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 0, 'SET_STATUS_REMOVED');";
                    err = CommonTools.execSQL(strSQL0, new Dictionary<string, object> { { "GUID", strGUID } });

                    string strSQL1 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 1, 'SET_STATUS_REMOVED');";
                    err = CommonTools.execSQL(strSQL1, new Dictionary<string, object> { { "GUID", strGUID } });

                    string strSQL2 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 4, 'SET_STATUS_REMOVED');";
                    err = CommonTools.execSQL(strSQL2, new Dictionary<string, object> { { "GUID", strGUID } });

                    string strSQL3 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 5, 'SET_STATUS_REMOVED');";
                    err = CommonTools.execSQL(strSQL3, new Dictionary<string, object> { { "GUID", strGUID } });
                }
                // For code OUT, on top of the common rows: SET_LOCATION and SET_STATUS_REMOVED at
                // 2, and SET_STATUS_NF at 1 and 4.
                if (DOCUMENT_CLASS_CODE == "OUT")
                {
                    string strSQL0 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 2, 'SET_LOCATION');";
                    err = CommonTools.execSQL(strSQL0, new Dictionary<string, object> { { "GUID", strGUID } });

                    string strSQL1 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 2, 'SET_STATUS_REMOVED');";
                    err = CommonTools.execSQL(strSQL1, new Dictionary<string, object> { { "GUID", strGUID } });

                    string strSQL2 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 1, 'SET_STATUS_NF');";
                    err = CommonTools.execSQL(strSQL2, new Dictionary<string, object> { { "GUID", strGUID } });

                    string strSQL3 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 4, 'SET_STATUS_NF');";
                    err = CommonTools.execSQL(strSQL3, new Dictionary<string, object> { { "GUID", strGUID } });
                }
                if (DOCUMENT_CLASS_CODE == "IN")
                {
                    string strSQL0 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 2, 'SET_LOCATION');";
                    err = CommonTools.execSQL(strSQL0, new Dictionary<string, object> { { "GUID", strGUID } });

                    string strSQL1 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 2, 'SET_STATUS_NF');";
                    err = CommonTools.execSQL(strSQL1, new Dictionary<string, object> { { "GUID", strGUID } });

                    string strSQL2 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 1, 'SET_STATUS_REMOVED');";
                    err = CommonTools.execSQL(strSQL2, new Dictionary<string, object> { { "GUID", strGUID } });

                    string strSQL3 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 4, 'SET_STATUS_REMOVED');";
                    err = CommonTools.execSQL(strSQL3, new Dictionary<string, object> { { "GUID", strGUID } });
                }

                // For code MOVE, on top of the common rows: CHANGE_LOCATION and SET_STATUS_NF at
                // 2, and SET_LOCATION at 1 and 4.
                if (DOCUMENT_CLASS_CODE == "MOVE")
                {
                    string strSQL0 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 2, 'CHANGE_LOCATION');";
                    err = CommonTools.execSQL(strSQL0, new Dictionary<string, object> { { "GUID", strGUID } });

                    string strSQL1 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 2, 'SET_STATUS_NF');";
                    err = CommonTools.execSQL(strSQL1, new Dictionary<string, object> { { "GUID", strGUID } });

                    string strSQL2 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 1, 'SET_LOCATION');";
                    err = CommonTools.execSQL(strSQL2, new Dictionary<string, object> { { "GUID", strGUID } });

                    string strSQL3 = "insert into dbo.DOCUMENT_PURPOSE_ACTION (DOCUMENT_PURPOSE_GUID, DOCUMENT_STATUS, DOCUMENT_ACTION_GUID) VALUES (@GUID, 4, 'SET_LOCATION');";
                    err = CommonTools.execSQL(strSQL3, new Dictionary<string, object> { { "GUID", strGUID } });
                }
            }
        }


        /// <summary>
        ///  Generates a new report id
        /// </summary>
        /// <returns></returns>
        public static int GetNewReportID()
        {
            // Produces the numbers that the Check helpers put on their queued *REQUEST commands.
            // It reads the last value of the RFIDDOCLINE counter, adds one, writes it back and
            // returns it.
            string strReply = "";

            List<Dictionary<string, object>> dataRecords = new List<Dictionary<string, object>>();
            string sql = "select [ID] from [dbo].[GET_OBJECTID](@OBJTYPE)";
            // Failures are written to the Windows event log under the MELMEROTools source. An
            // exception from the logging call itself is swallowed.
            strReply = CommonTools.execSQL(sql, new Dictionary<string, object> { { "OBJTYPE", "RFIDDOCLINE" } }, ref dataRecords);
            if (strReply != RFIDEnvironment.CommonStatusOK)
            {
                try
                {
                    EventLog.WriteEntry("MELMEROTools", "RFIDTools.XMLObjects -> GetNewReportID:\r\n" + strReply, EventLogEntryType.Error);
                }
                catch { }
            }

            // For example, if GET_OBJECTID returns 41, the result is 42, and 42 is both stored
            // through SET_OBJECTID and returned.
            int result = Convert.ToInt32(dataRecords[0]["ID"]) + 1;

            // The new value is written back with SET_OBJECTID. A failed write is only logged, and
            // the incremented number is returned all the same.
            sql = "exec dbo.[SET_OBJECTID] @OBJECT_TYPE = 'RFIDDOCLINE', @VALUE = @VAL";
            strReply = CommonTools.execSQL(sql, new Dictionary<string, object> { { "VAL", result } });
            if (strReply != RFIDEnvironment.CommonStatusOK)
            {
                try
                {
                    EventLog.WriteEntry("MELMEROTools", "RFIDTools.XMLObjects -> GetNewReportID:\r\n" + strReply, EventLogEntryType.Error);
                }
                catch { }
            }

            return result;
        }
    }
}

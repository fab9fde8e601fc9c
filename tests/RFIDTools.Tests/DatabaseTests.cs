/*
 * Exercises the database side of the exchange. XML documents are parsed into an
 * XMLCommandContainer and saved with SaveObjectInfo, then read back through the Info classes and
 * answered with reply messages. The tests also import units from CSV and write them out as CSV and
 * XML files. The constructor points the static RFIDEnvironment.DBConnectionString at a file in a
 * fresh temporary folder, so every test starts on its own database, and Dispose clears the setting
 * again. Because that string is shared static state, the class belongs to the database collection,
 * whose tests xUnit runs one at a time. Message and Line build document XML, Save wraps and stores
 * it, and Config writes the settings that import and export read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RFIDTools.DBObjects;
using RFIDTools.SerializedObjects;
using RFIDTools.XMLConfig;
using Xunit;

namespace RFIDTools.Tests
{
    // Each test works on a new database of the SQL Server stand-in, created from CreateDB.sql.
    [Collection("database")]
    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// A unique folder for each test instance; it holds the database file, the configuration
        /// file and the OUT folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public DatabaseTests()
        {
            // OUT is created up front because OutputWritesCsvAndXml reads the exported CSV and XML
            // files from it.
            Directory.CreateDirectory(Path.Combine(folder, "OUT"));
            // The setting is static, so every class reading RFIDEnvironment sees this string until
            // Dispose resets it.
            RFIDEnvironment.DBConnectionString = "Data Source=" + Path.Combine(folder, "rfid.db");
        }

        public void Dispose()
        {
            // Resetting the string keeps a later test from running against this instance's
            // database file.
            RFIDEnvironment.DBConnectionString = null;
        }

        /// <summary>
        /// Builds one RFIDDOC message of kind Документ with a fixed type (Перемещение ОС) and a
        /// fixed date. The extra text is placed after Статус and before the lines, which is where
        /// the stores Склад1 and Склад2 go.
        /// </summary>
        private static string Message(string number, string docClass, string status, string lines, string extra = "")
        {
            return @"<Сообщение><ВидСообщения>RFIDDOC</ВидСообщения><ВидДокумента>Документ</ВидДокумента>
  <КлассДокумента>" + docClass + "</КлассДокумента><ТипДокумента>Перемещение ОС</ТипДокумента><НомерДокумента>" + number +
  "</НомерДокумента><Дата>2026-12-01T10:00:00</Дата><Статус>" + status + "</Статус>" + extra + lines + "</Сообщение>";
        }

        /// <summary>
        /// Builds one document line whose Количество is the number of tags. Each tag t becomes a
        /// unit with inventory number INV-t and label Hex t, with status INTERNAL when t ends in 9
        /// and FOUND otherwise. For example, Line("P1", null, "A1", "C9") gives Количество 2,
        /// INV-A1 FOUND and INV-C9 INTERNAL. A null description leaves out Характеристика.
        /// </summary>
        private static string Line(string product, string description, params string[] tags)
        {
            return "<СтрокиДокумента><Номенклатура><ID>" + product + "</ID><Товар>Товар " + product + "</Товар>" +
                   (description == null ? "" : "<Характеристика>" + description + "</Характеристика>") + "</Номенклатура><Количество>" + tags.Length + "</Количество>" +
                   string.Concat(tags.Select(t => "<ОбъектУчета><ИнвНомер>INV-" + t + "</ИнвНомер><Статус>" + (t.EndsWith("9") ? "INTERNAL" : "FOUND") + "</Статус><Метка Hex=\"" + t + "\" /></ОбъектУчета>")) +
                   "</СтрокиДокумента>";
        }

        /// <summary>
        /// Wraps the messages in a namespaced Контейнер, parses it without checking the parse
        /// status, and saves it. The bool tells whether saving worked, status carries the text, and
        /// the returned container holds the reply messages.
        /// </summary>
        private static XMLCommandContainer Save(string messages, out bool saved, out string status)
        {
            string parseStatus;
            var container = (XMLCommandContainer)SerializedZensarioObject.GetRootElement(
                "<Контейнер xmlns=\"http://www.melmero.ru/xsd\">" + messages + "</Контейнер>", out parseStatus);
            XMLCommandContainer reply;
            saved = container.SaveObjectInfo(out reply, out status);
            return reply;
        }

        [Fact]
        public void ExchangeDocumentsAreSavedReadBackAndAnswered()
        {
            var stores = "<Склад1><ID>L1</ID><Название>Store 1</Название></Склад1><Склад2><ID>L2</ID><Название>Store 2</Название></Склад2>";
            bool saved;
            string status;
            // D-1 is FILLED, with product P1 (units A1 and A2) and product P2 with characteristic
            // red (unit B1). D-2 is CLOSED, with P1 units C1 and C9, and C9 is INTERNAL by the
            // Line rule.
            var reply = Save(Message("D-1", "Перемещение", "FILLED", Line("P1", null, "A1", "A2") + Line("P2", "red", "B1"), stores) +
                             Message("D-2", "Перемещение", "CLOSED", Line("P1", null, "C1", "C9"), stores), out saved, out status);
            Assert.True(saved, status);
            var replies = reply.CommandContainer.Сообщение;
            // Each of the two documents gets its own OperationStatus with comment OK, and the same
            // reply also carries a CATALOGREQUEST naming product P1.
            Assert.Equal(2, replies.Count(m => m.ВидСообщения == "OperationStatus" && m.Комментарий == "OK"));
            Assert.Contains(replies, m => m.ВидСообщения == "CATALOGREQUEST" && m.СтрокиДокумента[0].Номенклатура.ID == "P1");

            // Saved documents are found under INVOICE plus their type and number. The class
            // Перемещение is stored as MOVE, and Склад2 becomes the destination L2.
            var doc = InfoDocument.GetExisted("INVOICE", "Перемещение ОС", "D-1");
            Assert.True(doc.isExistedValue);
            Assert.Equal(DocumentStatus.Filled, doc.STATUS);
            Assert.Equal("MOVE", doc.DOCUMENT_CLASS);
            Assert.Equal("L2", doc.LOCATION_TO_GUID);
            // Three units in all: A1 and A2 under P1, and B1 under P2.
            Assert.Equal(3, InfoDocumentDetail.GetDocUnitList(doc.GUID).Count);
            var products = InfoDocumentProduct.GetDocProductList(doc.GUID);
            Assert.Equal(2, products.Count);
            // the line with a characteristic keeps its product row; facts count the found units
            var red = products.Single(p => p.PRODUCTGUID == "P2");
            Assert.Equal("red", new InfoProductDesc(red.PRODUCTDESCGUID).DESCRIPTION);
            // FACT is 2 for P1 because both of its units carry status FOUND.
            Assert.Equal(2, products.Single(p => p.PRODUCTGUID == "P1").FACT);

            // FILLED runs the purpose's SET_LOCATION: the units moved to the destination
            var unit = new InfoUnit { RFID = "A1" };
            Assert.True(unit.isExistedValue);
            Assert.Equal("L2", unit.LOCATION_GUID);
            Assert.Equal("P1", unit.PRODUCT_GUID);
            Assert.Equal("INV-A1", unit.INVNUM);
            // CLOSED has no action for this purpose: those units stay where they were
            Assert.Null(new InfoUnit { RFID = "C1" }.LOCATION_GUID);

            // a document request answers with the saved document, its lines and units
            reply = Save("<Сообщение><ВидСообщения>DOCUMENTREQUEST</ВидСообщения><ВидДокумента>Команда</ВидДокумента><ТипДокумента>Перемещение ОС</ТипДокумента><НомерДокумента>D-1</НомерДокумента></Сообщение>", out saved, out status);
            // ВидДокументаSpecified is checked together with the kind because, in the
            // XmlSerializer pattern, an absent enum still holds its default value.
            var info = reply.CommandContainer.Сообщение.Single(m => m.ВидДокументаSpecified && m.ВидДокумента == ВидыДокументов.Документ);
            Assert.Equal(СтатусДокумента.FILLED, info.Статус);
            // Units come back in no set order, so the actual list is sorted to match the sorted
            // expectation.
            Assert.Equal(new[] { "A1", "A2", "B1" }, info.СтрокиДокумента.SelectMany(l => l.ОбъектУчета).Select(u => u.Метка.Hex).OrderBy(h => h));
        }

        [Fact]
        public void RepeatedDocumentsUpdateAndInconsistentOnesAreRefused()
        {
            bool saved;
            string status;
            // D-7 is first saved as DRAFT with two units.
            Save(Message("D-7", "Перемещение", "DRAFT", Line("P1", null, "A1", "A2")), out saved, out status);
            Assert.True(saved, status);
            // the same document again with one unit: one document, one line left
            Save(Message("D-7", "Перемещение", "FILLED", Line("P1", null, "A1")), out saved, out status);
            Assert.True(saved, status);
            List<InfoRFID> docs;
            // GetObjectList takes a type and an SQL filter and returns OK on success; after the
            // second save exactly one document with this number must exist.
            Assert.Equal("OK", InfoRFID.GetObjectList(typeof(InfoDocument), "[NUMBER] = 'D-7'", out docs));
            var doc = (InfoDocument)docs.Single();
            Assert.Equal(DocumentStatus.Filled, doc.STATUS);
            Assert.Single(InfoDocumentDetail.GetDocUnitList(doc.GUID));

            // a product of the document that a line names again under a parent stays on the document, the parent does not join it
            Save(Message("D-7", "Перемещение", "VERIFIED", Line("P1", null, "A1").Replace("</ID>", "</ID><ParentID>P0</ParentID>")), out saved, out status);
            Assert.True(saved, status);
            Assert.Equal(new[] { "P1" }, InfoDocumentProduct.GetDocProductList(doc.GUID).Select(p => p.PRODUCTGUID));

            // sent again with its header unchanged, the document keeps only the units its lines name
            Save(Message("D-7", "Перемещение", "VERIFIED", Line("P1", null, "A1", "A2")), out saved, out status);
            Save(Message("D-7", "Перемещение", "VERIFIED", Line("P1", null, "A1")), out saved, out status);
            Assert.True(saved, status);
            Assert.Single(InfoDocumentDetail.GetDocUnitList(doc.GUID));

            // a document without class is refused with the code's own text
            Save(@"<Сообщение><ВидСообщения>RFIDDOC</ВидСообщения><ВидДокумента>Документ</ВидДокумента><ТипДокумента>T</ТипДокумента><НомерДокумента>D-8</НомерДокумента></Сообщение>", out saved, out status);
            Assert.False(saved);
            Assert.Equal("Обработка сообщения прервана:" + Environment.NewLine + "Для сообщения вида \"Документ\" должен быть определен его Класс, Тип и Номер", status);
            Assert.False(InfoDocument.GetExisted("INVOICE", "T", "D-8").isExistedValue);

            // a line that can't be saved gives its reason in the status and in the reply
            var reply = Save(Message("D-9", "Перемещение", "DRAFT", Line("P1", null, "A1").Replace("<Количество>1<", "<Количество>много<")), out saved, out status);
            Assert.False(saved);
            string reason = reply.CommandContainer.Сообщение.Single(m => m.ВидСообщения == "OperationStatus").Комментарий;
            Assert.False(string.IsNullOrWhiteSpace(reason));
            // The same reason text appears in the reply's OperationStatus and, after the fixed
            // prefix line, in status.
            Assert.Equal("Обработка сообщения прервана:" + Environment.NewLine + reason, status);
        }

        /// <summary>
        /// Writes a configuration whose ImportCSV profile maps the CSV headers Tag, Inventory, Name
        /// and Bought to the InfoUnit fields RFID, INVNUM, NAME and PURCHASEDATE. It also sets the
        /// date format and uses the test folder as FileSynchDirectory.
        /// </summary>
        private XMLConfigParameters Config()
        {
            string file = Path.Combine(folder, "MELMEROConfig.xml");
            File.WriteAllText(file, @"<MELMEROConfig>
  <Parameter Name=""General""><Value Name=""DateFormat"" Value=""yyyy-MM-ddTHH:mm:ss"" /><Value Name=""FileSynchDirectory"" Value=""" + folder + @""" /></Parameter>
  <Parameter Name=""ImportCSV"">
    <Value Name=""CSVHeadersInFirstLine"" Value=""true"" /><Value Name=""CSVDelimiter"" Value="";"" />
    <Parameter Name=""CSVProfiles""><Parameter Name=""Profile"">
      <Parameter Name=""InfoUnit"">
        <Value Name=""Tag"" Value=""RFID"" /><Value Name=""Inventory"" Value=""INVNUM"" /><Value Name=""Name"" Value=""NAME"" /><Value Name=""Bought"" Value=""PURCHASEDATE"" />
      </Parameter>
    </Parameter></Parameter>
  </Parameter>
</MELMEROConfig>");
            return new XMLConfigParameters(new FileInfo(file));
        }

        [Fact]
        public void CsvRowsAreImported()
        {
            var config = Config();
            // Three rows match the profile headers; A3 has an empty purchase date and is still
            // imported.
            string result = ExternalInfo.GetInfoFromCSV(config, "Tag;Inventory;Name;Bought\r\nA1;INV-1;Laptop;2026-12-18T15:30:00\r\nA2;INV-2;Printer;2026-12-18T09:05:00\r\nA3;INV-3;Phone;\r\n");
            Assert.Equal("OK", result);
            var laptop = new InfoUnit { RFID = "A1" };
            Assert.Equal("Laptop", laptop.NAME);
            Assert.Equal(new DateTime(2026, 12, 18, 15, 30, 0), laptop.PURCHASEDATE);
            Assert.Equal("INV-3", new InfoUnit { RFID = "A3" }.INVNUM);
            // a row that does not parse stops the import with the code's message
            Assert.StartsWith("Ошибка при сохранении данных в БД:", ExternalInfo.GetInfoFromCSV(config, "Tag;Inventory;Name;Bought\r\nA4;INV-4;Desk;yesterday\r\n"));
            // Headers A and B match no profile, so no import template is found.
            Assert.Equal("Не удается определить шаблон для импорта данных CSV", ExternalInfo.GetInfoFromCSV(config, "A;B\r\n1;2\r\n"));
        }

        [Fact]
        public void OutputWritesCsvAndXml()
        {
            var config = Config();
            bool saved;
            string status;
            // A9 ends in 9, so Line gives it status INTERNAL, which the XML export keeps.
            Save(Message("D-3", "Перемещение", "FILLED", Line("P1", null, "A1", "A9")), out saved, out status);
            Assert.True(saved, status);
            // Registers a CSV export of the VO_UNIT object into units.csv.
            new InfoSetupDataExchange { INTERFACEOBJECT = "VO_UNIT", MESSAGEFORMAT = "CSV", FILENAMETEMPLATE = "units.csv", PERIOD = 0 }.SaveDBInfo();

            ExternalInfo.ProcessOutput(config, true, true, true, true);
            string csv = File.ReadAllText(Path.Combine(folder, "OUT", "units.csv"));
            // CSV fields are written in double quotes.
            Assert.Contains("\"INV-A1\"", csv);
            Assert.Contains("\"A9\"", csv);
            // Exactly one XML file is written, and it holds the exported document.
            var xml = new DirectoryInfo(Path.Combine(folder, "OUT")).GetFiles("*.xml").Single();
            string reason;
            var output = (XMLCommandContainer)SerializedZensarioObject.GetRootElement(xml, out reason);
            var docMessage = output.CommandContainer.Сообщение.Single(m => m.ВидСообщения == "RFIDDOC");
            Assert.Equal("D-3", docMessage.НомерДокумента);
            Assert.Equal(КлассДокумента.Перемещение, docMessage.КлассДокумента);
            var units = docMessage.СтрокиДокумента.SelectMany(l => l.ОбъектУчета).ToList();
            Assert.Equal(СтатусОУ.FOUND, units.Single(u => u.Метка.Hex == "A1").Статус);
            Assert.Equal(СтатусОУ.INTERNAL, units.Single(u => u.Метка.Hex == "A9").Статус);
            // the last run is remembered: nothing new is exported the next time
            var next = SerializedZensarioObject.GenOutputInfo(true, true);
            Assert.Empty(next.CommandContainer.Сообщение);
        }

        [Fact]
        public void UnitsAndLinksSaveLoadAndMove()
        {
            // SaveDBInfo returns OK and fills GUID, which the unit then uses as its location.
            var store = new InfoLocation { NAME = "Store" };
            Assert.Equal("OK", store.SaveDBInfo());
            var unit = new InfoUnit { RFID = "E200001", INVNUM = "INV-9", NAME = "Scanner", LOCATION_GUID = store.GUID };
            Assert.Equal("OK", unit.SaveDBInfo());
            var loaded = new InfoUnit(unit.GUID);
            Assert.True(loaded.isExistedValue);
            Assert.Equal("Scanner", loaded.NAME);
            // STATUS is not set before saving, yet the loaded unit reads 2.
            Assert.Equal(2, loaded.STATUS);
            Assert.Equal(store.GUID, loaded.LOCATION_GUID);
            // Setting INVNUM alone finds the same unit, so inventory numbers also work as a lookup
            // key.
            Assert.Equal(unit.GUID, new InfoUnit { INVNUM = "INV-9" }.GUID);

            var shelf = new InfoLocation { NAME = "Shelf", PARENT_GUID = store.GUID };
            Assert.Equal("OK", shelf.SaveDBInfo());
            // Saving a child location marks its parent with HAS_CHILDREN 1.
            Assert.Equal(1, new InfoLocation(store.GUID).HAS_CHILDREN);
            loaded.LOCATION_GUID = shelf.GUID;
            Assert.Equal("OK", loaded.SaveDBInfo());
            Assert.Equal(shelf.GUID, new InfoUnit(unit.GUID).LOCATION_GUID);
            // ClearLocation writes the empty location to the database, as the fresh load shows.
            loaded.ClearLocation();
            Assert.Null(new InfoUnit(unit.GUID).LOCATION_GUID);

            var permission = new InfoPermission { NAME = "Gate" };
            Assert.Equal("OK", permission.SaveDBInfo());
            // A permission link ties a permission GUID to an object through a type name and the
            // object's GUID.
            var link = new InfoPermissionLink { PERMISSION = permission.GUID, OBJECT_TYPE = "Unit", OBJECT_GUID = unit.GUID };
            Assert.Equal("OK", link.SaveDBInfo());
            Assert.Equal(permission.GUID, new InfoPermissionLink(link.GUID).PERMISSION);
            // After deletion, loading by the unit's GUID finds no row.
            Assert.Equal("OK", loaded.DeleteFromDB());
            Assert.False(new InfoUnit(unit.GUID).isExistedValue);
        }
    }
}

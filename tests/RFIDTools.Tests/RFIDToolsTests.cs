/*
 * Covers the parts of RFIDTools that need no database: parsing and serializing the exchange XML
 * with SerializedZensarioObject, reading typed configuration values with XMLConfigParameters, the
 * TagSign signature on tag data, and IniParser for INI files. Each test works on its own string or
 * temporary file. Each one checks both the values read and the texts the code returns on bad
 * input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RFIDTools;
using RFIDTools.CSVOperations;
using RFIDTools.SerializedObjects;
using RFIDTools.XMLConfig;
using Xunit;

namespace RFIDTools.Tests
{
    public class RFIDToolsTests
    {
        /// <summary>
        /// A container with two messages. The first is a moving document with one line, whose
        /// Операция -1 and unit status FOUND exercise the enum mapping; the second is a bare
        /// command.
        /// </summary>
        public const string Exchange = @"<?xml version=""1.0"" encoding=""utf-8""?>
<Контейнер xmlns=""http://www.melmero.ru/xsd"">
  <Сообщение>
    <ВидСообщения>Документ</ВидСообщения>
    <НомерСообщения>1</НомерСообщения>
    <КлассДокумента>Перемещение</КлассДокумента>
    <НомерДокумента>D-1</НомерДокумента>
    <Дата>2026-12-01T10:00:00</Дата>
    <Статус>FILLED</Статус>
    <СтрокиДокумента>
      <Операция>-1</Операция>
      <ОбъектУчета><ID>U1</ID><ИнвНомер>INV1</ИнвНомер><Статус>FOUND</Статус></ОбъектУчета>
    </СтрокиДокумента>
  </Сообщение>
  <Сообщение>
    <ВидСообщения>Команда</ВидСообщения>
    <НомерСообщения>2</НомерСообщения>
  </Сообщение>
</Контейнер>";

        [Fact]
        public void ExchangeMessagesParseAndSerialize()
        {
            string status;
            // GetRootElement works out from the root element which class to build; here it must
            // recognise a container.
            var container = Assert.IsType<XMLCommandContainer>(SerializedZensarioObject.GetRootElement(Exchange, out status));
            var messages = container.CommandContainer.Сообщение;
            Assert.Equal(2, messages.Length);
            Assert.Equal(КлассДокумента.Перемещение, messages[0].КлассДокумента);
            Assert.Equal(СтатусДокумента.FILLED, messages[0].Статус);
            Assert.Equal(new DateTime(2026, 12, 1, 10, 0, 0), messages[0].Дата);
            var line = messages[0].СтрокиДокумента.Single();
            // The Операция text -1 maps to the enum member Item11, and serializing writes -1 back.
            Assert.Equal(ТипОперации.Item11, line.Операция);
            Assert.Equal(СтатусОУ.FOUND, line.ОбъектУчета.Single().Статус);
            Assert.Equal("Команда", messages[1].ВидСообщения);

            // the serialized form reads back to the same messages, with the schema's texts
            string xml = container.Serialize();
            Assert.Contains("<Операция>-1</Операция>", xml);
            var again = (XMLCommandContainer)SerializedZensarioObject.GetRootElement(xml, out status);
            Assert.Equal("D-1", again.CommandContainer.Сообщение[0].НомерДокумента);

            // a single message is its own root element
            var single = SerializedZensarioObject.GetRootElement(
                @"<Сообщение xmlns=""http://www.melmero.ru/xsd""><ВидСообщения>Команда</ВидСообщения></Сообщение>", out status);
            Assert.IsType<XMLCommandInfo>(single);

            // a reply container holds the messages added to it
            var reply = new XMLCommandContainer();
            // AddObject with a message appends that message. Without arguments it appends a new
            // empty message and returns it, so the number can be set on the result.
            reply.AddObject(messages[1]);
            reply.AddObject().НомерСообщения = "3";
            Assert.Equal(new[] { "2", "3" }, reply.CommandContainer.Сообщение.Select(m => m.НомерСообщения));
        }

        [Fact]
        public void MalformedExchangeXmlGivesTheCodesStatus()
        {
            string status;
            // When the XML fits neither root type, null comes back and status gathers the
            // exception from each attempt.
            Assert.Null(SerializedZensarioObject.GetRootElement("<Контейнер><Сообщение>", out status));
            Assert.Contains("Deserialize as \"XMLCommandInfo\" Exception:", status);
            Assert.Contains("Deserialize as \"XMLCommandContainer\" Exception:", status);
            // An empty string is refused before any parsing, with this status text.
            Assert.Null(SerializedZensarioObject.Deserialize(typeof(ТипКонтейнер), "", out status));
            Assert.Equal("Данные отсутсвуют", status);
            // Kind names convert both ways, and a name that matches no kind falls back to Команда.
            Assert.Equal("Статус выполнения", EmunSerializer.GetDocumentKindName(EmunSerializer.GetDocumentKindByName("Статус выполнения")));
            Assert.Equal(ВидыДокументов.Команда, EmunSerializer.GetDocumentKindByName("unknown"));
        }

        [Fact]
        public void ConfigurationLoadsSavesAndReadsTypedValues()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, @"<?xml version=""1.0"" encoding=""utf-8""?>
<MELMEROConfig>
  <Parameter Name=""SQL""><Value Name=""RFIDDBConnect"" Value=""Data Source=db"" /></Parameter>
  <Parameter Name=""ImportCSV"">
    <Value Name=""CSVHeadersInFirstLine"" Value=""true"" />
    <Value Name=""CSVDelimiter"" Value="";"" />
    <Parameter Name=""Off"" Active=""false""><Value Name=""X"" Value=""1"" /></Parameter>
  </Parameter>
</MELMEROConfig>");
            var config = new XMLConfigParameters(new FileInfo(file));
            // GetSingleValue follows the path of parameter names down to a value and returns it in
            // the type of the default. So true parses to bool, and a missing value gives back the
            // default 7.
            Assert.Equal("Data Source=db", config.GetSingleValue(null, new List<string> { "SQL", "RFIDDBConnect" }, ""));
            Assert.True(config.GetSingleValue(null, new List<string> { "ImportCSV", "CSVHeadersInFirstLine" }, false));
            Assert.Equal(7, config.GetSingleValue(null, new List<string> { "ImportCSV", "Missing" }, 7));
            // an inactive parameter is skipped
            Assert.Equal("none", config.GetSingleValue(null, new List<string> { "ImportCSV", "Off", "X" }, "none"));

            // With the replace flag true, the second call overwrites the first value instead of
            // adding another, so only /data remains after saving and reloading.
            config.SetValue(new List<string> { "General" }, new ValueParameter { Name = "FileSynchDirectory", Value = "/tmp" }, true);
            config.SetValue(new List<string> { "General" }, new ValueParameter { Name = "FileSynchDirectory", Value = "/data" }, true);
            config.Save();
            var reloaded = new XMLConfigParameters(new FileInfo(file));
            Assert.Equal("/data", reloaded.GetSingleValue(null, new List<string> { "General", "FileSynchDirectory" }, ""));
            Assert.Single(reloaded.GetValues(null, new List<string> { "General", "FileSynchDirectory" }));
            File.WriteAllText(file, "<MELMEROConfig><Parameter>");
            // Broken XML makes the constructor throw a plain Exception, the exact type that
            // Assert.Throws requires.
            Assert.Throws<Exception>(() => new XMLConfigParameters(new FileInfo(file)));
            File.Delete(file);
        }

        [Fact]
        public void TagSignSignsChecksAndClears()
        {
            const string epc = "3074257BF7194E4000001A85";
            var day = new DateTime(2026, 12, 18);
            // The signature for an EPC, a number and a day is four bytes long, and a successful
            // check gives the day back.
            byte[] sign = TagSign.GetSign(day, epc, 2);
            Assert.Equal(4, sign.Length);
            DateTime signed;
            Assert.True(TagSign.CheckSign(sign, epc, 2, out signed));
            Assert.Equal(day, signed);
            // Changing the last EPC digit or the number makes the check fail, and so does a
            // three-byte signature.
            Assert.False(TagSign.CheckSign(sign, "3074257BF7194E4000001A86", 2));
            Assert.False(TagSign.CheckSign(sign, epc, 3));
            Assert.False(TagSign.CheckSign(new byte[3], epc, 2));
            // ClearSign zeroes the first two bytes in place through ref and reports success; the
            // cleared signature no longer checks.
            Assert.True(TagSign.ClearSign(ref sign));
            Assert.Equal(new byte[] { 0, 0 }, sign.Take(2));
            Assert.False(TagSign.CheckSign(sign, epc, 2));
        }

        [Fact]
        public void IniParserReadsWritesAndDeletes()
        {
            string file = Path.GetTempFileName();
            // The text has a key before any section, a comment line, and a value that itself
            // contains an equals sign.
            File.WriteAllText(file, "top=1\r\n; comment\r\n[Reader]\r\nIP=127.0.0.1\r\nPort=5084\r\nEnabled=true\r\nURL=a=b\r\n");
            var ini = new IniParser(file);
            // Keys before the first section live in the section named ROOT.
            Assert.Equal("1", ini.GetSetting("ROOT", "top"));
            Assert.Equal(5084, ini.GetSetting("Reader", "Port", 0));
            Assert.True(ini.GetSetting("Reader", "Enabled", false));
            // Only the first equals sign splits key from value, so URL keeps a=b.
            Assert.Equal("a=b", ini.GetSetting("Reader", "URL"));
            Assert.Equal("x", ini.GetSetting("Reader", "Missing", "x"));
            // AddSetting overwrites an existing key, and DeleteSetting removes one key or, given
            // no key, a whole section. None of this reaches the file until SaveSettings.
            ini.AddSetting("Reader", "Port", "6000");
            ini.DeleteSetting("Reader", "URL");
            ini.DeleteSetting("ROOT");
            ini.SaveSettings();
            var again = new IniParser(file);
            Assert.Equal(6000, again.GetSetting("Reader", "Port", 0));
            // A missing key gives an empty string when no default is passed.
            Assert.Equal("", again.GetSetting("Reader", "URL"));
            Assert.False(again.fileInfo.ContainsKey("ROOT"));
            // A missing file is reported with FileNotFoundException at construction.
            Assert.Throws<FileNotFoundException>(() => new IniParser(file + ".missing"));
            File.Delete(file);
        }
    }
}

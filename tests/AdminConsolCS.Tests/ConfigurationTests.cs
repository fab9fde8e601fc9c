/*
 * Checks AppFileConfiguration, XMLDealer and DBOptions against a server settings file written to a
 * temp file. xUnit builds a new ConfigurationTests for every test, so each starts from the same
 * XML and Dispose deletes it. Config opens a fresh AppFileConfiguration from disk on every call,
 * so assertions after a change read what was saved, not what an object holds in memory.
 * CommServiceHelper.ServiceSection is static and is set before each test to the section name this
 * XML uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AdminConsolCS.Common;
using Xunit;

namespace AdminConsolCS.Tests
{
    // The server configuration file as the console edits it: readers, logical readers and filters.
    public class ConfigurationTests : IDisposable
    {
        readonly string file = Path.GetTempFileName();

        public ConfigurationTests()
        {
            // what CommServiceHelper reads from the console's settings at its start
            CommServiceHelper.ServiceSection = "MELMERO.CommunicationServer.Properties.Settings";
            // Entries are strings in ArrayOfString lists: physical readers as address:port;type,
            // logical readers as address;antenna=name, filters and DB flags as name=value, filter
            // parameters as name=value;flag with an optional description.
            File.WriteAllText(file, @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <applicationSettings>
    <MELMERO.CommunicationServer.Properties.Settings>
      <setting name=""PhisicalReaders"" serializeAs=""Xml""><value><ArrayOfString>
        <string>127.0.0.1:4333;NordicReader</string>
        <string>127.0.0.2:5084;LLRPReader</string>
      </ArrayOfString></value></setting>
      <setting name=""LogicalReaders"" serializeAs=""Xml""><value><ArrayOfString>
        <string>127.0.0.1;1=Gate1</string>
        <string>127.0.0.2;1=Dock1</string>
      </ArrayOfString></value></setting>
      <setting name=""EventsFilters"" serializeAs=""Xml""><value><ArrayOfString>
        <string>Gate1=AccumulateFilter</string>
        <string>Dock1=SimpleFilter</string>
      </ArrayOfString></value></setting>
      <setting name=""WriteToDBReaders"" serializeAs=""Xml""><value><ArrayOfString>
        <string>Gate1=True</string>
      </ArrayOfString></value></setting>
      <setting name=""LogicalReadersDescriptions"" serializeAs=""Xml""><value><ArrayOfString /></value></setting>
      <setting name=""AccumulateFilter"" serializeAs=""Xml""><value><ArrayOfString>
        <string>Timeout=1500;True;Время ожидания</string>
        <string>MinRSSI=-70;True</string>
      </ArrayOfString></value></setting>
    </MELMERO.CommunicationServer.Properties.Settings>
  </applicationSettings>
</configuration>");
        }

        public void Dispose()
        {
            File.Delete(file);
        }

        AppFileConfiguration Config()
        {
            return new AppFileConfiguration(file, true);
        }

        [Fact]
        public void ReadersAndTheirFiltersAreReadAddedReplacedAndRemoved()
        {
            var config = Config();
            Assert.Equal(new[] { "127.0.0.1:4333", "127.0.0.2:5084" }, config.GetPhysicalReadersIPs());
            Assert.Equal(5084, config.GetPort("127.0.0.2"));
            Assert.Equal("NordicReader", config.GetType("127.0.0.1"));
            Assert.Equal(new[] { "Gate1", "Dock1" }, config.GetLogicalReadersNames());
            Assert.Equal("SimpleFilter", config.GetFilter("Dock1"));
            // A name without a filter gives an empty string.
            Assert.Equal("", config.GetFilter("Missing"));

            Assert.True(config.AddPhReader("127.0.0.30", 5084, "LLRPReader"));
            Assert.True(config.AddPhReader("127.0.0.3", 4333, "NordicReader"));
            config.AddLReader("127.0.0.3", 2, "Gate3", "NullFilter", "третий", false);
            config.UpdateFilter("Gate1", "DirectionFilter");
            config.RemoveLReader("Dock1");

            config = Config();
            Assert.Equal(4333, config.GetPort("127.0.0.3"));
            Assert.Equal("NordicReader", config.GetType("127.0.0.3"));
            Assert.Equal(new[] { "Gate1", "Gate3" }, config.GetLogicalReadersNames());
            Assert.Equal("DirectionFilter", config.GetFilter("Gate1"));
            Assert.Equal("NullFilter", config.GetFilter("Gate3"));
            // RemoveLReader took Dock1's filter entry too, so the lookup falls back to the empty
            // string.
            Assert.Equal("", config.GetFilter("Dock1"));
            Assert.Equal("третий", config.GetLReaderDescription("Gate3"));

            // Gate1 moves from antenna 1 to antenna 2: only the new link is left
            config.UpdateAntennas("Gate1", new List<KeyValuePair<int, string>> { new KeyValuePair<int, string>(2, "127.0.0.1") });
            var antennas = Config().GetAntennas();
            // Each row of GetAntennas holds the antenna in column 0, the address in column 1 and
            // the name in column 2, rebuilt here into the file's address;antenna=name form.
            var links = Enumerable.Range(0, antennas.GetLength(0)).Select(i => antennas[i, 1] + ";" + antennas[i, 0] + "=" + antennas[i, 2]);
            // Dock1's link went with RemoveLReader and Gate1's antenna 1 link was replaced,
            // leaving two.
            Assert.Equal(new[] { "127.0.0.1;2=Gate1", "127.0.0.3;2=Gate3" }, links.OrderBy(l => l));
        }

        [Fact]
        public void AReaderAddedToAFileWithoutReadersCreatesTheSettingOnce()
        {
            // The section exists but holds no PhisicalReaders setting, so adding a reader has to
            // create it.
            File.WriteAllText(file, "<configuration><applicationSettings><MELMERO.CommunicationServer.Properties.Settings /></applicationSettings></configuration>");
            // adminConsoleFilePath is static, so it is saved here and restored in finally for the
            // other tests.
            string consoleFile = XMLDealer.adminConsoleFilePath;
            // the console's own file, which a created setting section leaves as it is
            XMLDealer.adminConsoleFilePath = Path.GetTempFileName();
            try
            {
                Assert.True(Config().AddPhReader("127.0.0.5", 4333, "NordicReader"));
                Assert.Equal(new[] { "127.0.0.5:4333" }, Config().GetPhysicalReadersIPs());
                // GetTempFileName made the console file empty, and creating the setting must leave
                // it so.
                Assert.Equal("", File.ReadAllText(XMLDealer.adminConsoleFilePath));

                // a value that the filter finds already is not added a second time
                XMLDealer.AddValue(file, "configuration/applicationSettings/MELMERO.CommunicationServer.Properties.Settings/setting[@name = 'PhisicalReaders']/value/ArrayOfString/string", null, "127.0.0.5:", "127.0.0.5:4333;NordicReader");
                Assert.Single(Config().GetPhysicalReadersIPs());
            }
            finally
            {
                File.Delete(XMLDealer.adminConsoleFilePath);
                XMLDealer.adminConsoleFilePath = consoleFile;
            }
        }

        [Fact]
        public void AFilterDefaultKeepsItsDescriptionBesideEntriesWithout()
        {
            // Timeout=1500;True;Время ожидания takes the value 3000 while its description stays,
            // though MinRSSI in the same list has none.
            Config().ChangeDefaultParam("Timeout", "3000", "AccumulateFilter", "True");

            Assert.Equal("3000;True;Время ожидания", Config().GetFilterExtDicData("AccumulateFilter")["Timeout"]);
        }

        [Fact]
        public void DatabaseSettingsSurviveTheirConnectionString()
        {
            // DBSettings builds the string from the fields and reads the fields back from it
            var options = new DBOptions { DBServer = "srv", DBName = "rfid", DBUser = "sa", DBPassword = "p=1;x" };
            // The password holds ; and =, a connection string's separators, and must come back
            // unchanged once the string is built.
            options.BuildConnString();
            Assert.Equal("p=1;x", options.DBPassword);
            // A string with Integrated Security switches to Windows authentication, and the user,
            // absent from it, reads back as null.
            options.DBConnectionString = "Data Source=srv;Initial Catalog=rfid;Integrated Security=True;";
            Assert.True(options.IsWinAuth);
            Assert.Null(options.DBUser);
        }

        [Fact]
        public void XArrayPowerIsReadForTheAntennaAsked()
        {
            File.WriteAllText(file, "<Config><Antennas>" +
                "<Antenna><PortNumber>1</PortNumber><TransmitPower>2000</TransmitPower></Antenna>" +
                "<Antenna><PortNumber>2</PortNumber><TransmitPower>3000</TransmitPower></Antenna>" +
                "</Antennas></Config>");

            // Port 2's TransmitPower is read rather than the first antenna's; a port no antenna
            // has gives 0.
            Assert.Equal(3000, XMLDealer.GetXMLPowerXArray(file, 2, "TransmitPower"));
            Assert.Equal(0, XMLDealer.GetXMLPowerXArray(file, 5, "TransmitPower"));

            // an antenna configuration without the inventory command has no session
            var unit = XMLDealer.GetPowerUnits("<Config><AntennaConfiguration><AntennaID>1</AntennaID><RFTransmitter><TransmitPower>10</TransmitPower></RFTransmitter></AntennaConfiguration></Config>").Single();
            Assert.Equal(10, unit.Power);
            Assert.Equal(-1, unit.Session);
        }
    }
}

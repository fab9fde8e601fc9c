/*
 * Exercises the shared helpers: FilterXML and FilterParameter on a temp copy of a server settings
 * file, Log and FileLog, and ProgramConfiguration, which reads the test process's application
 * settings. Every FilterXML call opens the file by its path, so one call's changes are seen by the
 * next with no object between them. Log and FileLog are set up through static properties, which
 * stay set for the rest of the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using CommonClasses;
using Xunit;

namespace CommonClasses.Tests
{
    public class CommonClassesTests
    {
        private const string Config = @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <applicationSettings>
    <MELMERO.CommunicationServer.Properties.Settings>
      <setting name=""PhisicalReaders"" serializeAs=""Xml""><value><ArrayOfString>
        <string>10.0.0.5:5084;SolnoNorReader</string>
      </ArrayOfString></value></setting>
      <setting name=""EventsFilters"" serializeAs=""Xml""><value><ArrayOfString>
        <string>Gate1=SimpleFilter</string>
      </ArrayOfString></value></setting>
      <setting name=""WriteToDBReaders"" serializeAs=""Xml""><value><ArrayOfString /></value></setting>
      <setting name=""LogicalReadersDescriptions"" serializeAs=""Xml""><value><ArrayOfString /></value></setting>
      <setting name=""LogicalReaders"" serializeAs=""Xml""><value><ArrayOfString /></value></setting>
      <setting name=""AccumulateFilter"" serializeAs=""Xml""><value><ArrayOfString>
        <string>Timeout=500;True;Wait time</string>
        <string>Count=3;False;Tags to keep</string>
      </ArrayOfString></value></setting>
    </MELMERO.CommunicationServer.Properties.Settings>
  </applicationSettings>
</configuration>";

        /// <summary>
        /// Each test edits its own copy of Config, so their changes cannot meet.
        /// </summary>
        private static string NewConfig()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, Config);
            return file;
        }

        [Fact]
        public void FilterXmlReadsAndWritesReadersAndFilters()
        {
            string file = NewConfig();

            // Results are keyed by setting name, then by the text before =; a filter parameter
            // keeps value, flag and description together.
            var data = FilterXML.GetFiltersData(file);
            Assert.Equal("SimpleFilter", data["EventsFilters"]["Gate1"]);
            Assert.Equal("500;True;Wait time", data["AccumulateFilter"]["Timeout"]);

            // a logical reader writes its filter, DB flag, description and antenna mapping
            FilterXML.AddLReader(file, "10.0.0.5", 1, "Gate2", "AccumulateFilter", "Back door", true);
            FilterXML.AddLReader(file, "10.0.0.5", 3, "BackGate1", "SimpleFilter", "Rear", true);
            // Adding Gate1 again replaces its entries: the filter becomes NullFilter, and the
            // empty description leaves no description entry.
            FilterXML.AddLReader(file, "10.0.0.5", 2, "Gate1", "NullFilter", "", false);
            data = FilterXML.GetFiltersData(file);
            // a name that ends another reader's name leaves that reader's entries alone
            Assert.Equal("SimpleFilter", data["EventsFilters"]["BackGate1"]);
            Assert.Equal("True", data["WriteToDBReaders"]["BackGate1"]);
            Assert.Equal("AccumulateFilter", data["EventsFilters"]["Gate2"]);
            Assert.Equal("NullFilter", data["EventsFilters"]["Gate1"]);
            Assert.Equal("True", data["WriteToDBReaders"]["Gate2"]);
            Assert.Equal("Back door", data["LogicalReadersDescriptions"]["Gate2"]);
            Assert.False(data["LogicalReadersDescriptions"].ContainsKey("Gate1"));
            Assert.Equal("Gate1", data["LogicalReaders"]["10.0.0.5;2"]);

            // physical readers: a known one is not added twice, a new one asks for a restart
            Assert.False(FilterXML.AddPhReader(file, "10.0.0.5", 5084, "SolnoNorReader"));
            Assert.True(FilterXML.AddPhReader(file, "10.0.0.6", null, "ThingMagicReader"));
            // A null port is written as -1.
            Assert.Contains("10.0.0.6:-1;ThingMagicReader", File.ReadAllText(file));
            Assert.True(FilterXML.RemovePhReader(file, "10.0.0.5", 5084));
            Assert.DoesNotContain("10.0.0.5:5084;", File.ReadAllText(file));

            // per-reader filter parameters, and back to the default
            FilterXML.SetParamFilterExt(file, "Gate2", "Timeout", "AccumulateFilter", "900", false);
            // A per-reader value is stored under reader_parameter, here Gate2_Timeout, beside the
            // filter's defaults; null with true removes it again.
            Assert.Equal("900", FilterXML.GetFilterExtDicData(file, "AccumulateFilter")["Gate2_Timeout"]);
            FilterXML.SetParamFilterExt(file, "Gate2", "Timeout", "AccumulateFilter", null, true);
            Assert.False(FilterXML.GetFilterExtDicData(file, "AccumulateFilter").ContainsKey("Gate2_Timeout"));
            FilterXML.ChangeDefaultParam(file, "Count", "7", "AccumulateFilter", "True");
            // Count=3;False becomes Count=7;True.
            Assert.Contains("Count=7;True;", File.ReadAllText(file));

            // a missing file or setting gives empty results
            Assert.Empty(FilterXML.GetFilterExtDicData(file, "NoSuchFilter"));
            Assert.Empty(FilterXML.GetFiltersData(file + ".missing"));
            File.Delete(file);
        }

        [Fact]
        public void FilterParameterReadsOnlyItsOwnFilter()
        {
            string file = NewConfig();
            // Only the value part comes back: 500;True;Wait time gives 500, and Count gives 3.
            var values = new FilterParameter(FilterParameter.FilterType.Accumulate, file).getFilterParameters();
            Assert.Equal(2, values.Count);
            Assert.Equal("500", values["Timeout"]);
            Assert.Equal("3", values["Count"]);
            // A filter with no setting in the file gives an empty dictionary; the Null type
            // throws, and a missing file throws in the constructor.
            Assert.Empty(new FilterParameter(FilterParameter.FilterType.Direction, file).getFilterParameters());
            Assert.Throws<Exception>(() => new FilterParameter(FilterParameter.FilterType.Null, file).getFilterParameters());
            Assert.Throws<Exception>(() => new FilterParameter(FilterParameter.FilterType.Accumulate, file + ".missing"));
            File.Delete(file);
        }

        [Fact]
        public void LogAndFileLogWrite()
        {
            // SendMail is not configured: writing an error must come back instead of recursing
            Log.EventLogSource = "CommonClasses.Tests";
            Log.Write("error without mail settings", EventLogEntryType.Error);
            Log.Write("info", EventLogEntryType.Information, 1000);

            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            // FilePath is static, so FileLog is pointed at a temp file of this test.
            FileLog.FilePath = file;
            FileLog.Write("first line\r\n");
            FileLog.Write("second line\r\n");
            // the file is read once the writer is done: a reader holding it open makes a write fail
            for (int i = 0; i < 50 && !(File.Exists(file) && new FileInfo(file).Length == 25); i++)
                Thread.Sleep(100);
            string written = File.ReadAllText(file);
            Assert.Contains("first line\r\n", written);
            Assert.Contains("second line\r\n", written);
        }

        [Fact]
        public void ProgramConfigurationReadsTheApplicationSettings()
        {
            // These values come from the test process's configuration file.
            Assert.True(ProgramConfiguration.GetBoolean("EnableInfoMessages", false));
            Assert.Equal(25, ProgramConfiguration.GetNumeric("MailServerPort", 0));
            Assert.Equal(new[] { "a@localhost", "b@localhost" }, ProgramConfiguration.GetList("MailTo"));
            // several values where one is expected, or a missing one, give the default
            Assert.Equal("def", ProgramConfiguration.GetStringOnce("MailTo", "def"));
            Assert.Equal(7, ProgramConfiguration.GetNumeric("NoSuchSetting", 7));
            // so do an empty value and a value that is no boolean
            Assert.Equal("none", ProgramConfiguration.GetString("MailUser", "none"));
            // WriteToDB holds a value that is not a boolean, so the default true comes back.
            Assert.True(ProgramConfiguration.GetBooleanOnce("WriteToDB", true));
            // GetString on a setting that does not exist throws, unlike GetNumeric, which gave its
            // default.
            Assert.Throws<Exception>(() => ProgramConfiguration.GetString("NoSuchSetting", "x"));
        }
    }
}

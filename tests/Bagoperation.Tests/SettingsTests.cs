/*
 * Writes settings with Common.SetAppSetting into the test process's own configuration file and
 * reads them back with GetAppSettings, which gives every setting as a list of values. The file's
 * text is saved first and written back in finally, so the edits do not outlive the test.
 * ReaderPowers is not set here and is read as the two values the file already holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Bagoperation.common;
using Xunit;

namespace Bagoperation.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void OptionsSavedByTheWindowAreReadBackAtTheNextStart()
        {
            string file = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            string original = File.ReadAllText(file);
            try
            {
                Assert.True(Common.SetAppSetting("Timeout", "5000"));
                Assert.True(Common.SetAppSetting("ServerIP", "127.0.0.1"));
                // a setting the file does not hold yet is added
                Assert.True(Common.SetAppSetting("ServerPort", "8080"));

                var options = new Dictionary<string, List<string>>();
                Assert.True(Common.GetAppSettings("Bagoperation.Properties.Settings", ref options));
                Assert.Equal(new[] { "5000" }, options["Timeout"]);
                Assert.Equal(new[] { "127.0.0.1" }, options["ServerIP"]);
                Assert.Equal(new[] { "8080" }, options["ServerPort"]);
                Assert.Equal(new[] { "10", "30" }, options["ReaderPowers"]);
            }
            finally
            {
                File.WriteAllText(file, original);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using RFIDTools;
using RFIDTools.DBObjects;
using RFIDTools.SerializedObjects;
using RFIDTools.XMLConfig;

namespace Examples
{
    // Database examples over the provider that App.config names (the SQL Server stand-in here).
    static class DatabaseExamples
    {
        // dbexchange DBFILE FILE.xml : saves the exchange messages to the database and prints the reply.
        public static int SaveExchange(string[] args)
        {
            RFIDEnvironment.DBConnectionString = "Data Source=" + args[0];
            string status;
            var root = SerializedZensarioObject.GetRootElement(new FileInfo(args[1]), out status);
            if (root == null)
            {
                Console.WriteLine("not an exchange message: " + status);
                return 1;
            }
            XMLCommandContainer reply;
            bool saved = root.SaveObjectInfo(out reply, out status);
            Console.WriteLine(saved ? "saved" : "refused: " + status);
            Console.WriteLine(reply.Serialize());
            return saved ? 0 : 1;
        }

        // csv DBFILE CONFIG.xml FILE.csv : imports the CSV rows by the config's profiles, then writes
        // the CSV export of VO_UNIT and the XML output into the config's FileSynchDirectory/OUT.
        public static int ImportAndOutput(string[] args)
        {
            RFIDEnvironment.DBConnectionString = "Data Source=" + args[0];
            var config = new XMLConfigParameters(new FileInfo(args[1]));
            Console.WriteLine("import: " + ExternalInfo.GetInfoFromCSV(config, File.ReadAllText(args[2])));
            List<InfoRFID> exchange;
            InfoRFID.GetObjectList(typeof(InfoSetupDataExchange), "[MESSAGEFORMAT] = 'CSV'", out exchange);
            if (exchange.Count == 0)
                new InfoSetupDataExchange { INTERFACEOBJECT = "VO_UNIT", MESSAGEFORMAT = "CSV", FILENAMETEMPLATE = "units_{0:yyyyMMddHHmmss}.csv", PERIOD = 0 }.SaveDBInfo();
            string output = Path.Combine(config.GetSingleValue(null, new List<string> { "General", "FileSynchDirectory" }, "."), "OUT");
            Directory.CreateDirectory(output);
            ExternalInfo.ProcessOutput(config, true, true, true, true);
            foreach (var file in new DirectoryInfo(output).GetFiles())
                Console.WriteLine("written: " + file.FullName);
            return 0;
        }
    }
}

using System;
using System.IO;
using System.Text;
using MELMERO.JSON;

namespace Examples
{
    // json FILE.json : reads the JSON of an RfidCommand, prints the command it holds and its JSON again.
    static class JsonExample
    {
        public static int Run(string[] args)
        {
            var wrapped = JsonRfidCommand.DeSerialiseFromJson(File.ReadAllText(args[0]), Encoding.UTF8);
            var command = wrapped.RfidCommand;
            Console.WriteLine(command.GetType().Name + " for " + command.ComandReceiver + " " + command.ReceiverName + ", message " + command.MessageID);
            Console.WriteLine(JsonRfidCommand.SerialiseToJson(wrapped));
            return 0;
        }
    }
}

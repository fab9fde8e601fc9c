using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MELMERO.CommunicationClient;
using MELMERO.CommunicationClient.Interfaces;

namespace Examples
{
    // publish READER1 READER2 TAG... : subscribes to both readers on the communication server (endpoints
    // tcpPub/tcpCom/tcpSub of App.config), sets the accumulate filter to keep tags for a minute,
    // publishes every tag twice for each reader and prints what reaches the subscription after the
    // server's filters, then the tags each reader's filter holds.
    static class PublishExample
    {
        public static int Run(string[] args)
        {
            var client = new Client(ProtocolType.TCP);
            var received = new List<RFIDMessageTagData>();
            client.OnMessageEvent += (sender, e) => { lock (received) if (e is RFIDMessageTagData) received.Add((RFIDMessageTagData)e); };
            string[] readers = args.Take(2).ToArray();
            client.ExecCommand(null, new RFIDCommandSetFiltersData { ComandReceiver = RFIDComandReceiver.RFIDSystem, FilterName = "AccumulateFilter", OptionName = "Timeout", Data = "60000" });
            foreach (string reader in readers)
                client.Subscribe(reader);
            foreach (string reader in readers)
                for (int i = 0; i < 2; i++)
                    client.SendMessage(args.Skip(2).Select(tag => (RFIDMessage)new RFIDMessageTagData { Reader = reader, RfidTag = tag, Antenna = "1", Count = 1 }).ToArray());
            Thread.Sleep(3000);
            lock (received)
                foreach (RFIDMessageTagData tag in received)
                    Console.WriteLine("received " + tag.Reader + " " + tag.RfidTag + " " + tag.Direction + " from " + tag.MessageFrom);
            foreach (string reader in readers)
            {
                var tags = (RFIDCommandGetTagsResult)client.ExecCommand(null, new RFIDCommandGetTags { ComandReceiver = RFIDComandReceiver.RFIDLogicalReader, ReceiverName = reader });
                Console.WriteLine("GetTags " + reader + ": " + string.Join(" ", (tags.TagsList ?? new List<RFIDMessageTagData>()).Select(t => t.RfidTag)));
            }
            client.Close();
            return 0;
        }
    }
}

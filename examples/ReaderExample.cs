/*
 * ListReader plays the driver: connecting only sets Connected, and StartRead reports every given
 * tag synchronously through HandleReaderData before returning. Run installs readerEventHandler
 * first, then connects, reads and disconnects, printing each tag with the tag URI that UniTag
 * derives from it.
 */
using System;
using System.Collections.Generic;
using CommonReader;
using MELMERO.CommunicationClient.Interfaces;

namespace Examples
{
    // reader EPC... : a minimal Reader subclass reports the given tags through the base class's
    // readerEventHandler, as a reader driver does when it reads them.
    static class ReaderExample
    {
        private class ListReader : Reader
        {
            private readonly IList<string> tags;

            public ListReader(IList<string> tags) : base("ListReader", "127.0.0.1", 5084) { this.tags = tags; }

            public override bool ReaderConnect() { Connected = true; return true; }
            public override void ReaderDisconnect() { Connected = false; }
            public override bool CheckState() { return Connected; }
            public override void StopRead() { }
            public override void OnEvent(object sender, RFIDMessage e) { }

            public override bool StartRead()
            {
                // Antennas alternate by position: tags 0, 1, 2 report antennas 1, 2, 1.
                for (int i = 0; i < tags.Count; i++)
                    HandleReaderData(new RFIDMessageTagData { Reader = Name, RfidTag = tags[i], Antenna = (i % 2 + 1).ToString(), Count = 1 });
                // Nothing keeps reading after this returns, which is why StopRead has nothing to
                // do.
                return true;
            }
        }

        public static int Run(string[] args)
        {
            var reader = new ListReader(args);
            // Set before StartRead, because all tags are delivered during that call.
            reader.readerEventHandler = e =>
            {
                var tag = (RFIDMessageTagData)e;
                Console.WriteLine(tag.Reader + " antenna " + tag.Antenna + ": " + tag.RfidTag + " (" + new MELMERO.TagConverter.UniTag(tag.RfidTag).getEPC() + ")");
            };
            reader.ReaderConnect();
            reader.StartRead();
            reader.ReaderDisconnect();
            return 0;
        }
    }
}

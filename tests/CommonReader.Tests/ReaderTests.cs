/*
 * Exercises the abstract Reader base through a small in-memory subclass. Tag reports go from
 * Report into the base's HandleReaderData and out to the readerEventHandler delegate. Licence
 * checks go through a predicate that can be replaced. ReadTag pulls memory banks through the
 * subclass's GetMemBankData page by page. A second subclass, built on a port name, checks how
 * serial and network connections are told apart. Each test builds its own reader, so no state is
 * shared between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonReader;
using MELMERO.CommunicationClient.Interfaces;
using Xunit;

namespace CommonReader.Tests
{
    public class ReaderTests
    {
        // The smallest reader: a tag memory served in 2-byte pages, ended by "GG" as devices answer.
        private class MemoryReader : Reader
        {
            /// <summary>
            /// Holds hex text per bank. A bank missing from this dictionary makes GetMemBankData
            /// answer null, which ReadTag treats as no answer from the reader.
            /// </summary>
            public readonly Dictionary<MemBank, string> Memory = new Dictionary<MemBank, string>();

            /// <summary>
            /// MinPower and MaxPower are the bounds that CleanTx clamps to in
            /// PowerAndConnectionRules.
            /// </summary>
            public MemoryReader() : base("MemoryReader", "127.0.0.1", 5084)
            {
                MinPower = 10;
                MaxPower = 30;
            }

            public override string GetMemBankData(MemBank bank, uint addr, int bytes, string RfidTag)
            {
                string data;
                if (!Memory.TryGetValue(bank, out data)) return null;
                // Each word is four hex characters. For the TID read at AddressRead 2, start is 8,
                // and the 24-character TID yields its last 16 characters, "200000001234ABCD", as
                // long as the requested length reaches the end.
                int start = (int)addr * 4;
                // Past the end, the answer is the end marker, which is what stops ReadTag's
                // paging. Otherwise the slice is cut short at the end of the stored data.
                return start >= data.Length ? defaultEnd : data.Substring(start, Math.Min(bytes * 2, data.Length - start));
            }

            /// <summary>
            /// Report goes through the base handler rather than straight to readerEventHandler, so
            /// the test sees whatever the base does to the message.
            /// </summary>
            public void Report(string epc, string antenna) { HandleReaderData(new RFIDMessageTagData { Reader = Name, RfidTag = epc, Antenna = antenna }); }
            public override bool ReaderConnect() { Connected = true; return true; }
            public override void ReaderDisconnect() { Connected = false; }
            public override bool StartRead() { return true; }
            public override void StopRead() { }
            public override bool CheckState() { return Connected; }
            public override void OnEvent(object sender, RFIDMessage e) { }
        }

        [Fact]
        public void ReaderReportsTagsThroughItsHandlerAndKeepsTheLicenceCheck()
        {
            var reader = new MemoryReader();
            var received = new List<RFIDMessage>();
            // Delivery is synchronous here: the assertions right after the two reports count on
            // both messages already being in the list.
            reader.readerEventHandler = received.Add;
            Assert.True(reader.ReaderConnect());
            reader.Report("3074257BF7194E4000001A85", "1");
            reader.Report("3074257BF7194E4000001A86", "2");
            // The Reader field arrives as the address and port given to the base constructor, not
            // as the first constructor argument.
            Assert.Equal(new[] { "127.0.0.1:5084" }, received.Select(m => m.Reader).Distinct());
            Assert.Equal(2, received.Count);
            // no licence check given: events are not valid
            Assert.False(reader.CheckLicensedEvent(received[0]));
            // The predicate receives the event itself; here only antenna "1" counts as licensed.
            reader.checkLicensedEventHandler = e => ((RFIDMessageTagData)e).Antenna == "1";
            Assert.True(reader.CheckLicensedEvent(received[0]));
            Assert.False(reader.CheckLicensedEvent(received[1]));
        }

        [Fact]
        public void ReadTagReadsTheBanksPageByPage()
        {
            var reader = new MemoryReader();
            reader.Memory[MemBank.TID] = "E2806894200000001234ABCD";
            reader.Memory[MemBank.User] = "0102030405060708";
            // MemBank.All gathers every bank that has data into AllMemBanks. It derives
            // BusinessData from the EPC to seek and from the TID.
            var all = (RFIDCommandReadTagResult)reader.ReadTag(new RFIDCommandReadTag { TagBank = MemBank.All, RfidTagToSeek = "3074257BF7194E4000001A85" });
            Assert.True(all.IsOK);
            Assert.Equal("3074257BF7194E4000001A85", all.AllMemBanks.Target);
            Assert.Equal("E2806894200000001234ABCD", all.AllMemBanks.MemBankData.Single(b => b.MemBank == MemBank.TID).HEXData);
            // user memory stops at MaxUserMemoryBytes (6)
            Assert.Equal("010203040506", all.AllMemBanks.MemBankData.Single(b => b.MemBank == MemBank.User).HEXData);
            // business data: the tag URI and the TID serial
            Assert.Equal("urn:epc:tag:sgtin-96:3.0614141.812345.6789", all.BusinessData.MemBankData.Single(d => d.Name == "SGTIN").Data);
            // The expected serial is that hex text read as a base-16 integer and written in
            // decimal.
            Assert.Equal(Convert.ToInt64("381234ABCD", 16).ToString(), all.BusinessData.MemBankData.Single(d => d.Name == "SERIAL").Data);

            var tid = (RFIDCommandReadTagResult)reader.ReadTag(new RFIDCommandReadTag { TagBank = MemBank.TID, AddressRead = 2, RfidTagToSeek = "3074257BF7194E4000001A85" });
            Assert.Equal("200000001234ABCD", tid.HEXData);

            // no answer from the reader
            reader.Memory.Remove(MemBank.TID);
            // With the TID bank gone the reader answers null. A full read then fails with a
            // two-line status, while a single-bank read just reports "Failed".
            var failed = reader.ReadTag(new RFIDCommandReadTag { TagBank = MemBank.All });
            Assert.False(failed.IsOK);
            Assert.Equal("Не обработано\nНет ответа от считывателя", failed.Status);
            Assert.Equal("Failed", reader.ReadTag(new RFIDCommandReadTag { TagBank = MemBank.TID }).Status);
        }

        [Fact]
        public void PowerAndConnectionRules()
        {
            var reader = new MemoryReader();
            // CleanTx clamps to MinPower..MaxPower: 45 drops to 30, 3 rises to 10, and 20 passes
            // unchanged.
            Assert.Equal(30, reader.CleanTx(45));
            Assert.Equal(10, reader.CleanTx(3));
            Assert.Equal(20, reader.CleanTx(20));
            // CleanPercent clamps to 0..100 the same way.
            Assert.Equal(100, reader.CleanPercent(120));
            Assert.Equal(0, reader.CleanPercent(-5));
            // a computed power snaps to the nearest step; one level is the whole range
            Assert.Equal(13.5, 33.PercentToPower(20.0, 10.0, 0.5), 6);
            Assert.Equal(100, 300.ValueToPercent(new List<int> { 300 }));
            // MemoryReader does not override SetAntennaPower, so the base method's
            // NotImplementedException comes through.
            Assert.Throws<NotImplementedException>(() => reader.SetAntennaPower(new List<AntennaConfig> { new AntennaConfig { Antenna = 1, Tx = 20 } }));

            // GetConnectionMode is static and looks only at the connection string: address:port
            // gives TCP, and a COM name gives SERIAL.
            Assert.Equal(ConnectionMode.TCP, Reader.GetConnectionMode("192.168.1.20:5084"));
            Assert.Equal(ConnectionMode.SERIAL, Reader.GetConnectionMode("COM3"));
            // a network reader has no COM port number; a serial one has
            Assert.Null(reader.GetPortNum());
            // The number is taken from the COM name: "COM12" gives 12, while "USB1" gives null.
            var serial = new MemoryReaderOnPort("COM12");
            Assert.Equal(12, serial.GetPortNum());
            Assert.Null(new MemoryReaderOnPort("USB1").GetPortNum());
        }

        private class MemoryReaderOnPort : Reader
        {
            /// <summary>
            /// The port name serves as both the address and SerialPort, with port 0. It holds no
            /// bank data, so it is used only for the connection rules.
            /// </summary>
            public MemoryReaderOnPort(string port) : base("MemoryReader", port, 0) { SerialPort = port; }
            public override bool ReaderConnect() { return true; }
            public override void ReaderDisconnect() { }
            public override bool StartRead() { return true; }
            public override void StopRead() { }
            public override bool CheckState() { return true; }
            public override void OnEvent(object sender, RFIDMessage e) { }
        }
    }
}

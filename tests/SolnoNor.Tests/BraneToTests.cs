/*
 * Drives the BraneTo reader API against a local Simulator and against readers that connect in. The
 * tests check tag reads, parameter commands, failure texts and frame encoding. The test class is
 * itself the IAsynchronousMessage callback target. The API calls OutPutTags for each tag and
 * OutPutTagsOver at the end of a round, from its own threads, which is why tags is locked and
 * overs is incremented atomically. BraneTo keeps open connections in the static DIC_CONNECT, so
 * each test closes what it opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SolnoNor;
using SolnoNor.BelroroInterface;
using SolnoNor.Models;
using SolnoNor.Protocol;
using SolnoNor.ProtocolParam;
using SolnoNorReader;
using Xunit;

namespace SolnoNor.Tests
{
    public class BraneToTests : IAsynchronousMessage
    {
        private readonly List<Tag_Model> tags = new List<Tag_Model>();
        private int overs;

        [Fact]
        public void ReadsTagsAndParametersFromTheReader()
        {
            // Port 0 lets the simulator take a free port, which is read back through sim.Port to
            // form the ip:port connection string.
            var sim = new Simulator(0);
            sim.Start();
            string conn = "127.0.0.1:" + sim.Port;
            try
            {
                Assert.True(BraneTo.CreateTcpConn(conn, this));
                // the same connection is not opened twice
                Assert.False(BraneTo.CreateTcpConn(conn, this));

                var info = BraneTo.GetParam<Get_ReaderInformation>(conn);
                Assert.True(info.IsReturn);
                Assert.Equal("SolnoNor-Sim", info.Name);
                Assert.Equal("V 1.2.3", info.Version);

                // one inventory round on antennas 1 and 2
                Assert.Equal("0|Success", BraneTo.RFID_OPTION.GetEPC(conn, "0|3"));
                // Polls up to 50 times at 100 ms, about five seconds, for the end of the round.
                for (int i = 0; i < 50 && overs == 0; i++) Thread.Sleep(100);
                lock (tags)
                {
                    // Sorting both sides makes the check independent of arrival order; each
                    // simulator tag must arrive exactly once.
                    Assert.Equal(Simulator.Tags.Select(t => t.Item1).OrderBy(e => e), tags.Select(t => t.EPC).OrderBy(e => e));
                    var first = tags.Single(t => t.EPC == "3474257BF40000000000162E");
                    Assert.Equal(2, first.ANT_NUM);
                    Assert.Equal(48, first.RSSI);
                    Assert.Equal("3000", first.PC);
                }

                // continuous reading until stopped
                Assert.Equal("0|Success", BraneTo.RFID_OPTION.GetEPC(conn, "1|1"));
                Thread.Sleep(700);
                Assert.Equal("0|Success", BraneTo.RFID_OPTION.StopReader(conn));
                // In 700 ms of continuous reading on antenna 1, more than four tags must arrive,
                // which shows that reading went on after one round.
                lock (tags) Assert.True(tags.Count(t => t.ANT_NUM == 1) > 4);

                // Power is given as antenna,power pairs joined by &; reading it back lists these
                // pairs first, followed by further ones.
                Assert.Equal("0|Success", BraneTo.RFID_OPTION.SetReaderPower(conn, "1,25&2,20"));
                Assert.StartsWith("1,25&2,20&", BraneTo.RFID_OPTION.GetReaderPower(conn));
                // The simulator refuses power 40, and the API returns its code and text.
                Assert.Equal("2|功率参数读写器硬件不支持", BraneTo.RFID_OPTION.SetReaderPower(conn, "1,40"));
                Assert.Equal("0|Success", BraneTo.RFID_OPTION.SetReaderANT(conn, "5"));
                Assert.Equal("5", BraneTo.RFID_OPTION.GetReaderANT(conn));
                Assert.Equal("0|33|4|0,33|2", BraneTo.RFID_OPTION.GetReaderProperty(conn));
                // a malformed parameter is refused before anything is sent
                Assert.Equal("Parameter error！", BraneTo.RFID_OPTION.SetReaderPower(conn, "x"));

                // custom command: control word 0208 (antennas), no data; the reply's data in hex
                Assert.Equal("05", BraneTo.SendCustomCommand(conn, "02080000"));
                // Nothing listens on port 1, so the custom command returns an empty string.
                Assert.Equal("", BraneTo.SendCustomCommand("127.0.0.1:1", "02080000"));
            }
            finally
            {
                // Closing in finally removes the connection from DIC_CONNECT even after a failed
                // assert, which is checked after the block.
                BraneTo.CloseConn(conn);
                sim.Stop();
            }
            Assert.False(BraneTo.DIC_CONNECT.ContainsKey(conn));
        }

        [Fact]
        public void BadConnectionsFailAsTheCodeSays()
        {
            // A connection string without a port throws an exception instead of returning false.
            var e = Assert.Throws<Exception>(() => BraneTo.CreateTcpConn("reader-without-port", this));
            Assert.StartsWith("TCP连接初始化异常", e.Message);
            // nothing listens there: the connection is not opened and not kept
            var sim = new Simulator(0);
            sim.Start();
            string conn = "127.0.0.1:" + sim.Port;
            // Stopping the simulator right away leaves a port where nothing listens.
            sim.Stop();
            Assert.False(BraneTo.CreateTcpConn(conn, this));
            Assert.False(BraneTo.DIC_CONNECT.ContainsKey(conn));
            Assert.Equal("Parameter error！", BraneTo.RFID_OPTION.GetReaderPower(conn));
        }

        [Fact]
        public void ReadersConnectingInAreServedAndClosedWithTheServer()
        {
            // Binding port 0 and stopping at once gives the server a port number that was free a
            // moment ago.
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Assert.True(BraneTo.OpenTcpServer("127.0.0.1", port.ToString(), this));
            Assert.True(BraneTo.GetServerStartUp());
            using (var reader = new System.Net.Sockets.TcpClient("127.0.0.1", port))
            {
                // the reader uploads one tag: EPC length 2, EPC 1234, PC 3000, antenna 3
                byte[] upload = Simulator.Frame(0x12, 0x00, new byte[] { 0, 2, 0x12, 0x34, 0x30, 0x00, 3 });
                reader.GetStream().Write(upload, 0, upload.Length);
                for (int i = 0; i < 50 && connectedIn.Count == 0; i++) Thread.Sleep(100);
                for (int i = 0; i < 50 && !tags.Any(t => t.EPC == "1234"); i++) Thread.Sleep(100);
                lock (tags) Assert.Equal(3, tags.Single(t => t.EPC == "1234").ANT_NUM);
                // An incoming reader is registered in DIC_CONNECT under the ID passed to
                // PortConneting.
                Assert.True(BraneTo.DIC_CONNECT.ContainsKey(connectedIn.Single()));
            }
            // Closing the server also drops the connections it accepted from DIC_CONNECT.
            BraneTo.CloseTcpServer();
            Assert.False(BraneTo.GetServerStartUp());
            Assert.False(BraneTo.DIC_CONNECT.ContainsKey(connectedIn.Single()));
        }

        [Fact]
        public void FramesAreBuiltAndParsed()
        {
            byte[] sent = new Frame_0010_01("1,25&2,20").GetFreamData(false);
            // AA | control word 02 01 | length 00 04 | data (then CRC16)
            Assert.Equal(new byte[] { 0xAA, 0x02, 0x01, 0x00, 0x04, 1, 25, 2, 20 }, sent.Take(9).ToArray());

            var parsed = new BaseFrame(sent);
            Assert.Equal("0010", parsed.CW.CW_8_11);
            Assert.Equal(1, parsed.CW.CW_MID);
            Assert.Equal(new byte[] { 1, 25, 2, 20 }, parsed.Data);

            // The length field announces 9 data bytes but only one follows, so parsing throws.
            Assert.Throws<Exception>(() => new BaseFrame(new byte[] { 0xAA, 0x02, 0x01, 0x00, 0x09, 1 }));

            // an upload frame (control word bit 12 set) and its tag data
            var upload = new ControlWord(new byte[] { 0x12, 0x00 });
            Assert.Equal("1", upload.CW_12);
            Assert.Equal("0010", upload.CW_8_11);
            Assert.Equal(new byte[] { 0x12, 0x00 }, upload.GetBytes());
        }

        public void OutPutTags(Tag_Model tag) { lock (tags) tags.Add(tag); }
        public void OutPutTagsOver() { Interlocked.Increment(ref overs); }
        public void WriteDebugMsg(string msg) { }
        public void WriteLog(string msg) { }
        /// <summary>
        /// IDs of the connections the server accepted, filled in by PortConneting under a lock.
        /// </summary>
        private readonly List<string> connectedIn = new List<string>();
        public void PortConneting(string connID) { lock (connectedIn) connectedIn.Add(connID); }
        public void PortClosing(string connID) { }
        public void GPIControlMsg(int gpiIndex, int gpiState, int startOrStop) { }
    }
}

/*
 * Tests TCPClient against a TcpListener on the loopback address. The first test covers the first
 * send connecting, server data reaching both the receive delegate and the buffered getters, a
 * reconnect after the server closes, and a successful Stop. The second test points the client at a
 * closed port: whitespace-only data still returns 1, a real send returns 0 with a status text, and
 * Start returns false.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MELMERO.TCP;
using Xunit;

namespace TCP.Tests
{
    public class TCPClientTests
    {
        [Fact]
        public void ConnectsSendsReceivesAndStops()
        {
            // Port 0 lets the operating system pick a free port, which is read back from
            // LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var received = new StringBuilder();
            var client = new TCPClient("127.0.0.1", port, Encoding.UTF8);
            // The delegate may run on the client's receive path while the test thread reads the
            // builder, so appends are locked.
            client.dlgOnReceiveData = bytes => { lock (received) received.Append(Encoding.UTF8.GetString(bytes)); };
            string status;

            // SendData connects on first use
            Assert.Equal(1, client.SendData("ping", out status));
            using (var server = listener.AcceptTcpClient())
            {
                var stream = server.GetStream();
                var buffer = new byte[16];
                int n = stream.Read(buffer, 0, buffer.Length);
                Assert.Equal("ping", Encoding.UTF8.GetString(buffer, 0, n));

                var answer = Encoding.UTF8.GetBytes("pong");
                stream.Write(answer, 0, answer.Length);
                // Polls for up to 50 × 50 ms = 2.5 s until all four characters of "pong" have
                // arrived.
                for (int i = 0; i < 50 && received.Length < 4; i++)
                    Thread.Sleep(50);
                lock (received) Assert.Equal("pong", received.ToString());
                // The same data is also kept for GetReceivedBytes, so the delegate and the buffer
                // both see it.
                Assert.Equal("pong", Encoding.UTF8.GetString(client.GetReceivedBytes()));

                stream.Write(answer, 0, answer.Length);
                string text = "";
                // Expecting exactly one "pong" here, not two, relies on the GetReceivedBytes call
                // above having taken the first one out of the buffer.
                for (int i = 0; i < 50 && text.Length == 0; i++) { Thread.Sleep(50); text = client.GetReceivedString(); }
                Assert.Equal("pong", text);
                // A second read right away is empty, so GetReceivedString also removes what it
                // returns.
                Assert.Equal("", client.GetReceivedString());
            }
            // the server has closed the connection, so the next send connects again
            Thread.Sleep(300);
            Assert.Equal(1, client.SendData("again", out status));
            // The reconnect already succeeded inside SendData, so the connection waits in the
            // listener's backlog; AcceptTcpClientAsync with a 3000 ms wait keeps the test from
            // hanging.
            var next = listener.AcceptTcpClientAsync();
            Assert.True(next.Wait(3000));
            using (var server = next.Result)
            {
                var buffer = new byte[16];
                Assert.Equal("again", Encoding.UTF8.GetString(buffer, 0, server.GetStream().Read(buffer, 0, buffer.Length)));
            }
            // The status text is passed as the assertion message so a failed Stop shows its
            // reason.
            Assert.True(client.Stop(out status), status);
            listener.Stop();
        }

        [Fact]
        public void EmptyDataIsSkippedAndAMissingServerIsReported()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Stopping the listener leaves a port on which nothing accepts, so any connect attempt
            // fails.
            listener.Stop();

            var client = new TCPClient("127.0.0.1", port, null);
            string status;
            Assert.Equal(1, client.SendData("  ", out status));
            Assert.Equal(0, client.SendData("data", out status));
            // A failed send leaves a non-empty description in status.
            Assert.False(string.IsNullOrEmpty(status));
            Assert.False(client.Start(out status));
        }
    }
}

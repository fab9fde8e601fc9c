/*
 * Stand-in for the SolnoNor UHF reader (a device these machines lack): a TCP simulator on
 * 127.0.0.1 that parses the frames 003_SolnoNor sends (0xAA | control word | length | data | CRC16)
 * and answers them from its own small tag list: reader information and properties, get/set power
 * and antennas, start/stop EPC read (tag uploads), and an error frame for anything else.
 * Usage: SolnoNorReader.exe [port]   (default 9090)
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SolnoNorReader
{
    public class Simulator
    {
        // EPC, antenna, RSSI
        public static readonly List<Tuple<string, byte, byte>> Tags = new List<Tuple<string, byte, byte>>
        {
            Tuple.Create("3074257BF7194E4000001A85", (byte)1, (byte)62),
            Tuple.Create("3074257BF7194E4000001A86", (byte)1, (byte)55),
            Tuple.Create("3474257BF40000000000162E", (byte)2, (byte)48),
        };

        private readonly TcpListener listener;
        /// <summary>
        /// Power levels set here are only stored and reported back; unlike transmit power on a real
        /// reader, they never change which tags answer.
        /// </summary>
        private readonly Dictionary<byte, byte> power = new Dictionary<byte, byte> { { 1, 30 }, { 2, 30 }, { 3, 30 }, { 4, 30 } };
        private byte antennas = 0x03;
        private readonly DateTime started = DateTime.Now;

        public Simulator(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public static int Main(string[] args)
        {
            var sim = new Simulator(args.Length > 0 ? int.Parse(args[0]) : 9090);
            sim.Start();
            Console.WriteLine("SolnoNor reader simulator on 127.0.0.1:" + sim.Port + ", Ctrl+C to stop");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var client = listener.AcceptTcpClient();
                        new Thread(() => Serve(client)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        public static byte[] Crc16(byte[] data, int offset, int count)
        {
            int crc = 0;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= data[i] << 8;
                for (int b = 0; b < 8; b++)
                    crc = (crc & 0x8000) != 0 ? ((crc << 1) ^ 0x8005) & 0xFFFF : (crc << 1) & 0xFFFF;
            }
            return new[] { (byte)(crc >> 8), (byte)crc };
        }

        public static byte[] Frame(byte cw0, byte mid, byte[] data)
        {
            var f = new List<byte> { 0xAA, cw0, mid, (byte)(data.Length >> 8), (byte)data.Length };
            f.AddRange(data);
            f.AddRange(Crc16(f.ToArray(), 1, f.Count - 1));
            return f.ToArray();
        }

        private void Serve(TcpClient client)
        {
            var stream = client.GetStream();
            var buffer = new List<byte>();
            var reading = new CancellationTokenSource();
            var sendLock = new object();
            Action<byte[]> send = frame => { lock (sendLock) stream.Write(frame, 0, frame.Length); };
            var chunk = new byte[1024];
            try
            {
                int n;
                while ((n = stream.Read(chunk, 0, chunk.Length)) > 0)
                {
                    buffer.AddRange(chunk.Take(n));
                    while (buffer.Count >= 7)
                    {
                        if (buffer[0] != 0xAA) { buffer.RemoveAt(0); continue; }
                        int len = (buffer[3] << 8) | buffer[4];
                        if (buffer.Count < len + 7) break;
                        byte[] frame = buffer.Take(len + 7).ToArray();
                        buffer.RemoveRange(0, len + 7);
                        byte[] crc = Crc16(frame, 1, len + 4);
                        if (crc[0] != frame[len + 5] || crc[1] != frame[len + 6])
                        {
                            send(Frame(0x00, 0x00, new byte[] { 0x01 }));
                            continue;
                        }
                        Answer(frame[1], frame[2], frame.Skip(5).Take(len).ToArray(), send, ref reading);
                    }
                }
            }
            catch (Exception) { }
            reading.Cancel();
            client.Close();
        }

        private void Answer(byte cw0, byte mid, byte[] data, Action<byte[]> send, ref CancellationTokenSource reading)
        {
            int type = cw0 & 0x0F;
            if (type == 0x01 && mid == 0x00)
            {
                // version 1.2.3, name, seconds since power on
                var d = new List<byte> { 0x00, 0x01, 0x02, 0x03 };
                // The version, the name and the properties frame are fixed values, not read from
                // any hardware.
                byte[] name = Encoding.ASCII.GetBytes("SolnoNor-Sim");
                d.Add((byte)(name.Length >> 8)); d.Add((byte)name.Length); d.AddRange(name);
                uint up = (uint)(DateTime.Now - started).TotalSeconds;
                d.AddRange(new[] { (byte)(up >> 24), (byte)(up >> 16), (byte)(up >> 8), (byte)up });
                send(Frame(cw0, mid, d.ToArray()));
            }
            else if (type == 0x02 && mid == 0x00)
            {
                // min power, max power, antenna count, power levels, frequency bands
                send(Frame(cw0, mid, new byte[] { 0, 33, 4, 0, 2, 0, 33, 0, 1, 2 }));
            }
            else if (type == 0x02 && mid == 0x01)
            {
                byte status = 0;
                for (int i = 0; i + 1 < data.Length; i += 2)
                {
                    if (!power.ContainsKey(data[i])) status = 1;
                    else if (data[i + 1] > 33) status = 2;
                }
                if (status == 0)
                    for (int i = 0; i + 1 < data.Length; i += 2) power[data[i]] = data[i + 1];
                send(Frame(cw0, mid, new[] { status }));
            }
            else if (type == 0x02 && mid == 0x02)
            {
                send(Frame(cw0, mid, power.SelectMany(p => new[] { p.Key, p.Value }).ToArray()));
            }
            else if (type == 0x02 && mid == 0x07)
            {
                bool ok = data.Length == 1 && data[0] != 0 && data[0] <= 0x0F;
                if (ok) antennas = data[0];
                send(Frame(cw0, mid, new[] { (byte)(ok ? 0 : 1) }));
            }
            else if (type == 0x02 && mid == 0x08)
            {
                send(Frame(cw0, mid, new[] { antennas }));
            }
            else if (type == 0x02 && mid == 0x10)
            {
                // read option (0 once, 1 continuous), antenna mask
                if (data.Length < 2) { send(Frame(cw0, mid, new byte[] { 1 })); return; }
                send(Frame(cw0, mid, new byte[] { 0 }));
                reading.Cancel();
                reading = new CancellationTokenSource();
                var token = reading.Token;
                bool continuous = data[0] == 1;
                byte mask = (byte)(data[1] & antennas);
                new Thread(() =>
                {
                    try
                    {
                        do
                        {
                            // Each pass reports the same fixed tags with the same RSSI, filtered
                            // only by antenna, whereas a real reader reports whatever tags are in
                            // its field.
                            foreach (var tag in Tags.Where(t => (mask & (1 << (t.Item2 - 1))) != 0))
                                send(Frame(0x12, 0x00, TagUpload(tag)));
                            Thread.Sleep(200);
                        } while (continuous && !token.IsCancellationRequested);
                        if (!continuous) send(Frame(0x12, 0x01, new byte[] { 0 }));
                    }
                    catch (Exception) { }
                }) { IsBackground = true }.Start();
            }
            else if (type == 0x02 && mid == 0xFF)
            {
                reading.Cancel();
                send(Frame(cw0, mid, new byte[] { 0 }));
                send(Frame(0x12, 0x01, new byte[] { 0 }));
            }
            else
            {
                // error frame: wrong MID
                send(Frame(0x00, 0x00, new byte[] { 0x02 }));
            }
        }

        // EPC length, EPC, PC, antenna, RSSI parameter (1)
        private static byte[] TagUpload(Tuple<string, byte, byte> tag)
        {
            byte[] epc = Enumerable.Range(0, tag.Item1.Length / 2).Select(i => Convert.ToByte(tag.Item1.Substring(i * 2, 2), 16)).ToArray();
            var d = new List<byte> { (byte)(epc.Length >> 8), (byte)epc.Length };
            d.AddRange(epc);
            d.AddRange(new byte[] { 0x30, 0x00, tag.Item2, 0x01, tag.Item3 });
            return d.ToArray();
        }
    }
}

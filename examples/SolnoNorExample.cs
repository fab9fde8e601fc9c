/*
 * The example instance is the IAsynchronousMessage receiver handed to CreateTcpConn; the library
 * reports tags to OutPutTags while the main thread sleeps between starting and stopping the read.
 * Every BraneTo call names the connection by the same host:port string.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SolnoNor;
using SolnoNor.BelroroInterface;
using SolnoNor.Models;
using SolnoNor.ProtocolParam;

namespace Examples
{
    // solnonor HOST:PORT : connects to the reader, prints its information, reads tags for three
    // seconds (each tag printed once), sets and reads back the power of antenna 1 and sends a custom command.
    class SolnoNorExample : IAsynchronousMessage
    {
        public static int Run(string[] args)
        {
            string conn = args[0];
            // A fresh instance receives this connection's callbacks, so its seen set starts empty.
            if (!BraneTo.CreateTcpConn(conn, new SolnoNorExample()))
            {
                Console.WriteLine("cannot connect to " + conn);
                return 1;
            }
            var info = BraneTo.GetParam<Get_ReaderInformation>(conn);
            Console.WriteLine("reader: " + info.Name + ", " + info.Version + ", powered on " + info.PowerOnTime + " s");
            Console.WriteLine("read start: " + BraneTo.RFID_OPTION.GetEPC(conn, "1|3"));
            // Tags are printed from the callback during this wait, not from this thread.
            Thread.Sleep(3000);
            Console.WriteLine("read stop: " + BraneTo.RFID_OPTION.StopReader(conn));
            Console.WriteLine("set power 1,25: " + BraneTo.RFID_OPTION.SetReaderPower(conn, "1,25"));
            Console.WriteLine("power: " + BraneTo.RFID_OPTION.GetReaderPower(conn));
            Console.WriteLine("custom 02080000: " + BraneTo.SendCustomCommand(conn, "02080000"));
            BraneTo.CloseAllConnect();
            return 0;
        }

        /// <summary>
        /// HashSet is not thread-safe, so OutPutTags reads and writes it under a lock.
        /// </summary>
        private readonly HashSet<string> seen = new HashSet<string>();

        public void OutPutTags(Tag_Model tag)
        {
            // Add returns false for an EPC already seen, so a tag read again is not printed.
            lock (seen)
                if (seen.Add(tag.EPC)) Console.WriteLine("tag " + tag.EPC + " antenna " + tag.ANT_NUM + " rssi " + tag.RSSI);
        }
        public void OutPutTagsOver() { Console.WriteLine("read over"); }
        public void WriteDebugMsg(string msg) { }
        public void WriteLog(string msg) { }
        public void PortConneting(string connID) { }
        public void PortClosing(string connID) { }
        public void GPIControlMsg(int gpiIndex, int gpiState, int startOrStop) { }
    }
}

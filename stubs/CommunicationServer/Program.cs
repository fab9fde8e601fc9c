/*
 * Stands in for the RFID communication server's program, which is absent here: starts the stand-in
 * Server (see Server.cs) and keeps it running until the process is stopped.
 */
using System;
using System.Threading;

namespace CommunicationServer
{
    static class Program
    {
        static void Main()
        {
            var server = new Server();
            server.Start();
            Console.WriteLine("communication server stand-in is running; Ctrl+C stops it");
            new ManualResetEvent(false).WaitOne();
        }
    }
}

using System;
using System.Text;
using System.Threading;
using MELMERO.TCP;

namespace Examples
{
    // tcp HOST PORT TEXT : sends TEXT, waits a second and prints what the server answered.
    static class TcpExample
    {
        public static int Run(string[] args)
        {
            var client = new TCPClient(args[0], int.Parse(args[1]), Encoding.UTF8);
            string status;
            if (client.SendData(args[2], out status) == 0)
            {
                Console.WriteLine("send failed: " + status);
                return 1;
            }
            Thread.Sleep(1000);
            Console.WriteLine("received: " + client.GetReceivedString());
            client.Stop(out status);
            return 0;
        }
    }
}

/*
 * Accepts incoming TCP connections from readers on a bound IPv4 endpoint and wraps each one in a
 * TcpConnect registered in BraneTo.DIC_CONNECT under its "address:port" key. The constructors
 * bind and start listening right away, so the port is taken before Start is called. Start then
 * runs ActionListen on a thread-pool thread, which loops on blocking Accept calls while
 * isLisStartOrStop is true. Each accepted socket gets TCP keep-alive settings, has its processing
 * and receiving started, and is reported through the IAsynchronousMessage log. Close clears the
 * flag and closes the listening socket, which makes the pending Accept throw and ends the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Runtime.InteropServices;

using SolnoNor;
using SolnoNor.BelroroInterface;

namespace SolnoNor.MyConnect
{

    public class Listener
    {
        /// <summary>
        /// Created and bound by the constructors. It stays null with the parameterless constructor,
        /// and then Start's loop hits an exception on its first Accept and exits.
        /// </summary>
        private Socket listenSocket = null;

        /// <summary>
        /// Loop flag read by ActionListen. Start sets it and Close clears it.
        /// </summary>
        public bool isLisStartOrStop = false;
        public IPAddress listenIP = null;
        /// <summary>
        /// Port used by the two-argument constructor. The three-argument constructor replaces it
        /// with the parsed port.
        /// </summary>
        public int listenProt = 7206;
        /// <summary>
        /// Backlog passed to Listen: the number of pending connections the OS queues until Accept
        /// picks them up.
        /// </summary>
        public static int LISTEN_COUNT = 100;
        /// <summary>
        /// When this is null, accepted connections are still started but are not added to
        /// BraneTo.DIC_CONNECT.
        /// </summary>
        public IAsynchronousMessage log = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public Listener()
        {            
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ipStr">监听IP</param>
        /// <param name="log">异步接口</param>
        public Listener(string ipStr, IAsynchronousMessage log)
            : this()
        {
            // If the IP string fails to parse, the socket stays null and no exception is thrown,
            // unlike the three-argument constructor.
            if (IPAddress.TryParse(ipStr, out listenIP))
            {
                try
                {
                    listenSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    listenSocket.Bind(new IPEndPoint(listenIP, listenProt));
                    listenSocket.Listen(LISTEN_COUNT);

                    this.log = log;
                }
                catch (Exception e)
                {
                    // Bind or Listen failures, such as the port already being in use, surface as a
                    // plain Exception with the socket message appended.
                    throw new Exception("端口创建监听失败！" + e.Message);
                }
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ipStr">监听IP</param>
        /// <param name="portStr">监听端口</param>
        /// <param name="log">异步接口</param>
        public Listener(string ipStr, string portStr, IAsynchronousMessage log)
            : this()
        {
            if (IPAddress.TryParse(ipStr, out listenIP))
            {
                try
                {
                    // int.Parse failures are caught below and reported as a listen failure.
                    listenProt = int.Parse(portStr);
                    listenSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    listenSocket.Bind(new IPEndPoint(listenIP, listenProt));
                    listenSocket.Listen(LISTEN_COUNT);

                    this.log = log;
                }
                catch (Exception e)
                {
                    throw new Exception("端口创建监听失败！" + e.Message);
                }
            }
            else
            {
                throw new Exception("IP或端口数据不正确！");
            }
        }
        /// <summary>
        /// 开始监听
        /// </summary>
        public void Start()
        {
            isLisStartOrStop = true;
            // Each call queues another ActionListen loop on the same socket.
            ThreadPool.QueueUserWorkItem(new WaitCallback(ActionListen));
        }
        /// <summary>
        /// 手动结束监听
        /// </summary>
        public void Close()
        {
            isLisStartOrStop = false;
            if (listenSocket != null)
            {
                // Closing the socket makes a waiting Accept throw, and that exception is what ends
                // ActionListen.
                listenSocket.Close();
            }
        }
        /// <summary>
        /// 开一个线程监听
        /// </summary>
        /// <param name="o"></param>
        public void ActionListen(object o)
        {
            // The flag is checked only between accepts, so clearing it alone does not stop a loop
            // blocked inside Accept.
            while (isLisStartOrStop)
            {
                Socket tmpSocket = null;
                bool registered = false;
                try
                {
                    tmpSocket = listenSocket.Accept();

                    TcpConnect tc = new TcpConnect();
                    tc.ConnectType = 3;
                    tc.IsReConnect = false;
                    tc.sConn = tmpSocket;

                    SetIOControl(tc.sConn);

                    tc.StartProcess();
                    tc.StartReceive();
                    tc.ProcessCallBack();

                    if (log != null)
                    {
                        tc.log = log;
                        IPEndPoint remote_ipe = (IPEndPoint)tmpSocket.RemoteEndPoint;
                        tc.ConnectName = remote_ipe.Address.ToString() + ":" + remote_ipe.Port;

                        // The connection is registered only if its address:port key is new and the
                        // dictionary count is below BraneTo.MAX_CONNCET_COUNT. Otherwise the
                        // accepted socket is closed.
                        if (!BraneTo.DIC_CONNECT.ContainsKey(remote_ipe.Address.ToString() + ":" + remote_ipe.Port)
                            && BraneTo.DIC_CONNECT.Count < BraneTo.MAX_CONNCET_COUNT)
                        {
                            lock (BraneTo.DIC_CONNECT) BraneTo.DIC_CONNECT.Add(remote_ipe.Address.ToString() + ":" + remote_ipe.Port, tc);
                            registered = true;
                            log.PortConneting(remote_ipe.Address.ToString() + ":" + remote_ipe.Port);
                        }
                        else
                        {
                            tmpSocket.Close();
                        }
                    }

                }
                catch (Exception)
                {
                    // An exception from Accept, including the one raised when Close shuts the
                    // listening socket, ends the loop silently. A failure with one accepted client
                    // closes that socket and keeps listening.
                    if (tmpSocket == null)
                    {
                        return;
                    }
                    if (!registered)
                    {
                        tmpSocket.Close();
                    }
                }
            }
        }
        /// <summary>
        /// Turns on TCP keep-alive for one socket using the Windows tcp_keepalive layout of three
        /// 32-bit values: on/off, idle time before the first probe, and interval between probes,
        /// both times in milliseconds.
        /// </summary>
        public void SetIOControl(Socket sConn)
        {
            uint dummy = 0;
            // Marshal.SizeOf of a uint is 4, so the buffer is 12 bytes: offset 0 holds 1
            // (enabled), offset 4 holds a 3000 ms idle time, and offset 8 holds a 3000 ms probe
            // interval.
            byte[] inOptionValues = new byte[Marshal.SizeOf(dummy) * 3];
            BitConverter.GetBytes((uint)1).CopyTo(inOptionValues, 0);
            BitConverter.GetBytes((uint)3000).CopyTo(inOptionValues, Marshal.SizeOf(dummy));
            BitConverter.GetBytes((uint)3000).CopyTo(inOptionValues, Marshal.SizeOf(dummy) * 2);
            sConn.IOControl(IOControlCode.KeepAliveValues, inOptionValues, null);
        }
    }
}

/*
 * Drives a TCP link to a reader given as "ip:port": OpenConnect pings the host, connects, enables
 * keep-alive and starts the receive, process and callback workers. A pool thread copies received
 * bytes into the shared receiveBufferManager under LockReceiveBuffer, and a zero-length read or
 * socket error counts as a drop. On a drop it either rebuilds the socket and reconnects in place
 * when IsReConnect is set, or closes the link and reports the closure.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SolnoNor.Protocol;

namespace SolnoNor.MyConnect
{
    public class TcpConnect : BaseConnect
    {
        public Socket sConn = null;
        public IPAddress ip = null;
        public int port = -1;


        /// <summary>
        /// Held around each Send so that frames sent from different threads are not interleaved on
        /// the stream.
        /// </summary>
        public object sendLock = new object();
        public TcpConnect() { }
        public TcpConnect(string param = "192.168.1.1:9001")
            : this()
        {
            try
            {
                ConnectName = param;
                ConnectType = (int)MyEnum.ConnectionType.TCP;
                string[] p = param.Split(':');

                // The socket is created here but not connected until OpenConnect. A malformed
                // address or port throws and is rewrapped with the stack trace.
                sConn = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                ip = IPAddress.Parse(p[0]);
                port = int.Parse(p[1]);
            }
            catch (Exception e)
            {
                throw new Exception("TCP连接初始化异常！请检查参数是否正确！" + e.Message + e.StackTrace);
            }
        }
        public override bool IsConnected()
        {
            return sConn.Connected;
        }
        public override bool OpenConnect()
        {
            try
            {
                // The ping result gates the connect attempt: a host that doesn't answer within 800
                // ms is treated as unreachable, and OpenConnect returns false.
                if (CheckServerPort(ip))
                {
                    sConn.Connect(ip, port);
                    // Keep-alive is set right after connecting and before the receive worker
                    // starts, so a silent drop eventually makes Receive fail.
                    SetIOControl();
                    StartReceive();
                    StartProcess();
                    ProcessCallBack();
                    return true;
                }
                else
                {
                    throw new Exception("网络不通！");
                }
            }
            catch (Exception e)
            {
                WriteDebugMsg($"打开TCP连接失败：{e.Message}" + e.StackTrace);
            }
            return false;
        }
        public override void CloseConnect()
        {
            try
            {
                if (sConn != null)
                {
                    // Both flags are cleared before closing. The receive loop's catch then does
                    // not start a reconnect when the close makes Receive fail, and any running
                    // reconnect loop stops.
                    IsReConnect = false;            //重连关闭
                    IsStartReceive = false;         //接收关闭
                    sConn.Close();
                    

                }
            }
            catch (Exception e)
            {
                WriteDebugMsg($"TcpConnect-CloseConnect()发现异常:{e.Message}");
            }
        }
        public override bool SendSingleFrame(BaseFrame frame)
        {
            try
            {
                if (sConn != null)
                {
                    byte[] cmd = frame.GetFreamData(false);
                    //c# netsocket: The current TCP/IP connection is closed. TCP/IP连接已断开,对方强行关闭连接,那台Server程序当掉了.
                    //当你的远程Server连接中断的，发生什么情况？对异常记录后返回false
                    lock (sendLock)
                    {
                        try
                        {
                            LastProcessFrame = null;
                            sConn.Send(cmd);
                        }
                        catch (Exception e)
                        {
                            WriteDebugMsg($"￥￥￥￥￥￥{e.Message}");
                            return false;
                        }
                    }


                    WriteDebugMsg($"Send：{MyHelper.MyString.ByteToString(cmd)}");
                    return true;
                }
            }
            catch (Exception e)
            {
                WriteDebugMsg($"发送消息失败{e.Message}");
            }
            return false;
        }
        public override void StartReceive()
        {
            System.Threading.ThreadPool.QueueUserWorkItem(o =>
            {
                while (IsStartReceive)
                {
                    SocketError errorCode = SocketError.SocketError;

                    try
                    {

                        // Receive blocks until data arrives. A return of 0 means the peer closed,
                        // and it is turned into an exception so the catch below handles it like a
                        // socket error.
                        int recvLen = sConn.Receive(receiveBuffer, 0, receiveBuffer.Length, System.Net.Sockets.SocketFlags.None, out errorCode);
                        if (recvLen <= 0) throw new Exception($"网络已经断开..");
                        if (recvLen > 0)
                        {
                            lock (LockReceiveBuffer)
                            {
                                // While the new bytes would overflow MAX_BUFFER_LEN, the worker
                                // waits up to 10 s per round for the consumer to drain the buffer
                                // and pulse.
                                while ((recvLen + receiveBufferManager.DataCount) > MAX_BUFFER_LEN)
                                {
                                    System.Threading.Monitor.Wait(LockReceiveBuffer, 1000 * 10);
                                }
                                receiveBufferManager.WriteBuffer(receiveBuffer, 0, recvLen);
                                System.Threading.Monitor.PulseAll(LockReceiveBuffer);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        WriteDebugMsg($"..."+e.Message);
                        // Reconnecting runs on this receive thread and blocks it; when it returns,
                        // the loop resumes on the new sConn. Without reconnect, the link is
                        // closed, BraneTo drops it by ConnectName, log.PortClosing reports it,
                        // and the worker ends.
                        if (IsReConnect)
                        {
                            StartReConnect(new object());
                        }
                        else
                        {
                            CloseConnect();
                            BraneTo.CloseConn(ConnectName);
                            log.PortClosing(ConnectName);
                            return;
                        }
                    }
                }
            });
        }
        public void StartReConnect(object o)
        {
            // Waits 2 s, then 3 s before each attempt, so attempt n starts about 2 + 3n seconds
            // after the drop, not counting connect time.
            int cnt = 1;
            System.Threading.Thread.Sleep(2000);
            while (IsReConnect && IsStartReceive)
            {
                WriteDebugMsg($"网络连接断开，开始自动重连...");
                System.Threading.Thread.Sleep(3000);
                try
                {
                    if (sConn != null)
                    {
                        sConn.Close();
                    }
                    // A closed Socket cannot be reused, so each attempt builds a new one. The loop
                    // stops on success or when CloseConnect clears IsReConnect or IsStartReceive.
                    sConn = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    try
                    {
                        sConn.Connect(ip, port);
                        SetIOControl();
                        WriteDebugMsg($"重新连接成功!!");
                        break;
                    }
                    catch { }
                    WriteDebugMsg($"第{cnt}重连失败！");
                    cnt++;
                }
                catch {}
            }
        }
        public void SetIOControl()
        {
            //设置Keep-Alive,空闲3s后开始探测, 探测间隔3s
            uint dummy = 0;
            // Builds the 12-byte block for KeepAliveValues: three uint fields at offsets 0, 4 and
            // 8 hold on/off (1), the idle time and the probe interval in milliseconds.
            byte[] inOptionValues = new byte[System.Runtime.InteropServices.Marshal.SizeOf(dummy) * 3];
            BitConverter.GetBytes((uint)1).CopyTo(inOptionValues, 0);
            BitConverter.GetBytes((uint)3000).CopyTo(inOptionValues, System.Runtime.InteropServices.Marshal.SizeOf(dummy));
            BitConverter.GetBytes((uint)3000).CopyTo(inOptionValues, System.Runtime.InteropServices.Marshal.SizeOf(dummy) * 2);
            sConn.IOControl(System.Net.Sockets.IOControlCode.KeepAliveValues, inOptionValues, null);
        }

        public bool CheckServerPort(IPAddress ipStr)
        {
            bool pingable = false;
            using (System.Net.NetworkInformation.Ping pingSender = new System.Net.NetworkInformation.Ping())
            {
                System.Net.NetworkInformation.PingOptions options = new System.Net.NetworkInformation.PingOptions();
                options.DontFragment = true;

                // The ping carries an 8-byte ASCII payload with DontFragment set. Any status other
                // than Success counts as unreachable, and an exception from Send reaches OpenConnect's
                // catch.
                string data = "ffffffff";
                byte[] buffer = System.Text.Encoding.ASCII.GetBytes(data);
                int timeout = 800;
                System.Net.NetworkInformation.PingReply reply = pingSender.Send(ipStr, timeout, buffer, options);
                if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                {
                    pingable = true;
                }
                else
                {
                    pingable = false;
                }
            }
            return pingable;
        }
    }

    /// <summary>
    /// Signature for handlers that receive one BaseFrame.
    /// </summary>
    public delegate void ActiveUploadMessageCallback(BaseFrame frame);
}

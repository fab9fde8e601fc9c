/*
 * Drives a serial link: the constructor turns a "port:baud[:parity:data:stop]" string into port
 * settings, OpenConnect opens the port and starts the receive, process and callback workers, and
 * SendSingleFrame writes encoded frames. A pool thread reads raw bytes into the shared
 * receiveBufferManager under LockReceiveBuffer, waiting while it is full and pulsing waiters after
 * each write. CloseConnect clears IsStartReceive to end that loop and disposes the port through
 * MySerialPort.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using SolnoNor.Protocol;
using System.Threading;

namespace SolnoNor.MyConnect
{
    public class SerialConnect : BaseConnect
    {
        MySerialPort _COM = null;
        static int _BuffLen = 1024;
        int _SendTimeOut = 20; //发送超时时间
        int _RcvTimeOut = 20; //接收超时时间
        byte[] _RcvBuff = new byte[_BuffLen];
        static Dictionary<string, Parity> DIC_Parity = new Dictionary<string, Parity>() { { "e", Parity.Even }, { "m", Parity.Mark }, { "n", Parity.None }, { "o", Parity.Odd }, { "s", Parity.Space } };

        public SerialConnect(string portParam = "COM1:115200")
        {
            ConnectName = portParam;
            ConnectType = (int)MyEnum.ConnectionType.RS232;
            // Defaults are appended unless already present, so "COM3:9600" becomes
            // "COM3:9600:n:8:1". "COM3:9600:e:7:1" becomes "COM3:9600:e:7:1:n:8:1"; Init reads
            // only the first five fields, so e, 7 and 1 still apply.
            if (!portParam.EndsWith(":n:8:1"))
            {
                portParam += ":n:8:1";
            }
            Init(portParam);
        }

        private void Init(string portParam = "COM1:115200:n:8:1")
        {
            try
            {
                _COM = new MySerialPort();
                string[] ps = portParam.Split(':');

                // WriteTimeout is in milliseconds, so 20 * 1000 gives a 20-second write timeout.
                _COM.WriteTimeout = _SendTimeOut * 1000;
                _COM.PortName = ps[0];
                _COM.BaudRate = int.Parse(ps[1]);
                // Parity is chosen by its letter in either case. A letter outside e, m, n, o and s
                // throws KeyNotFoundException, which is rewrapped below.
                _COM.Parity = DIC_Parity[ps[2].ToLower()];
                _COM.DataBits = int.Parse(ps[3]);
                // "1" gives One, "2" is then overridden to Two, and any other text leaves
                // OnePointFive.
                _COM.StopBits = ps[4].Equals("1") ? StopBits.One : StopBits.OnePointFive;
                _COM.StopBits = ps[4].Equals("2") ? StopBits.Two : _COM.StopBits;
            }
            catch (Exception e)
            {
                throw new Exception($"SerialConnect-Init()发现异常:{e.Message}");
            }
        }

        public override bool IsConnected()
        {
            return _COM.IsOpen;
        }
        public override bool OpenConnect()
        {
            try
            {
                // The port must be open before the receive worker starts, because that worker
                // calls Read on it at once. Any failure here is logged and returned as false.
                _COM.Open();
                StartReceive();
                StartProcess();
                ProcessCallBack();
                WriteDebugMsg("打开串口成功！");
                return true;
            }
            catch (Exception e)
            {
                WriteDebugMsg($"MySerialPort-OpenPort()发现异常:{e.Message}");
                return false;
            }
        }
        public override void CloseConnect()
        {
            try
            {
                // Clearing the flag lets the receive loop end after its current Read returns or
                // fails.
                IsStartReceive = false;
                if (_COM != null && _COM.IsOpen)
                {
                    _COM.Dispose();
                }
            }
            catch (Exception e)
            {
                WriteDebugMsg($"MySerialPort-ClosePort()发现异常:{e.Message}");
            }
        }
        public override bool SendSingleFrame(BaseFrame frame)
        {
            try
            {
                if (_COM.IsOpen)
                {
                    byte[] pCmd = null;
                    // When Is485 is set, the frame is flagged through CW_13 and given _485Mac as
                    // Serial_Mac before it is encoded with true.
                    if (Is485)
                    {
                        frame.CW.CW_13 = "1";
                        frame.Serial_Mac = _485Mac;
                        pCmd = frame.GetFreamData(true);
                    }
                    else
                    {
                        pCmd = frame.GetFreamData(false);
                    }

                    LastProcessFrame = null;
                    _COM.Write(pCmd, 0, pCmd.Length);
                    WriteDebugMsg($"Send：{MyHelper.MyString.ByteToString(pCmd)}");
                    return true;
                }
            }
            catch (Exception e)
            {
                WriteDebugMsg($"组包发生异常：{e.Message}");
            }
            return false;
        }
        public override void StartReceive()
        {
            System.Threading.ThreadPool.QueueUserWorkItem(o =>
            {
                while (IsStartReceive)
                {
                    try
                    {
                        // Read errors, timeouts included, are only logged and the loop retries after
                        // a short pause, so the worker keeps running until IsStartReceive is cleared.
                        int recvLen = _COM.Read(receiveBuffer, 0, receiveBuffer.Length);
                        if (recvLen > 0)
                        {
                            lock (LockReceiveBuffer)
                            {
                                // If the new bytes would push the shared buffer past
                                // MAX_BUFFER_LEN, the worker waits up to 10 s per round for the
                                // consumer to drain it. PulseAll then wakes threads waiting for
                                // data.
                                while ((recvLen + receiveBufferManager.DataCount) > MAX_BUFFER_LEN)
                                {
                                    System.Threading.Monitor.Wait(LockReceiveBuffer, 1000 * 10);
                                }
                                receiveBufferManager.WriteBuffer(receiveBuffer, 0, recvLen);
                                System.Threading.Monitor.PulseAll(LockReceiveBuffer);
                            }
                        }

                    }
                    catch (Exception)
                    {
                        WriteDebugMsg($"...");
                        Thread.Sleep(_RcvTimeOut);
                    }
                }
            });
        }
    }
    /// <summary>
    /// Serial port with its own Dispose that hides the inherited one, so calls made through a
    /// MySerialPort reference use this version.
    /// </summary>
    internal class MySerialPort : SerialPort
    {
        public void Dispose()
        {
            // Dispose(true), which closes BaseStream, runs only while the port name is still
            // listed by the system. For a vanished port, Dispose(false) runs, and the override
            // does nothing for it.
            string[] ports = SerialPort.GetPortNames();
            foreach (var item in ports)
            {
                if (this.PortName.Equals(item))
                {
                    this.Dispose(true);
                    return;
                }
            }
            this.Dispose(false);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    this.BaseStream.Close();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);

            }
        }
    }
}

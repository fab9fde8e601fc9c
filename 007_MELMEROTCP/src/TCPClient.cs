/*
 * Keeps one TCP connection to a fixed server, sends text encoded with a chosen encoding, and
 * gathers incoming bytes on a background thread. SendData connects on demand through Start, which
 * resets the receive list, opens the socket, takes its stream and launches ReadData. ReadData
 * appends each chunk to a list shared under lockObj and also passes the chunk to the optional
 * callback. GetReceivedBytes and GetReceivedString take the list's contents and empty it. A null
 * NetStream marks the link as down for both sending and reading, and Stop tears the link down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Threading;

namespace MELMERO.TCP
{
    public class TCPClient
    {
        private String ServerIP { get; set; }
        private int Port { get; set; }
        private TcpClient ClientObj = null;
        private Object lockObj = new Object();
        /// <summary>
        /// Written by the reader thread and emptied by callers, so every change to it happens
        /// inside lock (lockObj).
        /// </summary>
        private List<Byte> ReceivedData = new List<byte>();
        private Encoding MessageEncoding = Encoding.Default;
        private Thread CheckInput = null;
        private Boolean ProcessActive = false;
        private NetworkStream NetStream = null;
        /// <summary>
        /// A value of zero or less means no limit; a positive value caps how many bytes
        /// ReceivedData keeps.
        /// </summary>
        private int InccomeBufferLen = 0;
        public delegate void OnReceiveData(Byte[] IncomTCPData);
        /// <summary>
        /// Invoked on the reader thread, not on the thread that called Start.
        /// </summary>
        public OnReceiveData dlgOnReceiveData = null;

        /// <summary>
        /// Only stores settings; no connection is made until Start or the first SendData.
        /// </summary>
        public TCPClient(string ServerIP, int Port, Encoding MessageEncoding, int InccomeBufferLen = 0)
        {
            this.ServerIP = ServerIP;
            this.Port = Port;
            this.InccomeBufferLen = InccomeBufferLen;
            if (MessageEncoding != null)
                this.MessageEncoding = MessageEncoding;
            else
                this.MessageEncoding = Encoding.Default;
        }
        /// <summary>
        /// Returns 1 on success and also for null or whitespace text, which sends nothing; returns
        /// 0 with Status set when connecting or writing fails.
        /// </summary>
        public int SendData(String DataToSend, out String Status)
        {
            Status = String.Empty;
            //Отправка
            if (String.IsNullOrWhiteSpace(DataToSend))
                return 1;
            //Подключение, если не подключен. 
            if (NetStream == null)
            {
                if (!this.Start(out Status))
                {
                    return 0;
                }
            }
            //Если еще NULL
            if (NetStream == null)
            {
                // The reader thread may already have cleared NetStream if the server closed the
                // link right after Start.
                Status = "Отсутствует соединение TCP";
                return 0;
            }
            Byte[] Indata;
            try
            {
                Indata = this.MessageEncoding.GetBytes(DataToSend);
                NetStream.Write(Indata, 0, Indata.Length);
            }
            catch (Exception ex)
            {
                Status = ex.Message;
                return 0;
            }
            return 1;
        }
        //Прочитать данные из потока NetStream
        private void ReadData()
        {
            // At most 256 bytes are taken per Read, so a longer message arrives over several
            // passes and several callback calls.
            Byte[] bytes = new Byte[256];
            int i;
            int Offset;
            while (ProcessActive && (NetStream != null))
            {
                try
                {
                    // Clear the array.
                    Array.Clear(bytes, 0, bytes.Length);
                    // Blocks until data arrives; a result of 0 means the remote side closed the
                    // connection.
                    i = NetStream.Read(bytes, 0, bytes.Length);
                    //Соединение закрыто удаленной стороной
                    if (i == 0)
                    {
                        // Clearing NetStream ends this loop and makes the next SendData reconnect
                        // through Start.
                        NetStream = null;
                        break;
                    }
                    lock (lockObj)
                    {
                        //Если считано что то, то сохранить
                        if (i > 0)
                        {
                            ReceivedData.AddRange(bytes.Take(i));
                        }
                        //Если входной буфер ограничен
                        if (InccomeBufferLen > 0)
                        {
                            // Example: limit 100 and 130 bytes held gives Offset 30, so
                            // RemoveRange(100, 30) drops the 30 newest bytes and keeps the first
                            // 100.
                            Offset = ReceivedData.Count - InccomeBufferLen;
                            if (Offset > 0)
                            {
                                ReceivedData.RemoveRange(InccomeBufferLen, Offset);
                            }
                        }
                    }
                    //Если определен коллбэк на входящие данные, то передать
                    if (dlgOnReceiveData != null)
                    {
                        if (i > 0)
                        {
                            // Exceptions from the callback are swallowed so they cannot end the
                            // reader loop.
                            try
                            {
                                dlgOnReceiveData(bytes.Take(i).ToArray());
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch
                {
                    // Any read failure, including one caused by Stop closing the socket, marks the
                    // connection as down and ends the thread.
                    NetStream = null;
                    break;
                }
                Thread.Sleep(50);
            }
        }
        //Чтепние входящих данных 
        /// <summary>
        /// "Срезает" из буфера все принятые байты и возвращает их в виде массива байтов.
        /// </summary>
        /// <returns></returns>
        public Byte[] GetReceivedBytes()
        {
            //Если нет данных, то завершить
            if (ReceivedData.Count == 0)
                return new Byte[] { };
            //Иначе считать данные
            Byte[] Temp = new byte[ReceivedData.Count];
            lock (lockObj)
            {
                // Copying and clearing under the same lock keeps a chunk added by the reader from
                // landing between the two steps and being lost.
                Temp = ReceivedData.ToArray();
                ReceivedData.Clear();
            }
            return Temp;
        }
        /// <summary>
        /// "Срезает" и считывает полностью очередь принятых данных по сети, преобразуя ее 
        /// к строчному значению.
        /// </summary>
        /// <returns>
        /// Прочитанная строка.
        /// </returns>
        public String GetReceivedString()
        {
            Byte[] Temp = GetReceivedBytes();
            if (Temp == null)
                return String.Empty;
            if (Temp.Length == 0)
                return String.Empty;
            try
            {
                // Bytes are decoded with the same encoding used for sending; a decoding error
                // yields an empty string.
                return MessageEncoding.GetString(Temp);
            }
            catch
            {
                return String.Empty;
            }
        }
        /// <summary>
        /// Every call creates a new TcpClient and a new reader thread, and pending received bytes
        /// are discarded first.
        /// </summary>
        public Boolean Start(out String Staus)
        {
            Staus = String.Empty;
            try
            {
                //Сбросить принимаемые данные
                lock (lockObj)
                {
                    if (ReceivedData == null)
                        ReceivedData = new List<byte>();
                    else
                        ReceivedData.Clear();
                }
                //Открыть порт
                ClientObj = new TcpClient();
                ClientObj.Connect(this.ServerIP, this.Port);
                NetStream = ClientObj.GetStream();
                //Запустить процедуру чтения данных
                ProcessActive = true;
                CheckInput = new Thread(ReadData);
                CheckInput.IsBackground = true;
                CheckInput.Start();
                // Pauses 100 ms after starting the reader before reporting success.
                Thread.Sleep(100);
            }
            catch (Exception ex)
            {
                Staus = ex.Message;
                NetStream = null;
                // Closes the client created by this call when Connect or GetStream fails.
                if (ClientObj != null)
                    ClientObj.Close();
                return false;
            }
            return true;
        }
        public Boolean Stop(out String Staus)
        {
            Staus = String.Empty;
            try
            {
                // Cleared first so the reader loop stops at its next check even if the abort does
                // not reach it.
                ProcessActive = false;
                //Освободить принимаемые данные
                lock (lockObj)
                {
                    if (ReceivedData != null)
                        ReceivedData.Clear();
                }
                //Отстановит поток, если он был запущен
                if (CheckInput != null)
                {
                    CheckInput.Abort();
                }
                NetStream = null;
                // If Start never succeeded, ClientObj is null here, so the exception is caught and
                // Stop returns false with its message.
                ClientObj.Close();
                ClientObj = null;
            }
            catch (Exception ex)
            {
                Staus = ex.Message;
                return false;
            }
            return true;
        }
    }
}

/*
 * Wraps three WCF connections to an RFID server: a publisher proxy, a command proxy, and a duplex
 * subscription channel whose callback object is this instance. The constructors build endpoint
 * configuration names from the protocol, optionally with a remote IP suffix, and create the
 * proxies. Batches arriving through OnEvent are stored in a concurrent dictionary keyed by message
 * ID. Background threads drain that dictionary and raise MessageEvent for each message.
 * ExecCommand runs commands one at a time with retries, and KeepAlive and ForceKeepAlive ping the
 * subscription, handing any failure to SubscribeReconnectionHelper to rebuild the channel and
 * resubscribe. StartReadMessage must set the processing flag before delivered messages are
 * handled.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using MELMERO.CommunicationClient.Interfaces;
using System.Threading;
using MELMERO.CommunicationClient.PublisherFaultResilenceHelper;
using MELMERO.CommunicationClient.SubscriberFaultResilenceHelper;
using System.Net;
namespace MELMERO.CommunicationClient
{
    /// <summary>
    /// One object serves as the command client and as the subscription callback target, because
    /// CreateProxySub wraps this instance in the InstanceContext the server calls back through.
    /// </summary>
    public class Communicate : IEvent, ICommunicate, IProxy
    {

        /// <summary>
        /// Held for the whole retry loop in ExecCommand, so only one command at a time uses
        /// ProxyCom.
        /// </summary>
        private readonly object lockCommandProc = new object();


        /// <summary>
        /// Readers to replay after a reconnect: Resubscribe subscribes each one again, and
        /// StopProcessing unsubscribes each one and then empties the list.
        /// </summary>
        private readonly List<string> _readerNames = new List<string>();

        /// <summary>
        /// Event log source that LogError uses when ClientName is blank.
        /// </summary>
        public const string EventLogSource = "MELMERO Communication Server";
        public bool CommunicationError = false;
        public bool IsSubscribed { get; set; }
        private const int MaxInputQueueLength = 5000;
        /// <summary>
        /// Time of the last keep-alive sent. KeepAlive compares it with KEEP_ALIVE_TIME to decide
        /// whether a plain ping is due. Access it through LastSendEvent, which takes
        /// lockLastSendEvent.
        /// </summary>
        public DateTime _LastSendEvent = DateTime.Now;
        public object lockLastSendEvent = new object();
        /// <summary>
        /// Refreshed by every non-null OnEvent batch. Once this is KEEP_ALIVE_TIME seconds old,
        /// KeepAlive sends KeepAlive(true) instead of KeepAlive(false).
        /// </summary>
        public DateTime _LastReceiveEvent = DateTime.Now;
        public object lockLastReceiveEvent = new object();
        private string _ClientName = "";
        /// <summary>
        /// Gate for every processing thread: StartReadMessage sets it, StopReadMessage clears it,
        /// and ProcIncomeMessages returns once it is false.
        /// </summary>
        private bool MessageProcessingOn { get; set; }
        /// <summary>
        /// Pending incoming messages keyed by DictionaryID. A later message with the same key
        /// replaces one not yet handled, so only the newest per key is delivered. Delivery follows
        /// dictionary enumeration order, not arrival order.
        /// </summary>
        public ConcurrentDictionary<string, RFIDMessage> curClientProcMsgList = new ConcurrentDictionary<string, RFIDMessage>();
        /// <summary>
        /// Used as a set of running processing threads. StopReadMessage waits on each entry, and
        /// each thread removes itself in its finally block.
        /// </summary>
        private ConcurrentDictionary<Thread, byte> IncomeMessageProcessor = new ConcurrentDictionary<Thread, byte>();
        /// <summary>
        /// First processing thread, started by OnEvent. Helper threads compare themselves with it
        /// to decide whether to exit once the queue is empty.
        /// </summary>
        private Thread MainIncomeMessageProcessor = null;

        public List<string> ReaderNames { get { return _readerNames; } }
        public string ProxyPubProtocol { get; set; }
        public string ProxySubProtocol { get; set; }
        public string CommandProxyProtocol { get; set; }
        /// <summary>
        /// True while a reconnect of the command channel is running. Concurrent isServerOnline
        /// callers wait on it instead of rebuilding the proxy a second time.
        /// </summary>
        private bool _ReconnectProxyComAlive = false;
        private object lockReconnectProxyComAlive = new object();
        /// <summary>
        /// True while a command is executing. WaitForExecCommand makes other callers poll until it
        /// clears.
        /// </summary>
        private bool _ExecCommandAlive = false;
        private object lockExecCommandAlive = new object();
        private bool _SendMessageAlive = false;
        private object lockSendMessageAlive = new object();
        private ISubscription _proxySub;
        public PublisherProxy ProxyPub { get; set; }
        public CommandProxy ProxyCom { get; set; }
        /// <summary>
        /// Factory for the duplex subscription channel. StartReadMessage rebuilds it when it is
        /// Closed or Faulted, and the reconnect helper aborts it before rebuilding.
        /// </summary>
        private ChannelFactory<ISubscription> _cfSub;
        /// <summary>
        /// Both constructors point this at ExecCommand.
        /// </summary>
        public CommandHandler OnComand;
        public event MessageEventHandler MessageEvent;
        public delegate void MessageEventHandler(object sender, RFIDMessage e);
        /// <summary>
        /// Counts the publisher as broken when the proxy or its channel is missing, when the
        /// channel is in any state other than Opened, or when reading the state throws.
        /// </summary>
        public bool IsPubChannelBroked
        {
            get
            {
                try
                {
                    if (ProxyPub == null) return true;
                    if (ProxyPub.InnerChannel == null) return true;
                    return ProxyPub.InnerChannel.State!=CommunicationState.Opened;
                }
                catch
                {
                    return true;
                }
            }
        }
        public DateTime LastSendEvent
        {
            get
            {
                lock (lockLastSendEvent) { return _LastSendEvent; }
            }
            set
            {
                lock (lockLastSendEvent) { _LastSendEvent = value; }
            }
        }
        public DateTime LastReceiveEvent
        {
            get
            {
                lock (lockLastReceiveEvent) { return _LastReceiveEvent; }
            }
            set
            {
                lock (lockLastReceiveEvent) { _LastReceiveEvent = value; }
            }
        }
        public string ClientName { get { return _ClientName; } set { _ClientName = value; } }
        /// <summary>
        /// Builds an event log entry from a header line, the exception type and the message. For an
        /// inner exception only the word InnerException is appended, not its text. The entry is
        /// written under ClientName as source, or EventLogSource when ClientName is blank, and any
        /// error while writing is swallowed so logging never throws.
        /// </summary>
        public void LogError(Exception excData, EventLogEntryType messageType, string msgHeader = "")
        {
            if (excData == null) return;
            try
            {
                // A blank header falls back to ClientName. For example, header "" and ClientName
                // "Gate1" start the entry with "Gate1" and a newline; when both are blank the
                // entry starts with the exception type.
                string msgData = (string.IsNullOrWhiteSpace(msgHeader) ? (string.IsNullOrWhiteSpace(ClientName) ? "" : ClientName + Environment.NewLine) : msgHeader + Environment.NewLine);
                msgData += excData.GetType() + Environment.NewLine;
                msgData += (string.IsNullOrWhiteSpace(excData.Message) ? "" : excData.Message);
                if (excData.InnerException != null)
                {
                    msgData += (Environment.NewLine + Environment.NewLine);
                    msgData += "InnerException";
                }
                EventLog.WriteEntry(string.IsNullOrWhiteSpace(ClientName) ? EventLogSource : ClientName, msgData, messageType);
            }
            catch { }
        }

        public void CreateProxyCom()
        {
            ProxyCom = new CommandProxy(CommandProxyProtocol);
        }

        public void CreateProxyPub()
        {
            if (string.IsNullOrWhiteSpace(ProxyPubProtocol))
            {
                throw new Exception("Протокол подключения не определен");
            }
            ProxyPub = new PublisherProxy(ProxyPubProtocol);
        }
       
        /// <summary>
        /// A blank endpoint name throws instead of returning false. If creating the factory or
        /// channel fails, the error is logged and false is returned; a factory already assigned
        /// stays in _cfSub.
        /// </summary>
        public bool CreateProxySub()
        {
            
                if (string.IsNullOrWhiteSpace(ProxySubProtocol))
                {
                    throw new Exception("Протокол подключения не определен");
                }
                try
                {
                    // Server callbacks on this channel call OnEvent on this instance.
                    _cfSub = new DuplexChannelFactory<ISubscription>(new InstanceContext(this), ProxySubProtocol);
                    _proxySub = _cfSub.CreateChannel();

                }
                catch (Exception ex)
                {
                    LogError(ex, EventLogEntryType.Error, "Communicate (Client \"CreateProxySub\").ProcMessageArray.Exception:");
                    return false;
                }
            
            return true;
        }

        /// <summary>
        /// Maps the protocol to local endpoint configuration names; for example, TCP gives tcpPub,
        /// tcpCom and tcpSub. Any other protocol value throws before a proxy is created.
        /// </summary>
        internal Communicate(ProtocolType protocolType)
        {
            curClientProcMsgList = new ConcurrentDictionary<string, RFIDMessage>();
            OnComand = ExecCommand;
            ProxyPubProtocol = null;
            CommandProxyProtocol = null;
            ProxySubProtocol = null;
            switch (protocolType)
            {
                case ProtocolType.HTTP:
                    {
                        ProxyPubProtocol = "httpPub";
                        CommandProxyProtocol = "httpCom";
                        ProxySubProtocol = "httpSub";
                        break;
                    }
                case ProtocolType.IPC:
                    {
                        ProxyPubProtocol = "pipePub";
                        CommandProxyProtocol = "pipeCom";
                        ProxySubProtocol = "pipeSub";
                        break;
                    }
                case ProtocolType.TCP:
                    {
                        ProxyPubProtocol = "tcpPub";
                        CommandProxyProtocol = "tcpCom";
                        ProxySubProtocol = "tcpSub";
                        break;
                    }
                default:
                    {
                        throw new Exception("Указанный тип протокола соединения не поддерживается : " + protocolType);
                    }
            }
            CreateProxyPub();
            CreateProxyCom();
            // Kept on the publisher proxy because KeepAlive and ForceKeepAlive read the protocol
            // from ProxyPub.SubscriptionProtocol when they reconnect.
            ProxyPub.SubscriptionProtocol = protocolType;
            // _proxySub is null in a new instance, so the subscription channel is always built
            // here through CreateSubService.
            if (_proxySub == null)
            {
                CreateSubService(protocolType);
            }
        }

        internal Communicate(ProtocolType protocolType, IPAddress remoteAddress)
        {
            ProxyPubProtocol = null;
            CommandProxyProtocol = null;

            OnComand = ExecCommand;

            string res = remoteAddress.ToString();
            res = "_" + res;

            switch (protocolType)
            {
                case ProtocolType.HTTP:
                    {
                        ProxyPubProtocol = "httpPub" + res;
                        CommandProxyProtocol = "httpCom" + res;
                        ProxySubProtocol = "httpSub" + res;
                        break;
                    }
                case ProtocolType.IPC:
                    {
                        if (remoteAddress.ToString() != "127.0.0.1") { throw new Exception("Подключение с использованием именованных каналов не доступно для удаленных сервисов"); }
                        ProxyPubProtocol = "pipePub" + res;
                        CommandProxyProtocol = "pipeCom" + res;
                        ProxySubProtocol = "pipeSub" + res;
                        break;
                    }
                case ProtocolType.TCP:
                    {
                        ProxyPubProtocol = "tcpPub" + res;
                        CommandProxyProtocol = "tcpCom" + res;
                        ProxySubProtocol = "tcpSub" + res;
                        break;
                    }
                default:
                    {
                        throw new Exception("Указанный тип протокола соединения не поддерживается : " + protocolType);
                    }
            }
            CreateProxyPub();
            CreateProxyCom();
            ProxyPub.SubscriptionProtocol = protocolType;
        }

        /// <summary>
        /// On finalization, stops the processing threads and closes the subscription factory.
        /// </summary>
        ~Communicate()
        {
            StopReadMessage();
        }

        public string ComServerID { get; set; }

        public ProtocolType SubscriptionProtocol { get; set; }

        /// <summary>
        /// Server callback carrying a batch. Each message is upserted by DictionaryID, so
        /// duplicates within a batch collapse to the last one. A batch that finds no main
        /// processing thread starts one. A null batch returns early and does not refresh LastReceiveEvent.
        /// </summary>
        public void OnEvent(RFIDMessage[] e)
        {
            if (e == null) return;
            
            e.ToList().ForEach(item =>     {  curClientProcMsgList.AddOrUpdate(item.DictionaryID, item, (exKey, exVal) => {  return item; }); });

            if (MainIncomeMessageProcessor == null)
            {
                MainIncomeMessageProcessor = new Thread(ProcIncomeMessages) { IsBackground = true };
                MainIncomeMessageProcessor.Start();
            }

         
            LastReceiveEvent = DateTime.Now;
        }

        /// <summary>
        /// Body of every processing thread. Every 20 ms it drains the queue one message at a time
        /// and raises MessageEvent for each. The main thread keeps polling while
        /// MessageProcessingOn is true, and helper threads leave once the queue is empty. The
        /// thread registers itself so StopReadMessage can wait for it, and the finally block
        /// deregisters it.
        /// </summary>
        private void ProcIncomeMessages()
        {
            try
            {
                // централизованная обработка стэка входящих сообщений
                try
                {


                    if(!IncomeMessageProcessor.ContainsKey(Thread.CurrentThread)) IncomeMessageProcessor.TryAdd(Thread.CurrentThread, 0);

                    RFIDMessage curmsg = null;
                    while (MessageProcessingOn)
                    {
                       Thread.Sleep(20);

                        try
                        {
                            int ii = 0;
                            while (!curClientProcMsgList.IsEmpty)
                            {
                                if (!MessageProcessingOn) return;
                                ii++;
                                // Every 200 messages the thread pauses 20 ms. If more than 100
                                // messages are still waiting and fewer than 5 threads are
                                // registered, it starts a helper. For example, 350 queued messages
                                // with one thread adds a second thread.
                                if (ii > 200)
                                {
                                    ii = 0;
                                    if(curClientProcMsgList.Count>100 && IncomeMessageProcessor.Count<5) (new Thread(ProcIncomeMessages) { IsBackground = true }).Start();
                                    Thread.Sleep(20);
                                }
                                curmsg = null;
                                try
                                {
                                    // Takes the first enumerated key it manages to remove. Another
                                    // thread may already have removed a key, and a failed
                                    // TryRemove moves on to the next one.
                                    foreach (KeyValuePair<string, RFIDMessage> kpv in curClientProcMsgList)
                                    {
                                        if (curClientProcMsgList.TryRemove(kpv.Key, out curmsg))
                                        {
                                            break;
                                        }
                                    }
                                }
                                catch
                                {
                                }
                                // Nothing was removed because other threads took the visible
                                // entries, so the loop re-checks IsEmpty.
                                if (curmsg == null)
                                {
                                    continue;
                                }

                                try
                                {
                                    // Exceptions from a handler are logged per message, so one
                                    // failing message does not stop the loop.
                                    MessageEvent.Invoke(this, curmsg);
                                }
                                catch (Exception exmsg)
                                {
                                    if(!(exmsg is ThreadAbortException)) LogError(exmsg, EventLogEntryType.Error, "Communicate (MessageEvent.Invoke) Exception:");
                                }
                           }
                           
                            // Only the main thread keeps polling; helper threads end here once the
                            // queue is drained.
                            if(MainIncomeMessageProcessor!= Thread.CurrentThread) {break;}
                        }
                        catch (Exception ex)
                        {
                            if(!(ex is ThreadAbortException)) LogError(ex, EventLogEntryType.Error, "Communicate (Client ProcIncomeMessages) Exception:");
                        }
                    }
                }
                catch 
                {
                }
           }
            finally
            {
                byte val1;
                IncomeMessageProcessor.TryRemove(Thread.CurrentThread, out val1);
                // The next batch starts a new main thread once this one has ended.
                if (MainIncomeMessageProcessor == Thread.CurrentThread) MainIncomeMessageProcessor = null;
            }
        }

        /// <summary>
        /// Stops the threads, discards pending messages, unsubscribes every reader and empties the
        /// list. Any exception silently skips the remaining steps.
        /// </summary>
        private void StopProcessing()
        {
            try
            {
                StopReadMessage();
                curClientProcMsgList.Clear();
               
                lock (ReaderNames)
                {
                    foreach (string ss in ReaderNames)
                    {
                         ProxySub.UnSubscribe(ss);
                    }
                    ReaderNames.Clear();
                }
            }
            catch { }
        }

        /// <summary>
        /// Turns processing on. It rebuilds the subscription channel only when there is no factory
        /// or the factory is Closed or Faulted; a factory in the Created or Opened state is reused.
        /// </summary>
        public void StartReadMessage()
        {
            MessageProcessingOn = true;
            if (_cfSub == null)
            {
                CreateProxySub();
            }
            else
            {
                if(_cfSub.State == CommunicationState.Closed || _cfSub.State == CommunicationState.Faulted)
                {
                    CreateProxySub();
                }
            }
        }

        /// <summary>
        /// Clears the flag, then takes each registered thread, removes it from the set and waits up
        /// to 30 s for it to end before aborting it. Each thread gets its own window, so three
        /// stuck threads can make this call take about 90 s. The subscription factory is closed
        /// afterwards.
        /// </summary>
        public void StopReadMessage()
        {
            MessageProcessingOn = false;
            try
            {
                DateTime dtstart = DateTime.Now;
                if (!IncomeMessageProcessor.IsEmpty)
                {
                    byte bb = 0;
                    while (!IncomeMessageProcessor.IsEmpty)
                    {
                        dtstart = DateTime.Now;
                        try
                        {
                            KeyValuePair<Thread,byte> ss = IncomeMessageProcessor.ToArray()[0];
                            IncomeMessageProcessor.TryRemove(ss.Key,out bb);
                            while (ss.Key.IsAlive && DateTime.Now.CompareTo(dtstart.AddSeconds(30))<0) Thread.Sleep(50);
                            if (ss.Key.IsAlive) ss.Key.Abort();
                        }
                        catch { }
                    }
                }
                
            }
            catch { }
            
             try
            {
                try
                {
                    // Closing the factory also closes the channels it created, which ends server
                    // callbacks to this instance.
                    _cfSub.Close();
                }
                catch { }
            }
                catch (Exception ex)
                {
                    LogError(ex, EventLogEntryType.Error, "Communicate (Client).StopReadMessage.Exception:");
                }
            
        }

        /// <summary>
        /// Builds a new subscription factory and channel from the current ProxySubProtocol.
        /// </summary>
        public void ReconnectProxySub()
        {
            CreateProxySub();
        }

        /// <summary>
        /// Доступность удаленного сервера
        /// </summary>
        public bool isServerOnline
        {
            // Returns true at once when the command channel is open. Otherwise the first caller
            // runs ReconnectProxyCom, and concurrent callers poll every 20 ms until it finishes.
            // All callers then read the state again. One call can block for up to three 10-second
            // open attempts.
            get
            {
                if (ProxyCom.InnerChannel.State == CommunicationState.Opened) return true;
                if (!ReconnectProxyComAlive)
                {
                    ReconnectProxyCom(false);
                }
                else
                {
                    while (ReconnectProxyComAlive) Thread.Sleep(20);
                }
                return ProxyCom.InnerChannel.State == CommunicationState.Opened;
            }
        }

        private bool ReconnectProxyComAlive
        {
            get
            {
                lock (lockReconnectProxyComAlive)
                {
                    return _ReconnectProxyComAlive;
                }
            }
            set
            {
                lock (lockReconnectProxyComAlive)
                {
                    _ReconnectProxyComAlive = value;
                }
            }

        }

        /// <summary>
        /// Atomic test-and-set: exactly one caller gets true and marks the reconnect as running;
        /// every other caller gets false.
        /// </summary>
        private bool WaitForReconnectProxyCom()
        {
            lock (lockReconnectProxyComAlive)
            {
                if (_ReconnectProxyComAlive) return false;
                _ReconnectProxyComAlive = true;
                return _ReconnectProxyComAlive;
            }
        }
        /// <summary>
        /// Переподключиться к каналу управления. Может использоваться в случае ошибки связи ClientBase<T>.InnerChannel.State
        /// </summary>


        public void ReconnectProxyCom(bool WriteLog)
        {
            // Returns at once if a reconnect is already running. Otherwise it aborts the old
            // command channel and builds a new proxy. If the new proxy is not open, it tries up to
            // three times to open it with a 10 s timeout each, pausing 50 ms after an attempt that
            // returns without opening.
            if (!WaitForReconnectProxyCom()) return;
           
                try
                {
                    if (ProxyCom != null) if (ProxyCom.InnerChannel != null ) ProxyCom.InnerChannel.Abort();
                    CreateProxyCom();
                    
                }
                catch (Exception ex)
                {
                    if (WriteLog) LogError(ex, EventLogEntryType.Information, "Communicate (Client).ReconnectProxyCom.Exception 1:");
                }

                if (ProxyCom.State != CommunicationState.Opened)
                {
                    int ii = 0;
                    while (ii < 3)
                    {
                        try
                        {
                            ProxyCom.InnerChannel.Open(new TimeSpan(0,0,10));
                            if (ProxyCom.State == CommunicationState.Opened)
                            {
                                break;
                            }
                            Thread.Sleep(50);
                        }
                        catch (Exception ex)
                        {
                            if(WriteLog && ii>2) LogError(ex, EventLogEntryType.Information, "Communicate (Client).ReconnectProxyCom.Exception 2:");
                        }
                        ii++;
                    }
                }
                ReconnectProxyComAlive = false;
            
        }

        private bool ExecCommandAlive
        {
            get
            {
                lock (lockExecCommandAlive)
                {
                    return _ExecCommandAlive;
                }
            }
            set
            {
                lock (lockExecCommandAlive)
                {
                    _ExecCommandAlive = value;
                }
            }

        }

        /// <summary>
        /// ExecCommand polls this every 20 ms, so commands run one at a time, with waiting callers
        /// served in no fixed order.
        /// </summary>
        private bool WaitForExecCommand()
        {
            lock (lockExecCommandAlive)
            {
                if (_ExecCommandAlive) return false;
                _ExecCommandAlive = true;
                return _ExecCommandAlive;
           
            }
        }

        /// <summary>
        /// Waits its turn, opens the command factory if needed and calls the server. It retries
        /// when the reply is RFIDCommandGeneralErrorResult or when a call throws. With ii starting
        /// at -1 and maxii at 3 it makes up to four attempts; writes by mask and tag-list writes
        /// set maxii to 1, giving two attempts. If nothing came back, it returns a general error
        /// whose Status holds the last recorded exception text or a no-connection message.
        /// </summary>
        public RFIDCommandResult ExecCommand(RFIDCommand command)
        {
            while (!WaitForExecCommand()) Thread.Sleep(20);
            
                RFIDCommandResult result = null;
                int ii = -1;
                int maxii = 3;
                string resultText = "";
                lock (lockCommandProc)
                {
                    if (command is RFIDCommandWriteTagByMask || command is RFIDCommandWriteListTags) maxii = 1;
                    while (ii < maxii) //вторая попытка выполнения команды после перезагрузки канала при ошибке
                    {
                        ii++;
                        try
                        {
                            // If another thread is already opening the factory, this waits in 50
                            // ms steps instead of opening it again; the else belongs to the inner
                            // if.
                            if (ProxyCom.ChannelFactory.State != CommunicationState.Opened) if (ProxyCom.ChannelFactory.State != CommunicationState.Opening) ProxyCom.ChannelFactory.Open(); else while (ProxyCom.ChannelFactory.State==CommunicationState.Opening) Thread.Sleep(50);
                            result = ProxyCom.ExecCommand(command);
                            CommunicationError = false;
                            if (result.GetType() != typeof(RFIDCommandGeneralErrorResult))
                            {
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The failed channel is aborted, so isServerOnline rebuilds ProxyCom
                            // through ReconnectProxyCom; when the server is back, the next attempt
                            // runs without recording this exception. When it is offline, the error
                            // text is kept and the loop still runs until the attempts are used up.
                            ProxyCom.InnerChannel.Abort();
                            if (isServerOnline)
                            {
                                continue; 
                            }
                            resultText = "Communicate->ExecCommand->Exception:\n" + ex.Message + "\n" + command.ToString();
                        }
                    }
                }
                if (result == null)
                {
                    result = new RFIDCommandGeneralErrorResult()
                    {
                        IsOK = false,
                        Status = string.IsNullOrWhiteSpace(resultText) ? "Отсутствует соединение с сервером RFID" : resultText
                    };
                }
                // Lets the next caller waiting in WaitForExecCommand proceed.
                ExecCommandAlive = false;
            return result;
        }

        private bool SendMessageAlive
        {
            get
            {
                lock (lockSendMessageAlive)
                {
                    return _SendMessageAlive;
                }
            }
            set
            {
                lock (lockSendMessageAlive)
                {
                    _SendMessageAlive = value;
                }
            }
        }

        private bool WateSendMessageAlive()
        {
            lock (lockSendMessageAlive)
            {
                if (_SendMessageAlive) return false;
                SendMessageAlive = true;
                return SendMessageAlive;
            }
        }


        /// <summary>
        /// Resets the subscription endpoint name to the local one for the protocol and rebuilds the
        /// channel. It returns _proxySub, which keeps its previous value if channel creation
        /// failed.
        /// </summary>
        public ISubscription CreateSubService(ProtocolType protocolType)
        {
            #region Получение параметров конфигурации клиента
            switch (protocolType)
            {
                case ProtocolType.HTTP:
                    {
                        ProxySubProtocol = "httpSub";
                        break;
                    }
                case ProtocolType.IPC:
                    {
                        ProxySubProtocol = "pipeSub";
                        break;
                    }
                case ProtocolType.TCP:
                    {
                        ProxySubProtocol = "tcpSub";
                        break;
                    }
                default:
                    {
                        throw new Exception("Указанный тип протокола соединения не поддерживается : " + protocolType);
                    }
            }
            
            #endregion
            CreateProxySub();
            return _proxySub;
        }

        /// <summary>
        /// Remote variant: the endpoint name gets an underscore plus the address, as in the remote
        /// constructor, and named pipes are allowed only for 127.0.0.1.
        /// </summary>
        public ISubscription CreateSubService(ProtocolType protocolType, IPAddress remoteAddress)
        {
            string res = remoteAddress.ToString();
            res = "_"+res;

            switch (protocolType)
            {
                case ProtocolType.HTTP:
                    {
                        ProxySubProtocol = "httpSub" + res;
                        break;
                    }
                case ProtocolType.IPC:
                    {
                        if(remoteAddress.ToString() != "127.0.0.1"){ throw new Exception("Подключение с использованием именованных каналов не доступно для удаленных сервисов");}
                        ProxySubProtocol = "pipeSub" + res;
                        break;
                    }
                case ProtocolType.TCP:
                    {
                        ProxySubProtocol = "tcpSub" + res;
                        break;
                    }
                default:
                    {
                        throw new Exception("Указанный тип протокола соединения не поддерживается : " + protocolType);
                    }
            }
            CreateProxySub();
            return _proxySub;
        }

        public ISubscription ProxySub
        {
            get { return _proxySub; }
        }
                

        public ChannelFactory<ISubscription> ChannelFactorySub
        {
            get { return _cfSub; }
        }

        /// <summary>
        /// Sends both ping kinds at once regardless of the timestamps and records each send. Any
        /// failure, including a null ProxySub, goes to SubscribeReconnectionHelper.Reconnect, and a
        /// failure of that is ignored.
        /// </summary>
        public void ForceKeepAlive()
        {
            try
            {
                ProxySub.KeepAlive(true);
                LastSendEvent = DateTime.Now;
                ProxySub.KeepAlive(false);
                LastSendEvent = DateTime.Now;
            }
            catch
            {
                try
                {
                    SubscribeReconnectionHelper.Reconnect(ProxySub, this, ProxyPub.SubscriptionProtocol);
                }
              catch {               }
            }
        }

        /// <summary>
        /// Chooses the ping. If nothing has been received for KEEP_ALIVE_TIME seconds it sends
        /// KeepAlive(true); otherwise it sends KeepAlive(false) only when the last send is that
        /// old. With the default of 10: last receive 12 s ago sends true; last receive 3 s ago and
        /// last send 11 s ago sends false; both recent sends nothing. A failed ping starts a
        /// reconnect.
        /// </summary>
        public void KeepAlive()
        {
            try
            {
                if (DateTime.Now.CompareTo(LastReceiveEvent.AddSeconds(SubscriberActiveHelper.KEEP_ALIVE_TIME)) > 0)
                {
                    ProxySub.KeepAlive(true);
                    LastSendEvent = DateTime.Now;
                }
                else if (DateTime.Now.CompareTo(LastSendEvent.AddSeconds(SubscriberActiveHelper.KEEP_ALIVE_TIME)) > 0)
                {
                    ProxySub.KeepAlive(false);
                    LastSendEvent = DateTime.Now;
                }
            }
            catch
            {
                try
                {
                    SubscribeReconnectionHelper.Reconnect(ProxySub, this, ProxyPub.SubscriptionProtocol);
                }
                catch
                {
                }
            }
        }

        public delegate RFIDCommandResult CommandHandler(RFIDCommand com);



    }
}

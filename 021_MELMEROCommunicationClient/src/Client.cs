/*
 * Wraps a Communicate connection so callers can subscribe to reader topics, send RFIDMessages and
 * run commands. SendMessage puts outgoing messages into curClientSendMsgList. Every 20 ms,
 * PocPrepMessage threads drain that queue into arrays of at most 200 and put them on msgToSend.
 * ProcSendMessages then sends each array through ProxySub, rebuilding the proxy once if a send
 * fails. Incoming messages arrive through the Communicate MessageEvent and reach the caller's
 * OnMessageEvent handlers. The constructor starts both worker threads and a five-second keep-alive
 * timer, and Close stops them all by clearing serviceStarted, unsubscribing and closing the
 * channel factories.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.Threading;
using MELMERO.CommunicationClient.Interfaces;
using MELMERO.CommunicationClient.SubscriberFaultResilenceHelper;
using System.Timers;

namespace MELMERO.CommunicationClient
{
    /// <summary>
    /// Each instance owns background threads and a timer, so Close should be called when done; the
    /// finalizer also calls it.
    /// </summary>
    public class Client
    {
        /// <summary>
        /// Created in the constructor and set to null at the end of Close; isSubscribed,
        /// isServerOnline and the worker loops check it for null before use.
        /// </summary>
        private Communicate _com;

        public bool isSubscribed
        {
            get { if (_com == null) return false; else return _com.IsSubscribed; }
        }
        public bool isServerOnline
        {
            get { if (_com == null) return false; else return _com.isServerOnline; }
        }

        public delegate void MessageEventHandler(object sender, RFIDMessage e);

        /// <summary>
        /// Raised on the thread that delivers each incoming message, through HandleMessageEvent and
        /// MessageProcessor; a handler's exception is logged, not passed back.
        /// </summary>
        public event MessageEventHandler OnMessageEvent;

        /// <summary>
        /// Kept on the Communicate instance rather than in this class.
        /// </summary>
        public string ClientName
        {
            get { return _com.ClientName; }
            set
            {
                _com.ClientName = value;
            }
        }

        /// <summary>
        /// Static, so setting it changes the shared SubscriberActiveHelper value for every Client
        /// in the process.
        /// </summary>
        public static int KEEP_ALIVE_TIME
        {
            get { return SubscriberActiveHelper.KEEP_ALIVE_TIME; }
            set { SubscriberActiveHelper.KEEP_ALIVE_TIME = value; }
        }

        /// <summary>
        /// Passes a null address to the main constructor, so Communicate is built from the protocol
        /// type alone.
        /// </summary>
        public Client(ProtocolType receiverProtocolType)
            : this(receiverProtocolType, null)
        {
        }

        /// <summary>
        /// The TCP default is always replaced by the constructor's argument.
        /// </summary>
        private readonly ProtocolType _protocolType = ProtocolType.TCP;

        /// <summary>
        /// Producer queue filled by SendMessage and drained by PocPrepMessage threads.
        /// </summary>
        public ConcurrentQueue<RFIDMessage> curClientSendMsgList = new ConcurrentQueue<RFIDMessage>();

        /// <summary>
        /// Cleared by Close; every worker loop tests it on each 20 ms pass and stops once it is
        /// false.
        /// </summary>
        private bool serviceStarted = false;
        private Thread SendMessageMonitor = null;
        /// <summary>
        /// Threads currently inside MessageProcessor, used as a concurrent set where only the keys
        /// matter; HandleMessageEvent waits while it holds more than 20.
        /// </summary>
        private ConcurrentDictionary<Thread, byte> msgHandlersInvoked = new ConcurrentDictionary<Thread, byte>();
        /// <summary>
        /// Threads running PocPrepMessage; it caps extra preparers at fewer than three entries and
        /// lets Close abort them.
        /// </summary>
        private ConcurrentDictionary<Thread, byte> prepMessageProc = new ConcurrentDictionary<Thread, byte>();
        /// <summary>
        /// The first preparer, which keeps polling on an empty queue while helper preparers exit.
        /// </summary>
        private Thread MainPrepMessageThread = null;
        /// <summary>
        /// Ready batches, passed from PocPrepMessage to ProcSendMessages.
        /// </summary>
        private ConcurrentQueue<RFIDMessage[]> msgToSend = new ConcurrentQueue<RFIDMessage[]>();
        private System.Timers.Timer _KeepAliveTimer = null;
        /// <summary>
        /// Guards _LiveTestAlive, which marks a keep-alive check in progress so that overlapping
        /// timer ticks skip instead of running together.
        /// </summary>
        private object lockLiveTest = new object();
        private bool _LiveTestAlive = false;
        /// <summary>
        /// Counts incoming messages seen while OnMessageEvent has handlers.
        /// </summary>
        private int cntProcMsg = 0;

        /// <summary>
        /// Both worker threads start before the timer, and ForceKeepAlive is called once right away
        /// rather than waiting for the first 5000 ms tick.
        /// </summary>
        public Client(ProtocolType receiverProtocolType, IPAddress remoteAddress = null)
        {
            curClientSendMsgList = new ConcurrentQueue<RFIDMessage>();
            _protocolType = receiverProtocolType;
            if (remoteAddress == null)
                _com = new Communicate(_protocolType);
            else
                _com = new Communicate(_protocolType, remoteAddress);

            // This must be true before the threads start, since both loops exit as soon as they
            // read it as false.
            serviceStarted = true;
            MainPrepMessageThread = new Thread(this.PocPrepMessage) { IsBackground = true };
            MainPrepMessageThread.Start();

            SendMessageMonitor = new Thread(ProcSendMessages) { IsBackground = true };
            SendMessageMonitor.Start();

            _com.ClientName = ClientName;

            _com.ForceKeepAlive();

            // Elapsed runs on thread-pool threads, so a slow tick can overlap the next one;
            // WaitForLiveTest prevents that.
            _KeepAliveTimer = new System.Timers.Timer(5000);
            _KeepAliveTimer.Elapsed += _KeepAliveTimer_Elapsed;
            _KeepAliveTimer.Start();
        }

        /// <summary>
        /// Atomic test-and-set: it claims the flag and returns true only when no check is running,
        /// otherwise false; the caller must clear it through LiveTestAlive afterwards.
        /// </summary>
        private bool WaitForLiveTest()
        {
            lock (lockLiveTest)
            {
                if (_LiveTestAlive)
                    return false;

                _LiveTestAlive = true;
                return _LiveTestAlive;
            }
        }

        private bool LiveTestAlive
        {
            get
            {
                lock (lockLiveTest)
                {
                    return _LiveTestAlive;
                }
            }
            set
            {
                lock (lockLiveTest)
                {
                    _LiveTestAlive = value;
                }
            }
        }

        /// <summary>
        /// Drops this tick if the previous check still runs. Keep-alive errors are swallowed, and
        /// the finally always releases the flag so later ticks can proceed.
        /// </summary>
        private void _KeepAliveTimer_Elapsed(object source, ElapsedEventArgs e)
        {
            if (!WaitForLiveTest())
                return;

            try
            {
                SubscriberActiveHelper
                    .KeepactiveClients(_com.ProxySub, _com.ProxyCom, _com, _protocolType);

            }
            catch
            {
            }
            finally
            {
                LiveTestAlive = false;
            }
        }

        /// <summary>
        /// Runs Close, which can wait up to ten seconds for the send thread.
        /// </summary>
        ~Client()
        {
            Close();
        }

        /// <summary>
        /// Takes the first interface that is up and its first unicast address; it throws if no
        /// interface is up or that interface has no unicast address.
        /// </summary>
        private string GetLocalIP()
        {
            var allowedIfaces = NetworkInterface.GetAllNetworkInterfaces()
                .Where(item =>
                       item.OperationalStatus == OperationalStatus.Up
                       ).ToArray();
            return allowedIfaces[0].GetIPProperties().UnicastAddresses.First().Address.ToString();
        }

        /// <summary>
        /// Non-throwing form: it returns false with the exception message in OperationStatus, or
        /// true with an empty status.
        /// </summary>
        public bool Subscribe(string topicName, out string OperationStatus)
        {
            OperationStatus = "";
            try
            {
                Subscribe(topicName);
            }
            catch (Exception e)
            {
                OperationStatus = e.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// A topic already held is unsubscribed first and then subscribed again. The first active
        /// topic starts reading and attaches HandleMessageEvent. On any later failure the topic is
        /// rolled back and the exception is rethrown.
        /// </summary>
        public void Subscribe(string topicName)
        {
            var error = "";
            try
            {
                if (string.IsNullOrWhiteSpace(topicName))
                {
                    throw new Exception("Topic name is empty.");
                }

                if (_com.ReaderNames.Contains(topicName))
                {
                    UnSubscribe(topicName, out error);
                }

                if (!isSubscribed)
                {
                    _com.StartReadMessage();

                    try
                    {
                        // Removing a handler that is not attached does nothing, so the
                        // detach-then-attach pair leaves HandleMessageEvent attached exactly once.
                        _com.MessageEvent -= HandleMessageEvent;
                    }
                    catch
                    {
                    }

                    _com.MessageEvent += HandleMessageEvent;

                    _com.IsSubscribed = true;
                }

                _com.ProxySub.Subscribe(topicName);
                _com.ReaderNames.Add(topicName);

                if (string.IsNullOrWhiteSpace(_com.ComServerID))
                    _com.ComServerID = Guid.NewGuid().ToString() + " : " +  _com.ComServerID;
            }
            catch
            {
                var res = "";

                // Rolls back a partial subscribe; UnSubscribe just returns false if the name was
                // never added.
                if (!string.IsNullOrWhiteSpace(topicName)) UnSubscribe(topicName, out res);

                throw;
            }
        }

        /// <summary>
        /// Unsubscribes every held topic while locking ReaderNames, then stops reading. Exceptions
        /// are swallowed, and it always sleeps 100 ms before returning.
        /// </summary>
        public void UnSubscribe()
        {
            try
            {
                if (_com != null)
                {
                    _com.MessageEvent -= HandleMessageEvent;
                    lock (_com.ReaderNames)
                    {
                        foreach (var item in _com.ReaderNames)
                        {
                            try
                            {
                                _com.ProxySub.UnSubscribe(item);
                            }
                            catch
                            {
                            }
                        }
                        _com.ReaderNames.Clear();
                    }
                    _com.StopReadMessage();
                }
                _com.IsSubscribed = false;
            }
            catch
            {
            }
            finally
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Returns false with a message naming the topic when it is not held. The server is told
        /// only if the ProxyCom channel is open, but the name is removed locally either way.
        /// </summary>
        public bool UnSubscribe(string topicName, out string error)
        {
            if (!_com.ReaderNames.Contains(topicName))
            {
                error = "Логичечский ридер [" + topicName + "] отсутствует в списке подключенных устройств.";
                return false;
            }

            try
            {
                if (_com.ProxyCom.InnerChannel.State == CommunicationState.Opened)
                    _com.ProxySub.UnSubscribe(topicName);

                try
                {
                    _com.ReaderNames.Remove(topicName);    
                }
                catch
                {
                }

                // When the last topic goes, the client is marked unsubscribed, the handler is
                // detached and reading stops, matching what the first Subscribe set up.
                if (_com.ReaderNames.Count == 0)
                {
                    _com.IsSubscribed = false;
                    _com.MessageEvent -= HandleMessageEvent;

                    _com.StopReadMessage();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                return false;
            }

            error = "OK";
            return true;
        }

        /// <summary>
        /// Only queues the message for background batching, so nothing is sent on the calling
        /// thread; null is ignored.
        /// </summary>
        public void SendMessage(RFIDMessage e)
        {
            if (e == null)
                return;
            lock (e)
            {
                curClientSendMsgList.Enqueue(e);
            }
        }

        /// <summary>
        /// Queues each element in order through the single-message overload, so null elements are
        /// skipped.
        /// </summary>
        public void SendMessage(RFIDMessage[] msgArray)
        {
            if (msgArray == null)
                return;
            lock (msgArray)
            {
                msgArray.ToList().ForEach(item =>
                                              {
                                                  SendMessage(item);
                                              });
            }
        }

        /// <summary>
        /// Each pass, 20 ms apart, drains up to 200 messages into one array for msgToSend. Example:
        /// with 650 queued, the main thread takes 200, sees 450 still waiting and fewer than three
        /// preparers, and starts a helper. The helper takes the next 200 and may start another. A
        /// helper exits on its first pass that finds the queue empty.
        /// </summary>
        private void PocPrepMessage()
        {
            try
            {
                // Registered so that the helper cap counts this thread and Close can abort it; the
                // finally removes it.
                prepMessageProc.AddOrUpdate(Thread.CurrentThread, 0, (exKey, exVal) => { return 0; });

                while (serviceStarted)
                {
                    Thread.Sleep(20);

                    var msgArr = new List<RFIDMessage>();
                    RFIDMessage dqRes = null;
                    try
                    {
                        if (_com == null)
                        {
                            continue;
                        }

                        while (!curClientSendMsgList.IsEmpty)
                        {
                            // Another preparer can take the last item first; TryDequeue then sets
                            // dqRes to null and that item is skipped.
                            curClientSendMsgList.TryDequeue(out dqRes);
                            if (dqRes == null)
                                continue;

                            msgArr.Add(dqRes);

                            // The 20 ms pause lets more messages arrive before the backlog is
                            // judged against the 200 threshold.
                            if (msgArr.Count >= 200)
                            {
                                Thread.Sleep(20);
                                if (curClientSendMsgList.Count > 200 && prepMessageProc.Count < 3)
                                    new Thread(PocPrepMessage) { IsBackground = true }.Start();

                                break;
                            }
                        }

                        // An empty pass leaves the main preparer polling but ends a helper.
                        if (msgArr.Count > 0)
                            msgToSend.Enqueue(msgArr.ToArray());
                        else if (Thread.CurrentThread != MainPrepMessageThread)
                            break;
                    }
                    catch (Exception e)
                    {
                        if (!(e is ThreadAbortException))
                        {
                            try
                            {
                                // Logging failures are ignored so the loop survives its own error
                                // path.
                                _com.LogError(e, EventLogEntryType.Error,
                                              (string.IsNullOrWhiteSpace(ClientName) ? "" : ClientName + "\r\n")
                                              + "Client (\"SendMessage\") Exception:"
                                    );
                            }
                            catch
                            {
                            }

                        }
                    }
                }
            }
            catch
            {
                
            }

            finally
            {
                byte val = 0;
                prepMessageProc.TryRemove(Thread.CurrentThread, out val);
            }

        }

        /// <summary>
        /// Sends one batch per 20 ms pass. If the send fails, CreateProxySub is tried and, on
        /// success, the same batch is sent once more. If the rebuild or the retry fails, the batch
        /// is dropped, and LastSendEvent moves only after a successful send.
        /// </summary>
        private void ProcSendMessages()
        {
            while (serviceStarted)
            {
                Thread.Sleep(20);
                RFIDMessage[] dqMsg = null;
                try
                {
                    if (_com == null)
                    {
                        continue;
                    }

                    msgToSend.TryDequeue(out dqMsg);

                    if (dqMsg == null)
                        continue;

                    if (dqMsg.Length == 0)
                        continue;

                    try
                    {
                        _com.ProxySub.SendMessage(dqMsg.ToArray());
                        _com.LastSendEvent = DateTime.Now;
                    }
                    catch
                    {
                        if (!_com.CreateProxySub())
                        {
                            continue;
                        }
                        try
                        {
                            _com.ProxySub.SendMessage(dqMsg.ToArray());
                            _com.LastSendEvent = DateTime.Now;
                        }
                        catch
                        {
                            continue;
                        }
                    }
                }
                catch (Exception e)
                {
                    if (!(e is ThreadAbortException))
                    {
                        try
                        {
                            _com.LogError(e, EventLogEntryType.Error,
                                          (string.IsNullOrWhiteSpace(ClientName) ? "" : ClientName + "\r\n")
                                          + "Client (\"SendMessage\") Exception:"
                                );
                        }
                        catch
                        {
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Clearing serviceStarted first lets the loops exit. The send thread gets up to ten
        /// seconds before it is aborted, and preparers are aborted at once. Then the timer stops,
        /// the topics are released and the factories closed.
        /// </summary>
        public void Close()
        {
            DateTime closeStarted = DateTime.Now;
            serviceStarted = false;
            try
            {
                if (SendMessageMonitor != null)
                {
                    while (SendMessageMonitor.IsAlive && DateTime.Now.CompareTo(closeStarted.AddSeconds(10)) < 0)
                        Thread.Sleep(20);

                    if (SendMessageMonitor.IsAlive)
                        SendMessageMonitor.Abort();
                }

                // Preparers get no grace period; any still registered are aborted immediately.
                if (prepMessageProc.Count > 0)
                {
                    foreach (Thread item in prepMessageProc.Keys)
                    {
                        if (item.IsAlive)
                            item.Abort();
                    }
                }
            }
            catch
            {
            }

            if (_KeepAliveTimer != null)
                _KeepAliveTimer.Stop();

            if (_com == null)
                return;

            if (isSubscribed)
            {
                UnSubscribe();
            }
            _com.StopReadMessage();
            _com.ReaderNames.Clear();

            // If Close throws on a faulted factory, Abort is tried instead so the channel is still
            // torn down.
            try
            {
                _com.ProxyPub.ChannelFactory.Close();
            }
            catch
            {
                try
                {
                    _com.ProxyPub.ChannelFactory.Abort();
                }
                catch
                {
                }
            }

            try
            {
                _com.ChannelFactorySub.Close();
            }
            catch
            {
                try
                {
                    _com.ChannelFactorySub.Abort();
                }
                catch
                {
                }
            }
            // Cleared last, so a second Close skips the connection teardown after the thread
            // steps.
            _com = null;
        }

        private delegate void CallMessageProcessor(object parameters);

        /// <summary>
        /// Registers the current thread in msgHandlersInvoked for the whole call, then invokes
        /// OnMessageEvent. Handler exceptions are logged with the client name, anything else is
        /// swallowed, and the finally always deregisters the thread.
        /// </summary>
        private void MessageProcessor(object parameters)
        {
            try
            {
                msgHandlersInvoked.TryAdd(Thread.CurrentThread, 0);

                if (parameters == null)
                    return;

                if (!(parameters is HandleMessageParameters))
                    return;

                var pr = parameters as HandleMessageParameters;
                try
                {
                    if (OnMessageEvent != null)
                        OnMessageEvent(pr.Sender, pr.msgToProcess);
                }
                catch (Exception e)
                {
                    _com.LogError(e, EventLogEntryType.Error,
                                  (string.IsNullOrWhiteSpace(ClientName) ? "" : ClientName + "\r\n")
                                  + "Client (\"MessageProcessor\") Exception:"
                        );
                }
            }
            catch
            {
            }
            finally
            {
                byte val = 0;
                msgHandlersInvoked.TryRemove(Thread.CurrentThread, out val);
            }
        }

        /// <summary>
        /// Does nothing when no handler is attached. Otherwise it waits while more than 20 threads
        /// are registered as running handlers, then calls MessageProcessor directly on the
        /// delivering thread.
        /// </summary>
        private void HandleMessageEvent(object sender, RFIDMessage e)
        {
            if (OnMessageEvent != null)
            {
                // Incremented before the null test, so null messages are counted too.
                cntProcMsg++;

                if (e == null)
                    return;

                while (msgHandlersInvoked.Count > 20)
                    Thread.Sleep(20);

                MessageProcessor(new HandleMessageParameters { Sender = this, msgToProcess = e });
            }
        }

        /// <summary>
        /// Exceptions from OnComand, or from a null _com, become an RFIDCommandGeneralErrorResult
        /// with IsOK false and the message plus inner exception text in Status; sender is not
        /// passed on.
        /// </summary>
        public RFIDCommandResult ExecCommand(object sender, RFIDCommand commandToExecute)
        {
            RFIDCommandResult res = null;
            try
            {
                res = _com.OnComand(commandToExecute);
            }
            catch (Exception e)
            {
                res = new RFIDCommandGeneralErrorResult
                          {
                              IsOK = false,
                              Status = e.Message + "\r\nInnerException\r\n" + e.InnerException
                          };
            }
            return res;
        }

        private delegate void DlgReEstablishConnection();

        /// <summary>
        /// Read straight from the Communicate instance.
        /// </summary>
        public bool CommunicationError
        {
            get { return _com.CommunicationError; }
        }
    }
}

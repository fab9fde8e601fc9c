/*
 * Tracks one defined spec through its lifecycle states, its trigger channels and its subscribers.
 * Define stores the spec, starts a TCP client for each tcp start or stop trigger URI, whose
 * received bytes go to StartReceiveData or StopReceiveData, and records a FileInfo for each file
 * trigger URI, which the StartTriggerReceived and StopTriggerReceived getters poll. Trigger
 * payloads, from TCP bytes or file contents, are parsed by CheckCommandStream as reader, GPO bits
 * and command, and are passed on through the delegate given to the constructor. Subscribe,
 * UnSubscribe and Poll move State among UnRequested, Requested and Active. Notify sends the
 * accumulated ECReports to each subscriber and then replaces it, and UnDefine stops the TCP
 * clients and empties every list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MELMERO.ALE.AL;

using System.Timers;
using MELMERO.CommunicationClient.Interfaces;
using System.IO;
using MELMERO.TCP;
using RFIDTools;

namespace MELMERO.ALE
{
    public class SpecProcessingInfo
    {
        /// <summary>
        /// Null until Define is called and set back to null by UnDefine; most getters below check
        /// it before walking into spec.boundarySpec.
        /// </summary>
        private AL.Define _SpecInfo = null;
        /// <summary>
        /// Backing field only; assign through State so the trigger flag reset and the cycle
        /// timestamps in its setter take effect.
        /// </summary>
        private SpecInfoState _State;
        /// <summary>
        /// Latched trigger flags, set by the TCP receive handlers or by the file polling in the
        /// getters; setting one of them true through those paths clears the other.
        /// </summary>
        private bool _StartTriggerReceived = false;
        private bool _StopTriggerReceived = false;

        /// <summary>
        /// Trigger channels built by Define from the start and stop trigger URIs and emptied by
        /// UnDefine; the FileInfo entries are polled for existence rather than watched.
        /// </summary>
        private List<TCPClient> StarterTCPClient = new List<TCPClient>();
        private List<TCPClient> StopTCPClient = new List<TCPClient>();
        private List<FileInfo> StarterFILEClient = new List<FileInfo>();
        private List<FileInfo> StopFILEClient = new List<FileInfo>();

        /// <summary>
        /// Subscribers are matched by exact NotificationURI string, so Subscribe never holds two
        /// entries with the same URI.
        /// </summary>
        private List<SubscriberInfo> _SubscribersList = new List<SubscriberInfo>();
        /// <summary>
        /// Reports for the current cycle; Define, UnDefine, ClearReports and a non-immediate Notify
        /// replace it with a new instance instead of emptying it.
        /// </summary>
        private ECReports _ECReportList = new ECReports();

        private object lockReport = new object();
        /// <summary>
        /// Executes reader commands; when it is null, CheckCommandStream returns before reading
        /// anything, so trigger payloads are ignored.
        /// </summary>
        private DlgExecServerCommand dlgExecServerCommand = null;

        /// <summary>
        /// Setting State to UnDefined here also clears the start flag through the State setter.
        /// </summary>
        public SpecProcessingInfo(DlgExecServerCommand delegateExecServerCommand)
        {
            State = SpecInfoState.UnDefined;
            NumGeneratedReports = 0;
            dlgExecServerCommand = delegateExecServerCommand;
        }

        /// <summary>
        /// Appends an ECReport that carries only the reportName for every report spec flagged
        /// reportIfEmpty. It does not look for existing entries, so every call adds another entry
        /// per flagged spec. Any exception, including a null spec before Define, is swallowed.
        /// </summary>
        public void CheckIfEmptyReports()
        {
            try
            {
                _SpecInfo.spec.reportSpecs.Where(item => item.reportIfEmpty==true).ToList().ForEach(item => 
                {
                    ECReportList.addReportsField(new ECReport() { reportName = item.reportName });
                });
            }
            catch { }
        }

        /// <summary>
        /// A fresh instance replaces the old one, so a reference obtained earlier from ECReportList
        /// keeps its old contents.
        /// </summary>
        public void ClearReports()
        {
            
            _ECReportList = new ECReports();
        }

        /// <summary>
        /// TCP receive handler for start triggers: it latches the start flag, clears the stop flag,
        /// then treats the payload as a reader command.
        /// </summary>
        public void StartReceiveData(byte[] IncomTCPData)
        {
            StartTriggerReceived = true;
            StopTriggerReceived = false;
            CheckCommandBytes(IncomTCPData);
        }

        /// <summary>
        /// TCP receive handler for stop triggers, the mirror of StartReceiveData.
        /// </summary>
        public void StopReceiveData(byte[] IncomTCPData)
        {
            StopTriggerReceived = true;
            StartTriggerReceived = false;
            CheckCommandBytes(IncomTCPData);
        }

        /// <summary>
        /// Reads a trigger file and runs its contents as a command; a null or missing file returns
        /// at once and every error is swallowed.
        /// </summary>
        private void CheckCommandFile(FileInfo comData)
        {
            if (comData == null) return;
            try
            {
                if (!comData.Exists) return;
                // The using block disposes the stream whether or not the inner catch has already
                // closed it.
                using (Stream comDataStream = comData.OpenRead())
                {
                    try
                    {
                        CheckCommandStream(comDataStream);
                    }
                    catch
                    {
                        comDataStream.Close();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Wraps the received bytes in a MemoryStream so TCP payloads share the parsing path used
        /// for trigger files; null or empty payloads are skipped.
        /// </summary>
        private void CheckCommandBytes(byte[] comData)
        {
            if (comData == null) return;
            try
            {
                if (comData.Length == 0) return;
                using (Stream comDataStream = new MemoryStream(comData))
                {
                    try
                    {
                        CheckCommandStream(comDataStream);
                    }
                    catch
                    {
                        comDataStream.Close();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Expects exactly three fields split on ';' or ','. Example: "R1;0110;START" gives reader
        /// R1; bits 0,1,1,0 set GPO1 off, GPO2 on, GPO3 on and GPO4 off; then a start-read command
        /// follows. "R1,01,STOP" is accepted the same way, while "R1;01" or "R1;012;START" are
        /// rejected. Each rejection throws an empty Exception that the outer catch swallows, so it
        /// works as a silent exit.
        /// </summary>
        private void CheckCommandStream(Stream streamData)
        {
            if (streamData == null) return;
            if (dlgExecServerCommand == null) return;
            // Nothing is executed unless RFIDEnvironment.DBConnectionString holds a non-blank
            // value.
            if (String.IsNullOrWhiteSpace(RFIDEnvironment.DBConnectionString)) return;
            string allowedChars = "01";
            try
            {
                if (!streamData.CanRead) return;
                if (!(streamData.Length > 0)) throw (new Exception(""));
                byte[] comDataBytes = new byte[streamData.Length];
                int readBytes = streamData.Read(comDataBytes, 0, (int)(streamData.Length));
                if (!(readBytes > 0)) throw (new Exception(""));
                // Encoding.Default is the system ANSI code page on .NET Framework and UTF-8 on
                // .NET Core, so non-ASCII reader names decode differently between the two
                // runtimes.
                string comStr = Encoding.Default.GetString(comDataBytes);
                comStr = comStr.Trim();
                if (String.IsNullOrWhiteSpace(comStr)) throw (new Exception(""));

                string[] inpData = comStr.Split(new char[] { ';', ',' });
                if (!(inpData.Length == 3)) throw (new Exception(""));
                bool isValid = true;
                // Checks each character of the second field against '0' and '1', stopping at the
                // first failure; an empty second field passes and produces an empty GPO list.
                Enumerable.Range(0, inpData[1].Length).ToList().ForEach(item => 
                {
                    if (!isValid) return;
                    isValid = allowedChars.Contains(inpData[1][item]);
                });
                if (!isValid) throw (new Exception(""));
                // Position i in the bit string maps to GPOIndex i + 1, so GPO numbering is
                // 1-based.
                List<ChannelGPO> channelGPO = Enumerable.Range(0, inpData[1].Length).ToList().Select(item => new ChannelGPO() { GPOIndex = item + 1, TurnON = inpData[1][item] == '1' }).ToList();
                RFIDCommandResult rfidCommandResult = null;
                try
                {
                    // Failures of the GPO command are swallowed on their own, so a START or STOP
                    // in the third field is still sent afterwards.
                    rfidCommandResult = this.dlgExecServerCommand(
                        new RFIDCommandSetGPO()
                        {
                            ComandReceiver = RFIDComandReceiver.RFIDLogicalReader,
                            ReceiverName = inpData[0],
                            ChannelsConfig = channelGPO,
                        }
                    );
                }
                catch { }
                // A blank third field ends processing after the GPO step, and any value other than
                // START or STOP (matched trimmed and case-insensitive) sends nothing more.
                if (String.IsNullOrWhiteSpace(inpData[2])) return;
                switch (inpData[2].Trim().ToUpper())
                {
                    case "START":
                        rfidCommandResult = this.dlgExecServerCommand(
                            new RFIDCommandStartRead()
                            {
                                ComandReceiver = RFIDComandReceiver.RFIDLogicalReader,
                                ReceiverName = inpData[0],
                            }
                        );
                        break;
                    case "STOP":
                        rfidCommandResult = this.dlgExecServerCommand(
                            new RFIDCommandStopRead()
                            {
                                ComandReceiver = RFIDComandReceiver.RFIDLogicalReader,
                                ReceiverName = inpData[0],
                            }
                        );
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Has side effects: when the flag is not already latched, it polls the start trigger files
        /// in order. The first file that exists is run as a command and deleted, then the start
        /// flag is latched and the stop flag cleared. The flag then stays true until it is set
        /// false or State changes to anything other than Active.
        /// </summary>
        public bool StartTriggerReceived
        {
            get
            {
                if (_StartTriggerReceived) return _StartTriggerReceived;
                
                string result = String.Empty; 
                // FILE SYSTEM
                try
                {
                    if (StarterFILEClient.Count > 0)
                    {
                        foreach (FileInfo _FILEChannel in StarterFILEClient)
                        {
                            _FILEChannel.Refresh();
                            if (_FILEChannel.Exists)
                            {
                                CheckCommandFile(_FILEChannel);
                                // Deleting the file consumes the trigger, so each file produces
                                // one event; if Delete throws, the catch skips the flag updates
                                // and the flag stays false.
                                _FILEChannel.Delete();
                                _StartTriggerReceived = true;
                                _StopTriggerReceived = false;
                                return _StartTriggerReceived;
                            }
                        }
                    }
                }
                catch { }
                
                return _StartTriggerReceived;
            }
            set
            {
                _StartTriggerReceived = value;
            }
        }

        /// <summary>
        /// Returns the latched stop flag without polling the stop trigger files, unlike the
        /// StopTriggerReceived getter.
        /// </summary>
        public bool CheckStopTrigger()
        {
            return _StopTriggerReceived;
        }

        /// <summary>
        /// Mirror of StartTriggerReceived for the stop trigger files: a found file is run, deleted,
        /// latches stop true and clears start.
        /// </summary>
        public bool StopTriggerReceived
        {
            get
            {
                if (_StopTriggerReceived) return _StopTriggerReceived;
                
                string result = String.Empty;
                
                // FILE SYSTEM
                try
                {
                    if (StopFILEClient.Count > 0)
                    {
                        foreach (FileInfo _FILEChannel in StopFILEClient)
                        {
                            _FILEChannel.Refresh();
                            if (_FILEChannel.Exists)
                            {
                                CheckCommandFile(_FILEChannel);
                                _FILEChannel.Delete();
                                _StopTriggerReceived = true;
                                _StartTriggerReceived = false;
                                return _StopTriggerReceived;
                            }
                        }
                    }
                }
                catch { }
                
                return _StopTriggerReceived;
            }
            set
            {
                _StopTriggerReceived = value;
            }
        }

        /// <summary>
        /// Empty string, not null, when no spec is defined.
        /// </summary>
        public string SpecName
        {
            get
            {
                if (SpecInfo == null) return string.Empty;
                return SpecInfo.specName;
            }
        }

        /// <summary>
        /// Stamped by Define and by Notify.
        /// </summary>
        public DateTime LastChangeTime { get; set; }

        /// <summary>
        /// Reset whenever State is set to Active and at the end of each Notify.
        /// </summary>
        public DateTime ReportCycleStartTime { get; set; }

        /// <summary>
        /// Stamped by Define and whenever State is set to Active.
        /// </summary>
        public DateTime EventCycleStartTime { get; set; }

        public bool HasNewInfo { get; set; }

        /// <summary>
        /// Returns 0 when no spec is defined or when reading the repeatPeriod path throws, so 0
        /// covers both a missing value and a missing section.
        /// </summary>
        public long RepeatPeriod
        {
            get
            {
                if (SpecInfo == null) return 0;
                else
                {
                    try
                    {
                        return SpecInfo.spec.boundarySpec.repeatPeriod.Value;
                    }
                    catch
                    {
                        return 0;
                    }
                }
            }
        }

        /// <summary>
        /// Has no explicit null check; the catch turns any failure along the path, including an
        /// undefined spec, into 0.
        /// </summary>
        public long Duration
        {
            get
            {
                long returnValue = 0;
                try
                {
                    returnValue=SpecInfo.spec.boundarySpec.duration.Value;
                }
                catch 
                {
                    returnValue = 0;
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Returns 0 only when no spec is defined; a missing boundarySpec or stableSetInterval is
        /// not caught, so the exception reaches the caller.
        /// </summary>
        public long StableSetInterval
        {
            get
            {
                if (SpecInfo == null) return 0;
                else
                {
                    return SpecInfo.spec.boundarySpec.stableSetInterval.Value;
                }
            }
        }

        public static ChannelType GetSubscriptionTypeByUri(Uri uri)
        {
            if (uri == null) return ChannelType.ND;
            switch (uri.Scheme.ToUpper())
            { 
                case "TCP":
                    return ChannelType.TCP;
                case "FILE":
                    return ChannelType.FILE;
                case "HTTP":
                    return ChannelType.HTTP;
                default :
                    return ChannelType.ND;
            }
        }

        /// <summary>
        /// Built fresh on every access: the single startTrigger is included only when non-blank,
        /// and extension list entries are added as they stand; a failure reading the extension is
        /// ignored.
        /// </summary>
        private List<String> StartTriggerList // Note 8, Page 28
        {
            get
            {
                List<string> returnValue = new List<string>();
                if (SpecInfo == null) return returnValue;
                if (!String.IsNullOrWhiteSpace(SpecInfo.spec.boundarySpec.startTrigger)) returnValue.Add(SpecInfo.spec.boundarySpec.startTrigger);
                try
                {
                    if(SpecInfo.spec.boundarySpec.extension.startTriggerList!=null) returnValue.AddRange(SpecInfo.spec.boundarySpec.extension.startTriggerList);
                }
                catch { }
                return returnValue;
            }
        }

        /// <summary>
        /// Same merge as StartTriggerList, using the stopTrigger fields.
        /// </summary>
        private List<String> StopTriggerList // Note 9, Page 28
        {
            get
            {
                List<string> returnValue = new List<string>();
                if (SpecInfo == null) return returnValue;
                if (!String.IsNullOrWhiteSpace(SpecInfo.spec.boundarySpec.stopTrigger)) returnValue.Add(SpecInfo.spec.boundarySpec.stopTrigger);
                try
                {
                    if (SpecInfo.spec.boundarySpec.extension.stopTriggerList != null) returnValue.AddRange(SpecInfo.spec.boundarySpec.extension.stopTriggerList);
                }
                catch { }
                return returnValue;
            }
        }

        /// <summary>
        /// Returns the live list, so callers' changes affect which subscribers Notify reaches.
        /// </summary>
        public List<SubscriberInfo> SubscribersList
        {
            get
            {
                return _SubscribersList;
            }
        }

        /// <summary>
        /// Returns the current instance, which Notify and other methods replace, so a held
        /// reference stops tracking later reports.
        /// </summary>
        public ECReports ECReportList
        {
            get
            {
                return _ECReportList;
            }
        }

        /// <summary>
        /// Incremented by every Notify that does not throw before the increment, including
        /// immediate ones where nothing is sent.
        /// </summary>
        public int NumGeneratedReports { get; set; }

        /// <summary>
        /// When true, Notify sends nothing and keeps the accumulated reports instead of replacing
        /// them.
        /// </summary>
        public bool IsImmediate { get; set; }

        public bool ImmediateReportAvl { get; set; }

        /// <summary>
        /// False when any level from the spec down to the extension is missing.
        /// </summary>
        public bool whenDataAvailable
        {
            get
            {
                try
                {
                    if (this.SpecInfo == null) return false;
                    if (this.SpecInfo.spec == null) return false;
                    if (this.SpecInfo.spec.boundarySpec == null) return false;
                    if (this.SpecInfo.spec.boundarySpec.extension == null) return false;
                    return this.SpecInfo.spec.boundarySpec.extension.whenDataAvailable;
                }
                catch
                {
                    return false;
                }
            }
        }
        public AL.Define SpecInfo
        {
            get
            {
                return _SpecInfo;
            }
        }

        /// <summary>
        /// Any assignment other than Active clears the start flag but not the stop flag. Every
        /// assignment of Active, even a repeated one, restarts both the report and event cycle
        /// timestamps.
        /// </summary>
        public SpecInfoState State
        {
            get
            {
                return _State;
            }
            set
            {
                _State = value;

                if  (_State!=SpecInfoState.Active)
                {
                    _StartTriggerReceived = false;
                }
                if (_State == SpecInfoState.Active)
                {
                    ReportCycleStartTime = DateTime.Now;
                    EventCycleStartTime = ReportCycleStartTime;
                }
            }
        }

        /// <summary>
        /// The spec is stored first because StartTriggerList and StopTriggerList read it. Each
        /// trigger URI is handled in its own try, so an unparsable URI or a failed TCP start skips
        /// only that trigger. Only tcp and file schemes create channels, and the spec ends in
        /// UnRequested.
        /// </summary>
        public void Define(AL.Define DefineSpecInfo)
        {
            _SpecInfo = DefineSpecInfo;
            _ECReportList = new ECReports();
            Uri newuri = null;
            TCPClient _TCPChannel = null;
            FileInfo _FILEChannel = null;
            string result = "";
            if (SpecInfo == null) return;
            if (StartTriggerList.Count > 0)
            {
                foreach (String startTriggerURI in StartTriggerList)
                {
                    try
                    {
                        newuri = new Uri(startTriggerURI);
                        if (SpecProcessingInfo.GetSubscriptionTypeByUri(newuri) == ChannelType.TCP)
                        {
                            _TCPChannel = new TCPClient(newuri.Host, newuri.Port, System.Text.Encoding.UTF8, 0);
                            _TCPChannel.Start(out result);
                            _TCPChannel.dlgOnReceiveData = new TCPClient.OnReceiveData(StartReceiveData);
                            StarterTCPClient.Add(_TCPChannel);
                        }
                        if (SpecProcessingInfo.GetSubscriptionTypeByUri(newuri) == ChannelType.FILE)
                        {
                            _FILEChannel = new FileInfo(new Uri(newuri.AbsoluteUri).LocalPath);
                            StarterFILEClient.Add(_FILEChannel);
                        }
                    }
                    catch 
                    { 
                    }
                }
            }

            if (StopTriggerList.Count > 0)
            {
                foreach (String stopTriggerURI in StopTriggerList)
                {
                    try
                    {
                        newuri = new Uri(stopTriggerURI);
                        if (SpecProcessingInfo.GetSubscriptionTypeByUri(newuri) == ChannelType.TCP)
                        {
                            _TCPChannel = new TCPClient(newuri.Host, newuri.Port, System.Text.Encoding.UTF8, 0);
                            _TCPChannel.Start(out result);
                            _TCPChannel.dlgOnReceiveData = new TCPClient.OnReceiveData(StopReceiveData);
                            StopTCPClient.Add(_TCPChannel);
                        }
                        if (SpecProcessingInfo.GetSubscriptionTypeByUri(newuri) == ChannelType.FILE)
                        {
                            _FILEChannel = new FileInfo(new Uri(newuri.AbsoluteUri).LocalPath);
                            StopFILEClient.Add(_FILEChannel);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            LastChangeTime = DateTime.Now;
            EventCycleStartTime = DateTime.Now;
            // Setting UnRequested through the setter also clears any start flag latched while
            // defining.
            State = SpecInfoState.UnRequested;
        }

        /// <summary>
        /// State is set first, which clears the start flag; then the TCP trigger clients are
        /// stopped and every list, including the subscribers, is emptied. The stop flag is left as
        /// it was.
        /// </summary>
        public void UnDefine()
        {
            String result = null;
            State = SpecInfoState.UnDefined;
            _SpecInfo = null;
            _ECReportList = new ECReports();

            if (StarterTCPClient.Count > 0)
            {
                foreach (TCPClient _TCPChannel in StarterTCPClient)
                {
                    _TCPChannel.Stop(out result);
                }
            }
            if (StopTCPClient.Count > 0)
            {
                foreach (TCPClient _TCPChannel in StopTCPClient)
                {
                    _TCPChannel.Stop(out result);
                }
            }
            SubscribersList.Clear();
            StarterTCPClient.Clear();
            StopTCPClient.Clear();
            StarterFILEClient.Clear();
            StopFILEClient.Clear();
        }

        /// <summary>
        /// A subscriber whose NotificationURI matches an existing entry by exact string updates
        /// that entry in place. UnRequested moves to Requested, or straight to Active when there
        /// are no start triggers. Active stays unchanged, and any other state, UnDefined included,
        /// becomes Requested.
        /// </summary>
        public void Subscribe(SubscriberInfo Subscriber)
        {
            SubscriberInfo entry = SubscribersList.FirstOrDefault(item => item.NotificationURI == Subscriber.NotificationURI);
            
            if (entry != null)
            {
                entry.CopyDataFrom(Subscriber);
            }
            else
            {
                SubscribersList.Add(Subscriber);
            }
            switch (State)
            {
                case SpecInfoState.UnRequested:
                    {
                        State = SpecInfoState.Requested;
                        if (StartTriggerList.Count == 0) State = SpecInfoState.Active;
                        break;
                    }
                case SpecInfoState.Active:
                    break;
                default :
                    {
                        State = SpecInfoState.Requested;
                        break;
                    }
            }
        }

        /// <summary>
        /// Acts only in Requested, Active or UnRequested. Once the list is empty, because the last
        /// subscriber was removed or because no entry matched an already empty list, State becomes
        /// UnRequested, which also clears the start flag.
        /// </summary>
        public void UnSubscribe(String Name)
        {
            switch (State)
            {
                case SpecInfoState.Requested:
                case SpecInfoState.Active:
                case SpecInfoState.UnRequested:
                    {
                        SubscriberInfo entry = SubscribersList.FirstOrDefault(item => item.NotificationURI == Name);
                        if (entry != null) SubscribersList.Remove(entry);
                        if (SubscribersList.Count == 0) State = SpecInfoState.UnRequested;
                        break;
                    }
                default :
                    {
                        return;
                    }
            }
        }

        /// <summary>
        /// Forces Requested, or Active when there are no start triggers, whatever the current state
        /// is.
        /// </summary>
        public void Poll()
        {
            State = SpecInfoState.Requested;
            if (StartTriggerList.Count == 0) State = SpecInfoState.Active;
        }

        /// <summary>
        /// For non-immediate specs, the empty-report entries are added and the same ECReports is
        /// sent to each subscriber in turn. Then the counter advances, the reports are replaced and
        /// the timestamps are stamped. Because CheckIfEmptyReports runs once per subscriber, with
        /// two subscribers and one reportIfEmpty spec the second subscriber receives that entry
        /// twice.
        /// </summary>
        public void Notify()
        {
            try
            {
                if (!IsImmediate)
                {
                    if (SubscribersList.Count > 0)
                    {
                        foreach (SubscriberInfo Subscriber in SubscribersList)
                        {
                            CheckIfEmptyReports();
                            Subscriber.Notify(ECReportList);
                        }
                    }
                }
                NumGeneratedReports++;
                if (!IsImmediate) _ECReportList = new ECReports();
                LastChangeTime = DateTime.Now;
                ReportCycleStartTime = DateTime.Now;
            }
            catch { }
            // Repeated outside the try so the report cycle restarts even when sending or counting
            // throws.
            ReportCycleStartTime = DateTime.Now;
        }
    }
}

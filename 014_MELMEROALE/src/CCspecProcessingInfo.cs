/*
 * Tracks one command-cycle spec through its life: its definition, its subscribers, its start and
 * stop trigger channels, a report buffer with one entry per command spec, and timing values read
 * from the spec's boundary section. Define builds the buffer and opens the trigger channels (TCP
 * clients, or files to watch), and UnDefine stops the clients and clears everything. Subscribe,
 * UnSubscribe and Poll move State among UnRequested, Requested and Active; entering Active stamps
 * the cycle start times, and leaving it clears a latched start trigger. A detected start trigger
 * clears the stop latch and the reverse, and Notify sends the buffer to the subscribers and then
 * starts a new one.
 */
using MELMERO.ALE.CC;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace MELMERO.ALE
{
    public class CCSpecProcessingInfo
    {

        #region Fields Accessors Mutators


        /// <summary>
        /// A null value means no spec is defined; most derived properties then fall back to 0,
        /// false or an empty list.
        /// </summary>
        private MELMERO.ALE.CC.Define _SpecInfo = null; 
        private SpecInfoState _State;
        private bool _StartTriggerReceived = false;
        private bool _StopTriggerReceived = false;


        public MELMERO.ALE.CC.Define SpecInfo { get { return _SpecInfo; } }
        public int NumGeneratedReports { get; set; }
        public bool IsImmediate { get; set; }
        /// <summary>
        /// Any state other than Active clears the start-trigger latch, so a new start trigger must
        /// arrive before the next cycle; entering Active gives both cycle start times the same
        /// instant.
        /// </summary>
        public SpecInfoState State
        {
            get { return _State; }
            set
            {
                _State = value;

                if (_State != SpecInfoState.Active)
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

        
        public bool StartTriggerReceived
        {
            get 
            {
                // Once latched, it returns true without reading any channel until a stop trigger
                // or a non-Active State clears it.
                if (_StartTriggerReceived) return _StartTriggerReceived;
                string receivedString = string.Empty;
                try
                {
                    if (StarterTCPClient.Count > 0)
                    {
                        foreach (TCP.TCPClient client in StarterTCPClient)
                        {
                            // A TCP channel counts as triggered when its client returns any
                            // non-blank text; the first hit returns at once, so the remaining
                            // clients are not read on this call.
                            receivedString = client.GetReceivedString();
                            if (!string.IsNullOrWhiteSpace(receivedString))
                            {
                                _StartTriggerReceived = true;
                                _StopTriggerReceived = false;
                                return _StartTriggerReceived;
                             }
                         }
                    }
                    if (StarterFILEClient.Count > 0)
                    {
                        foreach (FileInfo fileInfo in StarterFILEClient)
                        {
                            if (fileInfo.Exists)
                            {
                                // The trigger file is consumed by deleting it, so one file yields
                                // one start; if Delete throws, the catch leaves the latch unset
                                // and the call returns false.
                                fileInfo.Delete();
                                _StartTriggerReceived = true;
                                _StopTriggerReceived = false;
                                return _StartTriggerReceived;
                            }
                        }
                    }

                }
                catch
                {
                }
                return _StartTriggerReceived;

            }
            
        }

        public bool StopTriggerReceived
        {

            get
            {
                // Works like StartTriggerReceived over the stop channels; this latch is cleared
                // only when a start trigger is detected.
                if (_StopTriggerReceived) return _StopTriggerReceived;
                string receivedString = string.Empty;
                try
                {
                    if (StopTCPClient.Count > 0)
                    {
                        foreach (TCP.TCPClient client in StopTCPClient)
                        {
                            receivedString = client.GetReceivedString();
                            if (!string.IsNullOrWhiteSpace(receivedString))
                            {
                                _StopTriggerReceived = true;
                                _StartTriggerReceived = false;
                                return _StopTriggerReceived;
                            }
                         }
                    }

                    if (StopFILEClient.Count > 0)
                    {
                        foreach (FileInfo fileInfo in StopFILEClient)
                        {
                            if (fileInfo.Exists)
                            {
                                fileInfo.Delete();
                                _StopTriggerReceived = true;
                                _StartTriggerReceived = false;
                                return _StopTriggerReceived;
                            }
                        }
                    }

                }
                catch
                {
                }
                return _StopTriggerReceived; 
            }
        }

        public string SpecName { get { if (SpecInfo == null) return string.Empty; else return SpecInfo.specName; } }
        
        public int TagsCount
        {
            get { return tagsCount; }
            set
            {
                tagsCount = value;
            }
        }

        /// <summary>
        /// The lock covers reading or replacing the list reference only, not operations made on the
        /// list once it has been returned.
        /// </summary>
        public List<string> UniqueTags
        {
            get
            {
                lock (lockUniqueTagsObj)
                {
                    return uniqueTags;
                }
            }
            set
            {
                lock (lockUniqueTagsObj)
                {
                    uniqueTags = value;
                }
            }
        }

        public CCTerminationCondition TerminationCondition
        {
            get { return terminationCondition; }
            set { terminationCondition = value; }
        }


        /// <summary>
        /// Any failure reaching or casting the afterError value, including an undefined spec,
        /// yields false.
        /// </summary>
        public bool afterError
        {
            get
            {
                bool res = false;
                try
                {
                    res = (bool)SpecInfo.spec.boundarySpec.afterError;
                }
                catch
                {
                }
                return res;
            }
        }


        public bool IsError { get; set; }


        public bool IsImmediateProc{ get; set; }

        public DateTime LastChangeTime { get; set; }

        public DateTime ReportCycleStartTime { get; set; }

        public DateTime EventCycleStartTime { get; set; }


        public bool HasNewInfo { get; set; }



        /// <summary>
        /// Returns 0 when the spec, boundary spec or repeatPeriod is missing; the value is returned
        /// as stored, with no unit applied, unlike NoNewTagsInterval.
        /// </summary>
        public long RepeatPeriod
        {
            get
            {
                long res = 0;
                try
                {
                    res = SpecInfo.spec.boundarySpec.repeatPeriod.Value;
                }
                catch
                {
                }
                return res;
            }
        }

        public long Duration
        {
            get
            {
                if (SpecInfo == null) return 0;

                long res = 0;
                try
                {
                    res = SpecInfo.spec.boundarySpec.duration.Value;
                }
                catch
                {
                }
                return res;
            }
        }

        /// <summary>
        /// The value is multiplied by the unit only when the unit text parses as a non-zero
        /// unsigned integer; e.g. value 5 with unit "1000" gives 5000, while unit "MS" or "0"
        /// leaves 5.
        /// </summary>
        public long NoNewTagsInterval
        {
            get
            {
                long res = 0;
                try
                {
                    res = SpecInfo.spec.boundarySpec.noNewTagsInterval.Value;
                    uint r = 0;
                    if (uint.TryParse(SpecInfo.spec.boundarySpec.noNewTagsInterval.unit, out r))
                    {
                        if (r != 0)
                        {
                            res *= r;
                        }
                    }

                }
                catch
                {
                }
                return res;
            }
        }

        /// <summary>
        /// ToUpper makes the match case-insensitive, so "tcp" and "File" both match; any other
        /// scheme, such as "https", gives ND, as does a null Uri.
        /// </summary>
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

            }
            return ChannelType.ND;

        }


        public int TagsProcessedCount
        {
            get
            {
                int res = 0;
                try
                {
                    res = SpecInfo.spec.boundarySpec.tagsProcessedCount;
                }
                catch
                {
                }
                return res;
            }
        }


        /// <summary>
        /// Builds a new copy from the spec on every call, so the Count checks in Subscribe and Poll
        /// always see the current definition; the copy is empty when no spec is defined.
        /// </summary>
        private List<string> StartTriggerList
        {
            get
            {
                List<string> res = new List<string>();
                if (SpecInfo == null) return res;
                try
                {
                    if (SpecInfo.spec.boundarySpec.startTriggerList != null)
                        res.AddRange(SpecInfo.spec.boundarySpec.startTriggerList);
                }
                catch
                {
                }
                return res;
            }
        }



        /// <summary>
        /// Same as StartTriggerList, for the stop trigger URIs.
        /// </summary>
        private List<string> StopTriggerList
        {
            get
            {
                List<string> res = new List<string>();
                if (SpecInfo == null) return res;
                try
                {
                    if (SpecInfo.spec.boundarySpec.stopTriggerList != null)
                        res.AddRange(SpecInfo.spec.boundarySpec.stopTriggerList);
                }
                catch
                {
                }
                return res;
            }
        }


        private int tagsCount = 0;
        private readonly object lockUniqueTagsObj = new object();
        private List<String> uniqueTags = new List<String>();
        private CCTerminationCondition terminationCondition = CCTerminationCondition.UNKNOWN;

        /// <summary>
        /// Trigger channels opened by Define, polled by the trigger properties, and emptied by
        /// UnDefine.
        /// </summary>
        private List<TCP.TCPClient> StarterTCPClient = new List<TCP.TCPClient>();
        private List<TCP.TCPClient> StopTCPClient = new List<TCP.TCPClient>();

        private List<FileInfo> StarterFILEClient = new List<FileInfo>();
        private List<FileInfo> StopFILEClient = new List<FileInfo>();


        /// <summary>
        /// Subscribers of this Spec 
        /// </summary>
        public List<CCSubscriberInfo> SubscribersList { get{return _SubscribersList;} }
        private List<CCSubscriberInfo> _SubscribersList = new List<CCSubscriberInfo>();

        /// <summary>
        /// Commands Reports of Executed Spec
        /// </summary>
        public CCReports CCReportList { get { return _CCReportList; } }
        private CCReports _CCReportList = new CCReports();


        #endregion

        #region Ctors

        /// <summary>
        /// Setting State through the property also clears the start-trigger latch; a new instance
        /// starts UnDefined with no reports counted.
        /// </summary>
        public CCSpecProcessingInfo()
        {

            State = SpecInfoState.UnDefined;
            NumGeneratedReports = 0;
        }

        #endregion

        /// <summary>
        /// Passing null stores it and returns at once, leaving State, the buffer and the trigger
        /// channels unchanged.
        /// </summary>
        public void Define(Define DefineSpecInfo)
        {

            _SpecInfo = DefineSpecInfo;
            if (SpecInfo == null) return;
            UniqueTags.Clear();
            _CCReportList = new CCReports();
            // A defined spec must have spec and cmdSpecs set, because these lines are outside any
            // try.
            _CCReportList.cmdReports = new CCCmdReport[SpecInfo.spec.cmdSpecs.Length];
            // One report per command spec, in the same order and named after it; e.g. three
            // cmdSpecs give a cmdReports array of length 3.
            for (int i = 0; i < SpecInfo.spec.cmdSpecs.Length; i++)
            {
                _CCReportList.cmdReports[i] = new CCCmdReport();
                _CCReportList.cmdReports[i].cmdSpecName = SpecInfo.spec.cmdSpecs[i].name;
            }

            Uri channel = null;
            TCP.TCPClient client = null;
            FileInfo file = null;
            string err = "";
            if (StartTriggerList.Count > 0)
            {
                foreach (string ch in StartTriggerList)
                {
                    // Each trigger URI is handled on its own, and one that does not parse or fails
                    // to open is skipped; a TCP client is kept even when Start reports an error in
                    // err.
                    try
                    {
                        channel = new Uri(ch);
                        if (GetSubscriptionTypeByUri(channel) == ChannelType.TCP)
                        {
                            client = new TCP.TCPClient(channel.Host, channel.Port, Encoding.UTF8, 0);
                            client.Start(out err);
                            StarterTCPClient.Add(client);
                        }
                        if (GetSubscriptionTypeByUri(channel) == ChannelType.FILE)
                        {
                            file = new FileInfo(channel.LocalPath);
                            StarterFILEClient.Add(file);
                        }

                    }
                    catch
                    {
                    }
                }

            }

            if (StopTriggerList.Count > 0)
            {
                foreach (string ch in StopTriggerList)
                {
                    try
                    {
                        channel = new Uri(ch);
                        if (GetSubscriptionTypeByUri(channel) == ChannelType.TCP)
                        {
                            client = new TCP.TCPClient(channel.Host, channel.Port, Encoding.UTF8, 0);
                            client.Start(out err);
                            StopTCPClient.Add(client);
                        }

                        if (GetSubscriptionTypeByUri(channel) == ChannelType.FILE)
                        {
                            file = new FileInfo(channel.LocalPath);
                            StopFILEClient.Add(file);
                        }

                    }
                    catch
                    {
                    }
                }

            }

            // The spec ends up waiting for a Subscribe or Poll call to request it.
            LastChangeTime = DateTime.Now;
            State = SpecInfoState.UnRequested;
        }



        /// <summary>
        /// State is set first, which clears the start latch; every TCP trigger client is stopped
        /// before the lists are emptied.
        /// </summary>
        public void UnDefine()
        {
            string err = null;
            State = SpecInfoState.UnDefined;
            _SpecInfo = null;
            _CCReportList = new CCReports();


            if (StarterTCPClient.Count > 0)
            {
                foreach (TCP.TCPClient client in StarterTCPClient)
                {
                    client.Stop(out err);
                }
            }

            if (StopTCPClient.Count > 0)
            {
                foreach (TCP.TCPClient client in StopTCPClient)
                {
                    client.Stop(out err);
                }
            }

            SubscribersList.Clear();
            StarterTCPClient.Clear();
            StopTCPClient.Clear();
            StarterFILEClient.Clear();
            StopFILEClient.Clear();
            UniqueTags.Clear();
        }

        public void Subscribe(CCSubscriberInfo Subscriber)
        {
            // Subscribers are keyed by NotificationURI, so subscribing an existing URI again
            // updates that entry instead of adding a second one.
            CCSubscriberInfo ccItem = SubscribersList.FirstOrDefault(item => item.NotificationURI == Subscriber.NotificationURI);
            if (ccItem != null) 
                ccItem.CopyDataFrom(Subscriber);
            else
                SubscribersList.Add(Subscriber);

            
            // From UnRequested the spec becomes Requested, or Active at once when it has no start
            // triggers; Active stays as it is; any other state, including UnDefined, becomes
            // Requested.
            switch (State)
            {
                case SpecInfoState.UnRequested:
                    State = SpecInfoState.Requested;
                    if (StartTriggerList.Count == 0) State = SpecInfoState.Active;
                    break;
                case SpecInfoState.Active:
                    break;
                default:
                    State = SpecInfoState.Requested;
                    break;
            }
        }


        /// <summary>
        /// Acts only in the Requested and Active states; removing the last subscriber returns the
        /// spec to UnRequested and records UNREQUEST as the termination condition.
        /// </summary>
        public void UnSubscribe(string Name)
        {

            switch (State)
            {
                case SpecInfoState.Requested:
                     CCSubscriberInfo ccItemReq = SubscribersList.FirstOrDefault(item => item.NotificationURI == Name);
                    if (ccItemReq != null)
                         SubscribersList.Remove(ccItemReq);
                   
                    if (SubscribersList.Count == 0)
                    {
                        State = SpecInfoState.UnRequested;
                        TerminationCondition = CCTerminationCondition.UNREQUEST;
                    }
                        
                    break;
                case SpecInfoState.Active:
                    CCSubscriberInfo ccItemAct = SubscribersList.FirstOrDefault(item => item.NotificationURI == Name);
                    if (ccItemAct != null)
                        SubscribersList.Remove(ccItemAct);

                    if (SubscribersList.Count == 0)
                    {
                        State = SpecInfoState.UnRequested;
                        TerminationCondition = CCTerminationCondition.UNREQUEST;
                    }

                    break;
            }

        }


        /// <summary>
        /// Makes the same move out of UnRequested as Subscribe, without adding a subscriber; every
        /// other state is left unchanged.
        /// </summary>
        public void Poll()
        {
              switch (State)
            {
                case SpecInfoState.UnRequested:
                    State = SpecInfoState.Requested;
                    if (StartTriggerList.Count == 0) State = SpecInfoState.Active;
                    break;
                case SpecInfoState.Requested:
                    break;

            }

        }

        /// <summary>
        /// When IsImmediate is set, nothing is sent and the buffer is kept, yet NumGeneratedReports
        /// still counts up; otherwise every subscriber gets the same CCReports object before it is
        /// replaced.
        /// </summary>
        public void Notify()
        {
            try
            {
                if (SubscribersList.Count > 0)
                {
                    if (!IsImmediate)
                    {
                        foreach (CCSubscriberInfo subsInfo in SubscribersList)
                        {
                            subsInfo.Notify(CCReportList);
                        }
                    }
                }
                NumGeneratedReports++;
                if(!IsImmediate)_CCReportList = new CCReports();
            }
            catch
            {
            }
            // The report cycle restarts even when sending threw, because this line is outside the
            // try.
            ReportCycleStartTime = DateTime.Now;
        }
    }
}

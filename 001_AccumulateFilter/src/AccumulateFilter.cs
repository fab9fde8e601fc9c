/*
 * Collects RFID tag readings into a per-key set and publishes each tag once while it stays in
 * view, dropping it after it has gone unseen for the configured timeout. Incoming messages pass
 * from OnEvent to RiseEvent. RiseEvent stamps them, filters them by reader and tag presence, an
 * optional database lookup, RSSI, hex mask and Doppler range, then stores them in incomeMsgSet
 * keyed by DictionaryID. Only a key's first sighting goes to HandleFilterData. A background thread
 * evicts expired entries, GetTags hands out stored tags not yet marked as sent, and a timer
 * reloads parameters until FilterClose stops both.
 */
using System;
using System.Linq;
using System.Collections.Concurrent;
using MELMERO.CommunicationClient.Interfaces;

namespace AccumulateFilter
{   
    public class AccumulateFilter : CommonFilter.Filter
    {
        private System.Timers.Timer _timer;       
        private static System.Collections.Concurrent.ConcurrentDictionary<string, string> FilterParametersLocal
                                    = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();
        /// <summary>
        /// Read from Timeout on every access, so a refreshed value applies on the next loop pass.
        /// It defaults to 1500 and is floored at 50. It is both the expiry age of an entry and,
        /// divided by three, the CheckData poll interval: 1500 gives a 500 ms poll.
        /// </summary>
        private int SleepTime
        {
            get
            {
                var res = GetConfigParameter("", "Timeout", 1500);
                if (res < 50)
                    res = 50;
                return res;
            }
        }

        
        /// <summary>
        /// Backed by maxTagCount_, which is assigned only in the constructor, so later parameter
        /// refreshes don't change the cap.
        /// </summary>
        private int MaxTagCount
        {
            get { return maxTagCount_; }
        }   

        /// <summary>
        /// Loop flag for CheckData; FilterClose clears it to end the thread.
        /// </summary>
        bool _reqPub = true;
        private int maxTagCount_ = 1000000;
        /// <summary>
        /// Latest accepted message per DictionaryID; its CreationDate marks the last sighting and
        /// drives expiry.
        /// </summary>
        private ConcurrentDictionary<string, RFIDMessage> incomeMsgSet = new ConcurrentDictionary<string, RFIDMessage>();
        /// <summary>
        /// Keys already returned by GetTags. Each removal from incomeMsgSet also removes the key
        /// here, so the tag can be reported again after it reappears.
        /// </summary>
        private ConcurrentDictionary<string, byte> incomeMsgSetSend = new ConcurrentDictionary<string, byte>();
        private System.Threading.Thread _threadProcessing;        

        public AccumulateFilter()
            :base("AccumulateFilter")
        {
            // RefreshParam runs before the GetConfigParameter reads below; the timer repeats it
            // every RefreshPeriod milliseconds.
            RefreshParam();

            maxTagCount_ = GetConfigParameter("", "MaxTagCount", maxTagCount_);

            long period = GetConfigParameter("", "RefreshPeriod", 5000);
            _timer = new System.Timers.Timer();
            _timer.Elapsed += OnElapsedTime;
            _timer.Interval = period;
            _timer.Start();
            //Reg on income data       
            _threadProcessing = new System.Threading.Thread(CheckData) { IsBackground = true, Name = "CheckData_" + FilterName };
            _threadProcessing.Start();
        }
        ~AccumulateFilter()
        {
            
        }

        public override void OnEvent(object sender, RFIDMessage e)
        {
            if (e == null)
                return;
            if (!(e is RFIDMessageTagData))
                return;

            RiseEvent(e);
        }

        /// <summary>
        /// Rejects blank Reader or RfidTag. When the reader's PubOnlyFromDB is true, the tag must
        /// also be found through InfoUnit.isExistedValue.
        /// </summary>
        private bool CheckTagInfo(RFIDMessageTagData msgToCheck)
        {
            var res = !string.IsNullOrWhiteSpace(msgToCheck.Reader);
            if (!res) res = false;
            else
            if (string.IsNullOrWhiteSpace(msgToCheck.RfidTag)) res = false;
            else
            if (!GetConfigParameter(msgToCheck.Reader, "PubOnlyFromDB", false)) res = true;
            else
            {
                var infoUnit = new RFIDTools.DBObjects.InfoUnit { RFID = msgToCheck.RfidTag };
                res = infoUnit.isExistedValue;
            }
            return res;
        }

        

        /// <summary>
        /// Checks run in order and the first failure returns without storing: CheckTagInfo, RSSI,
        /// mask, then Doppler. Routing fields are set before the checks, so rejected messages are
        /// stamped too.
        /// </summary>
        private void RiseEvent(object eEvent)
        {
            if (eEvent == null)
                return;
            if (!(eEvent is RFIDMessageTagData))
                return;

            var curMsg = eEvent as RFIDMessageTagData;
            curMsg.Direction = RFIDMessage.TagDirection.IN;
            curMsg.MessageFrom = Topic;
            curMsg.MessageTo = ServerAgentName;

            if (!CheckTagInfo(curMsg)) return;
                        
            // A missing or unparsable RSSI leaves 0. MinRSSI defaults to the tag's own RSSI, so
            // without that parameter this check always passes.
            decimal curTagRSSI = default(decimal);
            if (!string.IsNullOrWhiteSpace(curMsg.RSSI))
                decimal.TryParse(curMsg.RSSI, out curTagRSSI);
            //Filters
            var minRSSI = GetConfigParameter(curMsg.Reader, "MinRSSI", curTagRSSI);
            if (minRSSI > curTagRSSI)
                return;
            //Mask
            var maskTagHEX = GetConfigParameter(curMsg.Reader, "TagMaskHEX", "").ToUpper();
            if (!string.IsNullOrWhiteSpace(maskTagHEX) &&
                !string.IsNullOrWhiteSpace(curMsg.RfidTag))
            {
                var masks = maskTagHEX.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
                if (masks.Count > 0)
                {
                    var tagID = string.Empty;
                    foreach (var curMask in masks)
                    {
                        // tagID is reset for each mask and emptied at the first failing part; if
                        // it is still non-empty after the parts loop, this mask matched.
                        tagID = curMsg.RfidTag.ToUpper();
                        var maskParts = curMask.Split(new char[] { '%' }, StringSplitOptions.None).ToList();

                        if (maskParts.Count > 0)
                        {
                            foreach (var mPart in maskParts)
                            {
                                if (string.IsNullOrWhiteSpace(mPart))
                                    continue;
                                if (curMask.StartsWith(mPart))
                                {
                                    if (!tagID.StartsWith(mPart))
                                        tagID = string.Empty;
                                }
                                else
                                    if (curMask.EndsWith(mPart))
                                    {
                                        if (!tagID.EndsWith(mPart))
                                            tagID = string.Empty;
                                    }
                                    else
                                    {
                                        if (!tagID.Contains(mPart))
                                            tagID = string.Empty;
                                    }
                                if (string.IsNullOrWhiteSpace(tagID))
                                    break;
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(tagID))
                            break;
                    }
                    // Empty here only when every mask failed.
                    if (string.IsNullOrWhiteSpace(tagID))
                        return;
                }
            }

            double dopplerAbs;
            // Bounds apply only when DopplerFreq parses. Its magnitude is compared with the
            // absolute values of MinDopplerFreq and MaxDopplerFreq, so -300 counts as 300.
            if (!string.IsNullOrWhiteSpace(curMsg.DopplerFreq) && double.TryParse(curMsg.DopplerFreq, out dopplerAbs))
            {
                //Modulo + filter range
                dopplerAbs = Math.Abs(dopplerAbs);

                double sParsed;
                var minStr = GetConfigParameter(curMsg.Reader, "MinDopplerFreq", String.Empty);
                if (!string.IsNullOrWhiteSpace(minStr))
                {
                    if (double.TryParse(minStr, out sParsed))
                        sParsed = Math.Abs(sParsed);
                    if (dopplerAbs < sParsed)
                        return;
                }
                var maxStr = GetConfigParameter(curMsg.Reader, "MaxDopplerFreq", String.Empty);
                if (!string.IsNullOrWhiteSpace(maxStr))
                {
                    if (double.TryParse(maxStr, out sParsed))
                        sParsed = Math.Abs(sParsed);
                    if (dopplerAbs > sParsed)
                        return;
                }
            }

            ((RFIDMessage)curMsg).CreationDate = DateTime.Now;
            // CreationDate was just set to now, so a repeated sighting replaces the stored message
            // and pushes its expiry back.
            var reqPub = true;
            // A new key at the cap first evicts one entry from both dictionaries. ElementAt(0)
            // takes whatever the ConcurrentDictionary enumerates first, which need not be the
            // oldest.
            if (!incomeMsgSet.ContainsKey(curMsg.DictionaryID) &&
                 incomeMsgSet.Count >= MaxTagCount)
            {
                var removed = incomeMsgSet.ElementAt(0);
                RFIDMessage rSet;
                incomeMsgSet.TryRemove(removed.Key, out rSet);
                byte rSetSend;
                incomeMsgSetSend.TryRemove(removed.Key, out rSetSend);
            }
            // The update delegate runs only for an existing key and clears reqPub.
            // HandleFilterData therefore gets only a key's first sighting since its last removal.
            incomeMsgSet.AddOrUpdate(curMsg.DictionaryID, (RFIDMessage)curMsg, (exKey, exVal) => { reqPub = false; return curMsg; });
            if (reqPub)
                HandleFilterData(curMsg);
        }

        /// <summary>
        /// Returns stored tags for readerID, or for every reader when it is blank. It skips keys
        /// already sent, then marks the returned ones as sent, so each tag is returned at most once
        /// until it expires and is seen again.
        /// </summary>
        public override RFIDCommandResult GetTags(string readerID)
        {
            var newRes = new RFIDCommandGetTagsResult { IsOK = true, Status = "",
                                                        TagsList = new System.Collections.Generic.List<RFIDMessageTagData>()
                                        };
            var toSend = incomeMsgSet.Where(item => item.Value.Reader == (string.IsNullOrWhiteSpace(readerID) ? 
                                                                                item.Value.Reader : readerID))
                                        .Where(item => !incomeMsgSetSend.ContainsKey(item.Key)).ToList();
            newRes = new RFIDCommandGetTagsResult { IsOK = true, Status = "", 
                                                    TagsList = toSend.Select(item => item.Value as RFIDMessageTagData).ToList()
                                                  };
            if(toSend.Any())
            {
                toSend.ToList().ForEach(
                    item =>
                        {
                            incomeMsgSetSend.TryAdd(item.Key, 0);
                        });
            }
            return newRes;
        }

        /// <summary>
        /// Service method on thread
        /// </summary>
        private void CheckData()
        {
            string[] forDelList = null;
            var curTime = DateTime.Now;            
            while (_reqPub)
            {
                System.Threading.Thread.Sleep(SleepTime / 3);
                RFIDMessage tmpVal = null;
                curTime = DateTime.Now;
                forDelList = null;
                try
                {
                    // An entry expires once now passes its CreationDate plus SleepTime. With 1500,
                    // a tag last seen at time t is removed on the first pass after t plus 1500 ms.
                    forDelList = 
                        incomeMsgSet.Where(item => curTime.CompareTo(item.Value.CreationDate.AddMilliseconds(SleepTime)) > 0)                                                               
                                                        .Select(item => item.Key).ToArray();
                }
                catch
                {
                    // Any failure while building the list yields an empty list, so the loop keeps
                    // running and retries on the next pass.
                    forDelList = new string[] { };
                }
                if (forDelList.Any())
                {   
                    byte smpVal;
                    foreach (var curItem in forDelList)
                    {
                        // Checked per item, so a close request stops removal partway through the
                        // list.
                        if (!_reqPub)
                            break;
                        incomeMsgSet.TryRemove(curItem, out tmpVal);
                        incomeMsgSetSend.TryRemove(curItem, out smpVal);                        
                    }
                }
            }
        }

        /// <summary>
        /// Once stopFilter is set, stops and closes the timer instead of refreshing parameters.
        /// </summary>
        private void OnElapsedTime(object source, System.Timers.ElapsedEventArgs e)
        {
            if (stopFilter)
            {
                if (_timer != null)
                {
                    _timer.Stop();
                    _timer.Close();
                }
                return;
            }
            RefreshParam();
        }

        /// <summary>
        /// Clearing _reqPub ends CheckData after its current sleep. The thread gets up to 5
        /// seconds, polled every 10 ms, before Abort; timer errors are swallowed so shutdown still
        /// reaches the thread.
        /// </summary>
        protected override void FilterClose()
        {
            _reqPub = false;
            try
            {
                _timer.Stop();
                _timer.Close();
            }
            catch { }           
            var startClose = DateTime.Now;
            while(_threadProcessing.IsAlive &&
                    new TimeSpan(DateTime.Now.Ticks - startClose.Ticks).TotalSeconds < 5)
            {
                System.Threading.Thread.Sleep(10);
            }
            try
            {
                if (_threadProcessing.IsAlive)
                    _threadProcessing.Abort();
                else
                    _threadProcessing.Join(500);
            }
            catch 
            {
                try { _threadProcessing.Abort(); }catch{}
            }            
        }

        protected override CommonClasses.FilterParameter.FilterType FilterInstanceType
        {
            get { return CommonClasses.FilterParameter.FilterType.Accumulate; }
        }
    }
}

/*
 * Filters RFID tag-read messages and publishes a tag only after it has been read often enough
 * within a set time. Each read passes checks in RiseEvent: an optional database lookup, a minimum
 * RSSI, hex tag masks and a Doppler range. It is then counted in incomeMsgSet under a
 * tag-and-antenna key. A background thread running CheckData drops entries whose last read is
 * older than a timeout, and a timer reloads the parameters. All thresholds are read per reader
 * through GetConfigParameter, keyed by the message's Reader value.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;

using CommonClasses;
using CommonFilter;
using MELMERO.CommunicationClient.Interfaces;
using RFIDTools;
using RFIDTools.DBObjects;

//Пример команды запуска
//Developer.filter.start DirectionFilter PubOnlyFromDB=0 MinRSSI=0 TagMaskHEX=01F,020,%0B0000000D1A 


namespace DirectionFilter
{
    /// <summary>
    /// Messages reach RiseEvent through OnEvent. A passing read is forwarded with HandleFilterData
    /// once, when its key's read rate first qualifies. It is not forwarded again until the entry is
    /// deleted and tracking starts over.
    /// </summary>
    public class DirectionFilter : Filter
    {
        //Фильтр DirectionFilter может фильтровать (обрабатывать) информацию по ридерам
        //Параметры назначаются отдельно по каждому ридеру, параметры
        //  MinObservationTime - минимальное время наблюдения за меткой (мс)
        //  MinObservationCount - минимальное кол-во событий для метки за интревал MinObservationTime
        //Параметры, определенные через Reader = "", определяют действия для событий по всем ридерам, которые не включены в список по ридерам

        private readonly System.Timers.Timer timer;
        private static readonly ConcurrentDictionary<string, string> filterParameters = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Static, so it is shared by every DirectionFilter instance; each constructor replaces it
        /// with its own CheckData thread, and FilterClose waits on whichever thread it holds.
        /// </summary>
        static Thread threadProcessing;
        /// <summary>
        /// Keeps the CheckData loop running; FilterClose sets it false to end the thread. RiseEvent
        /// has a local variable of the same name that shadows it.
        /// </summary>
        private bool reqPub = true;
        /// <summary>
        /// Keyed by TagInfo.MsgKey. Each read replaces the value with a new TagInfo that carries
        /// over the count, first-observation time and published flag.
        /// </summary>
        private readonly ConcurrentDictionary<string, TagInfo> incomeMsgSet = new ConcurrentDictionary<string, TagInfo>();

        /// <summary>
        /// Test-and-set flag guarded by lockRefreshParamAlive; see WaiteForRefreshParam.
        /// </summary>
        private static bool refreshParamAlive = false;
        private static readonly object lockRefreshParamAlive = new object();

        public DirectionFilter()
            : base("DirectionFilter")
        {
            // Parameters are loaded before the timer and thread start, so CheckData's first pass
            // already sees the configured Timeout.
            RefreshParam();

            // The global (empty-reader) RefreshPeriod, 5000 ms by default, sets how often
            // OnElapsedTime reloads parameters.
            int refreshPeriod = GetConfigParameter("", "RefreshPeriod", 5000);
            timer = new System.Timers.Timer();
            timer.Elapsed += OnElapsedTime;
            timer.Interval = refreshPeriod;
            timer.Start();
            threadProcessing = new Thread(CheckData) { IsBackground = true, Name = $"CheckData_{FilterName}" };
            threadProcessing.Start();
        }

        ~DirectionFilter()
        { }

        protected override void FilterClose()
        {
            // Clearing the flag first lets CheckData leave its loop, or its removal loop, on its
            // next check.
            reqPub = false;
            try
            {
                timer.Stop();
                timer.Close();
            }
            catch
            { }

            // Polls every 10 ms for up to 5 seconds for the worker to finish. Only a thread still
            // alive after that is aborted; a finished one gets a 500 ms Join.
            DateTime dtStart = DateTime.Now;
            while (threadProcessing.IsAlive && new TimeSpan(DateTime.Now.Ticks - dtStart.Ticks).TotalSeconds < 5)
            {
                Thread.Sleep(10);
            }
            try
            {
                if (threadProcessing.IsAlive)
                    threadProcessing.Abort();
                else
                    threadProcessing.Join(500);
            }
            catch
            {
                try
                {
                    threadProcessing.Abort();
                }
                catch
                { }
            }
        }

        private void OnElapsedTime(object source, ElapsedEventArgs e)
        {
            // stopFilter comes from the base Filter; once it is set, the timer shuts itself down
            // instead of refreshing.
            if (stopFilter)
            {
                timer.Stop();
                timer.Close();
            }
            else
            {
                RefreshParam();
            }
        }

        public override void OnEvent(object sender, RFIDMessage e)
        {
            if (e == null) return;
            // Only tag-data messages are processed; all other message types are silently dropped.
            if (!(e is RFIDMessageTagData))
                return;

            RiseEvent(e);
        }

        private static RFIDMessage.TagDirection GetTagDirection(string tagDirectionName)
        {
            // Matching is case-insensitive and ignores surrounding spaces. Anything other than IN
            // or OUT, including null, yields ND.
            if (string.IsNullOrWhiteSpace(tagDirectionName)) return RFIDMessage.TagDirection.ND;
            switch (tagDirectionName.ToUpper().Trim())
            {
                case "IN":
                    return RFIDMessage.TagDirection.IN;
                case "OUT":
                    return RFIDMessage.TagDirection.OUT;
                default:
                    return RFIDMessage.TagDirection.ND;
            }
        }

        protected override CommonClasses.FilterParameter.FilterType FilterInstanceType
        {
            get { return CommonClasses.FilterParameter.FilterType.Direction; }
        }

        /// <summary>
        /// Returns true when the message has a reader and a tag and PubOnlyFromDB is off for that
        /// reader. With PubOnlyFromDB on, it returns true only if an InfoUnit built from the tag
        /// reports isExistedValue.
        /// </summary>
        private bool CheckTagInfo(RFIDMessageTagData msgToCheck)
        {
            bool result = msgToCheck != null;
            if (!result)
                result = false;
            else if (string.IsNullOrWhiteSpace(msgToCheck.Reader)) // параметры ридера не указаны
                result = false;
            else if (string.IsNullOrWhiteSpace(msgToCheck.RfidTag)) // нет бирки
                result = false;
            else if (!GetConfigParameter(msgToCheck.Reader, "PubOnlyFromDB", false))
                result = true;
            else
            {
                // The connection string is read from program configuration once, on first need,
                // and is then kept in RFIDEnvironment.
                if (string.IsNullOrWhiteSpace(RFIDEnvironment.DBConnectionString))
                { // если не определена строка соединения к БД, то получаем её
                    RFIDEnvironment.DBConnectionString = ProgramConfiguration.GetString("ConnectionString", "");
                }
                InfoUnit baseInfoUnit = new InfoUnit() { RFID = msgToCheck.RfidTag };
                if (!baseInfoUnit.isExistedValue) // метка не найдена в БД, не публикуем
                    result = false;
                else
                    result = true;
            }

            return result;
        }

        private void RiseEvent(object eEvent)
        {
            if (eEvent == null)
                return;
            if (!(eEvent is RFIDMessageTagData))
                return;

            RFIDMessageTagData msgEvent = eEvent as RFIDMessageTagData;
            // Direction is reset to ND and routing is set before any check, so even rejected
            // messages are left altered.
            msgEvent.Direction = RFIDMessage.TagDirection.ND;
            msgEvent.MessageFrom = Topic;
            msgEvent.MessageTo = Filter.ServerAgentName;

            if (!CheckTagInfo(msgEvent))
            {
                return;
            }

            // Despite its name, this holds the message's own RSSI; it stays 0 when the RSSI is
            // empty or fails to parse, and a parse failure is logged as an error.
            decimal minRSSI = 0;
            if (!string.IsNullOrWhiteSpace(msgEvent.RSSI))
            {
                try
                {
                    minRSSI = Convert.ToDecimal(msgEvent.RSSI);
                }
                catch (Exception ex)
                {
                    CommonClasses.Log.Write($"Произошел сбой при работе фильтра [{Topic}] (004):\n{msgEvent}--Message :\n{ex.Message}\n\n--InnerException :\n{ex.InnerException}", EventLogEntryType.Error, 1);
                }
            }
            // The message RSSI is used as the default, so with no MinRSSI configured the
            // comparison is equal and the read passes. Example: MinRSSI=-60 and RSSI "-70" gives
            // -60 > -70, so the read is dropped.
            decimal ReceivedMinRSSI = GetConfigParameter(msgEvent.Reader, "MinRSSI", minRSSI);
            if (ReceivedMinRSSI > minRSSI)
            {
                return;
            }

            //TagMaskHEX=01F,020,%0B0000000D1A - проверяем ride только с 01F, 020 и 0B0000000D1A
            string tagMaskHEX = GetConfigParameter(msgEvent.Reader, "TagMaskHEX", "").ToUpper();
            // Commas separate alternative masks and the tag must match at least one of them.
            // Within a mask, '%' separates segments. A segment at the start of the mask must be
            // the tag's prefix, one at the end its suffix, and one in the middle must appear
            // anywhere in the tag. Both the mask and the tag are upper-cased first.
            if (!string.IsNullOrWhiteSpace(tagMaskHEX))
            {
                if (!string.IsNullOrWhiteSpace(msgEvent.RfidTag))
                {
                    List<string> arrTagMask = tagMaskHEX.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    List<string> arrTags = new List<string>();
                    if (arrTagMask.Count > 0)
                    {
                        //проверяем что бирка удовлетворяет хоть одному критерию
                        string curTag = string.Empty;
                        foreach (var tagMask in arrTagMask)
                        {
                            // curTag is reset for each alternative; it is cleared to empty as soon
                            // as a segment fails, which marks that alternative as rejected.
                            curTag = msgEvent.RfidTag.ToUpper();
                            arrTags = tagMask.Split(new char[] { '%' }).ToList();

                            if (arrTags.Count > 0)
                            {
                                //проверяем что бирка удовлетворяет критерию (между %)
                                foreach (var tag in arrTags)
                                {
                                    if (string.IsNullOrWhiteSpace(tag))
                                    { // пустые строки пропускаем
                                        continue;
                                    }

                                    // Example: for "%0B0000000D1A" the leading segment is empty
                                    // and skipped; the mask does not start with "0B0000000D1A" but
                                    // ends with it, so the tag must end with it. For "01F" the
                                    // mask starts with the segment, so the tag must start with
                                    // "01F".
                                    if (tagMask.StartsWith(tag))
                                    {
                                        if (!curTag.StartsWith(tag))
                                            curTag = string.Empty;
                                    }
                                    else if (tagMask.EndsWith(tag))
                                    {
                                        if (!curTag.EndsWith(tag))
                                            curTag = string.Empty;
                                    }
                                    else
                                    {
                                        if (!curTag.Contains(tag))
                                            curTag = string.Empty;
                                    }

                                    if (string.IsNullOrWhiteSpace(curTag))
                                    { // бирка не удовлетворяет критерию
                                        break;
                                    }
                                }
                            }
                            // A mask whose segments are all empty, such as "%", leaves curTag
                            // unchanged and so accepts any tag.
                            if (!string.IsNullOrWhiteSpace(curTag))
                            { // бирка удовлетворяет критерию
                                break;
                            }
                        }
                        if (string.IsNullOrWhiteSpace(curTag)) //бирка не удовлетворяет ни одному критерию
                            return;
                    }
                }
            }

            //ищем скорости по доплеру в допустимом диапазоне скоростей 
            //MinDopplerFreq=<Скорость> - Минимальная скорость в диапазоне
            //MaxDopplerFreq=<Скорость> - Максимальная скорость в диапазоне
            double? curDopplerFreq = null;
            double? minDopplerFreq = null;
            double? maxDopplerFreq = null;
            // The Doppler range applies only when the message carries a Doppler value that parses.
            // All values are compared as absolute numbers, and tagMaskHEX is reused here to hold
            // the config strings.
            if (!string.IsNullOrWhiteSpace(msgEvent.DopplerFreq))
            {
                try
                {
                    curDopplerFreq = Convert.ToDouble(msgEvent.DopplerFreq);
                    curDopplerFreq = Math.Abs(Convert.ToDouble(curDopplerFreq));
                }
                catch
                { }

                if (curDopplerFreq != null)
                {
                    curDopplerFreq = Math.Abs(Convert.ToDouble(curDopplerFreq));
                    tagMaskHEX = GetConfigParameter(msgEvent.Reader, "MinDopplerFreq", "");

                    if (!string.IsNullOrWhiteSpace(tagMaskHEX))
                    {
                        try
                        {
                            minDopplerFreq = Convert.ToDouble(tagMaskHEX);
                            minDopplerFreq = Math.Abs(Convert.ToDouble(minDopplerFreq));
                        }
                        catch
                        { }
                        //если не заполненno - устанавливаем его равным текущему значению
                        minDopplerFreq = minDopplerFreq == null ? curDopplerFreq : minDopplerFreq;
                        if (curDopplerFreq < minDopplerFreq) return;
                    }

                    tagMaskHEX = GetConfigParameter(msgEvent.Reader, "MaxDopplerFreq", "");
                    if (!string.IsNullOrWhiteSpace(tagMaskHEX))
                    {
                        try
                        {
                            maxDopplerFreq = Convert.ToDouble(tagMaskHEX);
                            maxDopplerFreq = Math.Abs(Convert.ToDouble(maxDopplerFreq));
                        }
                        catch
                        { }
                        //если не заполненno - устанавливаем его равным текущему значению
                        maxDopplerFreq = maxDopplerFreq == null ? curDopplerFreq : maxDopplerFreq;
                        if (curDopplerFreq > maxDopplerFreq) return;
                    }
                }
            }

            msgEvent.CreationDate = DateTime.Now;
            // The direction comes from a per-antenna key built as "Antenna" plus the antenna
            // number (for example Antenna1=IN); it is ND when that key is not set.
            msgEvent.Direction = GetTagDirection(GetConfigParameter(msgEvent.Reader, "Antenna" + msgEvent.Antenna, "ND"));
            TagInfo curTi = new TagInfo(msgEvent);
            curTi.CountOfRead = 1;
            TimeSpan minObservationTime = new TimeSpan(0, 0, 0, 0, GetConfigParameter(msgEvent.Reader, "MinObservationTime", 100));
            long minObservationCount = GetConfigParameter(msgEvent.Reader, "MinObservationCount", 1);
            // This is the longest allowed average interval between reads, in ticks. Defaults of
            // 100 ms and 1 give 1,000,000 ticks; MinObservationTime=1000 with
            // MinObservationCount=5 gives 2,000,000 ticks, or 200 ms.
            long minFreq = minObservationTime.Ticks / minObservationCount;
            bool reqPub = false;
            bool reqDel = false;
            // The add path stores the read with count 1 and sets neither flag, so the first read
            // of a key is never published. Each later read computes the average interval since the
            // first read. Example: the 5th read at 800 ms gives 8,000,000/5 = 1,600,000 ≤
            // 2,000,000 with count 5 ≥ 5, so it is published.
            incomeMsgSet.AddOrUpdate(curTi.MsgKey, curTi, (exKey, exVal) =>
            {
                curTi.CountOfRead = exVal.CountOfRead + 1;
                curTi.FirstObservation = exVal.FirstObservation;
                curTi.Published = exVal.Published;
                if (exVal.Published)
                    return curTi;
                long curFreq = (DateTime.Now.Ticks - exVal.FirstObservation.Ticks) / curTi.CountOfRead;
                if (curFreq <= minFreq && curTi.CountOfRead >= minObservationCount)
                {
                    reqPub = true;
                    curTi.Published = true;
                }
                else if (DateTime.Now.Ticks - exVal.FirstObservation.Ticks >= minObservationTime.Ticks)
                {
                    reqDel = true;
                }
                return curTi;
            });

            if (reqPub)
            {
                HandleFilterData(msgEvent);
            }

            if (reqDel)
            {
                TagInfo removed;
                // The entry that was actually removed is logged, so its first-observation time
                // reflects the whole window.
                if (incomeMsgSet.TryRemove(curTi.MsgKey, out removed)) curTi = removed;

                LogData(msgEvent.Reader, $"DirectionFilter (CheckData): deltete {msgEvent.RfidTag}" +
                    $"\r\nFirst event - {curTi.FirstObservation.ToString()}" +
                    $"\r\nCreationDate - {curTi.MsgData.CreationDate.ToString()}");
            }
        }

        private void CheckData()
        {
            TagInfo curTi = null;
            int sleepTime = 50;
            while (reqPub)
            {
                // Timeout is read from the global parameters on every pass and is kept at 50 ms or
                // more. The loop itself sleeps only 50 ms, so Timeout sets how old an entry may
                // get, not how often the check runs.
                sleepTime = GetConfigParameter("", "Timeout", 1500);  // по умол. 1,5 сек
                if (sleepTime < 50)
                    sleepTime = 50;
                Thread.Sleep(50);

                string[] expireTags = null;
                try
                {
                    // CreationDate is reset to Now on each accepted read, so an entry expires
                    // Timeout ms after its last read. Removing it also clears its published flag,
                    // and the tag can be published again later. If enumeration throws, this pass
                    // removes nothing.
                    expireTags = incomeMsgSet.Where(
                            item =>
                            {
                                DateTime dtCur = DateTime.Now;
                                return dtCur.CompareTo(item.Value.MsgData.CreationDate.AddMilliseconds(sleepTime)) > 0;
                            }
                        ).Select(item => item.Key).ToArray();
                }
                catch
                {
                    expireTags = new string[] { };
                }
                if (expireTags.Length > 0)
                {
                    foreach (var msgKey in expireTags)
                    {
                        // The flag is checked again inside the loop, so a close during a long
                        // removal pass stops it part-way.
                        if (!reqPub)
                            return;
                        if (!incomeMsgSet.TryRemove(msgKey, out curTi))
                            continue;
                        string curReader = curTi.MsgData.Reader;
                        LogData(curReader, $"DirectionFilter (CheckData): deltete {curTi.MsgData.RfidTag}" +
                            $"\r\nFirst event - {curTi.FirstObservation.ToString()}" +
                            $"\r\nCreationDate - {curTi.MsgData.CreationDate.ToString()}" +
                            $"\r\nsleepTime - {sleepTime.ToString()}" +
                            $"\r\nCompareTime - {curTi.MsgData.CreationDate.AddMilliseconds(sleepTime).ToString()}" +
                            $"\r\nNow - {DateTime.Now.ToString()}");

                        try
                        {
                            incomeMsgSet.TryRemove(msgKey, out curTi);
                        }
                        catch
                        { }
                    }
                }
            }
        }

        private void LogData(string reader, string msgToSave)
        {
            // Debug output is written only when DebugMode is on for the given reader, and it is
            // logged at Warning level.
            if (!GetConfigParameter(reader, "DebugMode", false))
                return;
            Log.Write(msgToSave, EventLogEntryType.Warning);
        }

        public override RFIDCommandResult GetTags(string readerID)
        {
            RFIDCommandGetTagsResult rslt = new RFIDCommandGetTagsResult();
            rslt.IsOK = true;
            rslt.Status = "";
            rslt.TagsList = new List<RFIDMessageTagData>();
            try
            {
                lock (incomeMsgSet)
                {
                    rslt = new RFIDCommandGetTagsResult();
                    rslt.IsOK = true;
                    rslt.Status = "";
                    // Returns the last message stored for each tracked key. A blank readerID
                    // compares each reader with itself and so matches every entry. Exceptions are
                    // swallowed and the result built so far is returned.
                    rslt.TagsList = incomeMsgSet.Select(item => item.Value.MsgData).OfType<RFIDMessageTagData>().Where(
                                        item => item.Reader == (string.IsNullOrWhiteSpace(readerID) ? item.Reader : readerID)
                                        ).ToList();
                }
            }
            catch
            { }

            return rslt;
        }

        /// <summary>
        /// Atomic test-and-set: the first caller sets refreshParamAlive and gets true; while the
        /// flag stays set, later callers get false.
        /// </summary>
        private static bool WaiteForRefreshParam()
        {
            bool result;
            lock (lockRefreshParamAlive)
            {
                if (refreshParamAlive == true)
                {
                    result = false;
                }
                else
                {
                    refreshParamAlive = true;
                    result = refreshParamAlive;
                }
            }
            return result;
        }

        /// <summary>
        /// Each TagInfo instance pairs one read's message with the count, first-observation time
        /// and published flag carried forward from earlier reads of the same key.
        /// </summary>
        private class TagInfo
        {
            public TagInfo(RFIDMessageTagData msgData)
            {
                this.msgData = msgData;
                CountOfRead = 0;
                // The first observation starts as the message's CreationDate, which RiseEvent has
                // already set to the current time.
                FirstObservation = msgData.CreationDate;
            }

            private static string GetMsgKey(RFIDMessageTagData MsgData)
            {
                if (MsgData == null)
                    return string.Empty;
                // The key joins the dictionary ID and the antenna, so the same tag on two antennas
                // is counted and published separately. A null message gives an empty key.
                return $"{MsgData.DictionaryID}_{MsgData.Antenna}";
            }

            public string MsgKey
            {
                get
                {
                    lock (msgData)
                    {
                        return GetMsgKey(msgData);
                    }
                }
            }

            private readonly RFIDMessageTagData msgData = null;
            public RFIDMessageTagData MsgData
            {
                get
                {
                    lock (msgData)
                    {
                        return msgData;
                    }
                }
            }

            private long countOfRead = 0;
            private readonly object lockCountOfRead = new object();
            public long CountOfRead
            {
                get
                {
                    lock (lockCountOfRead)
                    {
                        return countOfRead;
                    }
                }
                set
                {
                    lock (lockCountOfRead)
                    {
                        countOfRead = value;
                    }
                }
            }

            private DateTime firstObservation = DateTime.Now;
            private readonly object lockFirstObservation = new object();
            public DateTime FirstObservation
            {
                get
                {
                    lock (lockFirstObservation)
                    {
                        return firstObservation;
                    }
                }
                set
                {
                    lock (lockFirstObservation)
                    {
                        firstObservation = value;
                    }
                }
            }

            private bool published = false;
            private readonly object lockPublished = new object();
            public bool Published
            {
                get
                {
                    lock (lockPublished)
                    {
                        return published;
                    }
                }
                set
                {
                    lock (lockPublished)
                    {
                        published = value;
                    }
                }
            }
        }
    }
}
